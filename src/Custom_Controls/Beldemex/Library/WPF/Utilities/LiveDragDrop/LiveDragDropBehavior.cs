/*
 * Runs drag and drop between data items through a host control, with attached properties as shared
 * state and commands plus bubbling routed events as outputs. StartDragDrop, called from a mouse
 * move, stores the source item and element on the host, runs the blocking drag, then fires the
 * execute command and the executed event. PreviewDragDrop, called from drag handlers on targets,
 * stores the source and target items, then fires the preview command and the previewed event.
 * Commands get a null argument and reach the data through bindings on the attached properties, so
 * the events read those properties back afterwards.
 */
using System.Windows;
using System.Windows.Input;

namespace Beldemex.Library.WPF.Utilities.LiveDragDrop
{
    /// <summary>
    /// Handler signature shared by the previewed and executed routed events.
    /// </summary>
    public delegate void DragDropDataEventHandler(object sender, DragDropDataRoutedEventArgs eventArgs);

    public class LiveDragDropBehavior
    {
        #region Drag Drop Source

        /// <summary>
        /// Two-way by default, so a view model bound here receives the dragged item and can also
        /// replace it.
        /// </summary>
        public static readonly DependencyProperty DragDropSourceProperty =
            DependencyProperty.RegisterAttached("DragDropSource", typeof(object), typeof(LiveDragDropBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static object GetDragDropSource(DependencyObject obj) => obj.GetValue(DragDropSourceProperty);

        public static void SetDragDropSource(DependencyObject obj, object value) => obj.SetValue(DragDropSourceProperty, value);

        #endregion

        #region Drag Drop Source Element

        /// <summary>
        /// Holds the element the drag started on. Only StartDragDrop sets it, and it is not bound
        /// two-way.
        /// </summary>
        public static readonly DependencyProperty DragDropSourceElementProperty =
            DependencyProperty.RegisterAttached("DragDropSourceElement", typeof(FrameworkElement), typeof(LiveDragDropBehavior), new PropertyMetadata(null));

        public static FrameworkElement GetDragDropSourceElement(DependencyObject obj) => (FrameworkElement)obj.GetValue(DragDropSourceElementProperty);

        public static void SetDragDropSourceElement(DependencyObject obj, FrameworkElement value) => obj.SetValue(DragDropSourceElementProperty, value);

        #endregion

        #region Drag Drop Target

        /// <summary>
        /// Two-way by default; PreviewDragDrop writes the target item here before the preview
        /// command runs.
        /// </summary>
        public static readonly DependencyProperty DragDropTargetProperty =
            DependencyProperty.RegisterAttached("DragDropTarget", typeof(object), typeof(LiveDragDropBehavior), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static object GetDragDropTarget(DependencyObject obj) => obj.GetValue(DragDropTargetProperty);

        public static void SetDragDropTarget(DependencyObject obj, object value) => obj.SetValue(DragDropTargetProperty, value);

        #endregion

        #region Preview Drag Drop Command

        /// <summary>
        /// PreviewDragDrop runs this with a null parameter after storing source and target. A null
        /// command is skipped.
        /// </summary>
        public static readonly DependencyProperty PreviewDragDropCommandProperty =
            DependencyProperty.RegisterAttached("PreviewDragDropCommand", typeof(ICommand), typeof(LiveDragDropBehavior), new PropertyMetadata(null));

        public static ICommand GetPreviewDragDropCommand(DependencyObject obj) => (ICommand)obj.GetValue(PreviewDragDropCommandProperty);

        public static void SetPreviewDragDropCommand(DependencyObject obj, ICommand value) => obj.SetValue(PreviewDragDropCommandProperty, value);

        #endregion

        #region Drag Drop PreviewEvents

        /// <summary>
        /// Bubbles up from the host control after the preview command, carrying the values as they
        /// stand after the command ran.
        /// </summary>
        public static readonly RoutedEvent DragDropPreviewedEvent = EventManager.RegisterRoutedEvent("DragDropPreviewed", RoutingStrategy.Bubble, typeof(DragDropDataEventHandler), typeof(LiveDragDropBehavior));

        /// <summary>
        /// The Add/Remove pair lets XAML attach handlers to this event. Objects that are not
        /// UIElements are silently ignored.
        /// </summary>
        public static void AddDragDropPreviewedHandler(DependencyObject d, DragDropDataEventHandler handler)
        {
            if (d is UIElement uiElement)
            {
                uiElement.AddHandler(DragDropPreviewedEvent, handler);
            }
        }

        public static void RemoveDragDropPreviewedHandler(DependencyObject d, DragDropDataEventHandler handler)
        {
            if (d is UIElement uiElement)
            {
                uiElement.RemoveHandler(DragDropPreviewedEvent, handler);
            }
        }

        #endregion

        #region Execute Drag Drop Command

        /// <summary>
        /// StartDragDrop runs this with a null parameter once the drag has ended.
        /// </summary>
        public static readonly DependencyProperty ExecuteDragDropCommandProperty =
            DependencyProperty.RegisterAttached("ExecuteDragDropCommand", typeof(ICommand), typeof(LiveDragDropBehavior), new PropertyMetadata(null));

        public static ICommand GetExecuteDragDropCommand(DependencyObject obj) => (ICommand)obj.GetValue(ExecuteDragDropCommandProperty);

        public static void SetExecuteDragDropCommand(DependencyObject obj, ICommand value) => obj.SetValue(ExecuteDragDropCommandProperty, value);

        #endregion

        #region Drag Drop Executed Events

        public static readonly RoutedEvent DragDropExecutedEvent = EventManager.RegisterRoutedEvent("DragDropExecuted", RoutingStrategy.Bubble, typeof(DragDropDataEventHandler), typeof(LiveDragDropBehavior));
        
        public static void AddDragDropExecutedHandler(DependencyObject d, DragDropDataEventHandler handler)
        {
            if (d is UIElement uiElement)
            {
                uiElement.AddHandler(DragDropExecutedEvent, handler);
            }
        }

        public static void RemoveDragDropExecutedHandler(DependencyObject d, DragDropDataEventHandler handler)
        {
            if (d is UIElement uiElement)
            {
                uiElement.RemoveHandler(DragDropExecutedEvent, handler);
            }
        }

        #endregion

        /// <summary>
        /// For use in a MouseMove handler: starts a drag only while the left button is down and the
        /// sender is a FrameworkElement, so other mouse moves are ignored.
        /// </summary>
        public static void StartDragDropFromMouseMove(object sender, MouseEventArgs eventArgs, FrameworkElement dragDropControl)
        {
            if ((sender is FrameworkElement dragDropSource) && (eventArgs.LeftButton == MouseButtonState.Pressed))
            {
                StartDragDrop(dragDropSource, dragDropControl);
            }
        }

        public static void StartDragDrop(FrameworkElement dragDropSource, FrameworkElement dragDropControl)
        {
            // The host accepts drops only while the drag lasts; the flag is reset at the end.
            dragDropControl.AllowDrop = true;

            // The source element's DataContext is the dragged item. It is stored on the host
            // before the drag starts, so bindings see it before any target is reached.
            object dragData = dragDropSource.DataContext;
            SetDragDropSource(dragDropControl, dragData);
            SetDragDropSourceElement(dragDropControl, dragDropSource);

            // Packed under the Serializable format, which is the same key GetDragDropData reads on
            // the target side.
            DataObject data = new DataObject(DataFormats.Serializable, dragData);
            // DoDragDrop blocks until the drop or cancel, and its result is not read, so the
            // command and event below run in both cases.
            DragDrop.DoDragDrop(dragDropSource, data, DragDropEffects.Move);

            GetExecuteDragDropCommand(dragDropControl)?.Execute(null);

            // Read back after the command because the command may have changed the bound values.
            var sourceData = GetDragDropSource(dragDropControl);
            var targetData = GetDragDropTarget(dragDropControl);

            dragDropControl.RaiseEvent(new DragDropDataRoutedEventArgs(DragDropExecutedEvent, sourceData, targetData, dragDropControl));

            dragDropControl.AllowDrop = false;
        }

        /// <summary>
        /// Called from a drag handler on a target, with that target element. A sender that is not a
        /// FrameworkElement stores null for both items.
        /// </summary>
        public static void PreviewDragDrop(object dragDropTarget, DragEventArgs eventArgs, FrameworkElement dragDropControl)
        {
            var dragDropData = GetDragDropData(dragDropTarget, eventArgs);

            SetDragDropSource(dragDropControl, dragDropData.Source);
            SetDragDropTarget(dragDropControl, dragDropData.Target);

            GetPreviewDragDropCommand(dragDropControl)?.Execute(null);

            var sourceData = GetDragDropSource(dragDropControl);
            var targetData = GetDragDropTarget(dragDropControl);

            dragDropControl.RaiseEvent(new DragDropDataRoutedEventArgs(DragDropPreviewedEvent, sourceData, targetData, dragDropControl));
        }

        /// <summary>
        /// The target is the sender's DataContext, and the source is the payload StartDragDrop
        /// stored under the Serializable format. A data object without that format gives a null
        /// source.
        /// </summary>
        private static DragDropData GetDragDropData(object sender, DragEventArgs eventArgs)
        {
            var dragDropData = new DragDropData();
            if (sender is FrameworkElement targetElement)
            {
                dragDropData.Target = targetElement.DataContext;
                dragDropData.Source = eventArgs.Data.GetData(DataFormats.Serializable);
            }
            return dragDropData;
        }

        /// <summary>
        /// Plain holder for the source and target pair read from one drag event.
        /// </summary>
        private class DragDropData
        {
            public object Source { get; set; }
            public object Target { get; set; }
        }
    }
}
