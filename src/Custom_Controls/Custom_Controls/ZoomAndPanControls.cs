/*
 * A templated control that wires buttons from its template to a ZoomAndPanControl also found
 * there. OnApplyTemplate looks up the four PART_ elements by name. Any part that is missing or of
 * the wrong type stays null, and its feature then does nothing. Zoom in and out step ContentScale
 * by 0.1 about the control's current zoom focus. Reset and FitToScreen animate a scale-to-fit.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls
{
    public class ZoomAndPanControls : ContentControl
    {
        public static readonly DependencyProperty ControlsVisibilityProperty = DependencyProperty.Register("ControlsVisibility", typeof(Visibility), typeof(ZoomAndPanControls), new FrameworkPropertyMetadata(Visibility.Visible));

        private Button m_ResetButton;
        private Button m_ZoomOutButton;
        private Button m_ZoomInButton;
        private ZoomAndPanControl m_ZoomAndPan;

        public Visibility ControlsVisibility
        {
            get { return (Visibility)GetValue(ControlsVisibilityProperty); }
            set { SetValue(ControlsVisibilityProperty, value); }
        }

        public void FitToScreen()
        {
            // Passes null event args, which Reset_Executed never reads. Before the template is
            // applied, m_ZoomAndPan is null and the call does nothing.
            Reset_Executed(this, null);
        }

        private void ZoomIn_Executed(object sender, RoutedEventArgs e)
        {
            if (m_ZoomAndPan != null)
            {
                ZoomIn(new Point(m_ZoomAndPan.ContentZoomFocusX, m_ZoomAndPan.ContentZoomFocusY));
            }
        }

        private void ZoomOut_Executed(object sender, RoutedEventArgs e)
        {
            if (m_ZoomAndPan != null)
            {
                ZoomOut(new Point(m_ZoomAndPan.ContentZoomFocusX, m_ZoomAndPan.ContentZoomFocusY));
            }
        }

        private void Reset_Executed(object sender, RoutedEventArgs e)
        {
            if (m_ZoomAndPan != null)
            {
                m_ZoomAndPan.AnimatedScaleToFit();
            }
        }

        private void OneHundredPercent_Executed(object sender, RoutedEventArgs e)
        {
            if (m_ZoomAndPan != null)
            {
                m_ZoomAndPan.AnimatedZoomTo(1.0);
            }
        }

        static ZoomAndPanControls()
        {
            // Points DefaultStyleKey at this type, so WPF uses the default style keyed to
            // ZoomAndPanControls. That style supplies the template searched in OnApplyTemplate.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomAndPanControls), new FrameworkPropertyMetadata(typeof(ZoomAndPanControls)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // FindName returns null for a part the template does not contain, and the as-cast
            // gives null for a part of the wrong type, so each hookup is guarded.
            m_ResetButton = this.Template.FindName("PART_ResetButton", this) as Button;
            if (m_ResetButton != null)
            {
                m_ResetButton.Click += new RoutedEventHandler(Reset_Executed);
            }

            m_ZoomOutButton = this.Template.FindName("PART_ZoomOutButton", this) as Button;
            if (m_ZoomOutButton != null)
            {
                m_ZoomOutButton.Click += new RoutedEventHandler(ZoomOut_Executed);
            }

            m_ZoomInButton = this.Template.FindName("PART_ZoomInButton", this) as Button;
            if (m_ZoomInButton != null)
            {
                m_ZoomInButton.Click += new RoutedEventHandler(ZoomIn_Executed);
            }

            // Looked up last. Until it is found, every button handler and FitToScreen fall through
            // their null checks.
            m_ZoomAndPan = this.Template.FindName("PART_ZoomAndPan", this) as ZoomAndPanControl;
        }

        private void ZoomOut(Point contentZoomCenter)
        {
            if (m_ZoomAndPan != null)
            {
                // The step is additive, not proportional. From ContentScale 1.0 this requests 0.9,
                // and from 2.0 it requests 1.9.
                m_ZoomAndPan.ZoomAboutPoint(m_ZoomAndPan.ContentScale - .1, contentZoomCenter);
            }
        }

        private void ZoomIn(Point contentZoomCenter)
        {
            if (m_ZoomAndPan != null)
            {
                // Mirrors ZoomOut. From ContentScale 1.0 this requests 1.1, about the same focus
                // point.
                m_ZoomAndPan.ZoomAboutPoint(m_ZoomAndPan.ContentScale + .1, contentZoomCenter);
            }
        }
    }
}
