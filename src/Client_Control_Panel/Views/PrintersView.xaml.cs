using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Beldemex.Library;

namespace Client_Control_Panel.Views
{
    /// <summary>
    /// Interaction logic for PrintersView.xaml
    /// </summary>
    public partial class PrintersView : UserControl
    {
        /// <summary>
        /// The print settings list scroll viewer
        /// </summary>
        private ScrollViewer printersListViewScrollViewer;

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintersView"/> class.
        /// </summary>
        public PrintersView()
        {
            // Must run first: it assigns lvPrinters, which the next line subscribes to.
            InitializeComponent();

            ((INotifyCollectionChanged)lvPrinters.Items).CollectionChanged += lvPrinters_CollectionChanged;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="PrintersView"/> class.
        /// </summary>
        ~PrintersView()
        {
            ((INotifyCollectionChanged)lvPrinters.Items).CollectionChanged -= lvPrinters_CollectionChanged;
            // The ScrollViewer is only found once items arrive, so it may still be null here.
            if (printersListViewScrollViewer != null)
            {
                printersListViewScrollViewer.ScrollChanged -= printersListViewScrollViewer_ScrollChanged;
            }
        }

        #region Event Handling

        /// <summary>
        /// Handles the CollectionChanged event of the lvPrinters control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Collections.Specialized.NotifyCollectionChangedEventArgs"/> instance containing the event data.</param>
        private void lvPrinters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The lookup happens on the first item change after the list's template is applied.
            // Once the field is set, no further handler is attached, so it is never added twice.
            if (printersListViewScrollViewer == null && System.Windows.Media.VisualTreeHelper.GetChildrenCount(lvPrinters) > 0)
            {
                // Get slider and scrollviewer, then add ScrollChange event handler when data is loaded
                var border = System.Windows.Media.VisualTreeHelper.GetChild(lvPrinters, 0) as Decorator;
                printersListViewScrollViewer = border?.Child as ScrollViewer;

                // If the child is not a ScrollViewer, the field stays null and the lookup is
                // retried on the next collection change.
                if (printersListViewScrollViewer != null)
                {
                    printersListViewScrollViewer.ScrollChanged += printersListViewScrollViewer_ScrollChanged;
                }
            }
        }

        /// <summary>
        /// Handles the ScrollChanged event of the printersListViewScrollViewer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.ScrollChangedEventArgs"/> instance containing the event data.</param>
        private void printersListViewScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Update listview header indent when the listview is scrolling vertically
            UpdateElementIndentWithScrollViewer(lvPrintersHeader, (sender as ScrollViewer));
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Updates the element indent with scroll viewer.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="scrollviewer">The scrollviewer.</param>
        private void UpdateElementIndentWithScrollViewer(FrameworkElement element, ScrollViewer scrollviewer)
        {
            // The left margin is 14 while the vertical bar is shown and 0 otherwise. ScrollChanged
            // also fires when the extent or viewport changes, so the margin follows the bar
            // appearing or disappearing.
            if (scrollviewer.ComputedVerticalScrollBarVisibility == Visibility.Visible)
            {
                element.Margin = new Thickness(14, 0, 0, 0);
            }
            else
            {
                element.Margin = new Thickness(0, 0, 0, 0);
            }
        }

        #endregion
    }
}
