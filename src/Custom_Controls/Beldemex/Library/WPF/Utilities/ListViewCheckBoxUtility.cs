/*
 * Keeps a select-all check box and a list view's selection in step. Clicking the box selects or
 * clears every row, and any selection or item change re-evaluates the box. The constructor hooks
 * three handlers and the finalizer removes them. It also builds a column width refresher on the
 * same list view.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Beldemex.Library.WPF.Utilities
{
    public class ListViewCheckBoxUtility
    {
        private readonly ListView _listView;
        private readonly CheckBox _selectAllCheckBox;
        /// <summary>
        /// Kept in a field; the refresher hooks its own handlers on the list view when it is built.
        /// </summary>
        private readonly ListViewColumnWidthRefresher _columnWidthRefresher;

        public ListViewCheckBoxUtility(ListView listView, CheckBox selectAllCheckBox)
        {
            _listView = listView;
            _selectAllCheckBox = selectAllCheckBox;
            _columnWidthRefresher = new ListViewColumnWidthRefresher(listView);

            _listView.SelectionChanged += Row_Click;
            ((INotifyCollectionChanged)_listView.Items).CollectionChanged += ListView_CollectionChanged;
            _selectAllCheckBox.Click += SelectAll_Click;
        }

        ~ListViewCheckBoxUtility()
        {
            _listView.SelectionChanged -= Row_Click;
            ((INotifyCollectionChanged)_listView.Items).CollectionChanged -= ListView_CollectionChanged;
            _selectAllCheckBox.Click -= SelectAll_Click;
        }

        private void SelectAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so a null state counts as unchecked and clears the
            // selection.
            if (_selectAllCheckBox.IsChecked == true)
            {
                _listView.SelectAll();
            }
            else
            {
                _listView.UnselectAll();
            }
        }

        private void Row_Click(object sender, SelectionChangedEventArgs e)
        {
            UpdateSelectAll();
        }

        private void ListView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSelectAll();
        }

        private void UpdateSelectAll()
        {
            // Checked only when every item is selected and the list is non-empty: 3 of 3 gives
            // true, 2 of 3 gives false, and an empty list gives false.
            if (_listView.SelectedItems.Count == _listView.Items.Count && _listView.Items.Count > 0)
            {
                _selectAllCheckBox.IsChecked = true;
            }
            else
            {
                _selectAllCheckBox.IsChecked = false;
            }
        }
    }
}
