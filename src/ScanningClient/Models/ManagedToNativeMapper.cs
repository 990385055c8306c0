using Beldemex.Library.RegistryAccess.Scanning;

namespace ScanningClient.Models
{
    /// <summary>
    /// Maps between the native and managed scanner objects.
    /// </summary>
    public class ManagedToNativeMapper
    {
        /// <summary>
        /// Converts the provided managed ClientScanner to its native version.
        /// </summary>
        /// <param name="managedScanner">The scanner to convert.</param>
        /// <returns>The native scanner.</returns>
        public Beldemex.Library.RegistryAccess.Scanning.ClientScanner ManagedToNativeScanner(ScannerWrapper.ClientScanner managedScanner)
        {
            // The new native scanner has IsDirty set to false, so a freshly mapped scanner does
            // not count as edited.
            var nativeScanner = new Beldemex.Library.RegistryAccess.Scanning.ClientScanner();
            nativeScanner.ClientScannerId = managedScanner.getId();
            nativeScanner.ScannerName = managedScanner.getClientName();
            nativeScanner.FriendlyName = managedScanner.getFriendlyName();
            nativeScanner.Priority = managedScanner.getPriority();
            nativeScanner.Restrictions = managedScanner.getFlags();
            nativeScanner.ScannerCapabilities = managedScanner.getCapabilities();
            nativeScanner.IsDirty = false;
            return nativeScanner;
        }

        /// <summary>
        /// Converts the given native scanner to its managed version.
        /// </summary>
        /// <param name="nativeScanner">The scanner to convert.</param>
        /// <returns>The managed ClientScanner.</returns>
        public ScannerWrapper.ClientScanner NativeToManagedScanner(Beldemex.Library.RegistryAccess.Scanning.ClientScanner nativeScanner)
        {
            // Restrictions map to the wrapper's flags, and ScannerCapabilities map to its
            // capabilities; the reverse method uses the same pairing.
            var managedScanner = new ScannerWrapper.ClientScanner();
            managedScanner.setId(nativeScanner.ClientScannerId);
            managedScanner.setClientName(nativeScanner.ScannerName);
            managedScanner.setFriendlyName(nativeScanner.FriendlyName);
            managedScanner.setPriority(nativeScanner.Priority);
            managedScanner.setFlags(nativeScanner.Restrictions);
            managedScanner.setCapabilities(nativeScanner.ScannerCapabilities);

            return managedScanner;
        }

        /// <summary>
        /// Converts the given managed scanner twain info to its native version.
        /// </summary>
        /// <param name="info">The twain info to convert.</param>
        /// <returns></returns>
        public TwainInfo ManagedToNativeTwainInfo(ScannerWrapper.TwainInfo info)
        {
            return new TwainInfo
            {
                Manufacturer = info.getManufacturer(),
                ProductFamily = info.getProductFamily(),
                ProductName = info.getProductName(),
                Protocol = info.getProtocol(),
                TwainVersion = info.getTwainVersion()
            };
        }

        /// <summary>
        /// Converts the given managed scanner wia info to its native version.
        /// </summary>
        /// <param name="info">The wia info to convert.</param>
        /// <returns></returns>
        public WiaInfo ManagedToNativeWiaInfo(ScannerWrapper.WiaInfo info)
        {
            return new WiaInfo
            {
                Manufacturer = info.getManufacturer(),
                Description = info.getDescription(),
                DriverVersion = info.getDriverVersion(),
                WiaVersion = info.getWiaVersion()
            };
        }
    }
}
