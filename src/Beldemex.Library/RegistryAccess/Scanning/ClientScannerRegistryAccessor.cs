/*
 * Adds Restrictions and Priority to the shared scanner values, read as integers that default to 0
 * when absent, and marks every scanner read with FromHKLM set as admin.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.Win32;

    public class ClientScannerRegistryAccessor : ScannerRegistryAccessorBase<ClientScanner>
    {
        private const string REG_OPTION_PRIORITY = "Priority";
        private const string REG_OPTION_RESTRICTIONS = "Restrictions";

        public ClientScannerRegistryAccessor(string scannerRoot, bool fromHKLM)
            : base(scannerRoot, fromHKLM)
        {
        }

        protected override async Task ReadAdditionalValues(ClientScanner scanner, RegistryKey scannerKey)
        {
            // The cast to int requires a DWORD value, and the ints passed to SetValue below are
            // stored that way; a value of another type makes the cast throw.
            scanner.Restrictions = await Task.Run(() => (int)scannerKey.GetValue(REG_OPTION_RESTRICTIONS, 0));
            scanner.Priority = await Task.Run(() => (int)scannerKey.GetValue(REG_OPTION_PRIORITY, 0));
            if (this.FromHKLM)
            {
                scanner.IsAdmin = true;
            }
        }

        protected override async Task WriteAdditionalValues(ClientScanner scanner, RegistryKey scannerKey)
        {
            await Task.Run(() => scannerKey.SetValue(REG_OPTION_RESTRICTIONS, scanner.Restrictions));
            await Task.Run(() => scannerKey.SetValue(REG_OPTION_PRIORITY, scanner.Priority));
        }
    }
}
