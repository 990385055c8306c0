// Stand-in for the scanner wrapper's device query (see StandInDevices).
using System.Collections.Generic;
using System.Linq;

namespace ScannerWrapper
{
    public class QueryWrapper
    {
        /// <summary>
        /// The attached scanners, numbered from 1 in list order.
        /// </summary>
        public List<ClientScanner> QueryScanners()
        {
            return StandInDevices.Read().Select((device, index) =>
            {
                var scanner = new ClientScanner(index + 1, 0, 0, device[1], device[2]);
                scanner.setCapabilities(StandInDevices.Capabilities(device[0]));
                return scanner;
            }).ToList();
        }
    }
}
