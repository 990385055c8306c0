namespace ScannerWrapper
{
    /// <summary>
    /// Represents a client scanner with its configuration and capabilities.
    /// </summary>
    public class ClientScanner
    {
        /// <summary>
        /// Unique identifier for the scanner.
        /// </summary>
        private int _id;

        /// <summary>
        /// Priority level for scanner selection.
        /// </summary>
        private int _priority;

        /// <summary>
        /// Configuration flags for scanner behavior.
        /// </summary>
        private int _flags;

        /// <summary>
        /// User-friendly name of the scanner.
        /// </summary>
        private string _friendlyName;

        /// <summary>
        /// Internal client name for scanner identification.
        /// </summary>
        private string _clientName;

        /// <summary>
        /// Scanner-specific capabilities data.
        /// </summary>
        private byte[] _capabilities;

        /// <summary>
        /// Initializes a new instance of the ClientScanner class.
        /// </summary>
        public ClientScanner(int id, int priority, int flags, string friendlyName, string clientName)
        {
            // No argument is checked, so ids, priorities and flags may be any int, including zero
            // or negative, and both names may be null. The parameterless constructor leaves every
            // number at zero and every reference at null.
            _id = id;
            _priority = priority;
            _flags = flags;
            _friendlyName = friendlyName;
            // Capabilities is not taken here and stays null until setCapabilities is called. Its
            // getter returns the stored array itself rather than a copy, so changes a caller makes
            // to that array show up in this object, and the same holds for an array passed to the
            // setter.
            _clientName = clientName;
        }

        /// <summary>
        /// Initializes an empty instance of the ClientScanner class.
        /// </summary>
        public ClientScanner()
        {
        }

        /// <summary>
        /// Gets the scanner's unique identifier.
        /// </summary>
        /// <returns>Scanner ID.</returns>
        public int getId() => _id;

        /// <summary>
        /// Gets the scanner's priority level.
        /// </summary>
        /// <returns>Priority level.</returns>
        public int getPriority() => _priority;

        /// <summary>
        /// Gets the scanner's configuration flags.
        /// </summary>
        /// <returns>Configuration flags.</returns>
        public int getFlags() => _flags;

        /// <summary>
        /// Gets the scanner's friendly name.
        /// </summary>
        /// <returns>Friendly name.</returns>
        public string getFriendlyName() => _friendlyName;

        /// <summary>
        /// Gets the scanner's internal client name.
        /// </summary>
        /// <returns>Client name.</returns>
        public string getClientName() => _clientName;

        /// <summary>
        /// Gets the scanner's capabilities data.
        /// </summary>
        /// <returns>Capabilities byte array.</returns>
        public byte[] getCapabilities() => _capabilities;

        /// <summary>
        /// Sets the scanner's unique identifier.
        /// </summary>
        /// <param name="id">Scanner ID.</param>
        public void setId(int id) => _id = id;

        /// <summary>
        /// Sets the scanner's priority level.
        /// </summary>
        /// <param name="priority">Priority level.</param>
        public void setPriority(int priority) => _priority = priority;

        /// <summary>
        /// Sets the scanner's configuration flags.
        /// </summary>
        /// <param name="flags">Configuration flags.</param>
        public void setFlags(int flags) => _flags = flags;

        /// <summary>
        /// Sets the scanner's friendly name.
        /// </summary>
        /// <param name="friendlyName">Friendly name.</param>
        public void setFriendlyName(string friendlyName) => _friendlyName = friendlyName;

        /// <summary>
        /// Sets the scanner's internal client name.
        /// </summary>
        /// <param name="clientName">Client name.</param>
        public void setClientName(string clientName) => _clientName = clientName;

        /// <summary>
        /// Sets the scanner's capabilities data.
        /// </summary>
        /// <param name="capabilities">Capabilities byte array.</param>
        public void setCapabilities(byte[] capabilities) => _capabilities = capabilities;
    }
}
