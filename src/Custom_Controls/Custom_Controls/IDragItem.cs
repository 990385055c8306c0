/*
 * Contract for an item with a settable position, given as a WPF Point.
 */
using System.Windows;

namespace Custom_Controls
{
    public interface IDragItem
    {
        Point Location { get; set; }
    }
}
