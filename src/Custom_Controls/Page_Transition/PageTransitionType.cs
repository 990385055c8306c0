/*
 * Names the animation styles a page change can use, some of them combined with a fade.
 */
namespace Page_Transition
{
    public enum PageTransitionType
    {
        Fade,
        Slide,
        SlideAndFade,
        Grow,
        GrowAndFade,
        Flip,
        FlipAndFade,
        Spin,
        SpinAndFade
    }
}
