/*
 * Runs a single-instance tray application that connects this machine to a gateway through a native
 * library and shows print-job notices received over a named pipe. The constructor claims a named
 * mutex, starts the pipe server, initializes the library and builds the tray icon and its menu.
 * OnStartup then loads the registry settings, creates the reusable login window, and either starts
 * an auto-login countdown or asks the user to log in. Notification clicks and menu items lead to
 * login, aborting auto-login, the print queue, settings, about and exit. Connect and
 * DisconnectItem_Click swap the first menu item between login and disconnect. The settings object
 * is shared with LoginWindow, so edits made there are what Connect sends.
 */
using EndpointClientTray.Properties;
using EndpointClientTray.Utilities;
using EndpointClientTray.Views;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using Beldemex.Library.Notification.Models;
using Beldemex.Library.Notification.Services;
using Beldemex.Library.NamedPipes;
using AppResources = EndpointClientTray.Properties.Resources;
using WF = System.Windows.Forms;

namespace EndpointClientTray
{
    public partial class App : Application
    {
        /// <summary>
        /// Name of the system-wide mutex claimed in SingleInstanceCheck; a second launch that finds
        /// it held exits at once.
        /// </summary>
        private const string AppMutexName = "ScrewDriversEndpointClientTray";
        /// <summary>
        /// Pipe name the server listens on; a sender must use the same name for ReceiveString to be
        /// called.
        /// </summary>
        private const string AppNamedPipe = "ScrewDriversEndpointTCPPipe";
        /// <summary>
        /// Notice timeouts in milliseconds.
        /// </summary>
        private const int NOTIFICATION_TIMEOUT = 10000;
        /// <summary>
        /// Also used as the due time of the auto-login timer, so the user has 15000 ms to click the
        /// auto-login notice and abort.
        /// </summary>
        private const int AUTOLOGIN_NOTIFICATION_TIMEOUT = 15000;

        /// <summary>
        /// Kept in a field for the life of the process, so the first instance goes on owning the
        /// mutex.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// Created once in OnStartup and reused; closing it only hides it.
        /// </summary>
        private LoginWindow _loginWindow;
        private readonly BeldemexNotifyIcon<ApplicationNotificationType> _systemTrayIcon;
        private readonly IDataProvider<RegistryTCPSettings> _registryTCPSettingsService = new RegistryTCPSettingsService();
        /// <summary>
        /// Newest pipe message, read when a printing notice is clicked.
        /// </summary>
        private string _lastMessage;
        private readonly NamedPipeManager _namedPipeMgr;
        /// <summary>
        /// Null until LoadSettingsAsync succeeds; the same instance is handed to LoginWindow.
        /// </summary>
        private RegistryTCPSettings _registryTCPSettings;
        /// <summary>
        /// Held in a field so the one-shot timer stays referenced until it fires.
        /// </summary>
        private System.Threading.Timer _autoLoginTimer;
        /// <summary>
        /// Set only by clicking the auto-login notice and read when the timer fires; nothing here
        /// clears it again.
        /// </summary>
        private bool _abortAutoLogin;

        #region Constructor
        /// <summary>
        /// The single-instance check runs first, so a second instance exits before it starts a pipe
        /// server or initializes the library.
        /// </summary>
        public App()
        {
            // If not the first instance, shut this one down
            SingleInstanceCheck();

            // Listen for incoming transactions to launch flyout on arrival
            _namedPipeMgr = new NamedPipeManager(AppNamedPipe);
            // The handler is attached before StartServer, so it is in place before any message can
            // arrive.
            _namedPipeMgr.ReceiveString += ReceiveString;
            _namedPipeMgr.StartServer();

            // Initialize the endpoint library
            EndpointDLL.Initialize();
            // Logged after Initialize because SendMessage goes through the native library.
            SendMessage("ctor");

            // The menu is built here; item 0 is the login/disconnect entry that Connect and
            // DisconnectItem_Click rewire.
            _systemTrayIcon = new BeldemexNotifyIcon<ApplicationNotificationType>("")
            {
                ContextMenuStrip = CreateContextMenuStrip()
            };
            _systemTrayIcon.NotificationClicked += SystemTrayIcon_NotificationClicked;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// async void: execution yields at the await, and base.OnStartup runs only after the
        /// settings have loaded.
        /// </summary>
        protected async override void OnStartup(StartupEventArgs e)
        {
            bool success = await LoadSettingsAsync();
            // The window gets the same settings object that Connect later reads.
            this._loginWindow = new EndpointClientTray.Views.LoginWindow(this._registryTCPSettingsService, this._registryTCPSettings);
            SendMessage("OnStartup");

            // Auto-login needs a successful load and both flags set; in every other case the
            // manual login prompt is shown.
            if (success && _registryTCPSettings.AutoLogin && _registryTCPSettings.ConnectBtnEnabled)
            {
                // Clicking this AutoLogin notice during the countdown reaches
                // SystemTrayIcon_NotificationClicked, which sets _abortAutoLogin.
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.AutoLogin, AppResources.NotifyAutoLogin, AUTOLOGIN_NOTIFICATION_TIMEOUT));
                _systemTrayIcon.SendStatus(AppResources.NotifyAutoLoginStatus);

                // Start the login countdown
                _autoLoginTimer = new Timer(AutoLoginTimerElapsed, _abortAutoLogin, AUTOLOGIN_NOTIFICATION_TIMEOUT, Timeout.Infinite);
            }
            else
            {
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
                _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);
            }

            base.OnStartup(e);
        }

        /// <summary>
        /// Loads settings from the registry.
        /// </summary>
        /// <returns>true if all settings were loaded successfully, otherwise false.</returns>
        private async Task<bool> LoadSettingsAsync()
        {
            // Stays false if Load throws; the error is shown in a box, and OnStartup then falls
            // back to the login prompt.
            bool success = false;

            try
            {
                _registryTCPSettings = await _registryTCPSettingsService.Load();
                success = true;
            }
            catch (Exception e)
            {
                MessageBox.Show(AppResources.ExceptionRegistryLoad + e.Message, AppResources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            return success;
        }
        #endregion

        #region Methods

        /// <summary>
        /// This is called when the auto-login countdown has completed.
        /// A countdown may be aborted by clicking on the notification at any time before it completes.
        /// </summary>
        private async void AutoLoginTimerElapsed(object state)
        {
            // Don't login if it was aborted
            if (_abortAutoLogin)
            {
                // The timer's period is Timeout.Infinite, so it fires only once; after an abort,
                // login happens only from the menu or a notice.
                SendMessage("Auto login aborted");
                return;
            }

            SendMessage("Auto login starting");

            // Auto-login if enabled.
            if (!await Connect(_registryTCPSettings))
            {
                // On a failed connect, the same login prompt as at startup is shown.
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
                _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);
            }
        }

        /// <summary>
        /// Called for each pipe message. Only the newest message is kept, so clicking any printing
        /// notice opens the queue named in the latest one. The pipe is served from the constructor,
        /// before OnStartup loads the settings; until then no notice is shown.
        /// </summary>
        private void ReceiveString(string message)
        {
            // Messages that arrive while the settings are null or JobMessages is off are dropped
            // and not stored.
            if (_registryTCPSettings != null && _registryTCPSettings.JobMessages)
            {
                _lastMessage = message;
                SendMessage(message);
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Printing, message, NOTIFICATION_TIMEOUT));
            }
        }

        public void SingleInstanceCheck()
        {
            // initiallyOwned is true: the first process owns the named mutex, and any later
            // process gets isFirstInstance false.
            _mutex = new Mutex(true, AppMutexName, out var isFirstInstance);
            if (!isFirstInstance)
                System.Environment.Exit(0);
        }

        /// <summary>
        /// Connect to the configured Endpoint server.
        /// </summary>
        /// <returns>true if connection was successful, otherwise false.</returns>
        public async Task<bool> Connect(RegistryTCPSettings registryTCPSettings)
        {
            SendMessage("Connect");

            // Settings fields are copied into the marshalled record; device name and IP come from
            // the local machine.
            GatewayData gatewayData = new GatewayData();
            gatewayData.ServerAddress = registryTCPSettings.ServerAddress;
            gatewayData.ServerPort = registryTCPSettings.ServerPort;
            gatewayData.UserDomain = registryTCPSettings.UserDomain;
            gatewayData.UserName = registryTCPSettings.UserName;
            gatewayData.UserPassword = registryTCPSettings.UserPassword;
            gatewayData.DeviceName = DnsUtility.GetHostName();
            gatewayData.DeviceIP = IPUtility.GetOurIP();

            // The blocking native call runs on the thread pool, so the UI thread stays responsive.
            bool success = await Task.Run(() => EndpointDLL.ConnectToGateway(gatewayData));

            if (success)
            {
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Connected, AppResources.NotifyConnected, NOTIFICATION_TIMEOUT));
                _systemTrayIcon.SendStatus(AppResources.NotifyConnectedStatus);

                // Change the context menu to display "Disconnect", on the UI thread that owns it:
                // the auto-login timer calls this from a thread-pool thread.
                Dispatcher.Invoke(() =>
                {
                    // Item 0 is the login entry added first in CreateContextMenuStrip; removing
                    // the handler before adding keeps exactly one Click handler.
                    var connectDisconnectMenuItem = _systemTrayIcon.ContextMenuStrip.Items[0] as WF.ToolStripMenuItem;
                    connectDisconnectMenuItem.Text = AppResources.ContextMenuDisconnect;
                    connectDisconnectMenuItem.Click -= LoginItem_Click;
                    connectDisconnectMenuItem.Click += DisconnectItem_Click;
                });
            }

            return success;
        }

        private void SystemTrayIcon_NotificationClicked(ApplicationNotificationType notificationType)
        {
            switch (notificationType)
            {
                case ApplicationNotificationType.AutoLogin:
                    // Only the flag is set; the pending timer still fires, but it returns early.
                    _abortAutoLogin = true;
                    _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
                    _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);
                    break;

                case ApplicationNotificationType.Login:
                    ShowLogin();
                    break;

                case ApplicationNotificationType.Printing:
                    ShowWhatsPrinting(_lastMessage);
                    break;

                // Connected and any other types do nothing when clicked.
                default:
                    break;
            }
        }
        #endregion

        #region TaskBar Menu
        private WF.ContextMenuStrip CreateContextMenuStrip()
        {
            // Create context menu handlers
            var menuStrip = new WF.ContextMenuStrip();
            // Items.Add(string) returns the new item, so the handler is attached inline; this
            // first item is the one later swapped.
            menuStrip.Items.Add(AppResources.ContextMenuLogin).Click += LoginItem_Click;
            menuStrip.Items.Add(new WF.ToolStripSeparator());
            menuStrip.Items.Add(AppResources.ContextMenuSettings).Click += SettingsItem_Click;
            menuStrip.Items.Add(AppResources.ContextMenuAbout).Click += AboutItem_Click;
            menuStrip.Items.Add(new WF.ToolStripSeparator());
            menuStrip.Items.Add(AppResources.ContextMenuExit).Click += ExitItem_Click;

            return menuStrip;
        }

        /// <summary>
        /// All app log lines go to the native library's log with an "App: " prefix.
        /// </summary>
        private void SendMessage(string message)
        {
            EndpointDLL.LogMessage("App: " + message);
        }

        private void LoginItem_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        private void DisconnectItem_Click(object sender, EventArgs e)
        {
            SendMessage("DisconnectItem_Click");
            // Shutdown here is paired with the Initialize at the end of this method.
            EndpointDLL.Shutdown();

            _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
            _systemTrayIcon.SendStatus(AppResources.NotifyDisconnectedStatus);
            _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);

            // Change the context menu back to "Connect"
            var connectDisconnectMenuItem = _systemTrayIcon.ContextMenuStrip.Items[0] as WF.ToolStripMenuItem;
            // This reverses the swap made in Connect; a menu click already runs on the UI thread,
            // so no Dispatcher is needed.
            connectDisconnectMenuItem.Text = AppResources.ContextMenuLogin;
            connectDisconnectMenuItem.Click -= DisconnectItem_Click;
            connectDisconnectMenuItem.Click += LoginItem_Click;

            // Re-initialize after disconnect in order to connect again later.
            EndpointDLL.Initialize();
            SendMessage("DisconnectItem_Click");
        }

        private void SettingsItem_Click(object sender, EventArgs e)
        {
            ShowSettings();
        }

        private void AboutItem_Click(object sender, EventArgs e)
        {
            ShowAbout();
        }

        private  void ExitItem_Click(object sender, EventArgs e)
        {
            // The pipe stops first so no notice arrives during teardown; SendMessage runs before
            // Shutdown because it logs through the library.
            _namedPipeMgr.StopServer();
            SendMessage("ExitItem_Click");
            EndpointDLL.Shutdown();
            _systemTrayIcon.Dispose();
            Application.Current.Shutdown();
        }

        private void ShowLogin()
        {
            // Shows the same window each time; its current field values are kept.
            _loginWindow.Show();
        }

        private void ShowAbout()
        {
            // The version comes from the registry settings loaded at startup.
            MessageBox.Show("Version "+_registryTCPSettings.Version, AppResources.AboutDlgTitle);
        }

        private void ShowSettings()
        {
            var process = new Process();
            // Show gateway settings
            string settingsPath = _registryTCPSettings.InstallPath.Replace("Endpoint Client", "Common");
            process.StartInfo.WorkingDirectory = settingsPath;
            process.StartInfo.FileName = settingsPath + "ScrewDrivers Endpoint Client.exe";
            // Starts the program only if it exists; otherwise the full path is shown in an error
            // box.
            if (File.Exists(process.StartInfo.FileName))
                process.Start();
            else
                MessageBox.Show(AppResources.UnableToLocate + process.StartInfo.FileName, AppResources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
            // Dispose frees only the Process object; the launched program keeps running.
            process.Dispose();
        }

        private void ShowWhatsPrinting(string message)
        {
            // The first line of the message holds the printer name.
            string[] messageParts = message.Split('\n');
            // If the first line is empty, nothing is launched.
            if (!string.IsNullOrEmpty(messageParts[0]))
            {
                var process = new Process();
                process.StartInfo.UseShellExecute = true;
                // rundll32 is taken from the system folder; the arguments call printui with /o and
                // /n to open the named printer's queue.
                process.StartInfo.WorkingDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.System);
                process.StartInfo.FileName = process.StartInfo.WorkingDirectory + @"\rundll32.exe";
                process.StartInfo.Arguments = "printui.dll,PrintUIEntry /o /n \"";
                // Quotes are stripped so the name stays inside the single pair around it, e.g.
                // Office "A" becomes Office A.
                process.StartInfo.Arguments += messageParts[0].Replace("\"", "");
                process.StartInfo.Arguments += "\"";
                process.Start();
                process.Dispose();
            }
        }
        #endregion
    }
}
