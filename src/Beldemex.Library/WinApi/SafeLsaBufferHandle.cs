/*
 * Owns a buffer returned by LSA functions and frees it through FreeReturnBuffer; zero and -1 count
 * as invalid and are never released. The one-argument constructor always takes ownership, while
 * the two-argument form can wrap without freeing.
 */
using Microsoft.Win32.SafeHandles;
using Beldemex.Library.WinApi.Secur32;

namespace Beldemex.Library.WinApi
{
    
    public class SafeLsaBufferHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private SafeLsaBufferHandle() : base(true) { }

        public SafeLsaBufferHandle(System.IntPtr preexistingHandle)
            : base(true)
        {
            SetHandle(preexistingHandle);
        }

        public SafeLsaBufferHandle(System.IntPtr preexistingHandle, bool ownsHandle) : base(ownsHandle)
        {
            SetHandle(preexistingHandle);
        }

        protected override bool ReleaseHandle()
        {
            Secur32.Secur32.FreeReturnBuffer(handle);
            return true;
        }
    }
}
