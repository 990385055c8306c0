using System.Collections.Generic;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models
{
    /// <summary>
    /// Interface for querying for scanners.
    /// </summary>
    public interface IScannerQuerier
    {
        /// <summary>
        /// Queries for the available scanners.
        /// </summary>
        /// <returns>The scanners found.</returns>
        Task<IEnumerable<ClientScanner>> QueryScanners();
    }
}
