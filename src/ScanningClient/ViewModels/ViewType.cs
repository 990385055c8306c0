/*
 * Margin gives its members explicit values 25, 50 and 100, while ViewType numbers its members 0 to
 * 5 in declared order.
 */
namespace ScanningClient.ViewModels
{
    public enum Margin
    {
        Margin25 = 25,
        Margin50 = 50,
        Margin100 = 100
    }

    public enum ViewType
    {
        Configuration,
        Scanners,
        Camera,
        Plugins,
        About,
        Logging
    }
}
