/*
 * Routed event data for the drag and drop events. It carries the dragged source item, the item
 * under the drop, and the host control whose attached properties held them. The constructor sets
 * which routed event it belongs to.
 */
using System.Windows;

namespace Beldemex.Library.WPF.Utilities.LiveDragDrop
{
    public class DragDropDataRoutedEventArgs : RoutedEventArgs
    {
        public FrameworkElement DragDropControl { get; }
        public object DragDropSourceData { get; }
        public object DragDropTargetData { get; }
        public DragDropDataRoutedEventArgs(RoutedEvent routedEvent, object dragDropSourceData, object dragDropTargetData, FrameworkElement dragDropControl)
        {
            RoutedEvent = routedEvent;
            DragDropSourceData = dragDropSourceData;
            DragDropTargetData = dragDropTargetData;
            DragDropControl = dragDropControl;
        }

    }
}
