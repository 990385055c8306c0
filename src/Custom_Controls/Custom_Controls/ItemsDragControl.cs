/*
 * Items control that lets the user drag items and click or right-click them, passing the results
 * to bound commands. After each layout pass it attaches mouse handlers to the direct visual
 * children of every item container. A press records a start point. A move with the left button
 * down past the system drag threshold sets a dragging flag and moves the item's IDragItem
 * Location. A release either just ends the drag or counts as a click, and a click over several
 * overlapping items opens a popup list to pick one. Right-clicks on the bare Canvas send a
 * position to RightClickCommand.
 */
using System.Collections.Generic;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Custom_Controls
{
    public class ItemsDragControl : ItemsControl
    {
        #region Dependency Properties

        /// <summary>
        /// Defaults to true. When false, moves never start a drag and right-clicks send no command,
        /// but left clicks still run ItemClickedCommand.
        /// </summary>
        public static readonly DependencyProperty CanEditProperty =
            DependencyProperty.Register("CanEdit", typeof(bool), typeof(ItemsDragControl), new FrameworkPropertyMetadata(true));

        #endregion

        #region Dependency Property Req Methods

        public bool CanEdit
        {
            get { return (bool)GetValue(CanEditProperty); }
            set { SetValue(CanEditProperty, value); }
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Set once a move passes the drag threshold. The next release clears it instead of
        /// counting as a click, and right-clicks are ignored while it is set.
        /// </summary>
        private bool m_bIsDragging;
        /// <summary>
        /// Position, relative to this control, of the last press and later of the last move that
        /// moved an item; the drag threshold is measured from it.
        /// </summary>
        private Point m_PrinterDragStart = new Point(0, 0);
        /// <summary>
        /// Created once per control. Its list is rebuilt on each template application and filled on
        /// each click over more than one item.
        /// </summary>
        private Popup m_Popup = new Popup();
        /// <summary>
        /// Filled by HitTestCallback during a click's hit test and cleared before each test.
        /// </summary>
        private List<DependencyObject> m_HitResultsList = new List<DependencyObject>();

        #endregion

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The template can be applied more than once; each handler stays attached once.
            PreviewMouseRightButtonDown -= ItemsControl_PreviewMouseRightButtonDown;
            PreviewMouseDown -= ItemsControl_PreviewMouseDown;
            LayoutUpdated -= ItemsControl_LayoutUpdated;
            PreviewMouseRightButtonDown += ItemsControl_PreviewMouseRightButtonDown;
            PreviewMouseDown += ItemsControl_PreviewMouseDown;
            LayoutUpdated += ItemsControl_LayoutUpdated;

            // The popup list shows each item's Name and allows a single choice; choosing one runs
            // the command and closes the popup.
            var list = new ListBox();
            list.DisplayMemberPath = "Name";
            list.SelectionMode = SelectionMode.Single;
            list.SelectionChanged += list_SelectionChanged;
            m_Popup.Child = list;
            // With StaysOpen the popup does not close on outside clicks by itself; it closes when
            // a press reaches this control or a choice is made.
            m_Popup.StaysOpen = true;
        }

        private void ItemsControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (m_Popup != null)
                m_Popup.IsOpen = false;
        }

        /// <summary>
        /// Layout passes happen often, so each handler is removed before it is added, leaving one
        /// subscription per child. Only direct visual children of generated containers are wired,
        /// and items with no container yet wait for a later pass.
        /// </summary>
        private void ItemsControl_LayoutUpdated(object sender, EventArgs e)
        {
            foreach(var item in Items)
            {
                var fe = ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;

                if (fe != null)
                {
                    // Applying the template first makes the container's visual children available
                    // to count.
                    fe.ApplyTemplate();
                    for (int i = 0; i < VisualTreeHelper.GetChildrenCount(fe); i++)
                    {
                        var cell = VisualTreeHelper.GetChild(fe, i) as FrameworkElement;

                        if (cell != null)
                        {
                            cell.PreviewMouseDown -= Item_PreviewMouseDown;
                            cell.PreviewMouseMove -= Item_PreviewMouseMove;
                            cell.PreviewMouseUp -= Item_PreviewMouseUp;
                            cell.PreviewMouseDown += Item_PreviewMouseDown;
                            cell.PreviewMouseMove += Item_PreviewMouseMove;
                            cell.PreviewMouseUp += Item_PreviewMouseUp;
                        }
                    }
                }
            }
        }

        private void Item_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            var fe = e.OriginalSource as FrameworkElement;

            // A release that ends a drag is not also a click, and no command runs.
            if (m_bIsDragging)
                m_bIsDragging = false;
            else if (ItemClickedCommand != null && fe != null)
            {
                m_HitResultsList.Clear();
                var point = e.GetPosition(this);
                VisualTreeHelper.HitTest(this, HitTestFilter, HitTestCallback, new PointHitTestParameters(point));

                // The count is of distinct items under the pointer, because the callback skips
                // repeats. With one item or none, the click goes straight to the command with the
                // source element's DataContext.
                if (m_HitResultsList.Count > 1 && m_Popup != null)
                {
                    var list = m_Popup.Child as ListBox;

                    if (list != null)
                    {
                        list.Items.Clear();
                        foreach(var obj in m_HitResultsList)
                        {
                            var item = obj as FrameworkElement;

                            if (item != null)
                                list.Items.Add(item.DataContext);
                        }

                        // The popup opens at the clicked element and leaves the choice to
                        // list_SelectionChanged.
                        m_Popup.PlacementTarget = fe;
                        m_Popup.IsOpen = true;
                    }
                }
                else
                    ItemClickedCommand.Execute(fe.DataContext);
            }

            // Capture taken during a drag is released here, and the release is marked handled
            // whether or not it counted as a click.
            if(fe != null)
            {
               fe.ReleaseMouseCapture();
               e.Handled = true;
            }
        }

        private void list_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs the command only when exactly one item was added, so clearing the list before
            // the next popup triggers nothing.
            if(ItemClickedCommand != null && e.AddedItems.Count == 1)
            {
                ItemClickedCommand.Execute(e.AddedItems[0]);
            }

            if (m_Popup != null)
                m_Popup.IsOpen = false;
        }

        private void Item_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Recorded on every press, so the first threshold check of a drag starts where the
            // button went down.
            m_PrinterDragStart = e.GetPosition(this);
        }

        private void Item_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && CanEdit)
            {
                var point = e.GetPosition(this);

                // Either axis beyond its system minimum starts the drag. Because the start point
                // then moves to the current position, each later move must pass the threshold
                // again before the item moves.
                if (Math.Abs(m_PrinterDragStart.X - point.X) > SystemParameters.MinimumHorizontalDragDistance ||
                   Math.Abs(m_PrinterDragStart.Y - point.Y) > SystemParameters.MinimumVerticalDragDistance)
                {
                    m_bIsDragging = true;
                    var srcPrinterFE = e.OriginalSource as FrameworkElement;

                    if(srcPrinterFE != null)
                    {
                        // Captured so that the release ends the drag wherever it happens.
                        srcPrinterFE.CaptureMouse();
                        var obj = srcPrinterFE.DataContext;
                        m_PrinterDragStart = point;
                        var dataItem = obj as IDragItem;
                        // Centres the element on the pointer by its rendered size. For example,
                        // 40 wide, 20 high and the pointer at (100,50), Location becomes (80,40).
                        if (dataItem != null)
                            dataItem.Location = new Point(point.X - srcPrinterFE.ActualWidth / 2, point.Y - srcPrinterFE.ActualHeight / 2);
                    }
                }
            }
        }

        #region Item Click Methods
        /// <summary>
        /// Receives the DataContext of a clicked item, or the item picked from the popup.
        /// </summary>
        public static readonly DependencyProperty ItemClickedCommandProperty =
                            DependencyProperty.Register
                            (
                                "ItemClickedCommand", typeof(ICommand), typeof(ItemsDragControl),
                                new FrameworkPropertyMetadata((PropertyChangedCallback)null)
                            );

        /// <summary>
        /// Gets or sets the item clicked command
        /// </summary>
        public ICommand ItemClickedCommand
        {
            get { return (ICommand)GetValue(ItemClickedCommandProperty); }
            set { SetValue(ItemClickedCommandProperty, value); }
        }
        #endregion

        #region Right Click Methods
        /// <summary>
        /// Receives a Point, not an item.
        /// </summary>
        public static readonly DependencyProperty RightClickCommandProperty =
                            DependencyProperty.Register
                            (
                                "RightClickCommand", typeof(ICommand), typeof(ItemsDragControl),
                                new FrameworkPropertyMetadata((PropertyChangedCallback)null)
                            );

        /// <summary>
        /// Gets or sets the right click command
        /// </summary>
        public ICommand RightClickCommand
        {
            get { return (ICommand)GetValue(RightClickCommandProperty); }
            set { SetValue(RightClickCommandProperty, value); }
        }
        #endregion

        #region Hit Test Filter Methods
        /// <summary>
        /// Used only to offset right-click positions; the default of 0 means no offset on that
        /// axis.
        /// </summary>
        public static readonly DependencyProperty ItemHeightProperty =
                            DependencyProperty.Register
                            (
                                "ItemHeight", typeof(double), typeof(ItemsDragControl),
                                new FrameworkPropertyMetadata((double)0)
                            );

        public static readonly DependencyProperty ItemWidthProperty =
                                    DependencyProperty.Register
                                    (
                                        "ItemWidth", typeof(double), typeof(ItemsDragControl),
                                        new FrameworkPropertyMetadata((double)0)
                                    );

        public double ItemHeight
        {
            get { return (double)GetValue(ItemHeightProperty); }
            set { SetValue(ItemHeightProperty, value); }
        }

        public double ItemWidth
        {
            get { return (double)GetValue(ItemWidthProperty); }
            set { SetValue(ItemWidthProperty, value); }
        }

        /// <summary>
        /// Acts only with editing on, no drag in progress and a command bound, and only when the
        /// topmost visual hit is a Canvas.
        /// </summary>
        private void ItemsControl_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (CanEdit && !m_bIsDragging)
            {
                if (RightClickCommand != null)
                {
                    var listViewHitTest = VisualTreeHelper.HitTest(this, e.GetPosition(this));

                    if (listViewHitTest != null && listViewHitTest.VisualHit is Canvas)
                    {
                        var point = e.GetPosition(this);
                        double x = point.X;
                        double y = point.Y;

                        // Shifts the point back by half an item so that an item of that size
                        // placed there is centred on the click. For example, a click at (200,120)
                        // with ItemWidth 60 and ItemHeight 30 gives (170,105).
                        if (ItemWidth > 0)
                        {
                            x -= ItemWidth / 2;
                        }

                        if (ItemHeight > 0)
                        {
                            y -= ItemHeight / 2;
                        }

                        point = new Point(x, y);
                        RightClickCommand.Execute(point);
                    }
                }
            }
        }

        /// <summary>
        /// Reports only elements whose DataContext is an IDragItem. ContinueSkipSelf still searches
        /// the children of the elements it skips.
        /// </summary>
        public HitTestFilterBehavior HitTestFilter(DependencyObject o)
        {
            HitTestFilterBehavior hitTestFilterBehavior = HitTestFilterBehavior.ContinueSkipSelf;
            var fe = o as FrameworkElement;

            if(fe != null && fe.DataContext is IDragItem)
                hitTestFilterBehavior = HitTestFilterBehavior.Continue;

            return hitTestFilterBehavior;
        }

        public HitTestResultBehavior HitTestCallback(HitTestResult result)
        {
            // The visuals of one item share its DataContext, so each item is collected once.
            var dataContext = (result.VisualHit as FrameworkElement)?.DataContext;
            if (dataContext == null || !m_HitResultsList.Exists(hit => (hit as FrameworkElement)?.DataContext == dataContext))
                m_HitResultsList.Add(result.VisualHit);
            // Continue keeps the test going, so every item under the point is gathered, not only
            // the topmost one.
            return HitTestResultBehavior.Continue;
        }

        #endregion
    }
}
