/*
 * Fixed-layout record passed by pointer to the native connect call: six strings, each marshalled
 * in place as a fixed character buffer, followed by the server port.
 */
using System;
using System.Runtime.InteropServices;

namespace EndpointClientTray.Utilities
{
    /// <summary>
    /// Field order defines the native layout and must match the library's struct; CharSet.Auto
    /// means wide characters on Windows.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public class GatewayData
    {
        private const int MAX_CHARS = 512;

        /// <summary>
        /// Each string occupies a fixed 512-character buffer; longer strings are cut to fit.
        /// </summary>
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

        public UInt32 ServerPort;
    }
}
