/*
 * Holds the token that SQLQueryAPI's LogonUser fills through its out parameter, using the private
 * constructor, and closes it with CloseHandle when disposed after the WindowsIdentity is built.
 */
using System;
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.Kernel32;

namespace Beldemex.Library.WinApi
{
    public class SafeTokenHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeTokenHandle() : base(true) { }

        public SafeTokenHandle(IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            IntPtr randomValueSoWeDontNeedALargerMethod = handle;
            Kernel32.Kernel32.CloseHandle(handle);
            return true;
        }
    }
}
