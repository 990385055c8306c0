using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;


namespace ScanningClient.Models.ScannerTesters
{
    /// <summary>
    /// Tests the capabilities of a given scanner.
    /// </summary>
    public class ExternalScannerTester : IScannerTester
    {
        #region Private Data

        /// <summary>
        /// The external scanner capabilities tester.
        /// </summary>
        private readonly ScannerWrapper.CapabilitiesTesterWrapper _tester = new ScannerWrapper.CapabilitiesTesterWrapper();

        /// <summary>
        /// Service for converting between native and managed scanners.
        /// </summary>
        private readonly ManagedToNativeMapper _mapper = new ManagedToNativeMapper();

        #endregion Private Data

        #region IScannerTester Implementation

        /// <summary>
        /// See IScannerTester.
        /// </summary>
        /// <param name="scanner">The scanner to test.</param>
        /// <returns>true if all tests pass, otherwise false.</returns>
        public async Task<bool> TestScanner(ClientScanner scanner)
        {
            // Both the mapping and the capability test run on a worker thread. Any exception from
            // the wrapper is passed on to the caller.
            var testResult = await Task.Run(() => _tester.TestCapabilities(_mapper.NativeToManagedScanner(scanner)));
            return testResult;
        }
        #endregion IScannerTester Implementation

    }
}
