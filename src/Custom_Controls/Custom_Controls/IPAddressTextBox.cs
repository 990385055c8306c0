using System;
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls
{
    /// <summary>
    /// Text box whose typing, deletion and focus handling is done by an IPAddressFormatter through
    /// the explicit IIPAddressFormattable members. IP holds the address with the padding spaces
    /// removed.
    /// </summary>
    public class IPAddressTextBox : TextBox, IIPAddressFormattable
    {
        #region // IIPAddressFormattable Implementation
        string IIPAddressFormattable.Text
        {
            get { return Text; }
            set { Text = value; }
        }

        bool IIPAddressFormattable.IsFocused { get { return IsFocused; } }

        event RoutedEventHandler IIPAddressFormattable.GotFocus
        {
            add { GotFocus += value; }
            remove { GotFocus -= value; }
        }

        event RoutedEventHandler IIPAddressFormattable.LostFocus
        {
            add { LostFocus += value; }
            remove { LostFocus -= value; }
        }

        event TextChangedEventHandler IIPAddressFormattable.TextChanged
        {
            add { TextChanged += value; }
            remove { TextChanged -= value; }
        }

        int IIPAddressFormattable.SelectionLength
        {
            get { return SelectionLength; }
            set { SelectionLength = value; }
        }

        int IIPAddressFormattable.SelectionStart
        {
            get { return SelectionStart; }
            set { SelectionStart = value; }
        }

        #endregion

        #region // Private Fields

        private IPAddressFormatter _formatter;

        #endregion

        #region // DependencyProperties

        /// <summary>
        /// Registered under the name "IP", so bindings target IP. When a new value arrives while
        /// the box is unfocused, OnIPChange copies it into Text.
        /// </summary>
        public static readonly DependencyProperty IPAddressProperty =
            DependencyProperty.Register
            (
                "IP",
                typeof(string),
                typeof(IPAddressTextBox),
                new FrameworkPropertyMetadata(
                    string.Empty,   //This is the initial value if none is defined in xaml
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, //2-way binding by default
                    new PropertyChangedCallback(IPAddressFormatter.OnIPChange)
                //adding this helps if IP is not bound and can be assigned a default value
                )
            );

        //this will prevent the ip address from being mistaken for a formatting string
        //and will prevent it from being accessed via the normal means
        static IPAddressTextBox()
        {
            // Text is not data-bindable on this type. Outside code binds to IP, and Text holds the
            // padded display form while the box is being edited.
            TextProperty.OverrideMetadata(typeof(IPAddressTextBox), new FrameworkPropertyMetadata(
                string.Empty,
                FrameworkPropertyMetadataOptions.NotDataBindable));
        }

        public string IP
        {
            get { return (string)GetValue(IPAddressProperty); }
            set { SetValue(IPAddressProperty, value); }
        }

        #endregion

        #region Ctor(s)/Dtor

        public IPAddressTextBox()
        {
            // The formatter is only created here. Its handlers are attached in OnInitialized,
            // detached on Unloaded and attached again on Loaded.
            _formatter = new IPAddressFormatter(this);

            Loaded += IPAddressTextBox_Loaded;
            Unloaded += IPAddressTextBox_Unloaded;
        }

        #endregion

        #region Private methods

        protected override void OnInitialized(EventArgs e)
        {
            _formatter.SetupIPAddressFormatting();
            base.OnInitialized(e);
        }

        private void IPAddressTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            _formatter.SetupIPAddressFormatting();
        }

        private void IPAddressTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            _formatter.RemoveIPAddressFormatting();
        }

        #endregion

    }
}
