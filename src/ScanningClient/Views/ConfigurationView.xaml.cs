/*
 * Code-behind for the configuration view: it asks for confirmation before two checkbox changes,
 * limits margin text boxes to numeric characters, marks settings dirty on key presses and
 * reformats margin values after binding updates. Setting changes are written through the data
 * context cast to the configuration view model base.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using ScanningClient.Properties;
using ScanningClient.ViewModels;

namespace ScanningClient.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationView.xaml
    /// </summary>
    public partial class ConfigurationView : UserControl
    {
        public ConfigurationView()
        {
            InitializeComponent();                        
        }

        /// <summary>
        /// This runs before the click toggles the box, so IsChecked still holds the old state. A
        /// checked box means the user is about to disable scanning, which needs confirmation. The
        /// default answer is No. The click itself is cancelled: only a Yes changes the setting.
        /// </summary>
        void CbEnabled_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (cbEnabled.IsChecked.GetValueOrDefault())
            {
                e.Handled = true;
                MessageBoxResult userResponse = MessageBox.Show(Properties.Resources.ScanningDisableWarning, Properties.Resources.Warning, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if (userResponse == MessageBoxResult.Yes)
                {
                    (DataContext as ConfigurationViewModelBase).Settings.VirtualScanningEnabled = false;
                }
            }
        }

        /// <summary>
        /// Works like the scanning checkbox handler: an unchecked box means the user is about to
        /// turn on the Windows TWAIN data source manager, so the click is cancelled and only a Yes
        /// (default No) sets the setting.
        /// </summary>
        void CbTwainDSM_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Comparing with false skips a null, indeterminate state, which gets no prompt.
            if (cbTwainDSM.IsChecked == false)
            {
                e.Handled = true;
                MessageBoxResult userResponse = MessageBox.Show(Properties.Resources.UseWindowsTwainDSMWarn, Properties.Resources.Warning, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                if (userResponse == MessageBoxResult.Yes)
                {
                    (DataContext as ConfigurationViewModelBase).Settings.UseTwainDataSourceManager = true;
                }
            }
        }

        void Margin_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox)
            {
                int value;
                // Each text input chunk must parse as an integer or be a single dot, so "7" and
                // "." pass while "a" or "-" are swallowed.
                if (!int.TryParse(e.Text, out value) && e.Text != ".")
                {
                    e.Handled = true;
                }
            }
        }

        void Margin_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any key, including navigation keys, marks the settings dirty.
            if (DataContext is ConfigurationViewModelBase)
            {
                (DataContext as ConfigurationViewModelBase).Settings.IsDirty = true;
            }
        }

        void Margin_BindingUpdated(object sender, DataTransferEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox tb = sender as TextBox;

                double value;
                // Normalizes to two decimals after the binding transfers the value: "3.5" becomes
                // "3.50", and text that doesn't parse becomes "0.00".
                tb.Text = string.Format("{0:F2}", (double.TryParse(tb.Text, out value) ? value : 0.0));
            }
        }
    }
}
