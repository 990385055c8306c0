/*
 * Adds an item to a ComboBox, first widening the ComboBox if the item's text would not fit. It
 * measures the text with a temporary TextBox that copies the ComboBox's font settings. That
 * TextBox is placed in the given panel, laid out, read for its width and then removed again before
 * the item is added.
 */
using System.Windows.Controls;

namespace Custom_Controls
{
    public static class ComboBoxExtensionMethods
    {
        /// <summary>
        /// Extra width added on top of the measured text width. For example, text measuring 120
        /// gives a required width of 170.
        /// </summary>
        private const int ARROW_WIDTH = 50;

        public static void AddItemAndSetWidth(this ComboBox comboBox, Panel parent, object newItem)
        {
            // Create a textbox to use as a measure
            var measuringTextBox = new TextBox();
            measuringTextBox.FontFamily = comboBox.FontFamily;
            measuringTextBox.FontSize = comboBox.FontSize;
            measuringTextBox.FontStretch = comboBox.FontStretch;
            measuringTextBox.FontStyle = comboBox.FontStyle;
            measuringTextBox.FontWeight = comboBox.FontWeight;

            // The measuring TextBox is attached only while measuring and is removed further down,
            // so the caller's panel ends up with its original children plus nothing new.
            parent.Children.Add(measuringTextBox);
            measuringTextBox.Text = newItem.ToString();
            // Measure with infinite space and then Arrange fill in ActualWidth for the text's
            // natural single-line width, which the check below reads.
            measuringTextBox.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
            measuringTextBox.Arrange(new System.Windows.Rect());

            // Ellipses seem to always add 50px at the end of the required width of the combobox

            if (comboBox.ActualWidth < (measuringTextBox.ActualWidth + ARROW_WIDTH))
            {
                // The ComboBox only grows. One already wider than text plus ARROW_WIDTH keeps its
                // width, so adding items one by one leaves it at the widest width needed so far.
                comboBox.Width = measuringTextBox.ActualWidth + ARROW_WIDTH;
                comboBox.Measure(new System.Windows.Size(double.PositiveInfinity, double.PositiveInfinity));
                comboBox.Arrange(new System.Windows.Rect());
            }

            parent.Children.Remove(measuringTextBox);

            comboBox.Items.Add(newItem);
        }
    }
}
