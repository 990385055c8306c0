using System;
using System.Threading.Tasks;
using Microsoft.Win32;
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
            RegistryKey key = null;
            try
            {
                key = await Utilities.CreateSubKeyAsync(REG_KEY_LOGGING, true, false);
                string fallback = System.IO.Path.Combine(Utilities.ProgramDataBeldemexPath(), "Logs");
                DefaultLogDirectory = key == null ? fallback : await key.GetValueAsync<string>(REG_VALUE_DEFAULT_LOG_DIRECTORY, fallback);
                return key != null;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                key?.Close();
            }
        }

        public async Task<bool> SaveOptionsAsync()
        {
            RegistryKey key = null;
            try
            {
                key = await Utilities.CreateSubKeyAsync(REG_KEY_LOGGING, true, false);
                if (key == null)
                {
                    return false;
                }
                await key.SetValueAsync(REG_VALUE_DEFAULT_LOG_DIRECTORY, DefaultLogDirectory);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                key?.Close();
            }
        }
    }
}
