/*
 * Server scanners store nothing beyond the shared values. Reading attaches the ScannerUser given
 * to this accessor, and writing adds nothing, so the user is never kept in the registry.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    using System.Threading.Tasks;
    using Microsoft.Win32;

    public class ServerScannerRegistryAccessor : ScannerRegistryAccessorBase<ServerScanner>
    {
        public User ScannerUser { get; set; }

        public ServerScannerRegistryAccessor(string scannerRoot, bool fromHKLM, User scannerUser)
            : base(scannerRoot, fromHKLM)
        {
            this.ScannerRoot = scannerRoot;
            this.ScannerUser = scannerUser;
        }
        
        protected override Task ReadAdditionalValues(ServerScanner scanner, RegistryKey scannerKey)
        {
            scanner.User = this.ScannerUser;
            // Returns an already completed task because there is no registry work to await.
            return Task.FromResult<object>(null);
        }

        protected override  Task WriteAdditionalValues(ServerScanner scanner, RegistryKey scannerKey)
        {
            return Task.FromResult<object>(null);
        }
    }
}
