/*
 * Wraps native printer devmode memory calls: allocate a heap block of a given size, get a
 * printer's devmode from a previous one, read its size, and delete it.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Custom_Controls.PrinterProfiles.Devmodes
{
    public interface IUnmanagedDevmodeImports
    {
        Task<IntPtr> HeapAllocForDevmode(Int32 devmodeSize);
        Task<IntPtr> GetDevmodePointer(string printerName, IntPtr previousDevmode);
        Int32 GetDevmodeSize(IntPtr devmode);
        void DeleteDevmode(IntPtr devmode);
    }
}
