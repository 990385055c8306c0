/*
 * Content control with no behaviour of its own; its look comes from the default style keyed to its
 * type.
 */
using System.Windows;
using System.Windows.Controls;

namespace Custom_Controls
{
    public class Lightbox : ContentControl
    {
        static Lightbox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Lightbox), new FrameworkPropertyMetadata(typeof(Lightbox)));
        }

        public Lightbox()
        {
        }
    }
}
