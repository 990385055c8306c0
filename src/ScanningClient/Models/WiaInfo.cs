namespace ScanningClient.Models
{
    /// <summary>
    /// Data model for the info about a wia scanner.
    /// </summary>
    public class WiaInfo
    {
        /// <summary>
        /// Gets/Sets the manufacturer of the scanner.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets/Sets the description of the scanner.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets/Sets the driver version of the scanner.
        /// </summary>
        public string DriverVersion { get; set; }

        /// <summary>
        /// Gets/Sets the wia version.
        /// </summary>
        public string WiaVersion { get; set; }
    }
}
