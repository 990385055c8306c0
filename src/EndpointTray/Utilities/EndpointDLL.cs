/*
 * Exposes four functions of a native library (initialize, connect to a gateway, log a message,
 * shut down) as static methods that App calls. The P/Invoke declarations sit in a private nested
 * class, so callers go only through these wrappers.
 */
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace EndpointClientTray.Utilities
{
    public static class EndpointDLL
    {
        #region Convenience Methods
        public static bool Initialize()
        {
            return DLLEntryPoints.Initialize();
        }

        public static bool ConnectToGateway(GatewayData pGatewayData)
        {
            return DLLEntryPoints.ConnectToGateway(pGatewayData);
        }
        public static void LogMessage(string message)
        {
            // A StringBuilder is marshalled as a buffer; with CharSet.Unicode the text reaches the
            // library as a UTF-16 string.
            StringBuilder sb = new StringBuilder();
            sb.Append(message);
            DLLEntryPoints.LogMessage(sb);
        }

        public static void Shutdown()
        {
            DLLEntryPoints.Shutdown();
        }
        #endregion

        //============================================================
        // NESTED HELPER CLASSES
        //============================================================
        #region Entry Points Class
        private static class DLLEntryPoints
        {
            #region Helper Methods
            /// <summary>
            /// Cdecl calling convention; I1 maps a one-byte native bool, where the default bool
            /// marshalling would use a four-byte BOOL.
            /// </summary>
            [DllImport("ScrewDrivers Endpoint.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool Initialize();

            [DllImport("ScrewDrivers Endpoint.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            [return: MarshalAs(UnmanagedType.I1)]
            public static extern bool ConnectToGateway([In, MarshalAs(UnmanagedType.LPStruct)] GatewayData pGatewayData);

            [DllImport("ScrewDrivers Endpoint.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern void LogMessage(StringBuilder message);

            [DllImport("ScrewDrivers Endpoint.dll", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
            public static extern void Shutdown();
            #endregion
        }
        #endregion
    }
}
