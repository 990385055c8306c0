using System.Runtime.InteropServices;
using System.Text;


namespace EndpointClientTray.Utilities
{
    /// <summary>
    /// Gateway data shared with the native endpoint and scanning DLLs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class GatewayData
    {
        /// <summary>
        /// Each string is an inline fixed buffer of this many characters. With CharSet.Auto these
        /// are UTF-16 on Windows, and the marshaler truncates longer values. Field order and sizes
        /// must match the native struct, since the layout is sequential.
        /// </summary>
        const int MAX_CHARS = 512;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CHARS)]
        public string ServerAddress;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CHARS)]
        public string UserDomain;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CHARS)]
        public string UserName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CHARS)]
        public string UserPassword;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CHARS)]
        public string DeviceName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = MAX_CHARS)]
        public string DeviceIP;
        public uint ServerPort;
    };

    /// <summary>
    /// These are the primary DLL entry points that directly call the various Endpoint functionality.
    /// </summary>
    public static class EndpointDLL
    {
        /// <summary>
        /// Both DLLs export the same entry names, so each import gets its own C# name and maps back
        /// through EntryPoint. The calling convention and the one-byte bool return must match the
        /// native exports. Without I1 the return would be read as a four-byte BOOL.
        /// </summary>
        private static class DLLEntryPoints
        {
            [DllImport("ScrewDrivers Endpoint.dll", EntryPoint = "Initialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool EndpointInitialize();

            /// <summary>
            /// [In] copies the object to native memory for the call, and any changes the DLL makes
            /// are not copied back.
            /// </summary>
            [DllImport("ScrewDrivers Endpoint.dll", EntryPoint = "ConnectToGateway", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool EndpointConnectToGateway([In, MarshalAs(UnmanagedType.LPStruct)] GatewayData pGatewayData);

            [DllImport("ScrewDrivers Endpoint.dll", EntryPoint = "LogMessage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EndpointLogMessage(StringBuilder message);

            [DllImport("ScrewDrivers Endpoint.dll", EntryPoint = "PossibleDefaultPrinterChange", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EndpointPossibleDefaultPrinterChange();

            [DllImport("ScrewDrivers Endpoint.dll", EntryPoint = "Shutdown", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void EndpointShutdown();

            [DllImport("ScrewDrivers Scanning.dll", EntryPoint = "Initialize", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool ScanningInitialize();

            [DllImport("ScrewDrivers Scanning.dll", EntryPoint = "ConnectToGateway", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool ScanningConnectToGateway([In, MarshalAs(UnmanagedType.LPStruct)] GatewayData pGatewayData);

            [DllImport("ScrewDrivers Scanning.dll", EntryPoint = "LogMessage", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void ScanningLogMessage(StringBuilder message);

            [DllImport("ScrewDrivers Scanning.dll", EntryPoint = "Shutdown", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
            public static extern void ScanningShutdown();
        }

        /// <summary>
        /// Initialize one or both DLLs depending upon the program mode.
        /// </summary>
        /// <param name="mode">Program mode</param>
        /// <returns>Success or failure</returns>
        public static bool Initialize(RegistryTCPSettings.eProgramMode mode)
        {
            // Any mode other than Endpoint or Scanning, including Invalid, initializes both DLLs.
            // && short-circuits, so if the Endpoint DLL fails the Scanning DLL is never
            // initialized.
            if (mode == RegistryTCPSettings.eProgramMode.Endpoint)
                return DLLEntryPoints.EndpointInitialize();
            else if (mode == RegistryTCPSettings.eProgramMode.Scanning)
                return DLLEntryPoints.ScanningInitialize();
            else
                return DLLEntryPoints.EndpointInitialize() && DLLEntryPoints.ScanningInitialize();
        }

        /// <summary>
        /// Login to the server with the given credentials via one or both DLLs depending upon the program mode.
        /// </summary>
        /// <param name="mode">Program mode</param>
        /// <param name="pGatewayData">User credentials</param>
        /// <returns>Success or failure</returns>
        public static bool ConnectToGateway(RegistryTCPSettings.eProgramMode mode, GatewayData pGatewayData)
        {
            // This dispatches the same way as Initialize. In the combined case the Scanning
            // connect runs only after the Endpoint connect succeeds.
            if (mode == RegistryTCPSettings.eProgramMode.Endpoint)
                return DLLEntryPoints.EndpointConnectToGateway(pGatewayData);
            else if (mode == RegistryTCPSettings.eProgramMode.Scanning)
                return DLLEntryPoints.ScanningConnectToGateway(pGatewayData);
            else
                return DLLEntryPoints.EndpointConnectToGateway(pGatewayData) && DLLEntryPoints.ScanningConnectToGateway(pGatewayData);
        }

        /// <summary>
        /// Log the given message via one or both DLLs depending upon the program mode.
        /// </summary>
        /// <param name="mode">Program mode</param>
        /// <param name="message">Message to be logged</param>
        public static void LogMessage(RegistryTCPSettings.eProgramMode mode, string message)
        {
            // A null message appends nothing, so an empty string is logged. In the combined case
            // the same buffer goes to both DLLs.
            StringBuilder sb = new StringBuilder();
            sb.Append(message);

            if (mode == RegistryTCPSettings.eProgramMode.Endpoint)
                DLLEntryPoints.EndpointLogMessage(sb);
            else if (mode == RegistryTCPSettings.eProgramMode.Scanning)
                DLLEntryPoints.ScanningLogMessage(sb);
            else
            {
                DLLEntryPoints.EndpointLogMessage(sb);
                DLLEntryPoints.ScanningLogMessage(sb);
            }
        }

        /// <summary>
        /// Notify the Endpoint DLL of a possible default printer change.
        /// </summary>
        public static void PossibleDefaultPrinterChange()
        {
            // There is no mode check, so this calls the Endpoint DLL even in Scanning mode and
            // loads it on first use.
            DLLEntryPoints.EndpointPossibleDefaultPrinterChange();
        }

        /// <summary>
        /// Shutdown one or both DLLs depending upon the program mode.
        /// </summary>
        /// <param name="mode">Program mode</param>
        public static void Shutdown(RegistryTCPSettings.eProgramMode mode)
        {
            if (mode == RegistryTCPSettings.eProgramMode.Endpoint)
                DLLEntryPoints.EndpointShutdown();
            else if (mode == RegistryTCPSettings.eProgramMode.Scanning)
                DLLEntryPoints.ScanningShutdown();
            else
            {
                // Unlike Initialize and ConnectToGateway, both shutdowns always run here, Endpoint
                // first.
                DLLEntryPoints.EndpointShutdown();
                DLLEntryPoints.ScanningShutdown();
            }
        }
    }
}
