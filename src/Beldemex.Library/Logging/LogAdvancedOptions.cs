using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess;

namespace Beldemex.Library.Logging
{
    /// <summary>
    /// The settings shared by all logs, kept in the Logging key above the logs.
    /// </summary>
    public class LogAdvancedOptions : ObservableObject, IRegistryAccessor
    {
        private const string REG_KEY_LOGGING = @"SOFTWARE\Wow6432Node\Beldemex\Logging";
        private const string REG_VALUE_DEFAULT_LOG_DIRECTORY = "DefaultLogDirectory";

        private string _defaultLogDirectory = string.Empty;
        public string DefaultLogDirectory
        {
            get { return _defaultLogDirectory; }
            set { _defaultLogDirectory = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// With no value stored, the default directory is Logs under the program data folder.
        /// </summary>
        public async Task<bool> ReadOptionsAsync()
        {
            string fallback = System.IO.Path.Combine(Utilities.ProgramDataBeldemexPath(), "Logs");
            DefaultLogDirectory = fallback;
            return await Utilities.UseSubKeyAsync(REG_KEY_LOGGING, true, false, async key =>
                DefaultLogDirectory = await key.GetValueAsync<string>(REG_VALUE_DEFAULT_LOG_DIRECTORY, fallback));
        }

        public async Task<bool> SaveOptionsAsync()
        {
            return await Utilities.UseSubKeyAsync(REG_KEY_LOGGING, true, false, key =>
                key.SetValueAsync(REG_VALUE_DEFAULT_LOG_DIRECTORY, DefaultLogDirectory));
        }
    }
}
