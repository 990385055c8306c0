namespace ScanningClient.Models
{
    /// <summary>
    /// Data model for the info about a twain scanner.
    /// </summary>
    public class TwainInfo
    {
        /// <summary>
        /// Gets/Sets the manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Gets/Sets the product name.
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets/Sets the product family.
        /// </summary>
        public string ProductFamily { get; set; }

        /// <summary>
        /// Gets/Sets the twain version.
        /// </summary>
        public string TwainVersion { get; set; }

        /// <summary>
        /// Gets/Sets the protocol.
        /// </summary>
        public string Protocol { get; set; }
    }
}
