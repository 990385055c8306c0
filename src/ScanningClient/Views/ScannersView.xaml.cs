/*
 * Lists client scanners with a select-all checkbox helper, sends the selected scanners to the view
 * model's asynchronous test command, and filters the list by the text typed into the filter box.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using ScanningClient.Models;
using ScanningClient.ViewModels;
using Beldemex.Library.RegistryAccess.Scanning;
using Beldemex.Library.WPF.Utilities;

namespace ScanningClient.Views
{
    public partial class ScannersView : UserControl
    {
        readonly ListViewCheckBoxUtility _checkBoxUtility;
        readonly ScannerFilter _filter = new ScannerFilter();

        public ScannersView()
        {
            InitializeComponent();

            _checkBoxUtility = new ListViewCheckBoxUtility(lvScanners, cbSelectAll);
        }

        void BtnTest_Click(object sender, RoutedEventArgs e)
        {
            if (DataContext is ScannersViewModel)
            {
                (DataContext as ScannersViewModel).TestScannersCommandAsync.ExecuteAsync(lvScanners.SelectedItems.OfType<ClientScanner>());
            }
        }

        /// <summary>
        /// Shows only the scanners whose name, friendly name or type holds the filter text.
        /// </summary>
        void TbFilter_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The predicate reads the filter box text each time it runs, and assigning Filter
            // makes the default view re-evaluate every item.
            CollectionViewSource.GetDefaultView(lvScanners.ItemsSource).Filter = scanner => _filter.FilterScanners(scanner, tbFilter.Text);
        }
    }
}
