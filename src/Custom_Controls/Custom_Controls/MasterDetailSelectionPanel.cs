/*
 * Exposes a header, a master ListView, a detail element and two column widths as dependency
 * properties. Assigning a ListView runs a coerce callback that gives it the application's
 * "ListViewPanel" style if it has no style of its own. A change callback then moves a
 * PreviewMouseWheel handler from the old list to the new one. That handler swallows the wheel
 * event on the list and re-raises it on the ScrollViewer svMasterListView, so the wheel scrolls
 * that viewer instead of the list.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Custom_Controls
{
    public partial class MasterDetailSelectionPanel : UserControl
    {
        public static readonly DependencyProperty MasterListHeaderProperty =
            DependencyProperty.Register("MasterListHeader", typeof(FrameworkElement), typeof(MasterDetailSelectionPanel), new PropertyMetadata(null));

        public static readonly DependencyProperty MasterListViewProperty =
            DependencyProperty.Register("MasterListView", typeof(ListView), typeof(MasterDetailSelectionPanel),
            new PropertyMetadata(null, MasterListViewPropertyChanged, CoerceMasterListViewStyle));

        /// <summary>
        /// Runs after each change of MasterListView. Unhooking the old list before hooking the new
        /// one stops a replaced ListView from still forwarding wheel events to this panel. The null
        /// checks cover the first assignment and clearing the property.
        /// </summary>
        private static void MasterListViewPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Remove the event handler
            var panel = d as MasterDetailSelectionPanel;
            if (panel != null)
            {
                var oldValue = e.OldValue as ListView;
                if (oldValue != null)
                {
                    oldValue.PreviewMouseWheel -= panel.MasterListView_PreviewMouseWheel;
                }

                var newValue = e.NewValue as ListView;
                if (newValue != null)
                {
                    newValue.PreviewMouseWheel += panel.MasterListView_PreviewMouseWheel;
                }
            }
        }

        private void MasterListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            MasterListView_BubbleListViewScroll(svMasterListView, e);
        }

        /// <summary>
        /// Marks the original event handled so the list's own scrolling does not react, then raises
        /// a fresh event on the target with the same device, timestamp and delta. An event that is
        /// already handled is not forwarded.
        /// </summary>
        private static void MasterListView_BubbleListViewScroll(ScrollViewer svTarget, MouseWheelEventArgs e)
        {
            if (!e.Handled)
            {
                e.Handled = true;
                // The re-raised event is the bubbling MouseWheel event rather than the preview
                // one, and it keeps the original Source.
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent, Source = e.Source };
                svTarget.RaiseEvent(eventArg);
            }
        }

        public static readonly DependencyProperty DetailPanelProperty =
            DependencyProperty.Register("DetailPanel", typeof(UIElement), typeof(MasterDetailSelectionPanel), new PropertyMetadata(null));

        public static readonly DependencyProperty MasterListWidthProperty =
            DependencyProperty.Register("MasterListWidth", typeof(GridLength), typeof(MasterDetailSelectionPanel), new PropertyMetadata(new GridLength(1,GridUnitType.Star)));

        public static readonly DependencyProperty DetailPanelWidthProperty =
            DependencyProperty.Register("DetailPanelWidth", typeof(GridLength), typeof(MasterDetailSelectionPanel), new PropertyMetadata(new GridLength(2, GridUnitType.Star)));

        public FrameworkElement MasterListHeader
        {
            get { return (FrameworkElement)GetValue(MasterListHeaderProperty); }
            set { SetValue(MasterListHeaderProperty, value); }
        }

        public ListView MasterListView
        {
            get { return (ListView)GetValue(MasterListViewProperty); }
            set { SetValue(MasterListViewProperty, value); }
        }

        public UIElement DetailPanel
        {
            get { return (UIElement)GetValue(DetailPanelProperty); }
            set { SetValue(DetailPanelProperty, value); }
        }

        public GridLength MasterListWidth
        {
            get { return (GridLength)GetValue(MasterListWidthProperty); }
            set { SetValue(MasterListWidthProperty, value); }
        }

        public GridLength DetailPanelWidth
        {
            get { return (GridLength)GetValue(DetailPanelWidthProperty); }
            set { SetValue(DetailPanelWidthProperty, value); }
        }

        public MasterDetailSelectionPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on each set before the change callback. It sets Style on the given ListView but
        /// returns that same instance, so coercion never swaps in a different list. A list with an
        /// explicit style keeps it. If the resource is missing or is not a Style, the style stays
        /// null.
        /// </summary>
        private static object CoerceMasterListViewStyle(DependencyObject d, object baseValue)
        {
            var lv = baseValue as ListView;
            if (lv != null && lv.Style == null)
            {
                lv.Style = Application.Current.Resources["ListViewPanel"] as Style;
            }
            return baseValue;
        }
    }
}
