using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess;

namespace Beldemex.Library.Logging
{
    /// <summary>
    /// Every log that has a subkey under the Logs key, with the shared defaults.
    /// </summary>
    public class LogOptionsCollection : IRegistryAccessor
    {
        public LogOptionsCollection(LogAdvancedOptions logDefaults)
        {
            LogDefaults = logDefaults;
        }

        public LogAdvancedOptions LogDefaults { get; }

        public ObservableCollection<LogOptions> Logs { get; } = new ObservableCollection<LogOptions>();

        /// <summary>
        /// Reads each log again in place, so views holding a log keep it; a log met for the first
        /// time is added.
        /// </summary>
        public async Task<bool> ReadOptionsAsync()
        {
            bool success = true;
            bool opened = await Utilities.UseSubKeyAsync(Definitions.REG_KEY_WOW64_SL_LOGS, true, false, async key =>
            {
                foreach (string name in key.GetSubKeyNames())
                {
                    LogOptions log = Logs.FirstOrDefault(x => x.Name == name);
                    if (log == null)
                    {
                        log = new LogOptions(name, LogDefaults);
                        Logs.Add(log);
                    }
                    success &= await log.ReadOptionsAsync();
                }
            });
            return opened && success;
        }

        /// <summary>
        /// Saves the logs with unsaved changes; every one is tried even after one fails.
        /// </summary>
        public async Task<bool> SaveOptionsAsync()
        {
            bool success = true;
            foreach (LogOptions log in Logs.Where(x => x.IsDirty).ToList())
            {
                success &= await log.SaveOptionsAsync();
            }
            return success;
        }
    }
}
