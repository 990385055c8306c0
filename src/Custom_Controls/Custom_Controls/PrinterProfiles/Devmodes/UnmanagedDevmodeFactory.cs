using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Custom_Controls.PrinterProfiles.Devmodes
{
    /// <summary>
    /// Builds an UnmanagedDevmode, optionally seeded from a devmode saved earlier.
    /// </summary>
    public class UnmanagedDevmodeFactory
    {
        private readonly IUnmanagedDevmodeImports _imports;

        public UnmanagedDevmodeFactory(IUnmanagedDevmodeImports imports)
        {
            _imports = imports;
        }

        /// <summary>
        /// Gets devmode as an unmanaged pointer.
        /// </summary>
        public async Task<UnmanagedDevmode> CreateDevmode(string printerName, byte[] previousDevmode = null)
        {
            IntPtr devmodePointer = IntPtr.Zero;
            try
            {
                if (previousDevmode != null)
                {
                    // Allocates COM memory for the devmode and copies our devmode into it.
                    devmodePointer = await HeapAllocateDevmode(previousDevmode);
                }

                // Retrieves the devmode.
                devmodePointer = await _imports.GetDevmodePointer(printerName, devmodePointer);

                return new UnmanagedDevmode(devmodePointer, _imports);
            }
            catch
            {
                // If anything fails, the memory allocated so far is freed before the exception is
                // rethrown, because no UnmanagedDevmode exists yet to free it.
                if (devmodePointer != IntPtr.Zero)
                {
                    _imports.DeleteDevmode(devmodePointer);
                }

                throw;
            }
        }

        /// <summary>
        /// Converts a managed byte array to an unmanaged one that has been allocated by COM.
        /// </summary>
        /// <param name="devmode">The devmode to convert.</param>
        private async Task<IntPtr> HeapAllocateDevmode(byte[] devmode)
        {
            // The allocation is exactly devmode.Length bytes, so the whole array fits in the copy
            // below.
            IntPtr pDevmode = await _imports.HeapAllocForDevmode(devmode.Length);

            // Copies the devmode into the unmanaged pointer.
            Marshal.Copy(devmode, 0, pDevmode, devmode.Length);

            return pDevmode;
        }
    }
}
