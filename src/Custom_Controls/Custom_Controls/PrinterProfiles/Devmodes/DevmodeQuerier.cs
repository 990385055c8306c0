using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Custom_Controls.PrinterProfiles.Devmodes
{
    /// <summary>
    /// Copies a printer's devmode out of unmanaged memory into a managed byte array.
    /// </summary>
    public class DevmodeQuerier
    {
        private readonly UnmanagedDevmodeFactory _devmodeFactory;

        public DevmodeQuerier(UnmanagedDevmodeFactory devmodeFactory)
        {
            _devmodeFactory = devmodeFactory;
        }

        /// <summary>
        /// Retrieves the devmode from the printer.
        /// </summary>
        public async Task<byte[]> GetDevmode(string printerName, byte[] previousDevmode = null)
        {
            // When previousDevmode is given, it is used as the starting point for the printer's
            // devmode.
            UnmanagedDevmode unmanagedDevmode = await _devmodeFactory.CreateDevmode(printerName, previousDevmode);

            IntPtr devmodePointer = unmanagedDevmode.Pointer;
            // A zero pointer or a size that is not positive is treated as failure. The unmanaged
            // memory is released only by the UnmanagedDevmode finalizer, not here.
            if (devmodePointer == IntPtr.Zero)
            {
                throw new Exception("Unable to retrieve devmode.");
            }

            int size = unmanagedDevmode.Size;
            if (size <= 0)
            {
                throw new Exception("Unable to retrieve devmode size.");
            }

            // Copy the unmanaged pointer into a managed array
            byte[] devmode = new byte[size];
            Marshal.Copy(devmodePointer, devmode, 0, size);
            // Reachable until the copy is done, so its finalizer cannot free the memory mid-copy.
            GC.KeepAlive(unmanagedDevmode);

            return devmode;
        }
    }
}
