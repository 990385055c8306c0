/*
 * Asynchronously builds driver details for a printer, given the printer's name.
 */
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading.Tasks;
using Beldemex.Library.Logging;

namespace Custom_Controls.PrinterProfiles.Drivers
{
    public interface IDriverDetailsFactory
    {
        Task<IDriverDetails> CreateDriverDetails(string printerName);
    }
}
