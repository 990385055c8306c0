/*
 * Wraps a printer handle and closes it through ClosePrinterHandle when owned; the private
 * constructor lets P/Invoke create the wrapper when a native call returns the handle.
 */
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.WinSpool;

namespace Beldemex.Library.WinApi
{
    public class SafePrinterHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafePrinterHandle() : base(true) { }

        public SafePrinterHandle(System.IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            WinSpool.WinSpool.ClosePrinterHandle(handle);
            return true;
        }
    }
}
