/*
 * Asynchronous contract for reading, refreshing and storing collections of ClientScanner values;
 * every member returns a Task for the caller to await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models.ScannerService
{
    public interface IScannerService
    {
        Task<IEnumerable<ClientScanner>> GetSavedScanners();
        Task<IEnumerable<ClientScanner>> ResetAndGetAvailableScanners();
        Task<bool> SetSavedScanners(IEnumerable<ClientScanner> scanners);
    }
}
