/*
 * Wraps a process handle and closes it through CloseHandle; ReleaseHandle runs only when the
 * wrapper owns a valid handle, and it reports success whatever CloseHandle returns.
 */
using System;
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.Kernel32;

namespace Beldemex.Library.WinApi
{
    public class SafeProcessHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeProcessHandle() : base(true) { }

        public SafeProcessHandle(IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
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
