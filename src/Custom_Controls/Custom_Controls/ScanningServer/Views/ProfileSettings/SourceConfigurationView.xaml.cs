/*
 * Keeps a master check box in step with three source check boxes. Checking or clearing the master
 * copies its state to all three boxes. Any change to the three boxes rechecks them and sets the
 * master to checked only when all of them are checked.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls.ScanningServer.Views.ProfileSettings
{
    public partial class SourceConfigurationView : UserControl
    {

        public SourceConfigurationView()
        {
            InitializeComponent();
        }

        private void SelectAll(object sender, RoutedEventArgs e)
        {
            cbBed.IsChecked = cbAllowAll.IsChecked;
            cbDuplexer.IsChecked = cbAllowAll.IsChecked;
            cbFeeder.IsChecked = cbAllowAll.IsChecked;
        }

        private void UpdateSelectAll(object sender, RoutedEventArgs e)
        {
            if (AllSelected())
            {
                cbAllowAll.IsChecked = true;
                return;
            }
            cbAllowAll.IsChecked = false;
        }

        private bool AllSelected()
        {
            // An unset (null) state counts as unchecked, so one null box clears the master.
            return cbBed.IsChecked.GetValueOrDefault()
                && cbFeeder.IsChecked.GetValueOrDefault()
                && cbDuplexer.IsChecked.GetValueOrDefault();
        }
    }
}
