namespace Beldemex.Library.RegistryAccess.Scanning
{
    public enum ConnectionType
    {
        /// <summary>
        /// 100 keeps Undefined away from the real protocol codes 1 to 6.
        /// </summary>
        Undefined = 100,
        Rdp5 = 1,
        Ica4 = 2,
        /// <summary>
        /// Extended support for Citrix ICA 6.x Protocol
        /// </summary>
        Ica6 = 3,
        TcpIP = 4,
        /// <summary>
        /// Native RDP Channel Support
        /// </summary>
        Rdp5SVC = 5,
        /// <summary>
        /// A PDF target, not a remote session protocol.
        /// </summary>
        PDF = 6
    }
}
