/*
 * Contract for any object that exposes a settable selected flag.
 */
namespace Custom_Controls
{
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }
}
