namespace ScannerWrapper
{
    /// <summary>
    /// Contains WIA device information and driver details.
    /// </summary>
    public class WiaInfo
    {
        /// <summary>
        /// Device manufacturer name.
        /// </summary>
        private string _manufacturer;

        /// <summary>
        /// Device description.
        /// </summary>
        private string _description;

        /// <summary>
        /// Driver version string.
        /// </summary>
        private string _driverVersion;

        /// <summary>
        /// WIA version string.
        /// </summary>
        private string _wiaVersion;

        /// <summary>
        /// Initializes a new instance of the WiaInfo class.
        /// </summary>
        public WiaInfo(string manufacturer, string description, string driverVersion, string wiaVersion)
        {
            // This class has no setters, so these four values are fixed at construction. The
            // parameterless constructor leaves all of them null permanently.
            _manufacturer = manufacturer;
            _description = description;
            _driverVersion = driverVersion;
            // Version strings are kept verbatim and never parsed here, and any argument may be
            // null.
            _wiaVersion = wiaVersion;
        }

        /// <summary>
        /// Initializes an empty instance of the WiaInfo class.
        /// </summary>
        public WiaInfo()
        {
        }

        /// <summary>
        /// Gets the WIA device manufacturer.
        /// </summary>
        /// <returns>Manufacturer name.</returns>
        public string getManufacturer() => _manufacturer;

        /// <summary>
        /// Gets the WIA device description.
        /// </summary>
        /// <returns>Device description.</returns>
        public string getDescription() => _description;

        /// <summary>
        /// Gets the WIA driver version.
        /// </summary>
        /// <returns>Driver version string.</returns>
        public string getDriverVersion() => _driverVersion;

        /// <summary>
        /// Gets the WIA version.
        /// </summary>
        /// <returns>WIA version string.</returns>
        public string getWiaVersion() => _wiaVersion;
    }
}
