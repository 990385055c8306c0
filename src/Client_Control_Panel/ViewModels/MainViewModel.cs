using System;
using System.Threading.Tasks;
using Client_Control_Panel.Models;
using Client_Control_Panel.Models.CitrixPluginRegister;
using Custom_Controls.Logging;
using Custom_Controls.RegisterCitrixPlugin;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.RegistryAccess;

namespace Client_Control_Panel.ViewModels
{
    /// <summary>
    /// Main view model for the client control panel
    /// </summary>
    public class MainViewModel : SimplifyViewModel
    {
        private const string REGISTER_EXECUTABLE_NAME = "install_ica.exe";
        private const string ICA_PLUGIN_FOLDER_FILE = "sdica32.dll";

        #region Fields

        /// <summary>
        /// One factory serves every switch to the About page.
        /// </summary>
        private readonly ScrewDriverFileSourceFactory _fileSourceFactory = new ScrewDriverFileSourceFactory();

        /// <summary>
        /// Built once per MainViewModel and shared by every About page created afterwards.
        /// </summary>
        private readonly ICitrixPluginRegister _citrixPluginRegister = new ScrewDriversCitrixPluginRegister(REGISTER_EXECUTABLE_NAME, ICA_PLUGIN_FOLDER_FILE, Beldemex.Library.RegistryAccess.Utilities.SDInstallPath());

        #endregion

        /// <summary>
        /// The currently selected view model
        /// </summary>
        private SimplifyViewModel selectedViewModel;

        /// <summary>
        /// The update view model command storage object
        /// </summary>
        private IAsyncCommand updateViewCommand;

        /// <summary>
        /// Gets or sets the currently selected view model.
        /// </summary>
        public SimplifyViewModel SelectedViewModel
        {
            get { return selectedViewModel; }

            set
            {
                // There is no equality check; every assignment raises the notification.
                selectedViewModel = value;
                OnPropertyChanged("SelectedViewModel");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel"/> class.
        /// </summary>
        public MainViewModel()
        {
            // Not awaited: SelectedViewModel stays null until the printers page finishes loading.
            // Until then, closing the window is not held back.
            UpdateViewCommand.ExecuteAsync(ViewType.Printers);
        }

        #region CommandsVM

        /// <summary>
        /// Gets the update view command.
        /// </summary>
        public IAsyncCommand UpdateViewCommand
        {
            get
            {
                if (updateViewCommand == null)
                {
                    // Created lazily once; every later access returns the same command instance.
                    updateViewCommand = new ExecuteTemplatedConsoleCommandAsync<ViewType, bool>(type => UpdateView(type));
                }
                return updateViewCommand;
            }
        }

        /// <summary>
        /// Updates the view.
        /// </summary>
        /// <param name="view">The view.</param>
        /// <returns></returns>
        private async Task<bool> UpdateView(ViewType view)
        {
            // Track success of update
            var success = true;

            // Try closing previous view model
            if (await ConfirmViewModelClose())
            {
                // Update view based on enum
                switch (view)
                {
                    // The file source must be ready before the page is built, so it is awaited
                    // first.
                    case ViewType.About:
                        var source = await _fileSourceFactory.CreateFileSource();
                        SelectedViewModel = new ClientAboutViewModel(source, _citrixPluginRegister);
                        break;
                    case ViewType.Logging:
                        SelectedViewModel = await LoggingViewModel.CreateAsync();
                        break;
                    case ViewType.Settings:
                        SelectedViewModel = await SettingsViewModel.CreateAsync();
                        break;
                    case ViewType.Printers:
                        SelectedViewModel = await PrintersViewModel.CreateAsync();
                        break;
                    // For an unhandled ViewType the current page stays selected.
                    default:
                        success = false;
                        break;
                }
            }

            // Also true when the current page refused to close; only an unhandled ViewType yields
            // false.
            return success;
        }

        /// <summary>
        /// Confirms that the current viewmodel can be closed.
        /// </summary>
        /// <returns>True if the current viewmodel can be closed, otherwise false.</returns>
        private async Task<bool> ConfirmViewModelClose()
        {
            // With nothing selected, or with a page that does not implement IConfirmClose,
            // switching is always allowed.
            var isClosable = true;

            // Check if viewmodel allows closing
            if (SelectedViewModel is IConfirmClose)
            {
                // If it does not allow closing
                var closingViewModel = SelectedViewModel as IConfirmClose;
                // A page that already reports closable is not asked to resolve anything.
                if (!closingViewModel.IsClosable)
                {
                    // Update IsClosable and check again, possibly attempting to resolve issues
                    await closingViewModel.UpdateIsClosableAsync();
                    if (!closingViewModel.IsClosable)
                    {
                        // The page keeps the selection; no new view model is created.
                        isClosable = false;
                    }
                }
            }

            return isClosable;
        }

        #endregion
    }
}
