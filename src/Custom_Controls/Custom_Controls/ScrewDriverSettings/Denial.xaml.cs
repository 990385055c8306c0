/*
 * Code-behind for a user control that exposes a SelectedDeniedDriver value bound two-way by
 * default. It also lets a caller supply a ValidationRule for the binding named bndDriverName.
 * Setting DriverNameValidation replaces all rules on that binding with the new one.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls.ScrewDriverSettings
{
    public partial class Denial : UserControl
    {
        /// <summary>
        /// Because of BindsTwoWayByDefault, a plain binding on SelectedDeniedDriver writes changes
        /// back to its source without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty SelectedDeniedDriverProperty =
                DependencyProperty.Register(
                "SelectedDeniedDriver",
                typeof(object),
                typeof(Denial),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty DriverNameValidationProperty =
                DependencyProperty.Register(
                    "DriverNameValidation",
                    typeof(ValidationRule),
                    typeof(Denial),
                    new FrameworkPropertyMetadata(
                        null,
                        new PropertyChangedCallback(OnDriverNameValidationPropertyChanged)));


        public object SelectedDeniedDriver
        {
            get { return GetValue(SelectedDeniedDriverProperty); }
            set { SetValue(SelectedDeniedDriverProperty, value); }
        }

        public ValidationRule DriverNameValidation
        {
            get { return (ValidationRule)GetValue(DriverNameValidationProperty); }
            set { SetValue(DriverNameValidationProperty, value); }
        }

        /// <summary>
        /// Null or non-rule values are ignored, so clearing the property leaves the previous rule
        /// in place. Values set from outside arrive after the constructor, by which time
        /// InitializeComponent has created bndDriverName.
        /// </summary>
        private static void OnDriverNameValidationPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is Denial && e.NewValue is ValidationRule)
            {
                var denial = d as Denial;
                var rule = e.NewValue as ValidationRule;
                denial.bndDriverName.ValidationRules.Clear();
                denial.bndDriverName.ValidationRules.Add(rule);
            }
        }

        public Denial()
        {
            InitializeComponent();
        }
    }
}
