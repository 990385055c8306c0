/*
 * Camera capture sizes from 160x120 to 3840x2160, bracketed by ResolutionAll at 0 and
 * ResolutionMax at 11.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum CameraResolution
    {
        ResolutionAll,
        Resolution160x120,
        Resolution320x240,
        Resolution640x480,
        Resolution800x600,
        Resolution1024x768,
        Resolution1280x720,
        Resolution1920x1080,
        Resolution2304x1296,
        Resolution2592x1944,
        Resolution3840x2160,
        ResolutionMax
    }
}
