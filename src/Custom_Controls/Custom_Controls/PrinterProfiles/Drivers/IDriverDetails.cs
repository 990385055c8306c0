/*
 * Read-only name, environment and version strings that describe a printer driver.
 */
using System;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Custom_Controls.PrinterProfiles.Drivers
{
    public interface IDriverDetails
    {
        string Name { get; }
        string Environment { get; }
        string Version { get; }
    }
}
