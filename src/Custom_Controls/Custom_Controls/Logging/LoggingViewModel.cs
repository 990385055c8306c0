using Custom_Controls.Logging.LoggingModels;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Beldemex.Library;
using Beldemex.Library.Commands;
using Beldemex.Library.Logging;
using Beldemex.Library.WPF.Properties;

namespace Custom_Controls.Logging
{
    /// <summary>
    /// View model behind the logging administration screen. Each command is created the first time
    /// it is read and then reused.
    /// </summary>
    public class LoggingViewModel : SimplifyViewModel, IConfirmClose
    {
        private const string ZIP_FILE_FORMAT = "Logs_{0}.zip";
        private const string PRESET_URI = "Presets/Presets.xml";

        LoggingConfigurationModel loggingConfigurationModel;
        public LoggingConfigurationModel LoggingConfigurationModel
        {
            get { return loggingConfigurationModel; }
            set { loggingConfigurationModel = value; OnPropertyChanged(nameof(LoggingConfigurationModel)); }
        }

        LogOptionsCollection logOptionsCollection;
        public LogOptionsCollection LogOptionsCollection
        {
            get { return logOptionsCollection; }
            set { logOptionsCollection = value; OnPropertyChanged(nameof(LogOptionsCollection)); }
        }

        LogOptions _currentLog;
        public LogOptions CurrentLog
        {
            get { return _currentLog; }
            set { _currentLog = value; OnPropertyChanged(nameof(CurrentLog)); }
        }

        /// <summary>
        /// The confirmation that the close button has been clicked.
        /// </summary>
        private bool isClosable;
        /// <summary>
        /// The confirmation that the close button has been clicked.
        /// </summary>
        public bool IsClosable
        {
            get { return isClosable; }
            set { isClosable = value; OnPropertyChanged(nameof(IsClosable)); }
        }

        /// <summary>
        /// Only one step of history is kept. Setting NavIndex twice loses the older value that
        /// Cancel would restore.
        /// </summary>
        private int m_nPrevNavIndex, m_nNavIndex;
        /// <summary>
        /// The currently, in use navigation index, within the sidebar menu.
        /// </summary>
        public int NavIndex
        {
            get { return m_nNavIndex; }
            set
            {
                // Keep track of the previous navigation index, for canceling.
                m_nPrevNavIndex = m_nNavIndex;
                // Set the new navigation index.
                m_nNavIndex = value;
                OnPropertyChanged(nameof(NavIndex));
            }
        }

        /// <summary>
        /// The constructor is private, so callers must use CreateAsync and always receive a model
        /// whose options are already loaded.
        /// </summary>
        private LoggingViewModel() { }

        public static async Task<LoggingViewModel> CreateAsync()
        {
            LoggingViewModel model = new LoggingViewModel();
            await model.InitializeAsync();
            return model;
        }

        #region Commands
        /// <summary>
        /// Calls the LogOptions SaveOptionsAsync in a threaded console command.
        /// </summary>
        public IAsyncCommand ApplyLoggingCommand
        {
            get
            {
                if (m_ApplyLoggingCommand == null)
                {
                    // CurrentLog is read when the command runs, not when it is created, so it
                    // always saves the log selected at that moment.
                    m_ApplyLoggingCommand = new ExecuteConsoleCommandAsync<bool>(() => CurrentLog.SaveOptionsAsync());
                }
                return m_ApplyLoggingCommand;
            }
        }
        private IAsyncCommand m_ApplyLoggingCommand;

        /// <summary>
        /// Zips all the logs to a bundle.
        /// </summary>
        public IAsyncCommand ZipAsyncCommand
        {
            get
            {
                if (m_ZipAsyncCommand == null)
                {
                    m_ZipAsyncCommand = new ExecuteConsoleCommandAsync<bool>(() => ZipFilesAsync());
                }
                return m_ZipAsyncCommand;
            }
        }
        private IAsyncCommand m_ZipAsyncCommand;

        /// <summary>
        /// Attempts to remove like files via wildcard.
        /// </summary>
        public IAsyncCommand RemoveAsyncCommand
        {
            get
            {
                if (m_RemoveAsyncCommand == null)
                {
                    // File removal runs on a worker thread; RemoveFiles also shows its message
                    // boxes from that thread.
                    m_RemoveAsyncCommand = new ExecuteConsoleCommandAsync<bool>(() => Task.Run(() => RemoveFiles()));
                }
                return m_RemoveAsyncCommand;
            }
        }
        private IAsyncCommand m_RemoveAsyncCommand;

        /// <summary>
        /// Calls to BrowseFiles and returns the log file the user selected.
        /// </summary>
        public ICommand BrowseCommand
        {
            get
            {
                if (m_BrowseCommand == null)
                    m_BrowseCommand = new ExecuteConsoleCommand((args) => BrowseFiles());
                return m_BrowseCommand;
            }
        }
        private ICommand m_BrowseCommand;

        /// <summary>
        /// Opens the set as defaults page, displaying all the logs that can be saved for default use.
        /// </summary>
        public ICommand SetDefaultsDisplayCommand
        {
            get
            {
                if (m_SetDefaultsDisplayCommand == null)
                    m_SetDefaultsDisplayCommand = new ExecuteConsoleCommand((arg) => LightboxViewModel.Instance.Show(new SetDefaultsViewModel(LogOptionsCollection)));

                return m_SetDefaultsDisplayCommand;
            }
        }
        private ICommand m_SetDefaultsDisplayCommand;

        /// <summary>
        /// Listens for a change in the logging state ON/OFF.
        /// </summary>
        public IAsyncCommand UniversalLoggingChangedCommand
        {
            get
            {
                if (m_UniversalLoggingChangedCommand == null)
                {
                    m_UniversalLoggingChangedCommand = new ExecuteTemplatedConsoleCommandAsync<bool, bool>((mode) => UniversalLoggingChangedAsync(mode));
                }
                return m_UniversalLoggingChangedCommand;
            }
        }
        private IAsyncCommand m_UniversalLoggingChangedCommand;
        /// <summary>
        /// Listens for a preset state change ON/OFF, to set the pre-configured logging state.
        /// </summary>
        public IAsyncCommand PresetChangedCommand
        {
            get
            {
                if (m_PresetChangedCommand == null)
                {
                    m_PresetChangedCommand = new ExecuteTemplatedConsoleCommandAsync<Preset, bool>((Preset preset) => PresetChangedAsync(preset));
                }
                return m_PresetChangedCommand;
            }
        }
        private IAsyncCommand m_PresetChangedCommand;

        /// <summary>
        /// Listens for any logging option state change ON/OFF, to set their logging state, as to archive them in the shared location.
        /// </summary>
        public IAsyncCommand LoggingOptionChangedCommand
        {
            get
            {
                if (m_LoggingOptionChangedCommand == null)
                {
                    m_LoggingOptionChangedCommand = new ExecuteTemplatedConsoleCommandAsync<LogOptions, bool>((LogOptions type) => LoggingOptionChangedAsync(type));
                }
                return m_LoggingOptionChangedCommand;
            }
        }
        private IAsyncCommand m_LoggingOptionChangedCommand;
        #endregion

        public async Task InitializeAsync()
        {
            // Load the current custom logs.
            LogAdvancedOptions advancedOptions = new LogAdvancedOptions();
            await advancedOptions.ReadOptionsAsync();

            LogOptionsCollection = new LogOptionsCollection(advancedOptions);
            // The collection's log options are read before LoggingConfigurationModel is built from
            // them.
            await LogOptionsCollection.ReadOptionsAsync();
            var logsOptions = LogOptionsCollection.Logs;

            // Load the presets.
            var presets = await PresetLoader.LoadPresetsFromXMLAsync(PRESET_URI);

            LoggingConfigurationModel = new LoggingConfigurationModel(logsOptions, presets);
        }

        /// <summary>
        /// Asks what to do with unsaved changes on the log being left. Yes saves it, No reloads it
        /// from storage, and Cancel restores the previous sidebar index. Returns false only when
        /// the save or the reload fails.
        /// </summary>
        public async Task<bool> SelectionChangedAsync(LogOptions oldLog)
        {
            bool bSuccess = true;

            if (oldLog != null && oldLog.IsDirty)
            {
                MessageBoxResult result = MessageBox.Show(Resources.SavePreviousLog, Resources.MainWindowMessageBoxSave, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                if (result == MessageBoxResult.Yes)
                {
                    bSuccess = await oldLog.SaveOptionsAsync();
                }
                else if (result == MessageBoxResult.No)
                {
                    bSuccess = await oldLog.ReadOptionsAsync();
                }
                else if (result == MessageBoxResult.Cancel)
                {
                    //Switches the index back to its original value, to avoid a forceful menu switch.
                    this.NavIndex = m_nPrevNavIndex;
                }
            }

            // if we made it here and did nothing, ensure this is always true.
            return bSuccess;
        }

        /// <summary>
        /// Turning logging on cannot fail here; only turning it off can return false.
        /// </summary>
        private async Task<bool> UniversalLoggingChangedAsync(bool mode)
        {
            bool bSuccess = true;

            if (mode)
            {
                LoggingConfigurationModel.EnableUniversalLogging();
            }
            else
            {
                bSuccess = await LoggingConfigurationModel.DisableUniversalLoggingAsync();
            }

            return bSuccess;
        }
        private async Task<bool> LoggingOptionChangedAsync(LogOptions loggingOption)
        {
            bool bSuccess = true;

            if (loggingOption.Mode)
            {
                bSuccess = await LoggingConfigurationModel.EnableLoggingOptionAsync(loggingOption);
            }
            else
            {
                bSuccess = await LoggingConfigurationModel.DisableLoggingOptionAsync(loggingOption);
            }

            return bSuccess;
        }
        private async Task<bool> PresetChangedAsync(Preset preset)
        {
            bool bSuccess = true;

            if (preset.Mode)
            {
                bSuccess = await LoggingConfigurationModel.EnablePresetAsync(preset);
            }
            else
            {
                bSuccess = await LoggingConfigurationModel.DisablePresetAsync(preset);
            }

            return bSuccess;
        }

        private async Task<bool> ZipFilesAsync()
        {
            bool bSuccess = true;

            // If the default log directory does not exist, the folder of the first listed log is
            // used instead. If there are no logs, the missing directory is passed on as it is.
            string sourceDirectory = LogOptionsCollection.LogDefaults.DefaultLogDirectory;
            string desktopDir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            // A timestamp down to hundredths of a second keeps archive names apart, for example
            // Logs_03-07-2024-9-05-12-37.zip.
            string targetZipFileName = string.Format(ZIP_FILE_FORMAT, DateTime.Now.ToString("MM-dd-yyyy-H-mm-ss-ff"));
            string targetZipFileDir = Path.Combine(desktopDir, targetZipFileName);
            try
            {
                if (!Directory.Exists(sourceDirectory))
                {
                    if (LoggingConfigurationModel.Logs.Count > 0)
                    {
                        // Get the directory of the first log we find in the Logs list.
                        LogOptions log = LoggingConfigurationModel.Logs[0];
                        // Takes everything before the last backslash, so a path with no backslash
                        // throws here and the error is shown by the catch below.
                        sourceDirectory = log.File.Substring(0, log.File.LastIndexOf('\\'));
                    }
                }
                await FileUtility.ZipFilesAsync(sourceDirectory, targetZipFileDir);
            }
            catch (Exception ex)
            {
                bSuccess = false;
                MessageBox.Show(ex.Message, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            if (bSuccess)
            {
                MessageBox.Show(string.Format(Resources.LoggingMessageBoxZipLogFilesSuccessful, targetZipFileName),
                    Resources.LoggingMessageBoxZipLogFiles, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }

            return bSuccess;
        }

        /// <summary>
        /// Keeps going after a log fails, so every log is tried. Shows one message box summing up
        /// all the results.
        /// </summary>
        private bool RemoveFiles()
        {
            bool bSuccess = true;

            // Foreach loop through all the log options, removing the files inline with the wildcard selection.
            foreach (LogOptions options in LoggingConfigurationModel.Logs)
            {
                try
                {
                    // Splits the log path into its folder, base name and extension so that files
                    // with matching names can be removed.
                    if (!FileUtility.RemoveLikeFiles(Path.GetDirectoryName(options.File), Path.GetFileNameWithoutExtension(options.File), Path.GetExtension(options.File)))
                    bSuccess = false;
                }
                catch (Exception)
                {
                    bSuccess = false;
                }
            }

            // Message boxing time
            if (bSuccess)
                MessageBox.Show(Resources.LoggingMessageBoxDeleteLogFilesSuccessful, Resources.LoggingMessageBoxDeleteLogFiles, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            else
                MessageBox.Show(Resources.RemoveFilesFailed, Resources.Error, MessageBoxButton.OK, MessageBoxImage.Hand);
            return bSuccess;
        }

        private void BrowseFiles()
        {
            string currentFile = CurrentLog.File;
            string chosenFile = FileUtility.BrowseFiles(currentFile, Resources.BrowseLogFiles);
            // Checks if its just the file name, just display whatever you want.
            if (chosenFile != currentFile)
                CurrentLog.File = chosenFile;
        }

        /// <summary>
        /// Checks to see if the options IsDirty, before prompting the user to save those options.
        /// If the user selects "Yes", set IsClosable to true, if "No" set IsClosable to true and cancel, actions using the ISaveable interface.
        /// </summary>
        public async Task UpdateIsClosableAsync()
        {
            if (LogOptionsCollection.Logs.Any((x) => x.IsDirty))
            {
                MessageBoxResult result = MessageBox.Show(Resources.MainWindowExitDirty, Resources.MainWindowMessageBoxSave, MessageBoxButton.YesNoCancel, MessageBoxImage.Question);

                switch (result)
                {
                    case MessageBoxResult.Yes:
                        // A failed save keeps the screen open with its changes.
                        IsClosable = await LogOptionsCollection.SaveOptionsAsync();
                        break;
                    case MessageBoxResult.No:
                        IsClosable = true;
                        break;
                    case MessageBoxResult.Cancel:
                        IsClosable = false;
                        break;
                }
            }
            else
            {
                IsClosable = true;
            }
        }
    }
}
