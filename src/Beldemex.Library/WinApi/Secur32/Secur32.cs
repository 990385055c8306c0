/*
 * Imports LsaFreeReturnBuffer as FreeReturnBuffer. It returns an NTSTATUS, which is 0 on success.
 */
using System;
using System.Runtime.InteropServices;

namespace Beldemex.Library.WinApi.Secur32
{
    public static class Secur32
    {
        [DllImport("secur32.dll", EntryPoint = "LsaFreeReturnBuffer")]
        public static extern uint FreeReturnBuffer(IntPtr buffer);
    }
}
