/*
 * Values run from 0 to 4 and differ from the PrinterNamingSchemes numbers for similar names.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum NamingScheme
    {
        NameMachineSession = 0,
        MachineSessionName,
        NameUserSession,
        UserSessionName,
        Name
    }
}
