// Stand-in for the vendor's native print library (tlibPrintWrapper), which is not part of these
// sources and is served nowhere. It queries a local printer through System.Drawing.Printing.
using System.Drawing.Printing;

namespace tlibPrintWrapper
{
    public class tlibPrint
    {
        /// <summary>
        /// Reads the named printer's settings; false when no such printer is installed.
        /// </summary>
        public bool QueryLocalPrinter(string printerName)
        {
            var settings = new PrinterSettings { PrinterName = printerName };
            if (!settings.IsValid)
            {
                return false;
            }
            return settings.DefaultPageSettings.PaperSize != null;
        }
    }
}
