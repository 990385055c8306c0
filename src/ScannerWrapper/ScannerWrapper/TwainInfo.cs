namespace ScannerWrapper
{
    /// <summary>
    /// Contains TWAIN driver information and metadata.
    /// </summary>
    public class TwainInfo
    {
        /// <summary>
        /// Manufacturer name.
        /// </summary>
        private string _manufacturer;

        /// <summary>
        /// Product name.
        /// </summary>
        private string _productName;

        /// <summary>
        /// Product family.
        /// </summary>
        private string _productFamily;

        /// <summary>
        /// TWAIN version string.
        /// </summary>
        private string _twainVersion;

        /// <summary>
        /// TWAIN protocol version.
        /// </summary>
        private string _protocol;

        /// <summary>
        /// Initializes a new instance of the TwainInfo class.
        /// </summary>
        public TwainInfo(string manufacturer, string productName, string productFamily, string twainVersion, string protocol)
        {
            // This class has no setters, so these five values are fixed once constructed. The
            // parameterless constructor leaves all of them null for the whole life of the object.
            _manufacturer = manufacturer;
            _productName = productName;
            _productFamily = productFamily;
            _twainVersion = twainVersion;
            // Both version strings are stored exactly as given; nothing here parses, compares or
            // validates them, and null is accepted for every argument.
            _protocol = protocol;
        }

        /// <summary>
        /// Initializes an empty instance of the TwainInfo class.
        /// </summary>
        public TwainInfo()
        {
        }

        /// <summary>
        /// Gets the TWAIN manufacturer name.
        /// </summary>
        /// <returns>Manufacturer name.</returns>
        public string getManufacturer() => _manufacturer;

        /// <summary>
        /// Gets the TWAIN product name.
        /// </summary>
        /// <returns>Product name.</returns>
        public string getProductName() => _productName;

        /// <summary>
        /// Gets the TWAIN product family.
        /// </summary>
        /// <returns>Product family.</returns>
        public string getProductFamily() => _productFamily;

        /// <summary>
        /// Gets the TWAIN version.
        /// </summary>
        /// <returns>TWAIN version string.</returns>
        public string getTwainVersion() => _twainVersion;

        /// <summary>
        /// Gets the TWAIN protocol version.
        /// </summary>
        /// <returns>Protocol version string.</returns>
        public string getProtocol() => _protocol;
    }
}
