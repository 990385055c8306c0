using System;

namespace Beldemex.Library.RegistryAccess.Scanning
{
    /// <summary>
    /// A scanner of this client. Its type is kept at the start of the capabilities, as a 32-bit
    /// number, the way the scanner wrapper reports it. Two scanners are the same device when
    /// name and type match, so a user copy and a machine copy of one scanner are equal.
    /// </summary>
    public class ClientScanner : Scanner
    {
        private const int TYPE_SIZE = sizeof(int);

        private int _priority;
        public int Priority
        {
            get { return _priority; }
            set { Set(ref _priority, value); }
        }

        private int _restrictions;
        public int Restrictions
        {
            get { return _restrictions; }
            set { Set(ref _restrictions, value); }
        }

        private bool _isAdmin;
        public bool IsAdmin
        {
            get { return _isAdmin; }
            set { Set(ref _isAdmin, value); }
        }

        /// <summary>
        /// Capabilities too short to hold a type read as Twain.
        /// </summary>
        public ScannerType ScannerType
        {
            get
            {
                byte[] capabilities = ScannerCapabilities;
                return capabilities != null && capabilities.Length >= TYPE_SIZE ? (ScannerType)BitConverter.ToInt32(capabilities, 0) : ScannerType.Twain;
            }
            set
            {
                byte[] capabilities = new byte[Math.Max(TYPE_SIZE, ScannerCapabilities?.Length ?? 0)];
                ScannerCapabilities?.CopyTo(capabilities, 0);
                BitConverter.GetBytes((int)value).CopyTo(capabilities, 0);
                ScannerCapabilities = capabilities;
                OnPropertyChanged();
            }
        }

        public override bool Equals(object obj)
        {
            ClientScanner other = obj as ClientScanner;
            return other != null && other.ScannerName == ScannerName && other.ScannerType == ScannerType;
        }

        public override int GetHashCode()
        {
            return (ScannerName ?? string.Empty).GetHashCode() ^ (int)ScannerType;
        }
    }
}
