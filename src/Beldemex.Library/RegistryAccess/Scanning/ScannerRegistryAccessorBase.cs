/*
 * Reads and writes one scanner stored as named values in the registry key at ScannerRoot, on the
 * side chosen by FromHKLM. Load and Save handle the four shared values, then call the abstract
 * ReadAdditionalValues or WriteAdditionalValues so a subclass can add its own, and leave IsDirty
 * false afterwards. Callers can retarget an instance between calls by changing ScannerRoot and
 * FromHKLM.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    using System;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using Beldemex.Library.DataAccess;

    public abstract class ScannerRegistryAccessorBase<T> : IDataSource<T>, IDataProvider<T> where T : Scanner, new()
    {
        private const string REG_OPTION_CLIENT_SCANNER_ID = "ClientScannerId";
        private const string REG_OPTION_FRIENDLY_NAME = "FriendlyName";
        private const string REG_OPTION_SCANNER_NAME = "ScannerName";
        private const string REG_OPTION_SCANNER_CAPABILITIES = "ScannerCapabilities";
        public string ScannerRoot { get; set; }
        public bool FromHKLM { get; set; }

        protected ScannerRegistryAccessorBase(string scannerRoot, bool fromHKLM)
        {
            this.ScannerRoot = scannerRoot;
            this.FromHKLM = fromHKLM;
        }

        /// <summary>
        /// Returns default(T), which is null for these class types, when the key comes back null.
        /// Missing values fall back to 0, an empty string or an empty array. A value of another
        /// registry type makes its cast throw, and unlike in Save that exception is not caught,
        /// though the key is still closed.
        /// </summary>
        public async Task<T> Load()
        {
            
            T scanner = default(T);
            RegistryKey scannerKey = null;
            try
            {
                scannerKey = await Utilities.CreateSubKeyAsync(this.ScannerRoot, this.FromHKLM, !this.FromHKLM);
                if (scannerKey != null)
                {
                    scanner = new T();
                    scanner.ClientScannerId = await Task.Run(() => (int)scannerKey.GetValue(REG_OPTION_CLIENT_SCANNER_ID, 0));
                    scanner.FriendlyName = await Task.Run(() => (string)scannerKey.GetValue(REG_OPTION_FRIENDLY_NAME, string.Empty));
                    scanner.ScannerName = await Task.Run(()=>(string)scannerKey.GetValue(REG_OPTION_SCANNER_NAME, string.Empty));
                    scanner.ScannerCapabilities = await Task.Run(() => (byte[])scannerKey.GetValue(REG_OPTION_SCANNER_CAPABILITIES, new byte[0]));
                    await this.ReadAdditionalValues(scanner, scannerKey);
                    scanner.IsDirty = false;
                }
            }
            finally
            {
                if (scannerKey != null)
                {
                    scannerKey.Close();
                }
            }
            return scanner;
        }

        /// <summary>
        /// Writes the shared values, then the subclass values, and reports success only if all of
        /// them were written. Any exception becomes false, which can leave some values written and
        /// others not. A null FriendlyName or ScannerName makes SetValue throw, so Save returns
        /// false. ScannerCapabilities is forced to Binary so that the byte[] cast in Load reads it
        /// back.
        /// </summary>
        public async Task<bool> Save(T scanner)
        {
            bool success = false;
            RegistryKey scannerKey = null;
            try
            {
                scannerKey = await Utilities.CreateSubKeyAsync(this.ScannerRoot, this.FromHKLM, !this.FromHKLM);
                if (scannerKey != null)
                {
                    await Task.Run(() => scannerKey.SetValue(REG_OPTION_CLIENT_SCANNER_ID, scanner.ClientScannerId));
                    await Task.Run(() => scannerKey.SetValue(REG_OPTION_FRIENDLY_NAME, scanner.FriendlyName));
                    await Task.Run(() => scannerKey.SetValue(REG_OPTION_SCANNER_NAME, scanner.ScannerName));
                    await Task.Run(() => scannerKey.SetValue(REG_OPTION_SCANNER_CAPABILITIES, scanner.ScannerCapabilities, RegistryValueKind.Binary));
                    await this.WriteAdditionalValues(scanner, scannerKey);
                    scanner.IsDirty = false;
                    success = true;
                }
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (scannerKey != null)
                {
                    scannerKey.Close();
                }
            }
            return success;
        }

        protected abstract Task ReadAdditionalValues(T scanner, RegistryKey scannerKey);
        protected abstract Task WriteAdditionalValues(T scanner, RegistryKey scannerKey);
        
    }
}
