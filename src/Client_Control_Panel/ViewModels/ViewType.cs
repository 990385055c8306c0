/*
 * The pages the panel can show. Unknown comes first, so it is the enum's default value 0.
 */
namespace Client_Control_Panel.ViewModels
{
    public enum ViewType
    {
        Unknown,
        Printers,
        Settings,
        Logging,
        About
    }
}
