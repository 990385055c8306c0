/*
 * Shared enums and interop structs: logging levels built on System.Diagnostics.SourceLevels,
 * print-as-image, printer-naming, spooling and APF options, and sequential POINT and RECT structs
 * that WINDOWPLACEMENT nests.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Beldemex.Library
{
    /// <summary>
    /// Values reuse the SourceLevels bits, so a LogLevel casts straight to SourceLevels. All is -1,
    /// which sets every bit, and None maps to Off, which is zero.
    /// </summary>
    [Flags]
    public enum LogLevel
    {
        All = -1,
        Critical = (int)SourceLevels.Critical,
        Error = (int)SourceLevels.Error,
        Warning = (int)SourceLevels.Warning,
        Information = (int)SourceLevels.Information,
        Verbose = (int)SourceLevels.Verbose,
        None = (int)SourceLevels.Off
    }

    public enum PrintAsImageDPI
    {
        /// <summary>
        /// This is the same order as the REG_PRINT_AS_IMAGE codes in Definitions, but each value is
        /// 20 lower. For example, Square300 is 5 where the registry code is 25.
        /// </summary>
        SameAsPrinter = 0,
        DraftFax = 1,
        FineFax = 2,
        Square75 = 3,
        Square150 = 4,
        Square300 = 5,
        Square600 = 6
    }

    public enum PrinterNamingParameters
    {
        /// <summary>
        /// The values start at 1, so zero matches no parameter.
        /// </summary>
        NA = 1,
        Printer = 2,
        Machine = 3,
        Session = 4,
        User = 5
    }

    public enum PrinterNamingSchemes
    {
        Default = 0,
        NameMachineSession = 1,
        NameMachine = 2,
        MachineSessionName = 3,
        SessionMachineName = 4,
        NameUser = 5,
        NameUserSession = 6,
        UserSessionName = 7,
        SessionUserName = 8,

        /// <summary>
        /// Custom sits at 100, apart from the fixed schemes 0 to 8, so adding fixed schemes leaves
        /// its value unchanged.
        /// </summary>
        Custom = 100
    }

    public enum SpoolJobs
    {
        Immediate = 0,
        Queued = 1,
        Off = 2
    }

    [Serializable]
    public struct WINDOWPLACEMENT
    {
        public int length;
        public int flags;
        public int showCmd;
        public POINT minPosition;
        public POINT maxPosition;
        public RECT normalPosition;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }

    [Serializable]
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    public enum WindowsAPFSettings
    {
        ClientSetting = 0,
        ForceEnable = 1,
        ForceDisable = 2
    }
}
