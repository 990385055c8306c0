/*
 * Runs the tray application. The constructor allows only one running instance and loads the
 * registry settings, exiting if they are not loaded within the wait or the mode is None. It then
 * starts the named-pipe server, initializes the endpoint library, and builds the tray icon and its
 * menu. OnStartup either arms a one-shot auto-login timer or asks for a login. Connect and
 * Disconnect switch the first menu item between sign-in and sign-out. Pipe messages become offline
 * or printing notifications, and the last one is kept for a notification click.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Microsoft.Win32;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using Beldemex.Library.NamedPipes;
using Beldemex.Library.Notification.Models;
using Beldemex.Library.Notification.Services;
using EndpointClientTray.Utilities;
using AppResources = EndpointClientTray.Properties.Resources;
using ContextMenuStrip = System.Windows.Forms.ContextMenuStrip;
using ToolStripMenuItem = System.Windows.Forms.ToolStripMenuItem;
using ToolStripSeparator = System.Windows.Forms.ToolStripSeparator;

namespace EndpointClientTray
{
    public partial class App
    {
        private const string AppMutexName = "ScrewDriversEndpointClientTray";
        /// <summary>
        /// The NamedPipeManager server listens on this pipe name, and each string it receives goes
        /// to ReceiveString.
        /// </summary>
        private const string AppNamedPipe = "ScrewDriversEndpointTCPPipe";

        /// <summary>
        /// Notification display time in milliseconds (10,000); CheckRegistrySettings also uses it
        /// as its wait limit for the settings load.
        /// </summary>
        private const int NOTIFICATION_TIMEOUT = 10 * 1000;
        /// <summary>
        /// Auto-login notice time (15,000 ms) is also the timer delay, so auto-login starts as the
        /// notice ends, and a click on the notice before then still aborts it.
        /// </summary>
        private const int AUTOLOGIN_NOTIFICATION_TIMEOUT = 15 * 1000;

        /// <summary>
        /// Held for the life of the process so the named mutex stays owned and later instances keep
        /// exiting.
        /// </summary>
        private Mutex _mutex;
        private Views.LoginWindow _loginWindow;
        private Views.AboutWindow _aboutWindow;

        private readonly BeldemexNotifyIcon<ApplicationNotificationType> _systemTrayIcon;
        /// <summary>
        /// The latest pipe message shown; a click on a Printing notification reads it to find the
        /// printer name.
        /// </summary>
        private string _lastMessage;
        
        private readonly NamedPipeManager _namedPipeMgr;

        /// <summary>
        /// Shared settings object filled by LoadSettingsAsync; the login window receives and edits
        /// this same instance, and Connect builds its request from it.
        /// </summary>
        private RegistryTCPSettings _registryTCPSettings;

        /// <summary>
        /// Kept in a field so the one-shot timer stays referenced until it fires.
        /// </summary>
        private Timer _autoLoginTimer;
        /// <summary>
        /// Set by clicking the auto-login notification and read by AutoLoginTimerElapsed when the
        /// timer fires.
        /// </summary>
        private bool _abortAutoLogin;

        private readonly IDataProvider<RegistryTCPSettings> _registryTCPSettingsService = new RegistryTCPSettingsService();

        public App()
        {
            SingleInstanceCheck();
            ProgramModeCheck();
            // ProgramModeCheck returns at its first await, so this waits for the settings field to
            // be set; everything below reads _registryTCPSettings.
            CheckRegistrySettings();

            _namedPipeMgr = new NamedPipeManager(AppNamedPipe);
            // The handler is attached before StartServer, so messages arriving right after start
            // already reach ReceiveString.
            _namedPipeMgr.ReceiveString += ReceiveString;
            _namedPipeMgr.StartServer();

            // Initialized with the loaded mode; Disconnect later shuts the library down and
            // initializes it again the same way.
            EndpointDLL.Initialize(_registryTCPSettings.ProgramMode);
            SendMessage("ctor");

            // Starts with empty text, which SendStatus replaces later. CreateContextMenuStrip
            // reads ProgramMode, so it relies on the settings loaded above.
            _systemTrayIcon = new BeldemexNotifyIcon<ApplicationNotificationType>("")
            {
                ContextMenuStrip = CreateContextMenuStrip()
            };
            _systemTrayIcon.NotificationClicked += SystemTrayIcon_NotificationClicked;

            // This is a static system event, so ExitItem_Click removes the handler before
            // shutdown.
            SystemEvents.UserPreferenceChanged += SystemEvents_UserPreferenceChanged;
        }

        /// <summary>
        /// A General preference change may mean the default printer changed. Only Endpoint or Both
        /// modes pass it on to the endpoint library, on a thread-pool thread so the event's caller
        /// is not held up.
        /// </summary>
        private async void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            if (e.Category == UserPreferenceCategory.General)
            {
                SendMessage("SystemEvents_UserPreferenceChanged possible default printer change detected");
                if (_registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Endpoint || 
                    _registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Both)
                {
                    await Task.Run(() =>
                    {
                        EndpointDLL.PossibleDefaultPrinterChange();
                    });
                }
            }
        }

        /// <summary>
        /// The windows are built here, after the constructor has loaded settings, and are reused
        /// because their Closing handlers hide them instead of closing.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            _loginWindow = new Views.LoginWindow(_registryTCPSettingsService, _registryTCPSettings);
            _aboutWindow = new Views.AboutWindow(_registryTCPSettings);

            SendMessage("OnStartup");

            // Auto-login needs both AutoLogin and ConnectBtnEnabled; otherwise the user is asked
            // to log in.
            if (_registryTCPSettings.AutoLogin && _registryTCPSettings.ConnectBtnEnabled)
            {
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.AutoLogin, AppResources.NotifyAutoLogin, AUTOLOGIN_NOTIFICATION_TIMEOUT));
                _systemTrayIcon.SendStatus(AppResources.NotifyAutoLoginStatus);
                // One-shot timer: due after 15,000 ms with period Infinite, so
                // AutoLoginTimerElapsed runs once on a thread-pool thread.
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
        /// Returns false instead of throwing when loading fails, after showing the error. The field
        /// then stays null, and CheckRegistrySettings ends the process when its wait runs out.
        /// </summary>
        private async Task<bool> LoadSettingsAsync()
        {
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

        /// <summary>
        /// Runs once on a timer thread and checks _abortAutoLogin as it stands when the timer
        /// fires. On a failed connect, the user is asked to log in just as at startup.
        /// </summary>
        private async void AutoLoginTimerElapsed(object state)
        {
            if (_abortAutoLogin)
            {
                SendMessage("Auto login aborted");
            }
            else
            {
                SendMessage("Auto login starting");

                bool success = await Connect(_registryTCPSettings);
                if(!success)
                {
                    _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
                    _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);
                }
            }
        }

        /// <summary>
        /// Called by the pipe manager for each received string. Text containing the offline phrase
        /// always notifies and then disconnects. Any other text notifies only when JobMessages is
        /// on and is dropped otherwise. Every message that is shown is kept in _lastMessage.
        /// </summary>
        private void ReceiveString(string message)
        {
            if (message.Contains("Gateway service offline"))
            {
                _lastMessage = message;
                SendMessage(message);
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.GatewayOffline, message, NOTIFICATION_TIMEOUT));
                // The offline notification goes out first; this thread then pauses 5 s before
                // Disconnect, on the UI thread that owns the menu, posts its login-required
                // notification.
                Thread.Sleep(5 * 1000);
                // BeginInvoke queues Disconnect on the UI thread, which owns the tray menu that
                // Disconnect edits.
                Dispatcher.BeginInvoke(new Action(Disconnect));
            }
            else if (_registryTCPSettings.JobMessages)
            {
                _lastMessage = message;
                SendMessage(message);
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Printing, message, NOTIFICATION_TIMEOUT));
            }
        }

        public void SingleInstanceCheck()
        {
            // With initiallyOwned true, the first instance creates and owns the mutex; if another
            // process already owns it, mutexAcquired comes back false.
            _mutex = new Mutex(true, AppMutexName, out bool mutexAcquired);

            if (!mutexAcquired)
                Environment.Exit(0);
        }

#pragma warning disable
        private async void ProgramModeCheck()
        {
            // The constructor does not wait for this async void method; CheckRegistrySettings
            // waits for its result instead. It exits only when the load succeeded and the mode is
            // None; a failed load is left to CheckRegistrySettings.
            if(await LoadSettingsAsync())
            {
                if(_registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.None)
                {
                    Environment.Exit(0);
                }
            }
        }
#pragma warning restore

        private void CheckRegistrySettings()
        {
            int count = 0;
            // Polls every 50 ms until the field is set, up to NOTIFICATION_TIMEOUT: 10,000 / 50 =
            // 200 checks, about 10 s.
            while (_registryTCPSettings == null)
            {
                Thread.Sleep(50);
                count += 50;
                if(count >= NOTIFICATION_TIMEOUT)
                {
                    break;
                }
            }
            // If the field is still null after the wait, because the load failed or was too slow,
            // the app exits, since every later step reads the settings.
            if (_registryTCPSettings == null)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Returns the library's connect result. The login window calls this on the UI thread, and
        /// the auto-login timer calls it from the thread pool.
        /// </summary>
        public async Task<bool> Connect(RegistryTCPSettings registryTCPSettings)
        {
            SendMessage("Connect");

            // The gateway receives the stored server and credentials plus this machine's host name
            // and IP address.
            GatewayData gatewayData = new GatewayData
            {
                ServerAddress = registryTCPSettings.ServerAddress,
                ServerPort = registryTCPSettings.ServerPort,
                UserDomain = registryTCPSettings.UserDomain,
                UserName = registryTCPSettings.UserName,
                UserPassword = registryTCPSettings.UserPassword,
                DeviceName = DnsUtility.GetHostName(),
                DeviceIP = IPUtility.GetOurIP()
            };

            // The library call runs on the thread pool, so the UI thread stays responsive while
            // the result is awaited.
            bool success = await Task.Run(() => EndpointDLL.ConnectToGateway(registryTCPSettings.ProgramMode, gatewayData));

            if (success)
            {
                _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Connected, AppResources.NotifyConnected, NOTIFICATION_TIMEOUT));
                _systemTrayIcon.SendStatus(AppResources.NotifyConnectedStatus);
                // Items[0] is the sign-in entry created first in CreateContextMenuStrip. It is
                // retitled and its handler swapped to Disconnect; Disconnect swaps it back. The
                // auto-login timer calls this off the UI thread, so the menu is changed on it.
                Dispatcher.Invoke(() =>
                {
                    ToolStripMenuItem item = (ToolStripMenuItem)_systemTrayIcon.ContextMenuStrip.Items[0];
                    item.Text = AppResources.ContextMenuDisconnect;
                    item.Click -= LoginItem_Click;
                    item.Click += DisconnectItem_Click;
                });
            }

            return success;
        }

        private void SystemTrayIcon_NotificationClicked(ApplicationNotificationType notificationType)
        {
            switch (notificationType)
            {
                // Clicks on None, Connected and GatewayOffline notifications do nothing.
                case ApplicationNotificationType.None:
                    break;
                case ApplicationNotificationType.AutoLogin:
                    // Cancels a pending auto-login: AutoLoginTimerElapsed sees the flag and only
                    // logs.
                    _abortAutoLogin = true;
                    _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
                    _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);
                    break;
                case ApplicationNotificationType.Login:
                    ShowLogin();
                    break;
                case ApplicationNotificationType.Printing:
                    // ShowWhatsPrinting treats the first line of the latest pipe message as a
                    // printer name.
                    ShowWhatsPrinting(_lastMessage);
                    break;
                case ApplicationNotificationType.Connected:
                    break;
                case ApplicationNotificationType.GatewayOffline:
                    break;
            }
        }

        /// <summary>
        /// Item 0 must stay the login/disconnect entry, because Connect and Disconnect find it by
        /// index. The settings entry depends on the mode: Both gets a submenu for both clients,
        /// Endpoint or Scanning gets one item for that client, and any other mode gets none.
        /// </summary>
        private ContextMenuStrip CreateContextMenuStrip()
        {
            ContextMenuStrip contextMenuStrip = new ContextMenuStrip();
            contextMenuStrip.Items.Add(AppResources.ContextMenuLogin).Click += LoginItem_Click;
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            // Settings
            if(_registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Both)
            {
                ToolStripMenuItem settingsMenuItem = new ToolStripMenuItem(AppResources.ContextMenuSettings);
                settingsMenuItem.DropDownItems.Add(AppResources.ContextMenuEndpoint).Click += SettingsItemEndpoint_Click;
                settingsMenuItem.DropDownItems.Add(AppResources.ContextMenuScanning).Click += SettingsItemScanning_Click;
                contextMenuStrip.Items.Add(settingsMenuItem);
            }
            else if(_registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Endpoint)
            {
                contextMenuStrip.Items.Add(AppResources.ContextMenuSettings).Click += SettingsItemEndpoint_Click;
            }
            else if(_registryTCPSettings.ProgramMode == RegistryTCPSettings.eProgramMode.Scanning)
            {
                contextMenuStrip.Items.Add(AppResources.ContextMenuSettings).Click += SettingsItemScanning_Click;
            }
            // About
            contextMenuStrip.Items.Add(AppResources.ContextMenuAbout).Click += AboutItem_Click;
            contextMenuStrip.Items.Add(new ToolStripSeparator());
            // Exit
            contextMenuStrip.Items.Add(AppResources.ContextMenuExit).Click += ExitItem_Click;

            return contextMenuStrip;
        }

        private void SendMessage(string message)
        {
            // Each log line goes through the endpoint library under the current mode, prefixed
            // "App: " to mark the tray as its source.
            EndpointDLL.LogMessage(_registryTCPSettings.ProgramMode, "App: " + message);
        }

        private void LoginItem_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        /// <summary>
        /// Runs on the UI thread, either from a menu click or dispatched from ReceiveString. It
        /// shuts the library down, asks the user to log in, and restores the first menu item to the
        /// login entry. It then initializes the library again so a later Connect can run.
        /// </summary>
        private void Disconnect()
        {
            SendMessage("Disconnect");
            EndpointDLL.Shutdown(_registryTCPSettings.ProgramMode);

            _systemTrayIcon.SendNotification(new Notification<ApplicationNotificationType>(AppResources.Company, ApplicationNotificationType.Login, AppResources.NotifyLoginRequired, NOTIFICATION_TIMEOUT));
            _systemTrayIcon.SendStatus(AppResources.NotifyDisconnectedStatus);
            _systemTrayIcon.SendStatus(AppResources.NotifyLoginRequiredStatus);
            ToolStripMenuItem item = (ToolStripMenuItem)_systemTrayIcon.ContextMenuStrip.Items[0];
            item.Text = AppResources.ContextMenuLogin;
            // Removing both handlers first leaves exactly one LoginItem_Click whatever the item
            // held, since removing a handler that is not attached does nothing.
            item.Click -= DisconnectItem_Click;
            item.Click -= LoginItem_Click;
            item.Click += LoginItem_Click;

            EndpointDLL.Initialize(_registryTCPSettings.ProgramMode);
        }

        private void DisconnectItem_Click(object sender, EventArgs e)
        {
            SendMessage("DisconnectItem_Click");
            Disconnect();
        }

        private void SettingsItemEndpoint_Click(object sender, EventArgs e)
        {
            ShowSettings(false);
        }
        private void SettingsItemScanning_Click(object sender, EventArgs e)
        {
            ShowSettings(true);
        }

        private void AboutItem_Click(object sender, EventArgs e)
        {
            ShowAbout();
        }

        private void ExitItem_Click(object sender, EventArgs e)
        {
            // Order of teardown: stop the pipe so no message arrives meanwhile, shut the library
            // down, drop the static SystemEvents handler, dispose the icon so it leaves the tray,
            // then end the app.
            _namedPipeMgr.StopServer();

            SendMessage("ExitItem_Click");
            EndpointDLL.Shutdown(_registryTCPSettings.ProgramMode);

            SystemEvents.UserPreferenceChanged -= SystemEvents_UserPreferenceChanged;
            _systemTrayIcon.Dispose();
            Current.Shutdown();
        }

        private void ShowLogin()
        {
            _loginWindow.Show();
        }

        private void ShowAbout()
        {
            _aboutWindow.Show();
        }

        private void ShowSettings(bool scanning)
        {
            Process proc = new Process();
            // GetFullPath resolves the parent step, so an InstallPath of C:\App\Tray\ gives
            // C:\App\Common\; InstallPath must end in a separator for this to work.
            string installPath = Path.GetFullPath(_registryTCPSettings.InstallPath + "..\\Common\\");
            proc.StartInfo.WorkingDirectory = installPath;
            proc.StartInfo.FileName = installPath + (scanning ? "ScrewDrivers Scanning Client.exe" : "ScrewDrivers Endpoint Client.exe");
            // A missing executable shows an error naming the full path instead of letting Start
            // throw.
            if (File.Exists(proc.StartInfo.FileName))
            {
                proc.Start();
            }
            else
            {
                MessageBox.Show(AppResources.UnableToLocate + proc.StartInfo.FileName, AppResources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            proc.Dispose();
        }

        private void ShowWhatsPrinting(string message)
        {
            string[] messageParts = message.Split('\n');
            // Only the first line is used, and nothing opens when it is empty.
            if (!string.IsNullOrEmpty(messageParts[0]))
            {
                Process proc = new Process();
                proc.StartInfo.UseShellExecute = true;
                proc.StartInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
                // Runs rundll32 from the system folder with PrintUIEntry /o /n, which opens the
                // queue window of the named printer.
                proc.StartInfo.FileName = proc.StartInfo.WorkingDirectory + @"\rundll32.exe";
                proc.StartInfo.Arguments = @"printui.dll,PrintUIEntry /o /n ";
                proc.StartInfo.Arguments += "\"";
                // Quotes are stripped so the name stays a single quoted argument.
                proc.StartInfo.Arguments += messageParts[0].Replace("\"", "");
                proc.StartInfo.Arguments += "\"";

                proc.Start();
                proc.Dispose();
            }
        }
    }
}
