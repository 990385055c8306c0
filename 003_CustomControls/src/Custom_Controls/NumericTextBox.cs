using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Custom_Controls
{
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            // Without a context menu there is no menu route for pasting text.
            ContextMenu = null;
            PreviewTextInput += NumericTextBox_PreviewTextInput;
        }

        ~NumericTextBox()
        {
            PreviewTextInput -= NumericTextBox_PreviewTextInput;
        }

        private void NumericTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var numericTestRegEx = new Regex("[^0-9]");
            // Any input containing a character other than 0-9, including signs and decimal
            // separators, is rejected as a whole.
            e.Handled = numericTestRegEx.IsMatch(e.Text);
        }
    }
}
