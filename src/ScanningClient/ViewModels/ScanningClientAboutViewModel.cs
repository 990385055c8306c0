using System;
using System.Threading.Tasks;
using System.Windows;
using Custom_Controls.About;
using Custom_Controls.RegisterCitrixPlugin;
using ScanningClient.Properties;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess.Scanning;
using Beldemex.Library.ScrewDriverFiles;

namespace ScanningClient.ViewModels
{
    /// <summary>
    /// View model for the About window.
    /// </summary>
    public class ScanningClientAboutViewModel : SimplifyViewModel
    {
        #region Constants

        /// <summary>
        /// Constant for the RDP plugin file path to the 32-bit dll.
        /// </summary>
        private const string RDP_PLUGIN_32_DLL_RELATIVE_PATH = "vt2rdp32.dll";

        /// <summary>
        /// Constant for the RDP plugin file path to the 64-bit dll.
        /// </summary>
        private const string RDP_PLUGIN_64_DLL_RELATIVE_PATH = "vt2rdp64.dll";

        #endregion Constants

        #region Private Data

        /// <summary>
        /// Backing field for SettingsService.
        /// </summary>
        private readonly IDataProvider<ScanningClientSettings> _settingsService;

        /// <summary>
        /// Backing field for InstallPath.
        /// </summary>
        private string _installPath;

        /// <summary>
        /// Backing field for RdpPluginVersion.
        /// </summary>
        private string _rdpPluginVersion;

        /// <summary>
        /// Backing field for RegisterCitrixPluginViewModel.
        /// </summary>
        private RegisterCitrixPluginViewModel _registerCitrixPluginViewModel;

        /// <summary>
        /// Backing field for AboutViewModel.
        /// </summary>
        private AboutViewModel _aboutViewModel;

        /// <summary>
        /// Backing field for LoadCommandAsync property.
        /// </summary>
        private IAsyncCommand _loadCommandAsync;

        #endregion Private Data

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ViewModel.
        /// </summary>
        /// <param name="settingsService">Service for saving and getting scanning client settings.</param>
        /// <param name="fileSource">The source for file information.</param>
        /// <param name="citrixPluginRegister">Service for registering the Citrix plugin.</param>
        public ScanningClientAboutViewModel(IDataProvider<ScanningClientSettings> settingsService, IDataSource<System.Collections.Generic.IEnumerable<ScrewDriverFile>> fileSource, ICitrixPluginRegister citrixPluginRegister)
        {
            _settingsService = settingsService;

            // The version for the About content is read from the value named Version under this
            // registry key.
            AboutViewModel = new AboutViewModel(fileSource, @"SOFTWARE\Beldemex\ScrewDrivers\Scanning Client", "Version");
            RegisterCitrixPluginViewModel = new RegisterCitrixPluginViewModel(citrixPluginRegister);

            // The load is started without being awaited, so InstallPath and RdpPluginVersion show
            // as empty until it finishes.
            LoadCommandAsync.ExecuteAsync(null);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Gets/sets the install path.
        /// </summary>
        public string InstallPath
        {
            get => _installPath;
            private set
            {
                _installPath = value;
                this.OnPropertyChanged(nameof(InstallPath));
            }
        }

        /// <summary>
        /// Gets/sets the RDP plugin version.
        /// </summary>
        public string RdpPluginVersion
        {
            get => _rdpPluginVersion;
            private set
            {
                _rdpPluginVersion = value;
                this.OnPropertyChanged(nameof(RdpPluginVersion));
            }
        }

        /// <summary>
        /// Gets/sets the viewmodel for the embedded Register Citrix Plugin content viewmodel.
        /// </summary>
        public RegisterCitrixPluginViewModel RegisterCitrixPluginViewModel
        {
            get => _registerCitrixPluginViewModel;
            set
            {
                _registerCitrixPluginViewModel = value;
                OnPropertyChanged(nameof(RegisterCitrixPluginViewModel));
            }
        }

        /// <summary>
        /// Gets/sets the viewmodel for the embedded About content.
        /// </summary>
        public AboutViewModel AboutViewModel
        {
            get => _aboutViewModel;
            set
            {
                _aboutViewModel = value;
                OnPropertyChanged(nameof(AboutViewModel));
            }
        }

        #endregion Properties

        #region Public Commands

        /// <summary>
        /// Gets the command to Load the info.
        /// </summary>
        public IAsyncCommand LoadCommandAsync => _loadCommandAsync ?? (_loadCommandAsync = new ExecuteConsoleCommandAsync<bool>(() => LoadAsync()));

        #endregion Public Commands

        #region Private Command Methods

        /// <summary>
        /// Loads the info
        /// </summary>
        /// <returns></returns>
        private async Task<bool> LoadAsync()
        {
            bool success = true;

            try
            {
                ScanningClientSettings settings = await _settingsService.Load();
                this.InstallPath = settings.InstallPath;

                // The file name is appended directly to InstallPath with no separator, so
                // InstallPath must already end with one. "C:\App\" becomes "C:\App\vt2rdp64.dll".
                // The DLL is chosen by the bitness of the operating system, not of this process.
                var dllPath = settings.InstallPath + (Environment.Is64BitOperatingSystem
                                                        ? RDP_PLUGIN_64_DLL_RELATIVE_PATH
                                                        : RDP_PLUGIN_32_DLL_RELATIVE_PATH);

                var dllName = FileUtility.GetFileName(dllPath);
                var dllVersion = FileUtility.GetFileVersion(dllPath);
                

                // When no file name is found, RdpPluginVersion keeps its previous value; it is not
                // cleared.
                if (!string.IsNullOrEmpty(dllName))
                {
                    this.RdpPluginVersion = $"{dllName}: {dllVersion}";
                }
            }
            catch (Exception)
            {
                success = false;
                MessageBox.Show(Resources.ConfigurationLoadFail, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK);
            }

            return success;
        }

        #endregion Private Command Methods
    }
}
