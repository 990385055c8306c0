using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models
{
    /// <summary>
    /// Factory for querying info about scanners.
    /// </summary>
    public class ExternalScannerInfoFactory : IScannerInfoFactory
    {
        #region Private Data

        /// <summary>
        /// External c# raw scanner info service.
        /// </summary>
        private readonly ScannerWrapper.ScannerInfoWrapper _infoFactory = new ScannerWrapper.ScannerInfoWrapper();

        /// <summary>
        /// Service for converting between managed and native scanners.
        /// </summary>
        private readonly ManagedToNativeMapper _mapper = new ManagedToNativeMapper();

        #endregion Private Data

        #region IScannerInfoFactory Implementation

        /// <summary>
        /// See IScannerInfoFactory.
        /// </summary>
        /// <param name="scanner">The scanner to query.</param>
        public async Task<TwainInfo> CreateTwainInfo(ClientScanner scanner)
        {
            ScannerWrapper.ClientScanner managedScanner = _mapper.NativeToManagedScanner(scanner);
            // The wrapper call runs on a worker thread so the UI stays responsive. Mapped values
            // are copied, so the caller's scanner is not changed.
            var rawInfo = await Task.Run(() => _infoFactory.GetTwainInfo(managedScanner));

            return _mapper.ManagedToNativeTwainInfo(rawInfo);
        }

        /// <summary>
        /// See IScannerInfoFactory.
        /// </summary>
        /// <param name="scanner">the scanner to query</param>
        /// <returns></returns>
        public async Task<WiaInfo> CreateWiaInfo(ClientScanner scanner)
        {
            ScannerWrapper.ClientScanner managedScanner = _mapper.NativeToManagedScanner(scanner);
            // This is the same pattern as the TWAIN query: map, query off the UI thread, then map
            // back.
            var rawInfo = await Task.Run(() => _infoFactory.GetWiaInfo(managedScanner));

            return _mapper.ManagedToNativeWiaInfo(rawInfo);
        }

        #endregion IScannerInfoFactory Implementation

    }
}
