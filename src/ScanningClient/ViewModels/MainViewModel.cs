/*
 * Switches between the client's pages. It builds the registry-backed settings accessor, the Citrix
 * plugin register and the plugin file source once, then creates a fresh page view model for each
 * ViewType sent to UpdateViewCommandAsync. A switch happens only when _confirmClose agrees to let
 * the current page close; otherwise the page stays and the command reports false.
 */
using Custom_Controls.Logging;
using Custom_Controls.RegisterCitrixPlugin;
using ScanningClient.Models;
using ScanningClient.Models.CitrixPluginRegister;
using ScanningClient.Models.ScannerService;
using ScanningClient.Models.ScannerTesters;
using System.Collections.Generic;
using System.Threading.Tasks;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.DataAccess;
using Beldemex.Library.RegistryAccess.Scanning;
using Beldemex.Library.ScrewDriverFiles;

namespace ScanningClient.ViewModels {
	public class MainViewModel : SimplifyViewModel {
		private const string REGISTER_EXECUTABLE_NAME = "vt2ClientInstallIca.exe";

		/// <summary>
		/// Read once here and handed to both the settings accessor and the scanner service.
		/// </summary>
		private readonly bool _isAdmin;
		private readonly ClientSettingsRegistryAccessor _clientSettingsRegistryAccessor;
		private readonly ICitrixPluginRegister _citrixPluginRegister;
		private readonly IDataSource<IEnumerable<ScrewDriverFile>> _pluginFileSource;

		SimplifyViewModel selectedViewModel;
		private readonly ConfirmViewModelClose _confirmClose = new ConfirmViewModelClose();
		private IAsyncCommand _updateViewCommandAsync;

		public SimplifyViewModel SelectedViewModel {
			get { return selectedViewModel; }
			set {
				selectedViewModel = value;
				OnPropertyChanged("SelectedViewModel");
			}
		}

		public MainViewModel() {
			_isAdmin = UserUtility.IsUserMemberOfAdministratorsGroup();
			_clientSettingsRegistryAccessor = new ClientSettingsRegistryAccessor(_isAdmin);
			// The accessor must exist first, because the install path is read from it.
			_citrixPluginRegister = new ScanningCitrixPluginRegister(REGISTER_EXECUTABLE_NAME, _clientSettingsRegistryAccessor.GetInstallPath());
			_pluginFileSource = new PluginsRegistryAccessor();

			// Not awaited, so SelectedViewModel may still be null when the constructor returns.
			UpdateViewCommandAsync.ExecuteAsync(ViewType.Configuration);
		}

		public IAsyncCommand UpdateViewCommandAsync {
			get {
				return _updateViewCommandAsync ?? (_updateViewCommandAsync = new ExecuteTemplatedConsoleCommandAsync<ViewType, bool>((type) => UpdateView(type)));
			}
		}

		private async Task<bool> UpdateView(ViewType view) {
			bool success = true;
			if (await _confirmClose.Close(SelectedViewModel)) {
				switch (view) {
				case ViewType.Configuration:
					// Each visit builds a new view model, which reloads settings in its
					// constructor, so edits from an earlier visit are not carried over.
					SelectedViewModel = new GeneralConfigurationViewModel(_clientSettingsRegistryAccessor);
					break;

				case ViewType.Scanners:
					SelectedViewModel = new ScannersViewModel(new RegistryScannerService(new ExternalScannerQuerier(), _isAdmin), new ExternalScannerTester(), new ExternalScannerInfoFactory());
					break;

				case ViewType.Camera:
					SelectedViewModel = new CameraConfigurationViewModel(_clientSettingsRegistryAccessor);
					break;

				case ViewType.Logging:
					// This is the only page built through an async factory, so it is awaited here.
					SelectedViewModel = await LoggingViewModel.CreateAsync();
					break;

				case ViewType.About:
					SelectedViewModel = new ScanningClientAboutViewModel(_clientSettingsRegistryAccessor, _pluginFileSource, _citrixPluginRegister);
					break;

				// An unknown ViewType keeps the current page and reports false.
				default:
					success = false;
					break;
				}
			} else {
				success = false;
			}
			return success;
		}
	}
}
