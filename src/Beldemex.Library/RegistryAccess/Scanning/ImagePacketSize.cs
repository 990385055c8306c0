/*
 * The sizes are multiples of 1024: K64 is 64×1024 = 65536 and MB1_5 is 1.5×1048576 = 1572864.
 * FullImage is uint.MaxValue.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum ImagePacketSize : uint
    {
        K64 = 65536,
        K128 = 131072,
        K256 = 262144,
        K512 = 524288,
        MB1 = 1048576,
        MB1_5 = 1572864,
        FullImage = 0xFFFFFFFF
    }
}
