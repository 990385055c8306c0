namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// Type Of Security Layer to be negotiated
    /// </summary>
    public enum ChannelEncryption
    {
        /// <summary>
        /// Default is 0 so an unset value negotiates; 1 and 2 force it.
        /// </summary>
        Disable = 1,
        Default = 0,
        Enable = 2
    }
}
