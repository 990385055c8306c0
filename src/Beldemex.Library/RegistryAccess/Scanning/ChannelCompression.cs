/*
 * Default is 0, Disable is 1 and Enable is 2, so zero selects the default.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum ChannelCompression
    {
        Disable = 1,
        Default = 0,
        Enable = 2
    }
}
