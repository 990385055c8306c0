namespace Beldemex.Library.RegistryAccess
{
    /// <summary>
    /// The values of a printer's Restrictions (Definitions.REG_RESTRICTION_*).
    /// </summary>
    public static class Restrictions
    {
        public const int None = Definitions.REG_RESTRICTION_NONE;
        public const int Force = Definitions.REG_RESTRICTION_FORCE;
        public const int Deny = Definitions.REG_RESTRICTION_DENY;
    }
}
