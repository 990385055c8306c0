/*
 * Maps each scanning server setting to one named integer or string value under a single HKLM key,
 * turning integers into booleans and enums on load and back into integers on save. Load reads only
 * the native key and builds a new settings object. The path-taking Save writes every value to the
 * key it is given, and the one-argument Save calls it for the native path and then the Wow6432Node
 * path. Nothing is kept between calls; each call opens and closes its own key handle, and a
 * successful load or write clears IsDirty.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using Microsoft.Win32;
    using Beldemex.Library.DataAccess;

    /// <summary>
    /// Server-wide scanning settings, read from HKLM only and written to both the native and
    /// Wow6432Node roots.
    /// </summary>
    public class ServerSettingsRegistryAccessor : IDataSource<ScanningServerSettings>, IDataProvider<ScanningServerSettings>
    {
        private const string REG_KEY_SERVER_ROOT = @"SOFTWARE\Beldemex\ScrewDrivers\Scanning";
        private const string REG_KEY_WOW_SERVER_ROOT = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Scanning";
        private const string REG_OPTION_VIRTUAL_SCANNING = "Enabled";
        private const string REG_OPTION_IMAGE_PACKET_SIZE = "ImagePacketSize";
        private const string REG_OPTION_NAMING_SCHEME = "NamingScheme";
        private const string REG_OPTION_WARN_NO_CLIENT_PLUGIN = "WarnNoClientPlugin";
        private const string REG_OPTION_WARN_NO_SCANNERS = "WarnNoScanners";
        private const string REG_OPTION_SUPPRESS_SECONDARY_UI = "SuppressSecondaryUI";
        private const string REG_OPTION_FORCE_PRIMARY_UI = "TwainDSShowUI";
        private const string REG_OPTION_APPEND_DRIVER_TYPE = "AppendDriverType";
        private const string REG_OPTION_IMAGE_DATA_COMPRESSION = "ImageDataCompression";
        private const string REG_OPTION_DATA_COMPRESSION = "DataCompression";
        private const string REG_OPTION_AUTOMATIC_CLIENT_UPDATES = "ClientUpdate";
        private const string REG_OPTION_SCANNING_SERVER_INSTALL_PATH = "InstallPath";

        /// <summary>
        /// Used only when InstallPath is absent. Save always writes settings.InstallPath back, and
        /// a null path makes SetValue throw, which Save turns into false.
        /// </summary>
        private const string INSTALL_PATH_DEFAULT = @"C:\Program Files\Beldemex\ScrewDrivers\Scanning\";
        /// <summary>
        /// Load compares a stored value with this constant, and Save writes the same constant for
        /// true. A missing value therefore loads as true, and a true setting writes 1, which loads
        /// back as true.
        /// </summary>
        private const int ENABLED_DEFAULT = 1;
        private const int AUTOMATIC_CLIENT_UPDATES_DEFAULT = 1;
        private const int APPEND_DRIVER_TYPE_DEFAULT = 1;
        /// <summary>
        /// Paired with an equality test against 1 in Load, so a missing value loads as false.
        /// </summary>
        private const int PRIMARY_UI_DEFAULT = 0;
        private const int SECONDARY_UI_DEFAULT = 0;
        private const int WARN_NO_SCANNERS_DEFAULT = 0;
        private const int WARN_NO_CLIENT_PLUGIN_DEFAULT = 0;
        private const NamingScheme NAMING_SCHEME_DEFAULT = NamingScheme.Name;
        /// <summary>
        /// Data compression counts as on only when the stored value is exactly 2. Any other nonzero
        /// value loads as off, and Save writes 2 or 0.
        /// </summary>
        private const int DATA_COMPRESSION_ENABLED_DEFAULT = 2;
        private const ImageDataCompression IMAGE_DATA_COMPRESSION_SPEED_DEFAULT = ImageDataCompression.Fast;
        private const ImagePacketSize IMAGE_PACKET_SIZE_DEFAULT = ImagePacketSize.K512;

        /// <summary>
        /// A value stored with a different registry kind makes its cast throw. Load has no catch,
        /// so the exception reaches the caller after the key is closed.
        /// </summary>
        public async Task<ScanningServerSettings> Load()
        {
            ScanningServerSettings settings = null;
            RegistryKey key = null;
            try
            {
                // The literals pin this to HKLM; the third argument is the inverse of the second,
                // as in the scanner accessors.
                key = await Utilities.CreateSubKeyAsync(REG_KEY_SERVER_ROOT, true, false);
                if (key != null)
                {
                    // Settings stored against a default constant are true only when the value
                    // equals that constant. The UI and warning flags instead test for 1. A missing
                    // value takes the default, so for example a missing Enabled value loads as
                    // true.
                    settings = new ScanningServerSettings()
                    {
                        InstallPath = await Task.Run(() => (string)key.GetValue(REG_OPTION_SCANNING_SERVER_INSTALL_PATH, INSTALL_PATH_DEFAULT)),
                        VirtualScanningEnabled = await Task.Run(() => (int)key.GetValue(REG_OPTION_VIRTUAL_SCANNING, ENABLED_DEFAULT)==ENABLED_DEFAULT),
                        AutomaticClientUpdatesEnabled = await Task.Run(()=>(int)key.GetValue(REG_OPTION_AUTOMATIC_CLIENT_UPDATES, AUTOMATIC_CLIENT_UPDATES_DEFAULT)==AUTOMATIC_CLIENT_UPDATES_DEFAULT),
                        DataCompressionEnabled = await Task.Run(() => (int)key.GetValue(REG_OPTION_DATA_COMPRESSION, DATA_COMPRESSION_ENABLED_DEFAULT)==DATA_COMPRESSION_ENABLED_DEFAULT),
                        AppendDriverTypeToName = await Task.Run(() => (int)key.GetValue(REG_OPTION_APPEND_DRIVER_TYPE, APPEND_DRIVER_TYPE_DEFAULT)==APPEND_DRIVER_TYPE_DEFAULT),
                        ForcePrimaryUI = await Task.Run(() => (int)key.GetValue(REG_OPTION_FORCE_PRIMARY_UI, PRIMARY_UI_DEFAULT)==1),
                        SuppressSecondaryUI = await Task.Run(() => (int)key.GetValue(REG_OPTION_SUPPRESS_SECONDARY_UI, SECONDARY_UI_DEFAULT)==1),
                        WarnNoScanners = await Task.Run(()=> (int)key.GetValue(REG_OPTION_WARN_NO_SCANNERS, WARN_NO_SCANNERS_DEFAULT)==1),
                        WarnNoClientPlugin = await Task.Run(() => (int)key.GetValue(REG_OPTION_WARN_NO_CLIENT_PLUGIN, WARN_NO_CLIENT_PLUGIN_DEFAULT)==1),
                        NamingScheme = await Task.Run(() => (NamingScheme)(int)key.GetValue(REG_OPTION_NAMING_SCHEME, NAMING_SCHEME_DEFAULT)),
                        ImageDataCompressionSpeed = await Task.Run(() => (ImageDataCompression)(int)key.GetValue(REG_OPTION_IMAGE_DATA_COMPRESSION, (int)IMAGE_DATA_COMPRESSION_SPEED_DEFAULT)),
                        ImagePacketSize = await Task.Run(() => (ImagePacketSize)(int)key.GetValue(REG_OPTION_IMAGE_PACKET_SIZE, (int)IMAGE_PACKET_SIZE_DEFAULT))
                    };
                    // Cleared only after the initializer has assigned every property, so a freshly
                    // loaded object starts out unchanged.
                    settings.IsDirty = false;
                }
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            
            // Null only when no key handle was obtained. Failed reads throw rather than return
            // null.
            return settings;
        }

        /// <summary>
        /// Native root first, then Wow6432Node. The second write is skipped if the first fails.
        /// </summary>
        public async Task<bool> Save(ScanningServerSettings settings)
        {
            var success = await this.Save(REG_KEY_SERVER_ROOT, settings);
            if(success)
            {
                success = await this.Save(REG_KEY_WOW_SERVER_ROOT, settings);
            }
            return success;
        }

        /// <summary>
        /// This overload is public and writes to whatever path it is given, always in HKLM. Only
        /// the one-argument Save pairs the native and Wow6432Node roots.
        /// </summary>
        public async Task<bool> Save(string keyPath, ScanningServerSettings settings)
        {
            bool success = false;
            RegistryKey key = null;
            try
            {
                key = await Utilities.CreateSubKeyAsync(keyPath, true, false);
                if (key != null)
                {
                    await Task.Run(() => key.SetValue(REG_OPTION_SCANNING_SERVER_INSTALL_PATH, settings.InstallPath));
                    // True writes the constant that Load compares against, so each flag
                    // round-trips. For example, DataCompressionEnabled true writes 2 and reloads
                    // as true, and false writes 0 and reloads as false.
                    await Task.Run(() => key.SetValue(REG_OPTION_VIRTUAL_SCANNING, settings.VirtualScanningEnabled ? ENABLED_DEFAULT : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_AUTOMATIC_CLIENT_UPDATES, settings.AutomaticClientUpdatesEnabled ? AUTOMATIC_CLIENT_UPDATES_DEFAULT : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_DATA_COMPRESSION, settings.DataCompressionEnabled ? DATA_COMPRESSION_ENABLED_DEFAULT : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_APPEND_DRIVER_TYPE, settings.AppendDriverTypeToName ? APPEND_DRIVER_TYPE_DEFAULT : 0));
                    // These four flags are written as 1 or 0 to match Load's test for exactly 1.
                    await Task.Run(() => key.SetValue(REG_OPTION_FORCE_PRIMARY_UI, settings.ForcePrimaryUI ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_SUPPRESS_SECONDARY_UI, settings.SuppressSecondaryUI ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_WARN_NO_SCANNERS, settings.WarnNoScanners ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_WARN_NO_CLIENT_PLUGIN, settings.WarnNoClientPlugin ? 1 : 0));
                    // Enums are stored as their integer value. Load casts the integer back without
                    // a range check, so any stored number loads as some enum value.
                    await Task.Run(() => key.SetValue(REG_OPTION_NAMING_SCHEME, (int)settings.NamingScheme));
                    // Image compression has no separate on/off value. 0 means disabled, so a speed
                    // enum member whose value is 0 could not be told apart from "off" after a
                    // reload.
                    await Task.Run(() => key.SetValue(REG_OPTION_IMAGE_DATA_COMPRESSION, settings.ImageDataCompressionEnabled ? (int)settings.ImageDataCompressionSpeed : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_IMAGE_PACKET_SIZE, (int)settings.ImagePacketSize));
                    // The settings object is marked clean after each successful write, including
                    // the native one. If the Wow6432Node write then fails, IsDirty is already
                    // false even though the one-argument Save returns false.
                    settings.IsDirty = false;
                    success = true;
                }
            }
            catch (Exception)
            {
                // Values set before the exception stay in the key, so a failed write can leave
                // that key partly updated.
                success = false;
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }
            return success;
        }
    }
}
