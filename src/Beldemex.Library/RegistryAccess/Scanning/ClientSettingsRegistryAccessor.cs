/*
 * Reads and writes the scanning client's settings as named values under a registry key, converting
 * each one to and from a ScanningClientSettings object. Load opens the client root key and reads
 * every value, using a default for any that is missing. It converts the stored integers to
 * booleans, fractions, unsigned numbers or enums, then clears the dirty flag. Save converts the
 * values back and writes them under the client root key, then under the WOW64 root key, stopping
 * at the first failure. Every key opened is closed in a finally block, and the same _isAdmin flag
 * shapes how each key is opened.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Win32;
using Beldemex.Library.DataAccess;

namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// Acts as both provider and source for the same settings type: Load builds a settings object
    /// and Save persists one.
    /// </summary>
    public class ClientSettingsRegistryAccessor : IDataProvider<ScanningClientSettings>, IDataSource<ScanningClientSettings>
    {
        /// <summary>
        /// Registry value names shared by Load and Save; if one is renamed, values already stored
        /// under the old name are no longer read, and Load silently falls back to the default.
        /// </summary>
        public const string REG_OPTION_VIRTUAL_SCANNING = "Enabled";
        public const string REG_OPTION_BLANK_MARGIN_TOP = "BlankMarginTop";
        public const string REG_OPTION_BLANK_MARGIN_BOTTOM = "BlankMarginBottom";
        public const string REG_OPTION_BLANK_MARGIN_LEFT = "BlankMarginLeft";
        public const string REG_OPTION_BLANK_MARGIN_RIGHT = "BlankMarginRight";
        public const string REG_OPTION_BLANK_THRESHOLD = "BlankThreshold";
        public const string REG_OPTION_CAM_MIN_RESOLUTION_X = "CamMinXResolution";
        public const string REG_OPTION_CAM_MIN_RESOLUTION_Y = "CamMinYResolution";
        public const string REG_OPTION_CAM_SNAPSHOT_DELAY = "CamSnapshotDelay";
        public const string REG_OPTION_CAM_SNAPSHOT_DURATION = "CamSnapshotDuration";
        public const string REG_OPTION_CAM_SNAPSHOT_SINGLE = "CamSnapshotSingle";
        public const string REG_OPTION_CHANNEL_COMPRESSION = "ChannelCompression";
        public const string REG_OPTION_CHANNEL_ENCRYPTION = "ChannelEncryption";
        public const string REG_OPTION_DETECT_BLANK_DUPLEX_PAGE = "DetectBlankDuplexPage";
        public const string REG_OPTION_SESSION_LOCK = "SessionLock";
        public const string REG_OPTION_USE_TWAIN = "UseWindowsTwainDSM";
        public const string REG_OPTION_VERBOSE = "Verbose";
        public const string REG_OPTION_INSTALL_PATH = "InstallPath";

        #region "Constants"

        private const string INSTALL_PATH_DEFAULT = @"C:\Program Files\Beldemex\ScrewDrivers\Scanning Client\";
        /// <summary>
        /// Boolean options are stored as integers, and Load treats only exactly 1 as true, so a
        /// stored 2 or -1 reads as false.
        /// </summary>
        private const int VIRTUAL_SCANNING_ENABLED_DEFAULT = 1;
        /// <summary>
        /// Load divides the stored integer by 100.0, so this 50 becomes a margin of 0.5; Save
        /// multiplies by 100 and rounds on the way back.
        /// </summary>
        private const int BLANK_MARGIN_TOP_DEFAULT = 50; // 0.5f
        private const int BLANK_MARGIN_BOTTOM_DEFAULT = 50; // 0.5f
        private const int BLANK_MARGIN_LEFT_DEFAULT = 50; // 0.5f
        private const int BLANK_MARGIN_RIGHT_DEFAULT = 50; // 0.5f
        private const int BLANK_THRESHOLD_DEFAULT = 85;

        private const int CAMERA_SNAPSHOT_DELAY_DEFAULT = 200;
        private const int CAMERA_SNAPSHOT_DURATION_DEFAULT = 100;
        private const int CAMERA_MIN_RESOLUTION_X_DEFAULT = 0;
        private const int CAMERA_MIN_RESOLUTION_Y_DEFAULT = 0;
        private const int IS_SINGLE_CAMERA_SNAPSHOT_DEFAULT = 1;

        /// <summary>
        /// Passed to GetValue as their integer values, matching the form in which Save writes the
        /// enums.
        /// </summary>
        private const ChannelCompression CHANNEL_COMPRESSION_DEFAULT = ChannelCompression.Default;
        private const ChannelEncryption CHANNEL_ENCRYPTION_DEFAULT = ChannelEncryption.Default;

        private const int DETECT_BLANK_DUPLEX_DEFAULT = 1;
        private const int IS_SESSION_LOCK_DEFAULT = 0;
        private const int IS_VERBOSE_DEFAULT = 1;
        private const int USE_TWAIN_DEFAULT = 0;

        #endregion // End of Constants

        /// <summary>
        /// Decides how every key is opened: it is passed to CreateSubKeyAsync together with its
        /// negation in Load, GetInstallPath and Save.
        /// </summary>
        private readonly bool _isAdmin;

        public ClientSettingsRegistryAccessor(bool isAdmin = true)
        {
            _isAdmin = isAdmin;
        }

        /// <summary>
        /// Returns null when CreateSubKeyAsync yields no key. Exceptions are not caught here: a
        /// stored value of another kind, such as a string where an integer is expected, makes its
        /// (int) cast throw InvalidCastException, which propagates after the key is closed.
        /// </summary>
        public async Task<ScanningClientSettings> Load()
        {
            ScanningClientSettings settings = null;
            RegistryKey key = null;
            try
            {
                key = await Utilities.CreateSubKeyAsync(Definitions.REG_KEY_SCAN_CLIENT_ROOT, _isAdmin, !_isAdmin);

                if (key != null)
                {
                    // Retrieve settings from the registry.
                    settings = new ScanningClientSettings();

                    settings.InstallPath = await GetInstallPath(key);
                    // Each value is read on a thread-pool task and awaited before the next, so the
                    // reads run one after another, not in parallel.
                    settings.VirtualScanningEnabled = await Task.Run(() => ((int)key.GetValue(REG_OPTION_VIRTUAL_SCANNING, VIRTUAL_SCANNING_ENABLED_DEFAULT)) == 1);
                    settings.BlankMarginTop = await Task.Run(() => ((int)key.GetValue(REG_OPTION_BLANK_MARGIN_TOP, BLANK_MARGIN_TOP_DEFAULT))/100.0);
                    settings.BlankMarginBottom = await Task.Run(() => ((int)key.GetValue(REG_OPTION_BLANK_MARGIN_BOTTOM, BLANK_MARGIN_BOTTOM_DEFAULT))/100.0);
                    settings.BlankMarginLeft = await Task.Run(() => ((int)key.GetValue(REG_OPTION_BLANK_MARGIN_LEFT, BLANK_MARGIN_LEFT_DEFAULT))/100.0);
                    settings.BlankMarginRight = await Task.Run(() => ((int)key.GetValue(REG_OPTION_BLANK_MARGIN_RIGHT, BLANK_MARGIN_RIGHT_DEFAULT))/100.0);
                    settings.BlankThreshold = await Task.Run(() => (int)key.GetValue(REG_OPTION_BLANK_THRESHOLD, BLANK_THRESHOLD_DEFAULT));
                    settings.CameraSnapshotDelayMilliseconds = await Task.Run(() => (int)key.GetValue(REG_OPTION_CAM_SNAPSHOT_DELAY, CAMERA_SNAPSHOT_DELAY_DEFAULT));
                    settings.CameraSnapshotDurationMilliseconds = await Task.Run(() => (int)key.GetValue(REG_OPTION_CAM_SNAPSHOT_DURATION, CAMERA_SNAPSHOT_DURATION_DEFAULT));
                    // The stored integer is cast to uint, and Save casts it back with (int), so in
                    // an unchecked context the bit pattern round-trips: -1 loads as 4294967295 and
                    // is written back as -1.
                    settings.CameraMinimumResolutionX = (uint)await Task.Run(() => (int)key.GetValue(REG_OPTION_CAM_MIN_RESOLUTION_X, CAMERA_MIN_RESOLUTION_X_DEFAULT));
                    settings.CameraMinimumResolutionY = (uint)await Task.Run(() => (int)key.GetValue(REG_OPTION_CAM_MIN_RESOLUTION_Y, CAMERA_MIN_RESOLUTION_Y_DEFAULT));
                    settings.IsSingleCameraSnapshot = await Task.Run(() => ((int)key.GetValue(REG_OPTION_CAM_SNAPSHOT_SINGLE, IS_SINGLE_CAMERA_SNAPSHOT_DEFAULT)) == 1);
                    // Any stored integer becomes the enum value without a range check, so a number
                    // with no named member is kept as it is.
                    settings.ChannelCompression = (ChannelCompression)await Task.Run(() => (int)key.GetValue(REG_OPTION_CHANNEL_COMPRESSION, (int)CHANNEL_COMPRESSION_DEFAULT));
                    settings.ChannelEncryption = (ChannelEncryption)await Task.Run(() => (int)key.GetValue(REG_OPTION_CHANNEL_ENCRYPTION, (int)CHANNEL_ENCRYPTION_DEFAULT));
                    settings.DetectBlankDuplexPage = await Task.Run(() => ((int)key.GetValue(REG_OPTION_DETECT_BLANK_DUPLEX_PAGE, DETECT_BLANK_DUPLEX_DEFAULT)) == 1);
                    settings.IsSessionLock = await Task.Run(() => ((int)key.GetValue(REG_OPTION_SESSION_LOCK, IS_SESSION_LOCK_DEFAULT)) == 1);
                    settings.AlertVirtualChannelErrors = await Task.Run(() => ((int)key.GetValue(REG_OPTION_VERBOSE, IS_VERBOSE_DEFAULT)) == 1);
                    settings.UseTwainDataSourceManager = await Task.Run(() => ((int)key.GetValue(REG_OPTION_USE_TWAIN, USE_TWAIN_DEFAULT)) == 1);
                   
                    // The custom flag is the inverse of what UpdateCameraMinimumResolution
                    // returns; Save reads this flag to decide whether to call
                    // UpdateCameraResolutionDimensions.
                    settings.IsCustomMinimumResolution = !settings.UpdateCameraMinimumResolution();
                    // Cleared last, after every property setter has run, so a freshly loaded
                    // object counts as unchanged.
                    settings.IsDirty = false;
                }
            }
            finally
            {
                key?.Close();
            }

            return settings;
        }

        /// <summary>
        /// Unlike Load, this swallows any exception and returns an empty string, which is also the
        /// result when no key is opened; a missing value yields the default install path.
        /// </summary>
        public async Task<string> GetInstallPath()
        {
            string installPath = string.Empty;
            RegistryKey key = null;
            try
            {
                key = await Utilities.CreateSubKeyAsync(Definitions.REG_KEY_SCAN_CLIENT_ROOT, _isAdmin, !_isAdmin);

                if (key != null)
                {
                    installPath = await GetInstallPath(key);
                }
            }
            catch
            {
                installPath = string.Empty;
            }
            finally
            {
                key?.Close();
            }

            return installPath;
        }

        /// <summary>
        /// Writes to the WOW64 root key only if the client root key write succeeded; the result is
        /// true only when both succeed, and a failure on the second leaves the first key already
        /// written.
        /// </summary>
        public async Task<bool> Save(ScanningClientSettings settings)
        {
            var isSuccess = await Save(Definitions.REG_KEY_SCAN_CLIENT_ROOT, settings);
            if (isSuccess)
                isSuccess = await Save(Definitions.REG_KEY_WOW64_SCAN_CLIENT_ROOT, settings);
            return isSuccess;
        }

        /// <summary>
        /// Returns false without touching settings when no key is opened, and false on any
        /// exception, including one thrown partway through the writes, when some values may already
        /// be stored.
        /// </summary>
        private async Task<bool> Save(string keyPath, ScanningClientSettings settings)
        {
            bool success = false;
            RegistryKey key = null;

            try
            {
                key = await Utilities.CreateSubKeyAsync(keyPath, _isAdmin, !_isAdmin);

                if (key != null)
                {
                    // Ensure the Camera minimum resolution dimensions are set correctly
                    if(!settings.IsCustomMinimumResolution)
                        settings.UpdateCameraResolutionDimensions();


                    await Task.Run(() => key.SetValue(REG_OPTION_INSTALL_PATH, settings.InstallPath));
                    await Task.Run(() => key.SetValue(REG_OPTION_VIRTUAL_SCANNING, (settings.VirtualScanningEnabled) ? 1 : 0));
                    // Margins are scaled back to hundredths and rounded with Math.Round's default
                    // to-even rule: 0.456 gives 45.6 and is stored as 46, while 0.125 gives 12.5
                    // and is stored as 12.
                    await Task.Run(() => key.SetValue(REG_OPTION_BLANK_MARGIN_TOP, (int)Math.Round((settings.BlankMarginTop*100))));
                    await Task.Run(() => key.SetValue(REG_OPTION_BLANK_MARGIN_BOTTOM, (int)Math.Round((settings.BlankMarginBottom*100))));
                    await Task.Run(() => key.SetValue(REG_OPTION_BLANK_MARGIN_LEFT, (int)Math.Round((settings.BlankMarginLeft*100))));
                    await Task.Run(() => key.SetValue(REG_OPTION_BLANK_MARGIN_RIGHT, (int)Math.Round((settings.BlankMarginRight*100))));
                    await Task.Run(() => key.SetValue(REG_OPTION_BLANK_THRESHOLD, settings.BlankThreshold));
                    await Task.Run(() => key.SetValue(REG_OPTION_CAM_SNAPSHOT_DELAY, settings.CameraSnapshotDelayMilliseconds));
                    await Task.Run(() => key.SetValue(REG_OPTION_CAM_SNAPSHOT_DURATION, settings.CameraSnapshotDurationMilliseconds));
                    await Task.Run(() => key.SetValue(REG_OPTION_CAM_MIN_RESOLUTION_X, (int)settings.CameraMinimumResolutionX));
                    await Task.Run(() => key.SetValue(REG_OPTION_CAM_MIN_RESOLUTION_Y, (int)settings.CameraMinimumResolutionY));
                    await Task.Run(() => key.SetValue(REG_OPTION_CAM_SNAPSHOT_SINGLE, (settings.IsSingleCameraSnapshot) ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_CHANNEL_COMPRESSION, (int)settings.ChannelCompression));
                    await Task.Run(() => key.SetValue(REG_OPTION_CHANNEL_ENCRYPTION, (int)settings.ChannelEncryption));
                    await Task.Run(() => key.SetValue(REG_OPTION_DETECT_BLANK_DUPLEX_PAGE, (settings.DetectBlankDuplexPage) ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_SESSION_LOCK, (settings.IsSessionLock) ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_VERBOSE, (settings.AlertVirtualChannelErrors) ? 1 : 0));
                    await Task.Run(() => key.SetValue(REG_OPTION_USE_TWAIN, (settings.UseTwainDataSourceManager) ? 1 : 0));

                    // Set after each successful key write, so it is already false if the later
                    // WOW64 write fails.
                    settings.IsDirty = false;
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                key?.Close();
            }

            return success;
        }

        /// <summary>
        /// Returns the default install path, which ends in a backslash, when the value is missing;
        /// a non-string value makes the cast throw InvalidCastException.
        /// </summary>
        private async Task<string> GetInstallPath(RegistryKey key)
        {
            return await Task.Run(() => (string)key.GetValue(
                REG_OPTION_INSTALL_PATH,
                INSTALL_PATH_DEFAULT));
        }
    }
}
