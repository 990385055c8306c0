/*
 * Wraps memory returned by WtsApi calls and frees it with FreeMemory once, on dispose or
 * finalization, when owned and neither zero nor -1.
 */
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.WtsApi;

namespace Beldemex.Library.WinApi
{
    public class SafeWtsBufferHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeWtsBufferHandle() : base(true) { }

        public SafeWtsBufferHandle(System.IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            WtsApi.WtsApi.FreeMemory(handle);
            return true;
        }
    }
}
