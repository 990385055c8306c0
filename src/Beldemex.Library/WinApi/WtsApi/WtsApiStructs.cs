using System.Runtime.InteropServices;

namespace Beldemex.Library.WinApi.WtsApi
{
    /// <summary>
    /// The WTS_CLIENT_DISPLAY structure represents the display resolution of the client.
    /// </summary>
    public struct WTS_CLIENT_DISPLAY
    {
        /// <summary>
        /// The horizontal display resolution.
        /// </summary>
        public uint HorizontalResolution;

        /// <summary>
        /// The vertical display resolution.
        /// </summary>
        public uint VerticalResolution;

        /// <summary>
        /// The color depth.
        /// </summary>
        /// <remarks>
        /// If this data is WCD_3_BYTE, each pixel was 24-bit (True Color).
        /// If this data is WCD_4_BPP, each pixel was 4-bit (16-color).
        /// If this data is WCD_8_BPP, each pixel was 8-bit (256-color).
        /// If this data is WCD_15_BPP, each pixel was 15-bit color (High Color - 5 bits for red, 5 bits for blue, and 5 bits for green).
        /// If this data is WCD_16_BPP, each pixel was 16-bit (High Color - 5 bits for red, 5 bits for blue, and 6 bits for green).
        /// </remarks>
        public WTS_COLOR_DEPTH ColorDepth;
    }


    /// <summary>
    /// The WTS_SERVER_INFO structure contains information about a Remote Desktop Services server.
    /// </summary>
    public struct WTS_SERVER_INFO
    {
        /// <summary>
        /// The name of the Remote Desktop Services server that this structure contains information about.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)] public string ServerName;
    }


    /// <summary>
    /// The WTS_SESSION_INFO structure contains information about a client session on a Remote Desktop Services server.
    /// </summary>
    public struct WTS_SESSION_INFO
    {
        /// <summary>
        /// The session identifier.
        /// </summary>
        /// <remarks>
        /// Version Notes: Windows Server 2008 R2 and Windows 7 and above use the SessionID property.
        /// </remarks>
        public uint SessionId;

        /// <summary>
        /// The name of the WinStation.
        /// </summary>
        [MarshalAs(UnmanagedType.LPTStr)] public string WinStationName;

        /// <summary>
        /// The connection state.
        /// </summary>
        public WTS_CONNECTSTATE_CLASS State;
    }
}
