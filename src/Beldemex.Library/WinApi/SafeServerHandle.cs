/*
 * Wraps a server handle from WtsApi and closes it via CloseServerHandle when the wrapper owns it
 * and the value is neither zero nor -1.
 */
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.WtsApi;

namespace Beldemex.Library.WinApi
{
    public class SafeServerHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeServerHandle() : base(true) { }

        public SafeServerHandle(System.IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            WtsApi.WtsApi.CloseServerHandle(handle);
            return true;
        }
    }
}
