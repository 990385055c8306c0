/*
 * Overlay control styled by its default template, which may hold a cancel button named
 * PART_CancelButton. Text defaults to a resource string, while SubText and CancelCommand are plain
 * properties for the template to show or bind. Pressing the button switches it to a processing
 * caption and disables it. Setting IsShown to true restores the cancel caption and enables the
 * button again, so each showing starts with a usable button.
 */
using Beldemex.Library.WPF.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Custom_Controls
{
    /// <summary>
    /// Loading overlay control with an optional cancel button
    /// </summary>
    [TemplatePart(Name = "PART_CancelButton", Type = typeof(Button))]
    public class Loading : Control
    {
        #region Fields
        /// <summary>
        /// Set in OnApplyTemplate. It is null when the template has no such part, and then the
        /// click and IsShown handlers change nothing.
        /// </summary>
        private Button _btnCancel;
        #endregion

        #region Dependency Properties
        public static readonly DependencyProperty IsShownProperty = DependencyProperty.Register("IsShown", typeof(bool), typeof(Loading), new PropertyMetadata(false, new PropertyChangedCallback(OnIsShownChanged)));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(Loading), new PropertyMetadata(Beldemex.Library.WPF.Properties.Resources.Loading));
        public static readonly DependencyProperty SubTextProperty = DependencyProperty.Register("SubText", typeof(string), typeof(Loading), new PropertyMetadata(string.Empty));
        public static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register("CancelCommand", typeof(ICommand), typeof(Loading), new PropertyMetadata(null));
        #endregion

        #region Dependency Property Req Methods
        public bool IsShown
        {
            get { return (bool)GetValue(IsShownProperty); }
            set { SetValue(IsShownProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string SubText
        {
            get { return (string)GetValue(SubTextProperty); }
            set { SetValue(SubTextProperty, value); }
        }

        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }
        #endregion

        #region Ctor(s)/Dtor
        static Loading()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Loading), new FrameworkPropertyMetadata(typeof(Loading)));
        }
        #endregion

        #region Overrides
        public override void OnApplyTemplate()
        {
            // A template applied again yields a new button, which gets its own Click handler.
            this._btnCancel = this.GetTemplateChild("PART_CancelButton") as Button;
            if (this._btnCancel != null)
            {
                this._btnCancel.Click += new RoutedEventHandler(this.BtnCancel_Click);
            }
            base.OnApplyTemplate();
        }
        #endregion

        #region Mouse Events
        /// <summary>
        /// Disabling the button blocks further clicks until IsShown next becomes true; this handler
        /// itself calls no command.
        /// </summary>
        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (this._btnCancel != null)
            {
                this._btnCancel.Content = Beldemex.Library.WPF.Properties.Resources.Processing;
                this._btnCancel.IsEnabled = false;
            }
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Acts only when IsShown turns true, and turning it false leaves the button as it is. It
        /// reads _btnCancel, so a change made before the template is applied resets nothing.
        /// </summary>
        private static void OnIsShownChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
        {
            if (d is Loading)
            {
                Loading loading = d as Loading;

                if ((bool)args.NewValue && loading._btnCancel != null)
                {
                    loading._btnCancel.Content = Beldemex.Library.WPF.Properties.Resources.Cancel;
                    loading._btnCancel.IsEnabled = true;
                }
            }
        }

        #endregion
    }
}
