using System;
using System.Runtime.InteropServices;
using Beldemex.Library;

namespace Beldemex.Library.PrinterInfo
{
    /// <summary>
    /// Sequential Unicode layout that must match the native struct byte for byte; reordering or
    /// resizing any field moves every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct SDPrinterInfo408W
    {
        /// <summary>
        /// The size field lets the native side check that its struct and this managed copy agree.
        /// </summary>
        public uint dwSize;
        public uint dwVersion;
        public uint dwIsDefault;

        // Printer Naming
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szNativePrinterName;

        // Adjusted SD Printer Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szSDPrinterName;

        /* Original local printer parameters */

        // Network Server
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szServerName;

        // Printer Name (not including Server name)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szPrinterName;

        // Share Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szShareName;

        // Port
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szPortName;

        // Driver
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDriverName;

        // Comment
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szComment;

        // Location
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szLocation;

        /// <summary>
        /// These mirror the PRINTER_INFO_2 fields of the same names.
        /// </summary>
        public uint Attributes;
        public uint Priority;
        public uint DefaultPriority;
        public uint StartTime;
        public uint UntilTime;
        public uint Status;

        /* Last of original printer parameters */

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3912)]
        public byte[] ScrewDM4;

        // Capabilities Data

        /// <summary>
        /// Offset in bytes to printer capabilities.
        /// </summary>
        public uint dwOffsetToCaps; 
        /// <summary>
        /// Size in bytes of printer capabilities pointed to by dwOffsetToCaps.
        /// </summary>
        public uint dwSizeOfCaps;
        /// <summary>
        /// Version of printer capabilities.
        /// </summary>
        public uint dwCapsVersion;

        /* Start of ScrewDrivers Attributes */

        /// <summary>
        /// Get printer second dialog option
        /// </summary>
        public int bSecondDialog;
        /// <summary>
        /// Get print as image flag option
        /// </summary>
        public int bPrintAsImage;
        /// <summary>
        /// Get DPI option for printing
        /// </summary>
        public uint dwPrintAsImageDPI;
        /// <summary>
        /// Get font embed flag option
        /// </summary>
        public uint dwFontEmbed;
        /// <summary>
        /// Get color depth option
        /// </summary>
        public uint dwColorDepth;
        /// <summary>
        /// Get image compression flag option
        /// </summary>
        public int bCompressImages;
        /// <summary>
        /// Get minimize spool flag option
        /// </summary>
        public int bMinSpool;
        /// <summary>
        /// Get greyscale flag option
        /// </summary>
        public int bGrayscale;

        /// <summary>
        /// Last field; with CharSet.Unicode its 260 characters take 520 bytes, which counts toward
        /// dwSize.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDriverDirectory;
    
    }
}
