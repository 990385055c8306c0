/*
 * A user control that pairs a text box with a copy button. Each new Text value is pushed into the
 * inner text box tb. Clicking the button copies tb's text to the clipboard and switches the
 * tooltip to a copied message for three seconds, then restores the click-to-copy text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Beldemex.Library.WPF.Properties;

namespace Custom_Controls
{
    public partial class TextBoxWithCopy : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(TextBoxWithCopy), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBoxWithCopy = d as TextBoxWithCopy;
            if (textBoxWithCopy != null)
            {
                // tb is null until InitializeComponent has run, so a value that changes before
                // then is not pushed into the box.
                if (textBoxWithCopy.tb != null)
                {
                    textBoxWithCopy.tb.Text = (string)e.NewValue;
                }
            }
        }

        // set these here so we can dynamically translate per language on the xaml file.
        // we can't instantiate (thus invoke Properties.Resources)
        // until we've initialized the textbox with the new language changes
        private readonly string kClickToCopyTooltip = Beldemex.Library.WPF.Properties.Resources.ClickToCopy;
        private readonly string kTextCopiedTooltip = Beldemex.Library.WPF.Properties.Resources.TextCopied;

        public TextBoxWithCopy()
        {
            InitializeComponent();
            // The tooltip starts with the click-to-copy text. CopyButton_Click switches it and
            // later restores this same string.
            CopyToolTip.Content = kClickToCopyTooltip;
        }

        private void CopyButton_Click(object sender, RoutedEventArgs e)
        {
            // Copies tb.Text, the text actually shown in the box, rather than the Text property.
            Clipboard.SetText(tb.Text);
            CopyToolTip.Content = kTextCopiedTooltip;
            CopyToolTip.IsOpen = true;
            // Each click starts its own timer. The Tick handler stops that timer, so it fires only
            // once, three seconds after the click.
            var timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromSeconds(3);
            timer.Tick += (s, args) =>
            {
                CopyToolTip.IsOpen = false;
                CopyToolTip.Content = kClickToCopyTooltip;
                timer.Stop();
            };
            timer.Start();
        }
    }
}
