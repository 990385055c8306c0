using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Custom_Controls
{
    /// <summary>
    /// Keeps a fixed-width "ddd.ddd.ddd.ddd" display in a MaskedTextProvider while the control has
    /// focus. The control's text is padded with spaces on focus and stripped of them when focus
    /// leaves.
    /// </summary>
    public class IPAddressFormatter
    {
        private IIPAddressFormattable _control;
        private MaskedTextProvider _mask = new MaskedTextProvider("999.999.999.999", CultureInfo.InvariantCulture)
        {
            PromptChar = ' '
        };

        /// <summary>
        /// With autoSetup the handlers are attached at once; otherwise the owner must call
        /// SetupIPAddressFormatting.
        /// </summary>
        public IPAddressFormatter(IIPAddressFormattable control, bool autoSetup = false)
        {
            _control = control;

            if (autoSetup)
            {
                SetupIPAddressFormatting();
            }
        }

        #region Public methods

        public void SetupIPAddressFormatting()
        {
            RemoveIPAddressFormatting();
            _control.PreviewTextInput += IPAddressTextBox_PreviewTextInput;
            _control.PreviewKeyDown += IPAddressTextBox_PreviewKeyDown;
            _control.GotFocus += IPAddressTextBox_GotFocus;
            _control.LostFocus += IPAddressTextBox_LostFocus;
            _control.LostKeyboardFocus += IPAddressTextBox_LostKeyboardFocus;
            _control.TextChanged += IPAddressTextBox_TextChanged;
            _control.PreviewMouseLeftButtonDown += IPAddressTextBox_PreviewMouseLeftButtonDown;
        }

        /// <summary>
        /// Detaches exactly the handlers that setup attaches. Setup calls it first, so calling
        /// setup again subscribes each handler once.
        /// </summary>
        public void RemoveIPAddressFormatting()
        {
            _control.PreviewTextInput -= IPAddressTextBox_PreviewTextInput;
            _control.PreviewKeyDown -= IPAddressTextBox_PreviewKeyDown;
            _control.GotFocus -= IPAddressTextBox_GotFocus;
            _control.LostFocus -= IPAddressTextBox_LostFocus;
            _control.LostKeyboardFocus -= IPAddressTextBox_LostKeyboardFocus;
            _control.TextChanged -= IPAddressTextBox_TextChanged;
            _control.PreviewMouseLeftButtonDown -= IPAddressTextBox_PreviewMouseLeftButtonDown;
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// The explicit cast throws if sender does not implement IIPAddressFormattable. A null new
        /// value leaves Text unchanged.
        /// </summary>
        public static void OnIPChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            //do not update the control when it has the focus
            //this avoids overriding the data binding during binding updates
            if (!((IIPAddressFormattable)sender).IsFocused && e.NewValue != null)
            {
                (sender as IIPAddressFormattable).Text = e.NewValue.ToString();
            }
        }

        #endregion

        #region Event Handling

        protected void IPAddressTextBox_PreviewMouseLeftButtonDown(object sender,
                                                                  MouseButtonEventArgs e)
        {
            //handling PreviewMouseLeftButtonDown is necessary because any mouse clicks
            //will obviously alter the text selection and default behavior of text selection is undesirable
            if (!_control.IsFocused && _control.Text.Length == 0)
            {
                //give the control the focus when the user clicks on it with the mouse
                _control.Focus();

                //reset the selection to position zero
                _control.SelectionStart = 0;

                //discard the mouse click
                e.Handled = true;
            }
        }

        protected void IPAddressTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            TrySetMaskFromText(_control.Text);
            SetTextFromMask();
        }

        protected void IPAddressTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            _mask.Clear();
            _control.Text = _control.Text.Replace(" ", string.Empty);
        }

        protected void IPAddressTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Checks IP, which TextChanged keeps in sync with Text. If the address does not parse,
            // the box is emptied.
            if (!IsIPValid(_control.IP))
            {
                _control.Text = "";
            }

            _control.SelectionStart = 0;
        }

        protected void IPAddressTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Deletion, field jumps and Ctrl+V are handled here. All other keys fall through to
            // the TextBox.
            var selectionStart = _control.SelectionStart;

            #region Remove Character(s)

            //remove a single character using the Delete key;
            //the character at the current position is removed;
            //selection will not change
            if (e.Key == Key.Delete && _control.SelectionLength == 0)
            {
                if (selectionStart < _control.Text.Length)
                {
                    if (TryRemoveCharacters(selectionStart, 1))
                    {
                        RefreshAfterInput(selectionStart);
                    }
                }
                e.Handled = true;

                return;
            }


            if (e.Key == Key.Back && _control.SelectionLength == 0)
            {
                //remove a single character using the Backspace key;
                //the first editable character in front of the current position is removed
                //and the selection is moved back to it
                if (selectionStart > 0)
                {
                    // Searching backwards skips the '.' literal. With the caret at 4 (just after
                    // the first dot), the digit at 2 is blanked and the caret moves there.
                    selectionStart = _mask.FindEditPositionFrom(--selectionStart, false);
                    if (TryRemoveCharacters(selectionStart, 1))
                    {
                        RefreshAfterInput(selectionStart);
                    }
                }
                e.Handled = true;

                return;
            }

            // Remove a selection of characters
            if (e.Key == Key.Back || e.Key == Key.Delete)
            {
                // If we have selected some characters...
                if (_control.SelectionLength > 0)
                {
                    // Selected digits become spaces and the dots stay, so the length remains 15.
                    // Nothing changes unless the result passes TrySetMaskFromText.
                    var stringBuilder = new StringBuilder(_control.Text);
                    var selection = _control.SelectionStart;

                    // Remove the selected characters manually, replacing
                    // numbers with a space...
                    for (var posIndex = _control.SelectionStart; posIndex < _control.SelectionStart + _control.SelectionLength; posIndex++)
                    {
                        // Dots are skipped so the field boundaries survive the deletion.
                        if (stringBuilder[posIndex] == '.') continue;

                        stringBuilder.Remove(posIndex, 1);
                        stringBuilder.Insert(posIndex, " ");
                    }

                    if (TrySetMaskFromText(stringBuilder.ToString()))
                    {
                        RefreshAfterInput(selection);
                    }

                    e.Handled = true;
                    return;
                }
            }

            #endregion

            #region Navigate To Next Column

            if (
                (e.Key == Key.OemPeriod || e.Key == Key.Space || e.Key == Key.Decimal)

                //forward one column using the period or space bar;
                //it finds the first column separator after the current position
                //and places the cursor there
                )
            {
                // Puts the caret on the next separator, for example from 1 to 3. In the last field
                // no separator follows, so the caret stays where it is.
                int indexOfNextField = FindNextIPFieldIndex(selectionStart);

                RefreshAfterInput(indexOfNextField);
                e.Handled = true;

                return;
            }

            #endregion

            #region Copy & Paste
            if (e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                // Clipboard text replaces the whole box without filtering. TextChanged then tries
                // to load it into the mask, and LostKeyboardFocus empties the box if it is not a
                // valid address.
                string clipboard = Clipboard.GetText();
                _control.Text = clipboard;
                e.Handled = true;
            }

            #endregion
        }

        protected void IPAddressTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //initial selection start
            var selectionStart = _control.SelectionStart;

            //make sure selection start is within the range of the text;
            //if selection start is outside the text then there is no character at that location
            //for the ip textbox, this situation should not occur because there is always something in the
            //textbox (i.e. the ip string is always the same length)
            if (selectionStart < _control.Text.Length)
            {
                //find the next available index to place the character being typed in
                //will skip over any column separators or empty spaces
                selectionStart = FindNextNonMaskCharacterIndex(selectionStart);

                //if the 'hundreds' column of an ip address column is being typed in,
                //and the character is greater than 2, we want to skip to the next column
                int characterValue;
                // A hundreds digit above 2 goes into the tens position of the same field instead.
                if (IsHundredsColumn(selectionStart)
                    && int.TryParse(e.Text, out characterValue)
                    && characterValue > 2)
                {
                    selectionStart++;
                }

                // Validation overwrites the target character with the typed one and reads blanks
                // as no digit. For example, "25 " with 6 typed at its end gives "256", which is
                // rejected, while "2  " with 6 typed next gives "26".
                if (TryInsertCharacterAtIndex(e.Text, selectionStart))
                {
                    //increment selection only if input is valid
                    RefreshAfterInput(selectionStart + 1);
                }
            }

            // Every text input is marked handled, so the TextBox never inserts characters itself
            // and rejected characters are dropped.
            e.Handled = true;
        }

        protected void IPAddressTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only loads the mask while keyboard-focused, so setting Text programmatically while
            // unfocused leaves the mask alone.
            if (_control.IsKeyboardFocused)
                TrySetMaskFromText(_control.Text);

            //keep IP up to date
            if (_control.IP != _control.Text.Replace(" ", string.Empty))
            {
                _control.IP = _control.Text.Replace(" ", string.Empty);
            }
        }

        #endregion

        #region Private Methods

        //forces the view to update
        private void RefreshAfterInput(int newSelectionStartIndex)
        {
            // The text is rewritten first and the caret placed afterwards, so the rewrite cannot
            // move the caret away from the new position.
            SetTextFromMask();
            _control.SelectionStart = newSelectionStartIndex;
        }

        //forces the text in the view to update
        private void SetTextFromMask()
        {
            _control.Text = _mask.ToDisplayString();
        }

        //will try to set the mask of the string entered into the control as the user enters it
        private bool TrySetMaskFromText(string text)
        {
            bool result = false;

            // Text longer than the 15-character mask is cut to the mask length.
            if (text.Length > _mask.Length)
            {
                text = text.Substring(0, _mask.Length);
            }

            if (IsIPValid(text))
            {
                var ipComponents = text.Split('.');
                PadIPSections(ipComponents);

                if (_mask.Set(string.Join(".", ipComponents)))
                {
                    result = true;
                }
            }

            return result;
        }

        private bool TryInsertCharacterAtIndex(string text, int pos)
        {
            bool result = false;

            //check if the insertion is valid first before attempting to insert the new character;
            //the mask overwrites the character at pos, as the check does
            if (IsIPValid(_control.Text.Remove(pos, 1).Insert(pos, text)))
            {
                if (_mask.Replace(text, pos))
                {
                    result = true;
                }
            }

            return result;
        }

        //this represents a remove operation,
        //but in reality every character in an IP address must be represented,
        //therefore the 'remove' operation is translated into a spaces replacement operation
        private bool TryRemoveCharacters(int startPosition, int amountOfCharacters)
        {
            // Returns false when the mask rejects the replacement.
            bool result = false;

            //replace the character with a space, this represents an empty space;
            //because the mask uses a space as its prompt character these qualify as empty spaces
            if (_mask.Replace(
                new string(' ', amountOfCharacters),    //make a string of empty spaces the same length as amount of characters
                startPosition))
            {
                result = true;
            }

            return result;
        }

        private int FindNextNonMaskCharacterIndex(int startPos)
        {
            // A result of -1 means no edit position exists at or after startPos.
            int nextNonMaskPos = _mask.FindEditPositionFrom(startPos, true);

            //if nothing was found, default to startPos
            if (nextNonMaskPos == -1)
            {
                nextNonMaskPos = startPos;
            }

            return nextNonMaskPos;
        }

        private int FindNextIPFieldIndex(int pos)
        {
            //string will be 'aaa.aaa.aaa.aaa' where 'a' represents a valid IP digit and . represents a column
            //must find the next column
            int newPos = pos;

            for (int loopIndex = pos; loopIndex < _mask.Length; loopIndex++)
            {
                if (!_mask.IsEditPosition(loopIndex))
                {
                    newPos = loopIndex;
                    break;
                }
            }

            return newPos;
        }

        private bool IsIPValid(string ip)
        {
            ip = ReadBlanksAsNoDigit(ip);

            IPAddress address;
            return IPAddress.TryParse(ip, out address);
        }

        /// <summary>
        /// Blank positions hold no digit, so their spaces are dropped; a field of blanks alone
        /// counts as 0. The range box reads its two addresses the same way.
        /// </summary>
        internal static string ReadBlanksAsNoDigit(string ip)
        {
            return Regex.Replace(ip, "[ 0-9]+", m => m.Value.Trim().Length == 0 ? "0" : m.Value.Replace(" ", string.Empty));
        }

        private bool IsHundredsColumn(int pos)
        {
            // Fields start at 0, 4, 8 and 12. When pos is 0, the check stops before reading
            // Text[pos - 1].
            return (pos == 0) || (_control.Text[pos - 1] == '.');
        }

        private void PadIPSections(string[] sections)
        {
            for (int i = 0; i < sections.Count(); i++)
            {
                // For example, "7" becomes "  7".
                sections[i] = sections[i].PadLeft(3);
            }
        }

        #endregion
    }
}
