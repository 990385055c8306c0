/*
 * Wraps a printer change-notification buffer and frees it with FreePrinterNotifyInfo when owned;
 * zero and -1 are treated as invalid, so no release runs for them.
 */
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.WinSpool;

namespace Beldemex.Library.WinApi
{
    public class SafePrinterNotifyInfoBuffer : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafePrinterNotifyInfoBuffer() : base(true) { }

        public SafePrinterNotifyInfoBuffer(System.IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            WinSpool.WinSpool.FreePrinterNotifyInfo(handle);
            return true;
        }
    }
}
