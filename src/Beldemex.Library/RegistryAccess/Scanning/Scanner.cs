namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// The values every stored scanner has. Each edit marks the scanner dirty and is announced,
    /// so a list holding it sees the change.
    /// </summary>
    public class Scanner : DirtyObservableObject
    {
        private int _clientScannerId;
        public int ClientScannerId
        {
            get { return _clientScannerId; }
            set { Set(ref _clientScannerId, value); }
        }

        private string _friendlyName = string.Empty;
        public string FriendlyName
        {
            get { return _friendlyName; }
            set { Set(ref _friendlyName, value); }
        }

        private string _scannerName = string.Empty;
        public string ScannerName
        {
            get { return _scannerName; }
            set { Set(ref _scannerName, value); }
        }

        private byte[] _scannerCapabilities = new byte[0];
        public byte[] ScannerCapabilities
        {
            get { return _scannerCapabilities; }
            set { Set(ref _scannerCapabilities, value); }
        }
    }
}
