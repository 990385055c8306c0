/*
 * Holds the endpoint client's general options in memory, filling them from one registry key and
 * writing them back as a block. The three Notify booleans have no fields of their own: they read
 * and set single bits of Notify, and every change to Notify raises all three so bound views stay
 * in step. ReadOptionsAsync and SaveOptionsAsync each clear IsDirty after their last assignment.
 */
using System.Threading.Tasks;

namespace Beldemex.Library.RegistryAccess
{
    /// <summary>
    /// The endpoint client's session options, kept as values of its key. Notify holds the notify
    /// kinds as bits (Definitions.REG_PRINTER_NOTIFY_*); CacheMethod is one of
    /// Definitions.REG_CACHE_METHOD_*. Every edit marks the options dirty.
    /// </summary>
    public class GeneralOptions : DirtyObservableObject, IRegistryAccessor
    {
        private string _defaultPrinter = string.Empty;
        public string DefaultPrinter { get { return _defaultPrinter; } set { Set(ref _defaultPrinter, value); } }

        private bool _serializeJobs;
        public bool SerializeJobs { get { return _serializeJobs; } set { Set(ref _serializeJobs, value); } }

        private bool _spoofing;
        public bool Spoofing { get { return _spoofing; } set { Set(ref _spoofing, value); } }

        private int _notify;
        public int Notify
        {
            get { return _notify; }
            set
            {
                // Set marks the options dirty even when the value is unchanged; the three raises
                // that follow are needed because the flag properties derive from this field and
                // raise no change of their own.
                Set(ref _notify, value);
                OnPropertyChanged(nameof(NotifyDefaultPrinter));
                OnPropertyChanged(nameof(NotifyPrinterAdded));
                OnPropertyChanged(nameof(NotifyPrinterRemoved));
            }
        }

        public bool NotifyDefaultPrinter
        {
            get { return (Notify & Definitions.REG_PRINTER_NOTIFY_DEFAULT) != 0; }
            set { SetNotify(Definitions.REG_PRINTER_NOTIFY_DEFAULT, value); }
        }

        public bool NotifyPrinterAdded
        {
            get { return (Notify & Definitions.REG_PRINTER_NOTIFY_ADD) != 0; }
            set { SetNotify(Definitions.REG_PRINTER_NOTIFY_ADD, value); }
        }

        public bool NotifyPrinterRemoved
        {
            get { return (Notify & Definitions.REG_PRINTER_NOTIFY_REMOVE) != 0; }
            set { SetNotify(Definitions.REG_PRINTER_NOTIFY_REMOVE, value); }
        }

        private int _cacheMethod = Definitions.REG_CACHE_METHOD_REGISTRY;
        public int CacheMethod { get { return _cacheMethod; } set { Set(ref _cacheMethod, value); } }

        public async Task<bool> ReadOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(Definitions.REG_KEY_SP_SD_CLIENT, true, true, async key =>
            {
                DefaultPrinter = await key.GetValueAsync<string>(Definitions.REG_OPTION_GENERAL_DEFAULT_PRINTER, string.Empty);
                SerializeJobs = await key.GetValueAsync<int>(Definitions.REG_OPTION_GENERAL_SERIALIZE_JOBS, 0) != 0;
                Spoofing = await key.GetValueAsync<int>(Definitions.REG_OPTION_GENERAL_SPOOFING, 0) != 0;
                // Assigning Notify here also raises the three flag properties, so bound controls
                // refresh after a read.
                Notify = await key.GetValueAsync<int>(Definitions.REG_OPTION_GENERAL_NOTIFY, 0);
                CacheMethod = await key.GetValueAsync<int>(Definitions.REG_OPTION_GENERAL_CACHE_METHOD, Definitions.REG_CACHE_METHOD_REGISTRY);
                // Every assignment above marked the options dirty, so this must stay last.
                IsDirty = false;
            });
        }

        public async Task<bool> SaveOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(Definitions.REG_KEY_SP_SD_CLIENT, true, true, async key =>
            {
                await key.SetValueAsync(Definitions.REG_OPTION_GENERAL_DEFAULT_PRINTER, DefaultPrinter);
                // Booleans are stored as 1 or 0; reading treats any non-zero value as true.
                await key.SetValueAsync(Definitions.REG_OPTION_GENERAL_SERIALIZE_JOBS, SerializeJobs ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_GENERAL_SPOOFING, Spoofing ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_GENERAL_NOTIFY, Notify);
                await key.SetValueAsync(Definitions.REG_OPTION_GENERAL_CACHE_METHOD, CacheMethod);
                IsDirty = false;
            });
        }

        /// <summary>
        /// Turns one bit on with OR or off with AND NOT and leaves the others: with Notify = 5 and
        /// kind = 4, off gives 5 &amp; ~4 = 1 and on again gives 1 | 4 = 5. Going through the
        /// Notify setter marks the options dirty and raises all three flags.
        /// </summary>
        private void SetNotify(int kind, bool on)
        {
            Notify = on ? Notify | kind : Notify & ~kind;
        }
    }
}
