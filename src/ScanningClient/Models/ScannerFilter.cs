using System;
using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models
{
    /// <summary>
    /// Filter for the scanner viewModel.
    /// </summary>
    public class ScannerFilter
    {
        /// <summary>
        /// Determines whether the provided scanner should be available to a user in the filtered (search box) collection.
        /// </summary>
        /// <param name="rawScanner">The scanner to check; expected to be a ClientScanner.</param> 
        /// <param name="filter">Text to filter the scanner on.</param>
        /// <returns>True if available, false otherwise.</returns>
        public bool FilterScanners(object rawScanner, string filter)
        {
            var accepted = false;
            // Items that are not ClientScanner are always rejected. Matching ignores case and uses
            // the current culture. A match in the name, the friendly name or the type name is
            // enough, so "twain" matches every TWAIN device.
            var clientScanner = rawScanner as ClientScanner;

            if (clientScanner != null)
            {
                // A null ScannerName or FriendlyName throws here. An empty filter matches every
                // scanner, because IndexOf of "" is 0.
                accepted = clientScanner.ScannerName.IndexOf(filter, 0, StringComparison.CurrentCultureIgnoreCase) >= 0
                           || clientScanner.FriendlyName.IndexOf(filter, 0, StringComparison.CurrentCultureIgnoreCase) >= 0
                           || clientScanner.ScannerType.ToString().IndexOf(filter, 0, StringComparison.CurrentCultureIgnoreCase) >= 0;
            }

            return accepted;
        }
    }
}
