using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models.ScannerService
{
    /// <summary>
    /// Service for managing scanners and their data.
    /// </summary>
    public class RegistryScannerService : IScannerService
    {
        #region Private Data

        /// <summary>
        /// Querier for querying scanners.
        /// </summary>
        private readonly IScannerQuerier _scannerQuerier;

        /// <summary>
        /// Service for getting to the registry scanners.
        /// </summary>
        private readonly AllClientScannersRegistryAccessor _registryScanners;

        #endregion Private Data

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ScannerService.
        /// </summary>
        /// <param name="scannerQuerier">Service for querying data for scanners.</param>
        /// <param name="isAdmin">Determines whether should be saving to current machine or current user.</param>
        public RegistryScannerService(IScannerQuerier scannerQuerier, bool isAdmin)
        {
            _registryScanners = new AllClientScannersRegistryAccessor(isAdmin);
            _scannerQuerier = scannerQuerier;
        }
        #endregion
        #region IScannerService Implementation

        /// <summary>
        /// See IScannerService.
        /// </summary>
        /// <returns>The saved scanners.</returns>
        public async Task<IEnumerable<ClientScanner>> GetSavedScanners()
        {
            var savedScanners = await _registryScanners.Load();
            return savedScanners;
        }

        /// <summary>
        /// See IScannerService.
        /// </summary>
        /// <returns>The available scanners after the registry has been reset.</returns>
        public async Task<IEnumerable<ClientScanner>> ResetAndGetAvailableScanners()
        {
            List<ClientScanner> scanners = new List<ClientScanner>();

            // The registry is cleared first. If that fails, the method throws and the query does
            // not run.
            var removedScanners = await _registryScanners.RemoveAll();
            if (removedScanners)
            {
                // The saved scanners are loaded again after RemoveAll and placed first. Queried
                // devices are then added only if they are not Equal to one already in the list, so
                // duplicates are dropped.
                scanners.AddRange(await _registryScanners.Load());
                scanners.AddRange((await _scannerQuerier.QueryScanners()).Where(s => scanners.All(c => !c.Equals(s))));
            }
            else
            {
                throw new Exception("Failed to reset scanners.");
            }

            return scanners;
        }

        /// <summary>
        /// See IScannerService.
        /// </summary>
        public async Task<bool> SetSavedScanners(IEnumerable<ClientScanner> scanners)
        {
            // Save is attempted only after every entry was removed. A false result from either
            // step is returned as false, and a partial save is possible if Save fails.
            var allRemoved = await _registryScanners.RemoveAll();
            var success = allRemoved;
            if (allRemoved)
            {
                var allSaved = await _registryScanners.Save(scanners);

                success = allSaved;
            }

            return success;
        }
        #endregion IScannerService Implementation

    }
}
