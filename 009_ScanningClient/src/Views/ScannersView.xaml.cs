using System.Linq;
using System.Windows;
using System.Windows.Controls;

using ScanningClient.ViewModels;
using Beldemex.Library.RegistryAccess.Scanning;
using Beldemex.Library.WPF.Utilities;

namespace ScanningClient.Views
{
    public partial class ScannersView : UserControl
    {
        readonly ListViewCheckBoxUtility _checkBoxUtility;

        public ScannersView()
        {
            InitializeComponent();

            _checkBoxUtility = new ListViewCheckBoxUtility(lvScanners, cbSelectAll);
        }

        void BtnTest_Click(object sender, RoutedEventArgs e)
        {
            // Only selected rows that are ClientScanner items are tested. The handler returns
            // without waiting for the test to finish.
            if (DataContext is ScannersViewModel)
            {
                (DataContext as ScannersViewModel).TestScannersCommandAsync.ExecuteAsync(lvScanners.SelectedItems.OfType<ClientScanner>());
            }
        }
    }
}
