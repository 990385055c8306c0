/*
 * Login dialog that edits the settings object App passes in, the same instance App uses, and
 * connects through App.Connect. The password box and the mode combo box are filled from code, and
 * their changes are copied back into that object by hand. A plain text box stands in for the
 * password box while the password is empty. After a successful connect, the credentials are saved
 * or cleared in storage, and the window hides so App can show it again.
 */
using EndpointClientTray.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Beldemex.Library.DataAccess;

namespace EndpointClientTray.Views
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow
    {
        /// <summary>
        /// Storage used to save the settings after a successful connect.
        /// </summary>
        private readonly IDataProvider<RegistryTCPSettings> _registryTCPSettingsService;

        public RegistryTCPSettings RegistryTCPSettings { get; }

        public LoginWindow(IDataProvider<RegistryTCPSettings> registryTCPSettingsService, RegistryTCPSettings registryTCPSettings)
        {
            InitializeComponent();

            _registryTCPSettingsService = registryTCPSettingsService;
            RegistryTCPSettings = registryTCPSettings;
            // PasswordBox.Password cannot be bound in WPF, so it is set here and copied back in
            // pbPassword_PasswordChanged.
            pbPassword.Password = registryTCPSettings.UserPassword;
            DataContext = this;

            // The list offers only the installed modes, and index 0 is selected unless all three
            // are listed.
            ProgramModeList = new List<string>();
            int selectedIndex = 0;
            if(RegistryTCPSettings.InstalledProgramMode == RegistryTCPSettings.eProgramMode.Endpoint)
            {
                ProgramModeList.Add(Properties.Resources.ContextMenuEndpoint);
            }
            else if(RegistryTCPSettings.InstalledProgramMode == RegistryTCPSettings.eProgramMode.Scanning)
            {
                ProgramModeList.Add(Properties.Resources.ContextMenuScanning);
            }
            else if(RegistryTCPSettings.InstalledProgramMode == RegistryTCPSettings.eProgramMode.Both)
            {
                ProgramModeList.Add(Properties.Resources.ContextMenuEndpoint);
                ProgramModeList.Add(Properties.Resources.ContextMenuScanning);
                ProgramModeList.Add(Properties.Resources.ContextMenuBoth);
                // With Endpoint, Scanning and Both at indices 0 to 2, the index is the enum value
                // minus one; comboBoxPM_SelectionChanged adds the one back.
                selectedIndex = (int)(registryTCPSettings.ProgramMode) - 1;
            }
            else
            {
                ProgramModeList.Add("Invalid");
            }
            comboBoxPM.ItemsSource = ProgramModeList;
            comboBoxPM.SelectedIndex = selectedIndex;
            UpdatePasswordDisplay(registryTCPSettings.UserPassword);
        }

        public void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancel the actual close and just hide the window instead
            e.Cancel = true;

            Hide();
        }

#pragma warning disable CA1031
        private async void BtnConnect_Click(object sender, RoutedEventArgs e)
        {
            // Disabled while connecting so a second click cannot start another Connect, and
            // enabled again at the end so the hidden window works when shown again.
            BtnConnect.IsEnabled = false;

            if (await ((App)Application.Current).Connect(RegistryTCPSettings))
            {
                // Saves only when credentials are remembered and something has changed.
                if (RegistryTCPSettings.RememberCredentials && RegistryTCPSettings.IsDirty)
                {
                    try
                    {
                        await _registryTCPSettingsService.Save(RegistryTCPSettings);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(Properties.Resources.ExceptionRegistrySave + ex.Message, Properties.Resources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                // When credentials are not remembered, they have already gone to Connect, so they
                // are blanked in the shared object and saved blank.
                if (!RegistryTCPSettings.RememberCredentials)
                {
                    RegistryTCPSettings.UserDomain = "";
                    RegistryTCPSettings.UserName = "";
                    RegistryTCPSettings.UserPassword = "";
                    // The box would otherwise still show the forgotten password.
                    pbPassword.Password = "";
                    UpdatePasswordDisplay("");

                    try
                    {
                        await _registryTCPSettingsService.Save(RegistryTCPSettings);
                    }
                    catch (System.Exception ex)
                    {
                        MessageBox.Show(Properties.Resources.ExceptionRegistrySave + ex.Message, Properties.Resources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                // Window_Closing cancels the close, so this hides the window.
                Close();
            }
            else
            {
                MessageBox.Show(Properties.Resources.UnableToConnect, Properties.Resources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
            }

            BtnConnect.IsEnabled = true;
        }
        private void tbPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            tbPassword.Visibility = Visibility.Collapsed;
            pbPassword.Visibility = Visibility.Visible;
            pbPassword.Focus();
        }

        private void pbPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            UpdatePasswordDisplay(RegistryTCPSettings.UserPassword);
        }

        private void UpdatePasswordDisplay(string password)
        {
            if (string.IsNullOrEmpty(password))
            {
                tbPassword.Visibility = Visibility.Visible;
                pbPassword.Visibility = Visibility.Collapsed;
            }
            else
            {
                pbPassword.Visibility = Visibility.Visible;
                tbPassword.Visibility = Visibility.Collapsed;
            }
        }

        private void pbPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // There is no binding, so this keeps the settings in step with what is typed.
            RegistryTCPSettings.UserPassword = pbPassword.Password;
        }
        private void comboBoxPM_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Only the three-item list maps to modes, so a single-entry list leaves ProgramMode
            // unchanged; for example, index 2 becomes enum value 3.
            if (ProgramModeList.Count > 1)
            {
                RegistryTCPSettings.ProgramMode = (RegistryTCPSettings.eProgramMode)(comboBoxPM.SelectedIndex + 1);
            }
        }
        /// <summary>
        /// Assigned in the constructor before ItemsSource and SelectedIndex, so it is set whenever
        /// the selection changes.
        /// </summary>
        private List<string> ProgramModeList;
    }
}
