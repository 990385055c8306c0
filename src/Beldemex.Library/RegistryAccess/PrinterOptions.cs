/*
 * Loads and saves one installed printer's options from a registry subkey whose name comes from the
 * printer name through Utilities.PrinterNameToRegistryName. Most options come in pairs, a flag
 * read through ReadFlagAsync and a setting held as an int, and both halves are read and written
 * independently, so a setting survives while its flag is off. ReadOptionsAsync and
 * SaveOptionsAsync each clear IsDirty after their last assignment, since the property setters mark
 * it. Priority is also the key PrinterOptionsCollection sorts by.
 */
using System.Threading.Tasks;
using Microsoft.Win32;

namespace Beldemex.Library.RegistryAccess
{
    /// <summary>
    /// One local printer's options, kept under the Printers key in a subkey named after the
    /// printer (Utilities.PrinterNameToRegistryName). Each b value switches an option on, and its
    /// dw value holds the chosen setting. Every edit marks the printer dirty.
    /// </summary>
    public class PrinterOptions : DirtyObservableObject, IRegistryAccessor
    {
        public PrinterOptions(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The printer name as installed; it is set once, so KeyPath and DisplayName stay fixed for
        /// this object.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Computed on every read and never raised as changed, which holds because Name cannot
        /// change.
        /// </summary>
        public string DisplayName
        {
            get { return Utilities.PrinterNameToDisplayName(Name); }
        }

        /// <summary>
        /// Each initial value matches the fallback passed for it in ReadOptionsAsync, so a new
        /// object and one read from a key with no values hold the same settings.
        /// </summary>
        private int _restrictions = Definitions.REG_RESTRICTION_NONE;
        public int Restrictions { get { return _restrictions; } set { Set(ref _restrictions, value); } }

        /// <summary>
        /// Sort key when the collection orders printers; lower values come first.
        /// </summary>
        private int _priority;
        public int Priority { get { return _priority; } set { Set(ref _priority, value); } }

        private bool _secondPrintDialog;
        public bool SecondPrintDialog { get { return _secondPrintDialog; } set { Set(ref _secondPrintDialog, value); } }

        private bool _separatorPage;
        public bool SeparatorPage { get { return _separatorPage; } set { Set(ref _separatorPage, value); } }

        private bool _printAsImage;
        public bool PrintAsImage { get { return _printAsImage; } set { Set(ref _printAsImage, value); } }

        /// <summary>
        /// Kept apart from PrintAsImage; it holds its value while the flag is off and is saved
        /// either way.
        /// </summary>
        private int _printAsImageDPI = Definitions.REG_PRINT_AS_IMAGE_SAMEASPRINTER;
        public int PrintAsImageDPI { get { return _printAsImageDPI; } set { Set(ref _printAsImageDPI, value); } }

        private bool _fontEmbedding;
        public bool FontEmbedding { get { return _fontEmbedding; } set { Set(ref _fontEmbedding, value); } }

        private int _fontEmbeddingSetting = Definitions.REG_EMBED_ALL;
        public int FontEmbeddingSetting { get { return _fontEmbeddingSetting; } set { Set(ref _fontEmbeddingSetting, value); } }

        private bool _maxColorQuality;
        public bool MaxColorQuality { get { return _maxColorQuality; } set { Set(ref _maxColorQuality, value); } }

        private int _maxColorQualitySetting = Definitions.REG_COLOR_DEPTH_HIGH;
        public int MaxColorQualitySetting { get { return _maxColorQualitySetting; } set { Set(ref _maxColorQualitySetting, value); } }

        private bool _compressImages;
        public bool CompressImages { get { return _compressImages; } set { Set(ref _compressImages, value); } }

        private bool _minimizeSpoolSize;
        public bool MinimizeSpoolSize { get { return _minimizeSpoolSize; } set { Set(ref _minimizeSpoolSize, value); } }

        private bool _forceGrayscale;
        public bool ForceGrayscale { get { return _forceGrayscale; } set { Set(ref _forceGrayscale, value); } }

        private string KeyPath
        {
            get { return Definitions.REG_KEY_SP_PRINTERS + Utilities.PrinterNameToRegistryName(Name); }
        }

        public async Task<bool> ReadOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(KeyPath, true, true, async key =>
            {
                Restrictions = await key.GetValueAsync<int>(Definitions.REG_OPTION_PRINTER_RESTRICTIONS, Definitions.REG_RESTRICTION_NONE);
                Priority = await key.GetValueAsync<int>(Definitions.REG_OPTION_PRINTER_PRIORITY, 0);
                SecondPrintDialog = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_SEC_DLG);
                SeparatorPage = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_SEP_PAGE);
                PrintAsImage = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_PRINT_AS_IMG);
                PrintAsImageDPI = await key.GetValueAsync<int>(Definitions.REG_OPTION_PRINTER_PRINT_AS_IMG_VALUE, Definitions.REG_PRINT_AS_IMAGE_SAMEASPRINTER);
                FontEmbedding = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_FONT_EMBED);
                FontEmbeddingSetting = await key.GetValueAsync<int>(Definitions.REG_OPTION_PRINTER_FONT_EMBED_VALUE, Definitions.REG_EMBED_ALL);
                MaxColorQuality = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_COLOR_DEPTH);
                MaxColorQualitySetting = await key.GetValueAsync<int>(Definitions.REG_OPTION_PRINTER_COLOR_DEPTH_VALUE, Definitions.REG_COLOR_DEPTH_HIGH);
                CompressImages = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_COMPRESS_IMG);
                MinimizeSpoolSize = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_MIN_SPOOL);
                ForceGrayscale = await ReadFlagAsync(key, Definitions.REG_OPTION_PRINTER_GRAY_SCALE);
                // The assignments above all went through Set, so the flag is cleared only after
                // the last of them.
                IsDirty = false;
            });
        }

        public async Task<bool> SaveOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(KeyPath, true, true, async key =>
            {
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_RESTRICTIONS, Restrictions);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_PRIORITY, Priority);
                // Flags are written as 1 or 0, so a stored non-zero value other than 1 becomes 1
                // after a save.
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_SEC_DLG, SecondPrintDialog ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_SEP_PAGE, SeparatorPage ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_PRINT_AS_IMG, PrintAsImage ? 1 : 0);
                // Every setting is written even when its flag is off, keeping the chosen value for
                // when the flag is turned on again.
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_PRINT_AS_IMG_VALUE, PrintAsImageDPI);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_FONT_EMBED, FontEmbedding ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_FONT_EMBED_VALUE, FontEmbeddingSetting);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_COLOR_DEPTH, MaxColorQuality ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_COLOR_DEPTH_VALUE, MaxColorQualitySetting);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_COMPRESS_IMG, CompressImages ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_MIN_SPOOL, MinimizeSpoolSize ? 1 : 0);
                await key.SetValueAsync(Definitions.REG_OPTION_PRINTER_GRAY_SCALE, ForceGrayscale ? 1 : 0);
                IsDirty = false;
            });
        }

        /// <summary>
        /// Reads an int with 0 as the fallback and treats any non-zero value as on, so a stored 2
        /// reads as true.
        /// </summary>
        private static async Task<bool> ReadFlagAsync(RegistryKey key, string name)
        {
            return await key.GetValueAsync<int>(name, 0) != 0;
        }
    }
}
