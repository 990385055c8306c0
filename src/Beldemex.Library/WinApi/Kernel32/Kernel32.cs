/*
 * Imports kernel32's CloseHandle. With SetLastError, the cause of a false result can be read
 * through Marshal.GetLastWin32Error.
 */
using System;
using System.Runtime.InteropServices;

namespace Beldemex.Library.WinApi.Kernel32
{
    public static class Kernel32
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CloseHandle(IntPtr hObject);
    }
}
