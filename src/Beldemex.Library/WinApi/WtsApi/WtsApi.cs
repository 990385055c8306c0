/*
 * Imports WTSCloseServer and WTSFreeMemory under shorter names. Both native functions return
 * nothing, so no failure is reported.
 */
using System;
using System.Runtime.InteropServices;

namespace Beldemex.Library.WinApi.WtsApi
{
    public static class WtsApi
    {
        [DllImport("wtsapi32.dll", EntryPoint = "WTSCloseServer")]
        public static extern void CloseServerHandle(IntPtr hServer);

        [DllImport("wtsapi32.dll", EntryPoint = "WTSFreeMemory")]
        public static extern void FreeMemory(IntPtr pMemory);
    }
}
