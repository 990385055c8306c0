/*
 * Imports user32's GetWindowPlacement and SetWindowPlacement, which read and restore a window's
 * show state and its normal position.
 */
using System;
using System.Runtime.InteropServices;

namespace Beldemex.Library.WinApi.User32
{
    public static class User32
    {
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowPlacement(IntPtr hWnd, out WINDOWPLACEMENT lpwndpl);

        /// <summary>
        /// SetWindowPlacement fails unless the structure's length field holds its size.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool SetWindowPlacement(IntPtr hWnd, [In] ref WINDOWPLACEMENT lpwndpl);
    }
}
