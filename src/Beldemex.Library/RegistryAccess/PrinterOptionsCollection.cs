/*
 * Builds the printer list from the printers installed on this machine, reads each one's registry
 * options and replaces Printers with them sorted by Priority; saving writes every printer back,
 * not only dirty ones.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Threading.Tasks;

namespace Beldemex.Library.RegistryAccess
{
    /// <summary>
    /// The printers installed on this machine with their options, in priority order.
    /// </summary>
    public class PrinterOptionsCollection : IRegistryAccessor
    {
        public ObservableCollectionEx<PrinterOptions> Printers { get; } = new ObservableCollectionEx<PrinterOptions>();

        public async Task<bool> ReadOptionsAsync()
        {
            try
            {
                // The installed-printer enumeration runs on a thread-pool thread.
                List<string> names = await Task.Run(() => PrinterSettings.InstalledPrinters.Cast<string>().ToList());
                bool success = true;
                var printers = new List<PrinterOptions>();
                foreach (string name in names)
                {
                    var printer = new PrinterOptions(name);
                    // A printer whose read fails is still listed; only the overall result turns
                    // false.
                    success &= await printer.ReadOptionsAsync();
                    printers.Add(printer);
                }
                // OrderBy is stable, so printers of equal Priority keep their installed order.
                Printers.Reset(printers.OrderBy(p => p.Priority));
                Printers.IsDirty = false;
                return success;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Saves every printer; all are tried even after one fails.
        /// </summary>
        public async Task<bool> SaveOptionsAsync()
        {
            bool success = true;
            foreach (PrinterOptions printer in Printers)
            {
                success &= await printer.SaveOptionsAsync();
            }
            // Left dirty when any save failed.
            Printers.IsDirty = !success;
            return success;
        }
    }
}
