using ScanningClient.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models
{
    /// <summary>
    /// Queries for scanners.
    /// </summary>
    public class ExternalScannerQuerier : IScannerQuerier
    {
        #region Private Data

        /// <summary>
        /// external C# querier service.
        /// </summary>
        private readonly ScannerWrapper.QueryWrapper _querier = new ScannerWrapper.QueryWrapper();

        /// <summary>
        /// Service for converting between managed and native scanners.
        /// </summary>
        private readonly ManagedToNativeMapper _mapper = new ManagedToNativeMapper();

        #endregion Private Data

        #region IScannerQuerier Implementation

        /// <summary>
        /// See IScannerQuerier.
        /// </summary>
        /// <returns></returns>
        public async Task<IEnumerable<ClientScanner>> QueryScanners()
        {
            List<ClientScanner> scanners = new List<ClientScanner>();

            // The query runs off the UI thread; the results are mapped afterwards on the awaiting
            // context, in the order they were returned.
            var rawScanners = await Task.Run(() => _querier.QueryScanners());

            foreach (ScannerWrapper.ClientScanner scanner in rawScanners)
            {
                scanners.Add(_mapper.ManagedToNativeScanner(scanner));
            }

            return scanners;
        }
        #endregion IScannerQuerier Implementation

    }
}
