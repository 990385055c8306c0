/*
 * Draws a half-transparent watermark over a control, using a single ContentPresenter as its only
 * visual child. It ignores hit testing so input reaches the control, and copies the control's
 * padding as margin. It centres the content for item controls other than ComboBox and follows the
 * control's IsVisible through a binding. Layout sizes it to the control's rendered size.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace Custom_Controls
{
    internal class WatermarkAdorner : Adorner
    {
        private readonly ContentPresenter contentPresenter;

        public WatermarkAdorner(UIElement adornedElement, object watermark) : base(adornedElement)
        {
            IsHitTestVisible = false;

            contentPresenter = new ContentPresenter();
            contentPresenter.Content = watermark;
            contentPresenter.Opacity = 0.5;
            contentPresenter.Margin = new Thickness(Control.Padding.Left, Control.Padding.Top, Control.Padding.Right, Control.Padding.Bottom);

            // ItemsControls other than ComboBox get the watermark centred. A ComboBox, like a
            // plain control, keeps the default alignment inside the padding.
            if (Control is ItemsControl && !(Control is ComboBox))
            {
                contentPresenter.VerticalAlignment = VerticalAlignment.Center;
                contentPresenter.HorizontalAlignment = HorizontalAlignment.Center;
            }

            // Hide the watermark whenever the adorned element is hidden
            var binding = new Binding("IsVisible");
            binding.Source = adornedElement;
            // BooleanToVisibilityConverter maps false to Collapsed, so the watermark disappears
            // whenever the control is not visible.
            binding.Converter = new BooleanToVisibilityConverter();
            SetBinding(VisibilityProperty, binding);
        }

        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        private Control Control
        {
            // The adorned element must be a Control. The constructor reads Control.Padding, so any
            // other element makes construction throw InvalidCastException.
            get { return (Control)AdornedElement; }
        }

        protected override Visual GetVisualChild(int index)
        {
            return contentPresenter;
        }

        protected override Size MeasureOverride(Size constraint)
        {
            // Measures against the control's current RenderSize rather than the incoming
            // constraint, so the watermark matches the control's size.
            contentPresenter.Measure(Control.RenderSize);
            return Control.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            contentPresenter.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }
}
