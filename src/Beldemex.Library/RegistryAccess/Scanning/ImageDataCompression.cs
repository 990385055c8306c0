/*
 * Zero disables compression, and Small and Fast implicitly take 1 and 2.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum ImageDataCompression
    {
        Disabled = 0,
        Small,
        Fast
    }
}
