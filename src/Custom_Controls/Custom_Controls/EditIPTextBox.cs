/*
 * Provides a TextBox whose bindable value is the IP property and hands its typing and focus
 * behaviour to an IPAddressFormatter. The explicit IIPAddressFormattable members forward Text,
 * focus state, selection and the GotFocus, LostFocus and TextChanged events straight to the
 * TextBox base. The formatter therefore reads and drives the control only through that interface.
 * It is built once in the constructor, set up on each Loaded and torn down on each Unloaded.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls
{
    public class EditIPTextBox : EditTextBox, IIPAddressFormattable
    {
        #region Private Fields

        /// <summary>
        /// The formatter is created in the constructor and kept for the control's lifetime. The
        /// same instance is set up and removed on every load and unload.
        /// </summary>
        private IPAddressFormatter _formatter;

        #endregion Private Fields

        #region Dependency Properties

        /// <summary>
        /// IP binds two-way by default, so a binding on it writes back to its source without a Mode
        /// being set. Its changes are handled by the static IPAddressFormatter.OnIPChange.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register(
                "IP", //Name
                typeof(string), // PropertyType
                typeof(EditIPTextBox), //OwnerType
                new FrameworkPropertyMetadata("",
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    new PropertyChangedCallback(IPAddressFormatter.OnIPChange)));

        public string IP
        {
            get
            {
                return (string)GetValue(IPAddressProperty);
            }
            set
            {
                // The setter writes without comparing values first. The dependency property system
                // invokes the change callback only when the effective value differs.
                SetValue(IPAddressProperty, value);
            }
        }

        static EditIPTextBox()
        {
            // Text is made not data-bindable for this type, which leaves IP as the property to
            // bind. Text still holds what the user sees.
            TextProperty.OverrideMetadata(typeof(EditIPTextBox), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.NotDataBindable));
        }

        #endregion Dependency Properties

        public EditIPTextBox() : base()
        {
            //Set our proper event subscriptions using our formatter
            _formatter = new IPAddressFormatter(this, true);

            // The formatter's subscriptions are released when the control is unloaded, not by a
            // finalizer, and attached again when it is loaded again.
            Loaded += EditIPTextBox_Loaded;
            Unloaded += EditIPTextBox_Unloaded;
        }

        /// <summary>
        /// Method called whenever the property <see cref="IP"/>changes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void OnIPChange(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var textBox = (TextBox)sender;
            if (!textBox.IsFocused && e.NewValue != null)
            {
                textBox.Text = e.NewValue.ToString();
            }
        }

        private void EditIPTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            _formatter.SetupIPAddressFormatting();
        }

        private void EditIPTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            //Remove event subscriptions from our formatter that are no longer being used
            _formatter.RemoveIPAddressFormatting();
        }

        #region IIPAddressFormattable
        //Implement each of the IIPAddressFormattable interface members
        #region Properties
        string IIPAddressFormattable.Text
        {
            // The formatter reads and writes the displayed text through this member, so its writes
            // raise TextChanged like any other change to Text.
            get
            {
                return this.Text;
            }

            set
            {
                this.Text = value;
            }
        }
        /// <summary>
        /// This member is read-only through the interface, so the formatter can check focus but not
        /// change it.
        /// </summary>
        bool IIPAddressFormattable.IsFocused
        {
            get
            {
                return this.IsFocused;
            }
        }
        int IIPAddressFormattable.SelectionLength
        {
            get
            {
                return this.SelectionLength;
            }

            set
            {
                this.SelectionLength = value;
            }
        }
        int IIPAddressFormattable.SelectionStart
        {
            get
            {
                return this.SelectionStart;
            }

            set
            {
                this.SelectionStart = value;
            }
        }
        #endregion
        #region Event Handlers

        /// <summary>
        /// Each event accessor forwards to the base TextBox event. A handler added through the
        /// interface is an ordinary subscription on the control, and it is removed only by passing
        /// an equal delegate to remove.
        /// </summary>
        event RoutedEventHandler IIPAddressFormattable.GotFocus
        {
            add
            {
                base.GotFocus += value;
            }

            remove
            {
                base.GotFocus -= value;
            }
        }

        event RoutedEventHandler IIPAddressFormattable.LostFocus
        {
            add
            {
                base.LostFocus += value;
            }

            remove
            {
                base.LostFocus -= value;
            }
        }
        event TextChangedEventHandler IIPAddressFormattable.TextChanged
        {
            add
            {
                base.TextChanged += value;
            }

            remove
            {
                base.TextChanged -= value;
            }
        }
        #endregion
        #endregion
    }
}
