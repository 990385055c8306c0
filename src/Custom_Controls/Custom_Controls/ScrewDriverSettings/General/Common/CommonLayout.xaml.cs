using System;
using System.Windows.Controls;
using System.Windows;

namespace Custom_Controls.ScrewDriverSettings.General.Common
{
    /// <summary>
    /// Interaction logic for CommonLayout.xaml
    /// </summary>
    public partial class CommonLayout : UserControl
    {
        #region Dependency Properties
        /// <summary>
        /// The printer creation objects to display.
        /// </summary>
        public static readonly DependencyProperty PrinterCreationContentProperty = DependencyProperty.Register(
            "PrinterCreationContent", 
            typeof(Object), 
            typeof(CommonLayout));
        /// <summary>
        /// Content of the printer creation
        /// </summary>
        public Object PrinterCreationContent
        {
            // WPF bindings and XAML call GetValue and SetValue directly and bypass this wrapper,
            // so it must do nothing else.
            get { return GetValue(PrinterCreationContentProperty); }
            // No property metadata is registered, so the value defaults to null and no change
            // callback runs.
            set { SetValue(PrinterCreationContentProperty, value); }
        }
        /// <summary>
        /// The extended settings objects to display.
        /// </summary>
        public static readonly DependencyProperty ExtendedSettingsContentProperty = DependencyProperty.Register(
            "ExtendedSettingsContent",
            typeof(Object),
            typeof(CommonLayout));
        /// <summary>
        /// Content of the extended settings
        /// </summary>
        public Object ExtendedSettingsContent
        {
            // As above, the wrapper must only forward to GetValue and SetValue, because WPF
            // bypasses it when binding.
            get { return GetValue(ExtendedSettingsContentProperty); }
            // The registered name "ExtendedSettingsContent" must match this property's name, or
            // XAML binding will not resolve it.
            set { SetValue(ExtendedSettingsContentProperty, value); }
        }
        #endregion
        /// <summary>
        /// InitializeComponent builds the layout from the XAML; named elements stay null until it
        /// has run.
        /// </summary>
        public CommonLayout()
        {
            InitializeComponent();
        }
    }
}
