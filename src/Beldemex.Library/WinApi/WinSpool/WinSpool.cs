/*
 * Imports the spooler's ClosePrinter under the name ClosePrinterHandle. Also imports
 * FreePrinterNotifyInfo, which releases the buffer that FindNextPrinterChangeNotification returns.
 */
using System;
using System.Runtime.InteropServices;

namespace Beldemex.Library.WinApi.WinSpool
{
    public static class WinSpool
    {
        [DllImport("winspool.drv", EntryPoint = "ClosePrinter", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool ClosePrinterHandle(IntPtr hPrinter);

        [DllImport("winspool.drv", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool FreePrinterNotifyInfo(IntPtr pPrinterNotifyInfo);
    }
}
