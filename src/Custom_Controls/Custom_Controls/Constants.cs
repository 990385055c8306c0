/*
 * Holds a shared integer constant for the controls namespace.
 */
namespace Custom_Controls
{
    public static class Constants
    {
        public const int ItemIndent = 19;
    }
}
