/*
 * Abstracts a text box that holds an IP address, exposing its text, focus and selection state plus
 * its input, focus, text and mouse events. Formatting logic can then work against this interface
 * instead of a concrete control.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Custom_Controls
{
    public interface IIPAddressFormattable
    {
        string IP { get; set; }
        string Text { get; set; }
        bool IsFocused { get; }
        bool IsKeyboardFocused { get; }
        int SelectionLength { get; set; }
        int SelectionStart { get; set; }

        event TextCompositionEventHandler PreviewTextInput;
        event KeyEventHandler PreviewKeyDown;
        event RoutedEventHandler GotFocus;
        event RoutedEventHandler LostFocus;
        event KeyboardFocusChangedEventHandler LostKeyboardFocus;
        event TextChangedEventHandler TextChanged;
        event MouseButtonEventHandler PreviewMouseLeftButtonDown;

        bool Focus();
    }
}
