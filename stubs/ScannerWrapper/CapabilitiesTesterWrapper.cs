// Stand-in for the scanner wrapper's capability test (see StandInDevices).
namespace ScannerWrapper
{
    public class CapabilitiesTesterWrapper
    {
        /// <summary>
        /// Passes for an attached scanner whose list line says pass.
        /// </summary>
        public bool TestCapabilities(ClientScanner scanner)
        {
            string[] device = StandInDevices.Find(scanner);
            return device != null && device[3] == "pass";
        }
    }
}
