using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.ComponentModel;
using System.Globalization;

namespace Custom_Controls
{
    public class EditIPRangeTextBox : EditTextBox
    {
        #region Dependency Properties
        /// <summary>
        /// The change callback copies IP into Text only while the box is unfocused, so a bound
        /// value arriving mid-edit does not overwrite the padded text being typed.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register(
                "IP", //Name
                typeof(string), // PropertyType
                typeof(EditIPRangeTextBox), //OwnerType
                new FrameworkPropertyMetadata("",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(OnIPChange)));
        public string IP
        {
            get
            {
                return (string)GetValue(IPAddressProperty);
            }
            set
            {
                if (IP != value)
                {
                    SetValue(IPAddressProperty, value);
                }
            }
        }

        static EditIPRangeTextBox()
        {
            // Text is not bindable on this control; bind IP instead. While focused, Text holds the
            // padded mask display, which should not reach a binding source.
            TextProperty.OverrideMetadata(typeof(EditIPRangeTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.NotDataBindable));
        }
        #endregion

        #region Constructor / Destructor
        /// <summary>
        /// Each '9' accepts a digit or stays blank. With PromptChar ' ', blank positions display as
        /// spaces, the same spaces PadIPSections adds and LostFocus strips. The mask is 33
        /// characters long.
        /// </summary>
        private MaskedTextProvider mask = new MaskedTextProvider("999.999.999.999 - 999.999.999.999", System.Globalization.CultureInfo.InvariantCulture) { PromptChar = ' ' };
        public EditIPRangeTextBox()
        {
            PreviewTextInput += new TextCompositionEventHandler(IPAddressTextBox_PreviewTextInput);
            PreviewKeyDown += new KeyEventHandler(IPAddressTextBox_PreviewKeyDown);
            GotFocus += new RoutedEventHandler(IPAddressTextBox_GotFocus);
            LostFocus += new RoutedEventHandler(IPAddressTextBox_LostFocus);
            LostKeyboardFocus += new KeyboardFocusChangedEventHandler(IPAddressTextBox_LostKeyboardFocus);
            TextChanged += new TextChangedEventHandler(IPAddressTextBox_TextChanged);
            PreviewMouseLeftButtonDown += new MouseButtonEventHandler(IPAddressTextBox_PreviewMouseLeftButtonDown);
        }
        ~EditIPRangeTextBox()
        {
            PreviewTextInput -= new TextCompositionEventHandler(IPAddressTextBox_PreviewTextInput);
            PreviewKeyDown -= new KeyEventHandler(IPAddressTextBox_PreviewKeyDown);
            GotFocus -= new RoutedEventHandler(IPAddressTextBox_GotFocus);
            LostFocus -= new RoutedEventHandler(IPAddressTextBox_LostFocus);
            LostKeyboardFocus -= new KeyboardFocusChangedEventHandler(IPAddressTextBox_LostKeyboardFocus);
            TextChanged -= new TextChangedEventHandler(IPAddressTextBox_TextChanged);
            PreviewMouseLeftButtonDown -= new MouseButtonEventHandler(IPAddressTextBox_PreviewMouseLeftButtonDown);
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Method called whenever the property <see cref="IP"/>changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnIPChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (EditIPRangeTextBox)sender;
            // IP is set from TextChanged while typing, so pushing it back into Text here is
            // skipped while focused to avoid replacing the padded display.
            if (!textBox.IsFocused && e.NewValue != null)
            {
                textBox.Text = e.NewValue.ToString();
            }
        }
        private void IPAddressTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // On a click into an empty, unfocused box, focus is taken and the caret is put at 0.
            // Handling the click keeps it from placing the caret anywhere else, so the first digit
            // starts the first section.
            if (!IsFocused && Text.Length == 0)
            {
                Focus();
                SelectionStart = 0;
                e.Handled = true;
            }
        }
        private void IPAddressTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            // The mask is loaded only if the current text parses as a range. Either way Text then
            // shows the mask, which for a cleared mask is the blank template of dots and
            // separator.
            TrySetMaskFromText(Text);
            SetTextFromMask();
        }
        private void IPAddressTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            mask.Clear();
            Text = Text.Replace(" ", string.Empty);
        }
        private void IPAddressTextBox_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An IP that does not validate as a range is dropped entirely when keyboard focus
            // leaves.
            if (!IsIPValid(IP))
            {
                Text = "";
            }
            SelectionStart = 0;
        }
        private void IPAddressTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            int curSelectionStart = SelectionStart;
            if (e.Key == Key.Delete && SelectionLength == 0)
            {
                //The delete key physically deletes the next character forwards
                if (curSelectionStart < Text.Length)
                {
                    int numOfCharsToRemove = 1;
                    if (TryRemoveCharacters(curSelectionStart, numOfCharsToRemove))
                    {
                        // The caret stays where the character was removed.
                        RefreshAfterInput(curSelectionStart);
                    }
                }
                e.Handled = true;
            }
            else if (e.Key == Key.Back && SelectionLength == 0)
            {
                //The back key removes the number behind it
                if (curSelectionStart > 0)
                {
                    int nextSelectionStart = curSelectionStart - 1;
                    // The search runs backwards from caret - 1 to the nearest edit position.
                    // Backspacing over a '.' or the " - " separator therefore clears the digit
                    // before it.
                    int selectionPos = mask.FindEditPositionFrom(nextSelectionStart, false);

                    if (TryRemoveCharacters(selectionPos, 1))
                    {
                        RefreshAfterInput(selectionPos);
                    }
                }
                e.Handled = true;
            }
            else if ((e.Key == Key.Back || e.Key == Key.Delete) && SelectionLength > 0)
            {
                //The back and delete keys act the same when text is highlighted (replace with space)
                StringBuilder curStr = new StringBuilder(Text);
                int newSelectionStart = SelectionStart;
                // Every selected character except '.' and the range's '-' becomes a space. The
                // mask takes the result only if it still validates, so an invalid result leaves
                // the mask unchanged.
                for (int i = SelectionStart; i < SelectionStart + SelectionLength; i++)
                {
                    if (curStr[i] != '.' && curStr[i] != '-')
                    {
                        curStr.Remove(i, 1);
                        curStr.Insert(i, " ");
                    }
                }
                if(TrySetMaskFromText(curStr.ToString()))
                {
                    RefreshAfterInput(newSelectionStart);
                }
                e.Handled = true;
            }
            else if(e.Key == Key.OemPeriod || e.Key == Key.Tab || e.Key == Key.Space)
            {
                //The space, tab, and period keys act the same (move to next IP address range section)
                int newSelectionStart = FindNextIPFieldIndex(curSelectionStart); 
                RefreshAfterInput(newSelectionStart);
                // Handling Tab keeps focus in the box and moves the caret to the next separator.
                // If there is no separator after the caret, it stays put.
                e.Handled = true;
            }
            else if(e.Key == Key.V && Keyboard.Modifiers == ModifierKeys.Control)
            {
                //paste from clipboard
                string str = Clipboard.GetText();
                // The pasted text is not validated here. TextChanged reloads the mask from it
                // while keyboard focused and updates IP.
                Text = str; 
                e.Handled = true;
            }

        }
        private void IPAddressTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            int curSelectionStart = SelectionStart;
            if (curSelectionStart < Text.Length)
            {
                // A caret sitting on a literal is moved forward to the next digit position.
                curSelectionStart = FindNextNonMaskCharacterIndex(curSelectionStart);
                if (IsHundredsColumn(curSelectionStart))
                {
                    // An octet is at most 255, so a digit above 2 cannot be a hundreds digit. It
                    // goes into the tens column instead, and typing 7 at the start of a section
                    // gives " 7 ".
                    if (int.TryParse(e.Text, out int val) && val > 2)
                    {
                        curSelectionStart += 1;
                    }
                }

                if (TryInsertCharacterAtIndex(e.Text, curSelectionStart))
                {
                    curSelectionStart += 1;
                    RefreshAfterInput(curSelectionStart);
                }
            }
            // Input that the mask or validation rejects is dropped rather than typed normally.
            e.Handled = true; //Disables regular typing inserting anything
        }
        private void IPAddressTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (IsKeyboardFocused)
            {
                // The mask is reloaded only with keyboard focus. After LostFocus the mask is
                // cleared and Text is compact.
                TrySetMaskFromText(Text);
            }
            IP = Text.Replace(" ", string.Empty);
        }

        /// <summary>
        /// The method responsible for synching up the Text property with the MaskedTextProvider
        /// </summary>
        /// <param name="newSelectionStartIndex">The index to leave the text cursor</param>
        private void RefreshAfterInput(int newSelectionStartIndex)
        {
            SetTextFromMask();
            // The caret is set after Text because assigning Text resets the selection.
            SelectionStart = newSelectionStartIndex;
        }

        /// <summary>
        /// Uses the MaskedTextProvider mask to set the Text property
        /// </summary>
        private void SetTextFromMask()
        {
            Text= mask.ToDisplayString();
        }

        /// <summary>
        /// Tries setting the MaskedTextProvider mask to the text param
        /// </summary>
        /// <param name="text">The new text to set the mask to</param>
        /// <returns>A bool stating if the mask was set correctly</returns>
        private bool TrySetMaskFromText(string text)
        {
            bool retVal = false;
            // Text longer than the 33-character mask is cut to fit before validation.
            if(text.Length > mask.Length)
            {
                text = text.Substring(0, mask.Length);
            }
            if (IsIPValid(text))
            {
                string[] curArray = text.Split('.');
                // Each dot-separated piece is left-padded to three characters, so "7" becomes "
                // 7" and lines up with a three-column section.
                PadIPSections(curArray);
                if (mask.Set(string.Join(".", curArray)))
                {
                    retVal = true;
                }
            }
            return retVal;
        }
       
        /// <summary>
        /// Tries to insert the text param at the specified index
        /// </summary>
        /// <param name="text">Text to insert</param>
        /// <param name="pos">The pos to begin inserting</param>
        /// <returns>Returns if the text was inserted into the mask</returns>
        private bool TryInsertCharacterAtIndex(string text, int pos)
        {
            bool retVal = false;
            // The candidate is checked as Text with the character at pos overwritten, and the mask
            // overwrites it the same way. The mask is not touched when validation fails.
            if (IsIPValid(Text.Remove(pos, 1).Insert(pos, text)) && mask.Replace(text, pos))
            {
                retVal = true;
            }

            return retVal;
        }
        /// <summary>
        /// Tries to remove a certain amount of characters from the mask
        /// </summary>
        /// <param name="startPosition">The begining index of where to start the removal of characters</param>
        /// <param name="amountOfCharacters">The amount of character to remove from the mask</param>
        /// <returns>Returns if the the amount of characters was removed from the mask</returns>
        private bool TryRemoveCharacters(int startPosition, int amountOfCharacters)
        {
            bool retVal = false;
            // This overwrites with spaces instead of deleting, so the remaining digits keep their
            // columns rather than shifting into the next section.
            if(mask.Replace(string.Concat(Enumerable.Repeat(" ", amountOfCharacters)), startPosition))
            {
                retVal = true;
            }
            return retVal;
        }
        /// <summary>
        /// Finds the closest index of a character number from where the text cursor position currently is
        /// </summary>
        /// <param name="startPos">The position the text cursor monitors to find the next text box</param>
        /// <returns>The text cursor position for the next number from where it's currently located</returns>
        private int FindNextNonMaskCharacterIndex(int startPos)
        {
            // Returns the first edit position at or after startPos, or -1, in which case startPos
            // is kept.
            int retVal = mask.FindEditPositionFrom(startPos, true);
            if(retVal == -1)
            {
                retVal = startPos;
            }
            return retVal;
        }
        private int FindNextIPFieldIndex(int pos)
        {
            int retVal = pos; 
            // Returns the first literal at or after pos, or pos itself when none follows.
            for(int i = pos; i < mask.Length; i++)
            {
                if(!mask.IsEditPosition(i))
                {
                    retVal = i;
                    break;
                }
            }
            return retVal;
        }
        /// <summary>
        /// Checks if the ip address string is valid or not
        /// </summary>
        /// <param name="ip">The ip address string to check</param>
        /// <returns>Returns if the ip address string is a valid ip address</returns>
        private bool IsIPValid(string ip)
        {
            // Blanks are read as in a single address box. At least one '-' is required, and parts
            // after the second are ignored.
            ip = IPAddressFormatter.ReadBlanksAsNoDigit(ip);
            string[] ipArray = ip.Split('-');
            return ipArray.Length > 1 && IPAddress.TryParse(ipArray[0], out _) && IPAddress.TryParse(ipArray[1], out _);
        }
        /// <summary>
        /// Checks if a given IP column index in the Text box is the start of an IP address section (hundreds place)
        /// </summary>
        /// <param name="pos"></param>
        /// <returns>Returns if the IP address index is at the hundreds place</returns>
        private bool IsHundredsColumn(int pos)
        {
            return pos == 0 || !mask.IsEditPosition(pos - 1);
        }
        /// <summary>
        /// Prepends spaces in front of the IP address sections to stay consistent with what's shown in the textbox
        /// </summary>
        /// <param name="sections">Each section of an IP address deliminated by a .</param>
        private void PadIPSections(string[] sections)
        {
            for(int i = 0; i < sections.Count(); i++)
            {
                // The array is modified in place. The section holding the range's '-' pads the
                // octet on each side of it, so a compact "1-10" lines up as "  1 -  10".
                string[] halves = sections[i].Split('-');
                if (halves.Length == 2)
                {
                    string left = halves[0].EndsWith(" ") ? halves[0].Substring(0, halves[0].Length - 1) : halves[0];
                    string right = halves[1].StartsWith(" ") ? halves[1].Substring(1) : halves[1];
                    sections[i] = left.PadLeft(3) + " - " + right.PadLeft(3);
                }
                else
                {
                    sections[i] = sections[i].PadLeft(3);
                }
            }
        }
        #endregion
    }
}
