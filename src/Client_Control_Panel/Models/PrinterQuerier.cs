/*
 * Queries local printers one at a time through a tlibPrint wrapper and skips any printer whose
 * restriction is Deny. CurrentPrinterUpdated is raised with a printer's display name just before
 * that printer is queried.
 */
using System;
using System.Threading.Tasks;
using Beldemex.Library.RegistryAccess;

namespace Client_Control_Panel.Models
{
    public class PrinterQuerier
    {
        public event Action<string> CurrentPrinterUpdated;

        private readonly tlibPrintWrapper.tlibPrint m_tlibPrint = new tlibPrintWrapper.tlibPrint();

        public async Task<bool> RunQuery(PrinterOptionsCollection printers)
        {
            var result = true;
            foreach (var printer in printers.Printers)
            {
                // The awaited call always runs, so one failure does not stop the rest. The results
                // are ANDed: for example, true, false, true gives false.
                result &= await RunQuery(printer);
            }
            return result;
        }

        public async Task<bool> RunQuery(PrinterOptions printer)
        {
            var result = true;

            // A denied printer is not queried and counts as a success, leaving the result true.
            if (IsNotDenied(printer))
            {
                CurrentPrinterUpdated?.Invoke(printer.DisplayName);

                result = await QueryPrinter(printer);
            }

            return result;
        }

        private bool IsNotDenied(PrinterOptions printer)
        {
            return printer.Restrictions != Restrictions.Deny;
        }

        private async Task<bool> QueryPrinter(PrinterOptions printer)
        {
            var success = false;
            try
            {
                // Task.Run keeps the query call off the caller's thread.
                success = await Task.Run(() => m_tlibPrint.QueryLocalPrinter(printer.Name));
            }
            catch (Exception)
            {
                // Even if the printer cannot be queried, move on
                success = false;
            }
            return success;
        }
    }
}
