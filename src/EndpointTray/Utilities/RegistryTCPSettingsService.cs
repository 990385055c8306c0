/*
 * Loads RegistryTCPSettings from the registry and saves them back. Load first reads InstallPath
 * and Version from the product key, then reads the connection values from its TCP subkey. Where a
 * value is absent, the default passed to GetValueAsync is used. The stored password is decrypted,
 * and IsDirty is finally set from ConnectBtnEnabled. Save writes the same TCP values, with the
 * password encrypted, and reports whether the key could be opened. Both call a partial hook last,
 * inside the open TCP key.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using System.Net;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess;

namespace EndpointClientTray.Utilities
{
    using Utilities = Beldemex.Library.RegistryAccess.Utilities;

    public partial class RegistryTCPSettingsService : IDataProvider<RegistryTCPSettings>, IDataSource<RegistryTCPSettings>
    {
        /// <summary>
        /// default for int is 0, so AutoLogin reads as off when the value is missing.
        /// </summary>
        private const int REG_DEFAULT_TCP_AUTO_LOGIN = default; 
        private const int REG_DEFAULT_TCP_CREDENTIALS = 1;    
        /// <summary>
        /// Port used when no ServerPort value exists.
        /// </summary>
        private const int REG_DEFAULT_TCP_SERVER_PORT = 4600; 
        private const int REG_DEFAULT_TCP_JOB_MESSAGES = 1; 
        private const string REG_DEFAULT_TCP_STRING = "";
        /// <summary>
        /// An instance field rather than a const, since array constants are not allowed in C#. An
        /// empty array is the fallback when no stored password exists.
        /// </summary>
        private byte[] REG_DEFAULT_PASSWORD_ARRAY = Array.Empty<byte>();  
        private const string REG_VALUE_TCP_AUTO_LOGIN = "AutoLogin";       
        private const string REG_VALUE_TCP_CREDENTIALS = "RememberCredentials";
        private const string REG_VALUE_TCP_SERVER_PORT = "ServerPort";
        private const string REG_VALUE_TCP_SERVER_ADDRESS = "ServerAddress";
        private const string REG_VALUE_TCP_USER_DOMAIN = "UserDomain";
        private const string REG_VALUE_TCP_USER_NAME = "UserName";
        private const string REG_VALUE_TCP_USER_PASSWORD = "UserPassword";
        private const string REG_VALUE_TCP_JOB_MESSAGES = "JobMessages";

        public async Task<RegistryTCPSettings> Load()
        {
            var settings = new RegistryTCPSettings();

            // If this key is null, InstallPath and Version stay null on the new settings object.
            using (var key = await Utilities.CreateSubKeyAsync(@"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client", true, false))
            {
                if (key != null)
                {
                    settings.InstallPath = await Utilities.GetValueAsync<string>(key, "InstallPath", REG_DEFAULT_TCP_STRING);
                    settings.Version = await Utilities.GetValueAsync<string>(key, "Version", REG_DEFAULT_TCP_STRING);
                }
            }

            using (var key = await Utilities.CreateSubKeyAsync(@"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client\TCP", false, true))
            {
                if (key != null)
                {
                    // Booleans are stored as integers, and any nonzero value reads as true.
                    settings.AutoLogin = await Utilities.GetValueAsync<int>(key, REG_VALUE_TCP_AUTO_LOGIN, REG_DEFAULT_TCP_AUTO_LOGIN) != 0;
                    settings.RememberCredentials = await Utilities.GetValueAsync<int>(key, REG_VALUE_TCP_CREDENTIALS, REG_DEFAULT_TCP_CREDENTIALS) != 0;
                    // The int is cast to uint in the default unchecked context, so a stored 4600
                    // stays 4600 but a negative value such as -1 becomes 4294967295.
                    settings.ServerPort = (uint)(await Utilities.GetValueAsync<int>(key, REG_VALUE_TCP_SERVER_PORT, REG_DEFAULT_TCP_SERVER_PORT));
                    settings.ServerAddress = await Utilities.GetValueAsync<string>(key, REG_VALUE_TCP_SERVER_ADDRESS, REG_DEFAULT_TCP_STRING);
                    settings.UserDomain = await Utilities.GetValueAsync<string>(key, REG_VALUE_TCP_USER_DOMAIN, REG_DEFAULT_TCP_STRING);
                    settings.UserName = await Utilities.GetValueAsync<string>(key, REG_VALUE_TCP_USER_NAME, REG_DEFAULT_TCP_STRING);

                    var passwordArray = await Utilities.GetValueAsync<byte[]>(key, REG_VALUE_TCP_USER_PASSWORD, REG_DEFAULT_PASSWORD_ARRAY);
                    // Reading Password back from a NetworkCredential gives the decrypted value as
                    // a plain string.
                    settings.UserPassword = new NetworkCredential(string.Empty, EncryptDecrypt.DecryptPassword(passwordArray)).Password;
                    // Replacing null with "" keeps ConnectBtnEnabled's Length check from throwing.
                    if(settings.UserPassword == null) { settings.UserPassword = ""; }

                    settings.JobMessages = await Utilities.GetValueAsync<int>(key, REG_VALUE_TCP_JOB_MESSAGES, REG_DEFAULT_TCP_JOB_MESSAGES) != 0;
                    LoadProgramModes(key, settings);
                    // This must come after every setter and after LoadProgramModes, because each
                    // of them sets IsDirty to true. Complete settings load as clean. Incomplete
                    // ones, such as an empty password, stay dirty.
                    settings.IsDirty = !settings.ConnectBtnEnabled;
                }
            }//dispose key

            return settings;
        }

        /// <summary>
        /// Program modes exist only in the later tray, whose build implements these two; here
        /// they compile to nothing.
        /// </summary>
        partial void LoadProgramModes(RegistryKey key, RegistryTCPSettings settings);
        partial void SaveProgramMode(RegistryKey key, RegistryTCPSettings settings);

        /// <summary>
        /// Returns false only when the TCP key cannot be opened, in which case nothing is written.
        /// Exceptions from the writes propagate to the caller. IsDirty is not reset here.
        /// </summary>
        public async Task<bool> Save(RegistryTCPSettings settings)
        {
            bool success = false;

            using (var key = await Utilities.CreateSubKeyAsync(@"SOFTWARE\Beldemex\ScrewDrivers\Endpoint Client\TCP", false, true))
            {
                if (key != null)
                {
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_AUTO_LOGIN, settings.AutoLogin ? 1 : 0);
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_CREDENTIALS, settings.RememberCredentials ? 1 : 0);
                    // Written directly with an explicit DWord kind, so the port is stored as a
                    // 32-bit integer matching Load's int read.
                    key.SetValue(REG_VALUE_TCP_SERVER_PORT, settings.ServerPort, RegistryValueKind.DWord);
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_SERVER_ADDRESS, settings.ServerAddress);
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_USER_DOMAIN, settings.UserDomain);
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_USER_NAME, settings.UserName);
                    // Encrypted bytes are stored; Load reverses this with DecryptPassword.
                    var array = EncryptDecrypt.EncryptPassword(settings.UserPassword);
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_USER_PASSWORD, array);
                    await Utilities.SetValueAsync(key, REG_VALUE_TCP_JOB_MESSAGES, settings.JobMessages ? 1 : 0);
                    // Runs while the key is still open, after all other values are written.
                    SaveProgramMode(key, settings);

                    success = true;

                }//-- if key !null
            }//-- dispose key

            return success;
        }
    }
}
