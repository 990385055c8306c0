/*
 * Keeps one select-all check box and three mode check boxes in step. Toggling the select-all box
 * copies its state onto all three. Any change among the three re-checks the select-all box only
 * when every one of them is checked, and clears it otherwise.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls.ScanningServer.Views.ProfileSettings
{
    /// <summary>
    /// Interaction logic for ColorModeConfigurationView.xaml
    /// </summary>
    public partial class ColorModeConfigurationView : UserControl
    {
        public ColorModeConfigurationView()
        {
            InitializeComponent();
        }

        private void SelectAll(object sender, RoutedEventArgs e)
        {
            cbBlackWhite.IsChecked = cbAllowAll.IsChecked;
            cbGray.IsChecked = cbAllowAll.IsChecked;
            cbColor.IsChecked = cbAllowAll.IsChecked;
        }

        private void UpdateSelectAll(object sender, RoutedEventArgs e)
        {
            if (AllSelected())
                cbAllowAll.IsChecked = true;
            else
                cbAllowAll.IsChecked = false;
        }

        private bool AllSelected()
        {
            // IsChecked is a nullable bool, so comparing with true counts an indeterminate (null)
            // box as unchecked.
            if (cbBlackWhite.IsChecked == true && cbGray.IsChecked == true && cbColor.IsChecked == true)
                return true;
            else
                return false;
        }
    }
}
