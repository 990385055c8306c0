/*
 * Wraps a native printer driver pointer: create it for a named printer, read its name, environment
 * and version strings, then delete it.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Custom_Controls.PrinterProfiles.Drivers
{
    public interface IUnmanagedDriverImports
    {
        Task<IntPtr> CreateDriver(string printerName);
        string GetDriverName(IntPtr driverPointer);
        string GetDriverEnvironment(IntPtr driverPointer);
        string GetDriverVersion(IntPtr driverPointer);
        void DeleteDriver(IntPtr driverPointer);
    }
}
