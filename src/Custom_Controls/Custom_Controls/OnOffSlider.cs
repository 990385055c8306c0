/*
 * Slider limited to 0 and 1 and read as a switch: IsOn is true only when Value equals 1, and
 * releasing the thumb snaps Value to the nearer end.
 */
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Custom_Controls
{
    public class OnOffSlider : Slider
    {
        public const int ENABLED = 1;
        public const int DISABLED = 0;

        public bool IsOn
        {
            get
            {
                return (Value == ENABLED);
            }
            set
            {
                Value = (value ? ENABLED : DISABLED);
            }
        }

        public OnOffSlider()
        {
            Minimum = DISABLED;
            Maximum = ENABLED;
        }

        /// <summary>
        /// The midpoint counts as on, so 0.5 snaps to 1 and 0.49 to 0.
        /// </summary>
        protected override void OnThumbDragCompleted(DragCompletedEventArgs e)
        {
            double middlePoint = 0.5;

            if (Value >= middlePoint)
                Value = ENABLED;
            else
                Value = DISABLED;
        }
    }
}
