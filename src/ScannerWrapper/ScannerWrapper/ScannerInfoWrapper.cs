using System;
using System.Runtime.InteropServices;

namespace ScannerWrapper
{
    /// <summary>
    /// Provides detailed information about TWAIN and WIA scanners through the native ScannerInfo class.
    /// 
    /// This wrapper implements the Dispose pattern to ensure proper cleanup of native C++ resources.
    /// </summary>
    public partial class ScannerInfoWrapper : IDisposable
    {
        /// <summary>
        /// Wrapper that handles conversion and marshaling between C# and C++.
        /// </summary>
        private ManagedToNativeMapper _mapper;

        /// <summary>
        /// Native ScannerInfo object that provides TWAIN and WIA protocol information.
        /// </summary>
        private unsafe NativeScannerInfo* _infoProvider;

        /// <summary>
        /// Releases the native resources held by this wrapper.
        /// 
        /// When disposing, the native ScannerInfo object is deleted and its pointer cleared.
        /// </summary>
        /// <param name="disposing">Whether the call comes from Dispose rather than from finalization.</param>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Native memory is freed only on the disposing path. A call with false releases
            // nothing.
            if (disposing)
            {
                ReleaseNativeResources();
            }
        }

        /// <summary>
        /// Public implementation of the disposable pattern.
        /// Called by client code to ensure resources are properly released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            // Keeps this object reachable until the native release above has finished.
            GC.KeepAlive(this);
        }

        private unsafe void ReleaseNativeResources()
        {
            NativeScannerInfo* info = _infoProvider;
            // Checking for null and then clearing the field makes a second Dispose call do nothing
            // instead of deleting the same object twice.
            if (info != null)
            {
                Module1.delete(info, 1uL);
                _infoProvider = null;
            }
        }
    }
}
