/*
 * Login dialog that edits the settings object App shares with it. The Connect button calls
 * App.Connect with those settings; on success it saves or clears the credentials depending on
 * RememberCredentials, then hides. A text box and a password box swap visibility: the text box
 * shows while the password is empty, and focusing it brings up the password box. Closing is
 * cancelled, so App reuses one instance.
 */
using EndpointClientTray.Properties;
using EndpointClientTray.Utilities;
using System;
using System.ComponentModel;
using System.Windows;
using Beldemex.Library;
using Beldemex.Library.DataAccess;
using AppResources = EndpointClientTray.Properties.Resources;

namespace EndpointClientTray.Views
{
    /// <summary>
    /// Interaction logic for LoginWindow.xaml
    /// </summary>
    public partial class LoginWindow : Window
    {
        /// <summary>
        /// The same provider App loaded from; used here only to save.
        /// </summary>
        private readonly IDataProvider<RegistryTCPSettings> _registryTCPSettingsService;

        public LoginWindow(IDataProvider<RegistryTCPSettings> registryTCPSettingsService, RegistryTCPSettings registryTCPSettings)
        {
            InitializeComponent();
            _registryTCPSettingsService = registryTCPSettingsService;
            RegistryTCPSettings = registryTCPSettings;
            // PasswordBox.Password is not bindable, so it is set by hand and kept in sync by
            // pbPassword_PasswordChanged.
            this.pbPassword.Password = registryTCPSettings.UserPassword;
            // DataContext is the window itself, so the XAML bindings reach RegistryTCPSettings.
            this.DataContext = this;
            UpdatePasswordDisplay(registryTCPSettings.UserPassword);
        }
        /// <summary>
        /// The same object App holds, so edits made here are what App.Connect reads.
        /// </summary>
        public RegistryTCPSettings RegistryTCPSettings { get; }

        /// <summary>
        /// Override the default close behavior so that the window can be reused.
        /// </summary>
        public void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancel the close and force hide
            e.Cancel = true;
            // Hide keeps the instance, and App's next Show reopens it with its current values.
            Hide();
        }

        private async void BtnConnect_Click(object sender, RoutedEventArgs e)
        {
            // Attempt Connect to Service
            bool success = await ((App)Application.Current).Connect(RegistryTCPSettings);

            // Check success of Connect
            if (success)
            {
                // Save credentials, if not disabled
                if (RegistryTCPSettings.RememberCredentials && RegistryTCPSettings.IsDirty)
                {
                    // Saved only when remembering and IsDirty is set; when remembering with
                    // nothing changed, nothing is written.
                    try
                    {
                        await _registryTCPSettingsService.Save(RegistryTCPSettings);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(AppResources.ExceptionRegistrySave + ex.Message, AppResources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else if (!RegistryTCPSettings.RememberCredentials)
                {
                    // Forget credentials, if disabled
                    RegistryTCPSettings.UserDomain = "";
                    RegistryTCPSettings.UserName = "";
                    RegistryTCPSettings.UserPassword = "";
                    // The box would otherwise still show the forgotten password.
                    pbPassword.Password = "";
                    UpdatePasswordDisplay("");

                    try
                    {
                        // Writing back the cleared values removes the stored credentials from the
                        // next load.
                        await _registryTCPSettingsService.Save(RegistryTCPSettings);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(AppResources.ExceptionRegistrySave + ex.Message, AppResources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }

                // Close goes through Window_Closing, which cancels and hides.
                Close();
            }
            else
            {
                // The entered values are kept, so the user can correct them and retry.
                MessageBox.Show(AppResources.UnableToConnect, AppResources.GeneralError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void tbPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // The text box stands in while the password is empty; focusing it swaps in the
            // password box and moves focus there.
            pbPassword.Visibility = Visibility.Visible;
            tbPassword.Visibility = Visibility.Collapsed;

            pbPassword.Focus();
        }

        private void pbPassword_LostFocus(object sender, RoutedEventArgs e)
        {
            // Re-checked from the settings value, so leaving the box empty brings the text box
            // back.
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
            // Every change goes straight into the shared settings, which is how Connect sees the
            // typed password.
            RegistryTCPSettings.UserPassword = pbPassword.Password;
        }
    }
}
