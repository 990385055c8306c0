namespace Beldemex.Library.WinApi.WtsApi
{
    /// <summary>
    /// The WTS_ADDRESS_FAMILY enumeration type defines the client address family.
    /// </summary>
    public enum WTS_ADDRESS_FAMILY
    {
        // Full list from Ws2def.h

        /// <summary>
        /// Unspecified
        /// </summary>
        [FriendlyName("Unspecified")]
        AF_UNSPEC = 0,

        // Unix socket  local to host (pipes, portals)
        /// <summary>
        /// Unix socket  local to host (pipes, portals)
        /// </summary>
        [FriendlyName("local to host (pipes, portals)")]
        AF_UNIX = 1,

        // Internet IP Protocol
        /// <summary>
        /// Internet IP Protocol
        /// </summary>
        [FriendlyName("IPv4")]
        AF_INET = 2,

        // arpanet imp addresses
        /// <summary>
        /// arpanet imp addresses
        /// </summary>
        [FriendlyName("arpanet imp addresses")]
        AF_IMPLINK = 3,

        // pup protocols: e.g. BSP
        /// <summary>
        /// pup protocols: e.g. BSP
        /// </summary>
        [FriendlyName("pup protocols: e.g. BSP")]
        AF_PUP = 4,

        // mit CHAOS protocols
        /// <summary>
        /// mit CHAOS protocols
        /// </summary>
        [FriendlyName("mit CHAOS protocols")]
        AF_CHAOS = 5,

        // XEROX NS protocols
        /// <summary>
        /// XEROX NS protocols
        /// </summary>
        [FriendlyName("XEROX NS protocols")]
        AF_NS = 6,

        // IPX protocols: IPX, SPX, etc.
        /// <summary>
        /// IPX protocols: IPX, SPX, etc.
        /// </summary>
        [FriendlyName("IPX protocols: IPX, SPX, etc.")]
        AF_IPX = 6,

        // ISO protocols
        /// <summary>
        /// ISO protocols
        /// </summary>
        [FriendlyName("ISO protocols")]
        AF_ISO = 7,

        // OSI is ISO
        /// <summary>
        /// OSI is ISO
        /// </summary>
        [FriendlyName("OSI is ISO")]
        AF_OSI = 7,

        // european computer manufacturers
        /// <summary>
        /// european computer manufacturers
        /// </summary>
        [FriendlyName("european computer manufacturers")]
        AF_ECMA = 8,

        // datakit protocols
        /// <summary>
        /// datakit protocols
        /// </summary>
        [FriendlyName("datakit protocols")]
        AF_DATAKIT = 9,

        // CCITT protocols, X.25 etc
        /// <summary>
        /// CCITT protocols, X.25 etc
        /// </summary>
        [FriendlyName("CCITT protocols, X.25 etc")]
        AF_CCITT = 10,

        // IBM SNA
        /// <summary>
        /// IBM SNA
        /// </summary>
        [FriendlyName("IBM SNA")]
        AF_SNA = 11,

        // DECnet
        /// <summary>
        /// DECnet
        /// </summary>
        [FriendlyName("DECnet")]
        AF_DECnet = 12,

        // Direct data link interface
        /// <summary>
        /// Direct data link interface
        /// </summary>
        [FriendlyName("Direct data link interface")]
        AF_DLI = 13,

        // LAT
        /// <summary>
        /// LAT
        /// </summary>
        [FriendlyName("LAT")]
        AF_LAT = 14,

        // NSC Hyperchannel
        /// <summary>
        /// NSC Hyperchannel
        /// </summary>
        [FriendlyName("NSC Hyperchannel")]
        AF_HYLINK = 15,

        // AppleTalk
        /// <summary>
        /// AppleTalk
        /// </summary>
        [FriendlyName("AppleTalk")]
        AF_APPLETALK = 16,

        // NetBios-style addresses
        /// <summary>
        /// NetBios-style addresses
        /// </summary>
        [FriendlyName("NetBios-style addresses")]
        AF_NETBIOS = 17,

        // VoiceView
        /// <summary>
        /// VoiceView
        /// </summary>
        [FriendlyName("VoiceView")]
        AF_VOICEVIEW = 18,

        // Protocols from Firefox
        /// <summary>
        /// Protocols from Firefox
        /// </summary>
        [FriendlyName("Protocols from Firefox")]
        AF_FIREFOX = 19,

        // Unknown, somebody is using this! (Who?)
        /// <summary>
        /// Unknown
        /// </summary>
        [FriendlyName("Unknown")]
        AF_UNKNOWN1 = 20,

        // Banyan
        /// <summary>
        /// Banyan
        /// </summary>
        [FriendlyName("Banyan")]
        AF_BAN = 21,

        // Native ATM Services
        /// <summary>
        /// Native ATM Services
        /// </summary>
        [FriendlyName("Native ATM Services")]
        AF_ATM = 22,

        // Internet Version 6
        /// <summary>
        /// Internet Version 6
        /// </summary>
        [FriendlyName("IPv6")]
        AF_INET6 = 23,

        // Microsoft Wolfpack
        /// <summary>
        /// Microsoft Wolfpack
        /// </summary>
        [FriendlyName("Microsoft Wolfpack")]
        AF_CLUSTER = 24,

        // IEEE 1284.4 WG AF
        /// <summary>
        /// IEEE 1284.4 WG AF
        /// </summary>
        [FriendlyName("IEEE 1284.4 WG AF")]
        AF_12844 = 25,

        // IrDA
        /// <summary>
        /// IrDA
        /// </summary>
        [FriendlyName("IrDA")]
        AF_IRDA = 26,

        // Network Designers OSI & gateway enabled protocols
        /// <summary>
        /// Network Designers OSI & gateway enabled protocols
        /// </summary>
        [FriendlyName("Network Designers OSI & gateway enabled protocols")]
        AF_NETDES = 28,

        /// <summary>
        /// TCNPROCESS
        /// </summary>
        [FriendlyName("TCNPROCESS")]
        AF_TCNPROCESS = 29,

        /// <summary>
        /// TCNMESSAGE
        /// </summary>
        [FriendlyName("TCNMESSAGE")]
        AF_TCNMESSAGE = 30,

        /// <summary>
        /// ICLFXBM
        /// </summary>
        [FriendlyName("ICLFXBM")]
        AF_ICLFXBM = 31,

        // should be one more than last used protocol. 
        /// <summary>
        /// Maximum Address Family Value
        /// </summary>
        [FriendlyName("Maximum Address Family Value")]
        AF_MAX = 32,
    }


    /// <summary>
    /// Enum for WTS_COLOR_DEPTH
    /// </summary>
    public enum WTS_COLOR_DEPTH : uint
    {
        /// <summary>
        /// WCD_4_BPP = 4-bit (16-color)
        /// </summary>
        WCD_4_BPP = 0x00000001,

        /// <summary>
        /// WCD_8_BPP = 8-bit (256-color)
        /// </summary>
        WCD_8_BPP = 0x00000002,

        /// <summary>
        /// WCD_16_BPP = 16-bit (High Color - 5 bits for red, 5 bits for blue, and 6 bits for green)
        /// </summary>
        WCD_16_BPP = 0x00000004,

        /// <summary>
        /// WCD_3_BYTE = 24-bit (True Color)
        /// </summary>
        WCD_3_BYTE = 0x00000008,

        /// <summary>
        /// WCD_15_BPP = 15-bit color (High Color - 5 bits for red, 5 bits for blue, and 5 bits for green)
        /// </summary>
        WCD_15_BPP = 0x00000010,
    }


    /// <summary>
    /// The WTS_CONFIG_CLASS enumeration type specifies information to put.
    /// </summary>
    public enum WTS_CONFIG_CLASS
    {
        /// <summary>
        /// A null-terminated string that contains the path and file name of the user's initial program.
        /// If the user does not have an initial application available, you must use the absolute path.
        /// </summary>
        WTSUserConfigInitialProgram,

        /// <summary>
        /// A null-terminated string that contains the working directory path.
        /// </summary>
        WTSUserConfigWorkingDirectory,

        /// <summary>
        /// DWORD value that specifies whether to use the initial program specified by WTSUserConfigInitialProgram (1) or to run the program specified by the logon client (0). You must also set the WTSUserConfigInitialProgram member to use the logon client to start a program that is not the initial program.
        /// </summary>
        WTSUserConfigfInheritInitialProgram,

        /// <summary>
        /// DWORD value that specifies whether to allow logons to a terminal server (1) or to disconnect all Remote Desktop Services sessions (0).
        /// </summary>
        WTSUserConfigfAllowLogonTerminalServer,

        /// <summary>
        /// DWORD value that specifies the timeout value for active Remote Desktop Services sessions, in minutes. If a session exceeds the timeout value, the session is disconnected or terminated depending on the value of the WTSUserConfigfTerminateSessionOnTimeoutLimit member.
        /// </summary>
        WTSUserConfigTimeoutSettingsConnections,

        /// <summary>
        /// DWORD value that specifies the timeout value for disconnected Remote Desktop Services sessions, in minutes. If a session is disconnected longer than the timeout value, the session is terminated.
        /// </summary>
        WTSUserConfigTimeoutSettingsDisconnections,

        /// <summary>
        /// DWORD value that specifies the idle timeout value, in minutes. If a session is idle longer than the timeout value (that is, if no mouse or keyboard input or other activity is performed), the session is disconnected or terminated depending on the value of the WTSUserConfigfTerminateSessionOnTimeoutLimit member.
        /// <para>
        /// If the user performs an activity that moves the mouse slightly, it will be considered as activity and the disconnect or terminate timer will start over. A shorter "reset" activity, such as pressing the SHIFT key, will not reset the inactivity timer.
        /// </para>
        /// </summary>
        WTSUserConfigTimeoutSettingsIdle,

        /// <summary>
        /// DWORD value that specifies the handling of client drives when a client connects, with one of the following values:
        /// <para>
        /// - 0 Specifies that client drives are not connected automatically upon initiating a Remote Desktop Services session.
        /// </para>
        /// <para>
        /// - 1 Indicates that client drives are connected automatically upon logon. This is the default value.
        /// </para>
        /// </summary>
        WTSUserConfigfDeviceClientDrives,

        /// <summary>
        /// DWORD value that specifies the handling of client printers when a client connects, with one of the following values:
        /// <para>
        /// - 0 Specifies that client printers are not connected automatically upon initiating a Remote Desktop Services session.
        /// </para>
        /// <para>
        /// - 1 Indicates that client printers are connected automatically upon logon. This is the default value.
        /// </para>
        /// </summary>
        WTSUserConfigfDeviceClientPrinters,

        /// <summary>
        /// DWORD value that specifies whether, upon logon, a session is set to the user's default printer (1) or set to the last printer used by the user (0). The value of the WTSUserConfigfDeviceClientPrinters member must be 1 for this member to take effect.
        /// </summary>
        WTSUserConfigfDeviceClientDefaultPrinter,

        /// <summary>
        /// DWORD value that specifies what to do with a session when the connection is broken due to unusual circumstances (for example, the link is lost, the terminal stops responding to keep-alive network messages, or the link is broken unexpectedly). This value can be set to 0 (disconnect) or 1 (terminate).
        /// </summary>
        WTSUserConfigBrokenTimeoutSettings,

        /// <summary>
        /// DWORD value that lets you specify whether to reconnect disconnected users when the same client initiates a new Remote Desktop Services connection or to always create a new session even if the user has disconnected sessions. The value can be 0 (from any client) or 1 (from previous client). To disable automatic reconnection, set this value to 0.
        /// </summary>
        WTSUserConfigReconnectSettings,

        /// <summary>
        /// DWORD value that specifies whether the modem (which must already be installed on the terminal server) should hang up (0) and use direct dial-in or hang up and call the user back (1). If callback is being used, you must also set the value of the WTSUserConfigModemCallbackPhoneNumber member.
        /// </summary>
        WTSUserConfigModemCallbackSettings,

        /// <summary>
        /// A null-terminated string that contains the callback telephone number.
        /// </summary>
        WTSUserConfigModemCallbackPhoneNumber,

        /// <summary>
        /// Determines whether a session may be shadowed, or whether shadowing is disabled for the session. Shadowing allows another Remote Desktop Services session to view the user's keyboard and screen activity, with or without permission, depending on how the host terminal server is configured. This member can be one of the following values.
        /// <para>
        /// WTSC_ShadowDisable: Session shadowing is disabled.
        /// </para>
        /// <para>
        /// WTSC_ShadowEnableInputNotify: Enable shadowing with user notification and user input.
        /// </para>
        /// <para>
        /// WTSC_ShadowEnableInputNoNotify: Enable shadowing with user input but no user notification.
        /// </para>
        /// <para>
        /// WTSC_ShadowEnableNoInputNotify: Enable shadowing with user notification but no user input.
        /// </para>
        /// <para>
        /// WTSC_ShadowEnableNoInputNoNotify: Enable shadowing without user notification or user input.
        /// </para>
        /// <para>
        /// WTSC_ShadowEnableDefault: Use the shadowing that is set by Group Policy.
        /// </para>
        /// </summary>
        WTSUserConfigShadowingSettings,

        /// <summary>
        /// A null-terminated string that contains the path where a user's server profile is stored on a networked file server. For information about how to set environment variables in the string, see the Remarks section.
        /// </summary>
        WTSUserConfigTerminalServerProfilePath,

        /// <summary>
        /// A null-terminated string that contains the local path of a home directory, or the network path and drive letter used if the home directory is on a network share (see the WTSUserConfigTerminalServerHomeDirDrive member description). A home directory contains files and folders associated with the user. Users can have their own private home directory, or a shared directory that is also available to other users. For information about how to set environment variables in the string, see the Remarks section.
        /// </summary>
        WTSUserConfigTerminalServerHomeDir,

        /// <summary>
        /// A null-terminated string that contains the network path and drive letter that represents the home directory, if the home directory is on a remote network share.
        /// <para>
        /// If the user's home directory is a local path, this member can be empty, but must not be NULL, and ((DWORD*)pConfigInfo)[18] must not be 0.
        /// </para>
        /// <para>
        /// For information about how to set environment variables in the string, see the Remarks section.
        /// This member's value is used only if WTSUserConfigTerminalServerRemoteHomeDir is TRUE.
        /// </para>
        /// </summary>
        WTSUserConfigTerminalServerHomeDirDrive,

        /// <summary>
        /// DWORD value that specifies whether the user's home directory is remotely mapped (1) or if it is local to the Remote Desktop Services server (0). Note that this member is evaluated only upon connection. If the user is already connected when the administrator makes a change, that change will not be made until the next time the user logs on.
        /// </summary>
        WTSUserConfigfTerminalServerRemoteHomeDir
    }


    /// <summary>
    /// The WTS_CONNECTSTATE_CLASS enumeration type contains values that indicate the connection state of a Remote Desktop Services session.
    /// </summary>
    public enum WTS_CONNECTSTATE_CLASS
    {
        /// <summary>
        /// A user is logged on to the WinStation.
        /// </summary>
        [FriendlyName("Active")]
        WTSActive,

        /// <summary>
        /// The WinStation is connected to the client.
        /// </summary>
        [FriendlyName("Connected")]
        WTSConnected,

        /// <summary>
        /// The WinStation is in the process of connecting to the client.
        /// </summary>
        [FriendlyName("Connect Query")]
        WTSConnectQuery,

        /// <summary>
        /// The WinStation is shadowing another WinStation.
        /// </summary>
        [FriendlyName("Shadow")]
        WTSShadow,

        /// <summary>
        /// The WinStation is active but the client is disconnected.
        /// </summary>
        [FriendlyName("Disconnected")]
        WTSDisconnected,

        /// <summary>
        /// The WinStation is waiting for a client to connect. 
        /// </summary>
        [FriendlyName("Idle")]
        WTSIdle,

        /// <summary>
        /// The WinStation is listening for a connection. A listener session waits for requests for new client connections. No user is logged on a listener session. A listener session cannot be reset, shadowed, or changed to a regular client session.
        /// </summary>
        [FriendlyName("Listen")]
        WTSListen,

        /// <summary>
        /// The WinStation is being reset.
        /// </summary>
        [FriendlyName("Reset")]
        WTSReset,

        /// <summary>
        /// The WinStation is down due to an error.
        /// </summary>
        [FriendlyName("Down")]
        WTSDown,

        /// <summary>
        /// The WinStation is initializing.
        /// </summary>
        [FriendlyName("Init")]
        WTSInit
    }


    /// <summary>
    /// The WTS_INFO_CLASS enumeration type contains values that indicate the type of session information to retrieve in a call to the WTSQuerySessionInformation function.
    /// </summary>
    public enum WTS_INFO_CLASS
    {
        ///<summary>
        /// A null-terminated string containing the name of the initial program that Remote Desktop Services runs when the user logs on.
        ///</summary>
        WTSInitialProgram,
        ///<summary>
        /// A null-terminated string containing the published name of the application that the session is running.
        ///</summary>
        WTSApplicationName,
        ///<summary>
        /// A null-terminated string containing the default directory used when launching the initial program.
        ///</summary>
        WTSWorkingDirectory,
        ///<summary>
        /// A null-terminated string that contains the original equipment manufacturer (OEM) ID (part of the STACKADDRv4 structure) for the network adapter that the client is using. 
        ///</summary>
        WTSOEMId,
        ///<summary>
        /// A ULONG value containing the session identifier. 
        ///</summary>
        WTSSessionId,
        ///<summary>
        /// A null-terminated string containing the name of the user associated with the session.
        ///</summary>
        WTSUserName,
        ///<summary>
        /// A null-terminated string containing the name of the WinStation (also referred to as the Window Station) associated with the session. This value returns the same name as the WTSWinStationName value in the WTSINFO structure returned by the WTSQuerySessionInformation function with a parameter of WTSSessionInfo.
        ///<para>
        /// Version Notes: On Windows Server 2008 and Windows Vista, this name has been changed to "RDP-Tcp#<number>".  On the Windows XP and the Windows Server 2003 operating systems, this name was "INDEPSession". 
        /// </para>
        /// </summary>
        WTSWinStationName,
        ///<summary>
        /// This value is not used in Remote Desktop Services. However, a null-terminated string containing the name of the domain to which the logged-on user belongs is returned.
        ///</summary>
        WTSDomainName,
        ///<summary>
        /// A USHORT that represents the connection state of the session. For a list of valid connection state values, see WTS_CONNECTSTATE_CLASS enumeration. This type data must be cast to the enumeration value to reflect valid values.
        ///</summary>
        WTSConnectState,
        ///<summary>
        /// A ULONG value that contains the build number of the client.
        ///</summary>
        WTSClientBuildNumber,
        ///<summary>
        /// A null-terminated string containing the client computer’s network name.
        ///</summary>
        WTSClientName,
        ///<summary>
        /// A null-terminated string that contains the directory in which the client is installed.
        ///</summary>
        WTSClientDirectory,
        ///<summary>
        /// USHORT value containing a client-specific product identifier. 
        ///</summary>
        WTSClientProductId,
        ///<summary>
        /// A ULONG value containing the returned client hardware identifier.
        ///</summary>
        WTSClientHardwareId,
        ///<summary>
        /// A WTS_CLIENT_ADDRESS structure containing the client’s network address.
        ///</summary>
        WTSClientAddress,
        ///<summary>
        /// A WTS_CLIENT_DISPLAY structure containing the information about a client’s display resolution.
        ///</summary>
        WTSClientDisplay,
        ///<summary>
        /// A USHORT value that specifies the client protocol. The WTS_PROTOCOL_TYPE enumeration contains valid values. This type data must be cast to the enumeration value to reflect valid values.
        ///</summary>
        WTSClientProtocolType,
        ///<summary>
        /// Reserved.
        ///</summary>
        WTSClientInfo = 23,
        ///<summary>
        /// Reserved.
        ///</summary>
        WTSSessionInfo = 24
    }


    /// <summary>
    /// Enum for WTS_PROTOCOL_TYPE
    /// </summary>
    public enum WTS_PROTOCOL_TYPE : ushort
    {
        /// <summary>
        /// WTS_PROTOCOL_TYPE_CONSOLE = 0, console.
        /// </summary>
        [FriendlyName("Console")]
        WTS_PROTOCOL_TYPE_CONSOLE = 0,

        /// <summary>
        /// WTS_PROTOCOL_TYPE_ICA = 1, ICA protocol.
        /// </summary>
        [FriendlyName("ICA")]
        WTS_PROTOCOL_TYPE_ICA = 1,

        /// <summary>
        /// WTS_PROTOCOL_TYPE_RDP = 2, RDP protocol.
        /// </summary>
        [FriendlyName("RDP")]
        WTS_PROTOCOL_TYPE_RDP = 2,
    }
}
