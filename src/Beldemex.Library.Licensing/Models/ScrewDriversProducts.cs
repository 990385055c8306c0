/*
 * Lists the ScrewDrivers editions; GetLicensedProduct returns Unknown (0) when no feature comment
 * names an edition.
 */
namespace Beldemex.Library.Licensing.Models
{
    public enum ScrewDriversProducts
    {
        Unknown = 0,
        Essentials = 1,
        Pro = 2,
        Enterprise = 3,
        Reports = 4
    }
}
