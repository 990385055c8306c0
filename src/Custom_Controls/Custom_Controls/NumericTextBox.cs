using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Custom_Controls
{
    public class NumericTextBox : TextBox
    {
        public NumericTextBox()
        {
            // A null menu leaves the TextBox's default one in place; pasted text, by keys or menu,
            // is filtered in NumericTextBox_Pasting like typed text.
            ContextMenu = null;
            PreviewTextInput += NumericTextBox_PreviewTextInput;
            DataObject.AddPastingHandler(this, NumericTextBox_Pasting);
        }

        private void NumericTextBox_Pasting(object sender, DataObjectPastingEventArgs e)
        {
            var text = e.DataObject.GetData(DataFormats.UnicodeText) as string;
            if (text == null || new Regex("[^0-9]").IsMatch(text))
            {
                e.CancelCommand();
            }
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
