namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// Explicit values since they are stored; keep them when reordering.
    /// </summary>
    public enum ScannerType
    {
        Twain=0,
        Wia=1,
        Cam=2,
        Rpos =3,
        /// <summary>
        /// A scanner kept in a repository rather than attached here; it cannot be tested.
        /// </summary>
        RepositoryScan = 4
    }
}
