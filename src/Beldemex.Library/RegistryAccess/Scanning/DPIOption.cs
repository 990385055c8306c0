/*
 * Each value equals the number in its name, so casting to int yields that DPI.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum DPIOption
    {
        DPI_75 = 75,
        DPI_100 = 100,
        DPI_150 = 150,
        DPI_200 = 200,
        DPI_300 = 300,
        DPI_600 = 600,
        DPI_1200 = 1200

    }
}
