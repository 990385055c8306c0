/*
 * Makes auto-sized GridView columns in a list view re-fit their content when the list's visibility
 * changes or it gains items. It subscribes in the constructor and unsubscribes in the finalizer.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;

namespace Beldemex.Library.WPF.Utilities
{
    public class ListViewColumnWidthRefresher
    {
        private readonly ListView _listView;

        public ListViewColumnWidthRefresher(ListView listView)
        {
            _listView = listView;
            ((INotifyCollectionChanged)_listView.Items).CollectionChanged += ListView_CollectionChanged;
            _listView.IsVisibleChanged += ListView_IsVisibleChanged;
        }

        ~ListViewColumnWidthRefresher()
        {
            ((INotifyCollectionChanged)_listView.Items).CollectionChanged -= ListView_CollectionChanged;
            _listView.IsVisibleChanged -= ListView_IsVisibleChanged;
        }

        private void ListView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RefreshColumnWidths();
        }

        private void ListView_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only additions trigger a refresh; removals, resets and moves leave widths as they
            // are.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                RefreshColumnWidths();
            }
        }

        private void RefreshColumnWidths()
        {
            // The list view's View must be a GridView, because any other view fails this cast.
            var gridView = (GridView)_listView.View;
            foreach (var column in gridView.Columns)
            {
                if (double.IsNaN(column.Width))
                {
                    // Pinning an auto column to its current width and then setting it back to NaN
                    // makes the layout measure it again. Columns with a fixed width are skipped.
                    column.Width = column.ActualWidth;
                    column.Width = double.NaN;
                }
            }
        }
    }
}
