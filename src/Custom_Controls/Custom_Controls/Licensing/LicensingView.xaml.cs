/*
 * Code-behind for a licensing view whose activation key is typed across four text boxes. It
 * registers two alignment dependency properties that default to Stretch and hooks a paste handler
 * on each key box. Pasted Unicode text loses its separators and is cut into chunks the length of
 * the first box's MaxLength, filling the focused box and the boxes after it. A key-down handler
 * moves focus to the next box once the current one is full.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Custom_Controls.Licensing
{
	/// <summary>
	/// Interaction logic for LicensingView.xaml
	/// </summary>
	public partial class LicensingView : UserControl
	{
		public static readonly DependencyProperty HorizontalLicenseConfigurationAlignmentProperty =
			DependencyProperty.Register("HorizontalLicenseConfigurationAlignment", typeof(HorizontalAlignment), typeof(LicensingView),
			new PropertyMetadata(HorizontalAlignment.Stretch));

		public static readonly DependencyProperty VerticalLicenseConfigurationAlignmentProperty =
			DependencyProperty.Register("VerticalLicenseConfigurationAlignment", typeof(VerticalAlignment), typeof(LicensingView),
			new PropertyMetadata(VerticalAlignment.Stretch));

		private const string LICENSING_ACTIVATION_KEY_SEP = "-";

		public HorizontalAlignment HorizontalLicenseConfigurationAlignment
		{
			get { return (HorizontalAlignment)GetValue(HorizontalLicenseConfigurationAlignmentProperty); }
			set { SetValue(HorizontalLicenseConfigurationAlignmentProperty, value); }
		}

		public VerticalAlignment VerticalLicenseConfigurationAlignment
		{
			get { return (VerticalAlignment)GetValue(VerticalLicenseConfigurationAlignmentProperty); }
			set { SetValue(VerticalLicenseConfigurationAlignmentProperty, value); }
		}

		public LicensingView()
		{
			InitializeComponent();

			// Hooking all four boxes lets a whole key be pasted into any of them.
			DataObject.AddPastingHandler(tbActivationKey1, OnPaste);
			DataObject.AddPastingHandler(tbActivationKey2, OnPaste);
			DataObject.AddPastingHandler(tbActivationKey3, OnPaste);
			DataObject.AddPastingHandler(tbActivationKey4, OnPaste);
		}

		/// <summary>
		/// Handler to intercept the paste of a sanitized activation key
		/// </summary>
		private void OnPaste(object sender, DataObjectPastingEventArgs e)
		{
			// Only Unicode text is handled here; any other pasted data is left to the text box's
			// own paste handling.
			bool isText = e.SourceDataObject.GetDataPresent(DataFormats.UnicodeText, true);
			if (isText == true)
			{
				string text = e.SourceDataObject.GetData(DataFormats.UnicodeText) as string;

				PasteText(text);

				e.Handled = true;
			}
		}

		/// <summary>
		/// Mechanism to paste the sanitized activation key text into our key text boxes
		/// </summary>
		private void PasteText(string pastedKey)
		{
			// The index is 0 when no key box has focus; the switch then clears the remaining text,
			// so nothing is written.
			int index = GetFocusedActivationKeyIndex();
			int maxLength = tbActivationKey1.MaxLength; // All boxes should share the max length
			// Example with MaxLength 5 and box 2 focused: "ABCDE-FGHIJ-KLM" becomes
			// "ABCDEFGHIJKLM", then box 2 gets "ABCDE", box 3 gets "FGHIJ" and box 4 gets "KLM".
			pastedKey = pastedKey.Replace(LICENSING_ACTIVATION_KEY_SEP, "");

			while (!string.IsNullOrEmpty(pastedKey))
			{
				string pasting = string.Empty;
				// Each chunk replaces the whole text of its box rather than being inserted at the
				// caret.
				if (pastedKey.Length > maxLength)
				{
					pasting = pastedKey.Substring(0, maxLength);
					pastedKey = pastedKey.Substring((maxLength));
				}
				else
				{
					pasting = pastedKey;
					pastedKey = string.Empty;
				}

				// The paste functionality handles the pasting across our key text boxes
				switch (index)
				{
					case 1:
						tbActivationKey1.Text = pasting;
						break;
					case 2:
						tbActivationKey2.Text = pasting;
						break;
					case 3:
						tbActivationKey3.Text = pasting;
						break;
					case 4:
						tbActivationKey4.Text = pasting;
						break;
					// Reached when index is 0 or past 4: any text still left is dropped and the
					// loop ends; for example, a four-chunk paste starting in box 3 loses its last
					// two chunks.
					default: // Safety net
						pastedKey = string.Empty;
						break;
				}

				index++; // Prepare for the next iteration
			}
		}

		private int GetFocusedActivationKeyIndex()
		{
			int index = 0;
			if (tbActivationKey1.IsFocused == true)
			{
				index = 1;
			}
			else if (tbActivationKey2.IsFocused == true)
			{
				index = 2;
			}
			else if (tbActivationKey3.IsFocused == true)
			{
				index = 3;
			}
			else if (tbActivationKey4.IsFocused == true)
			{
				index = 4;
			}

			return index;
		}

		/// <summary>
		/// Handles moving focus across the text boxes
		/// </summary>
		private void tbActivationKey_KeyDown(object sender, KeyEventArgs e)
		{
			// KeyDown is raised before the key's character is inserted, so the length checked is
			// the text before this keystroke; box 4 has no branch because it is the last box.
			if (sender == tbActivationKey1)
			{
				if (tbActivationKey1.Text.Length == tbActivationKey1.MaxLength)
				{
					tbActivationKey2.Focus();
				}
			}
			else if (sender == tbActivationKey2)
			{
				if (tbActivationKey2.Text.Length == tbActivationKey2.MaxLength)
				{
					tbActivationKey3.Focus();
				}
			}
			else if (sender == tbActivationKey3)
			{
				if (tbActivationKey3.Text.Length == tbActivationKey3.MaxLength)
				{
					tbActivationKey4.Focus();
				}
			}
		}
	}
}
