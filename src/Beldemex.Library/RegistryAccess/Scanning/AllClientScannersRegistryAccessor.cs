/*
 * Presents the client scanner definitions kept under a registry Scanners root as one repository.
 * It merges a non-HKLM set with an HKLM set and tracks which entries are admin-owned. Public calls
 * choose the side from the constructor's isAdmin flag and then route to private overloads that
 * take an explicit fromHKLM flag. Every single-scanner read or write goes through one shared
 * ClientScannerRegistryAccessor whose ScannerRoot and FromHKLM are reassigned just before each
 * use, so those calls must run one at a time. Saves and deletes touch both the native and the
 * Wow6432Node roots, while reads and id allocation use only the native root.
 */
namespace Beldemex.Library.RegistryAccess.Scanning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using Microsoft.Win32;
    using Beldemex.Library.DataAccess;

    public class AllClientScannersRegistryAccessor : IDataRepository<ClientScanner>
    {
        private const string REG_KEY_CLIENT_SCANNER_ROOT = @"SOFTWARE\Beldemex\ScrewDrivers\Scanning Client\Scanners";
        private const string REG_KEY_WOW_SCANNER_ROOT = @"SOFTWARE\Wow6432Node\Beldemex\ScrewDrivers\Scanning Client\Scanners";
        /// <summary>
        /// Shared by all reads and writes; its ScannerRoot and FromHKLM are overwritten on each
        /// call, so the constructor values matter only until the first call.
        /// </summary>
        private readonly ClientScannerRegistryAccessor _clientScannerAccessor;
        private bool _isAdmin;
        /// <summary>
        /// Ids of non-HKLM scanners that matched an HKLM scanner during GetAll. Delete refuses
        /// these ids for non-admins. The set is filled only by GetAll and never cleared.
        /// </summary>
        private readonly HashSet<int> _adminScanners = new HashSet<int>();

        public AllClientScannersRegistryAccessor(bool isAdmin)
        {
            this._clientScannerAccessor = new ClientScannerRegistryAccessor(REG_KEY_CLIENT_SCANNER_ROOT, isAdmin);
            this._isAdmin = isAdmin;
        }

        /// <summary>
        /// Non-admins get the non-HKLM scanners first, then each HKLM scanner that equals none of
        /// the scanners already listed. On a match the listed copy is kept and flagged IsAdmin, and
        /// its id is recorded in _adminScanners. Admins skip the first read, so they get only the
        /// HKLM set.
        /// </summary>
        public async Task<IEnumerable<ClientScanner>> GetAll()
        {
            List<ClientScanner> scanners = new List<ClientScanner>();
            if (!this._isAdmin)
            {
                scanners.AddRange(await this.GetAll(false));
            }
            scanners.AddRange((await this.GetAll(true)).Where(adminScanner  => scanners.All(userScanner =>
            {
                var isAdminScanner = adminScanner.Equals(userScanner);
                if(isAdminScanner)
                {
                    this._adminScanners.Add(userScanner.ClientScannerId);
                    userScanner.IsAdmin = true;
                }
                return !isAdminScanner;
            })));
            return scanners;
        }

        /// <summary>
        /// An id of 0 means unassigned, and a fresh id is allocated on the caller's side. The
        /// scanner is stamped with that side's IsAdmin value and written to both roots; a failed
        /// write throws instead of returning false.
        /// </summary>
        public async Task<ClientScanner> Create(ClientScanner scanner)
        {
            if (scanner.ClientScannerId == 0)
            {
                scanner.ClientScannerId = await this.GetNextId(this._isAdmin);
            }
            scanner.IsAdmin = this._isAdmin;
            if (!await this.Save(scanner, this._isAdmin))
            {
                throw new Exception(string.Format("Failed to created scanner '{0}'.", scanner.FriendlyName));
            }
            return scanner;
        }

        /// <summary>
        /// Non-admins look on the non-HKLM side first and fall back to HKLM only when that returns
        /// null; admins read HKLM only.
        /// </summary>
        public async Task<ClientScanner> Get(int id)
        {
            ClientScanner scanner = null;
            if (!this._isAdmin)
            {
                scanner = await this.Get(id.ToString(), false);
            }
            scanner = scanner ?? await this.Get(id.ToString(), true);
            return scanner;
        }

        /// <summary>
        /// The id argument overrides the id the scanner carries, so it decides which subkey is
        /// written.
        /// </summary>
        public async Task<ClientScanner> Update(int id, ClientScanner scanner)
        {
            scanner.ClientScannerId = id;
            if (!await this.Save(scanner, this._isAdmin))
            {
                throw new Exception(string.Format("Failed to update scanner '{0}'.", scanner.FriendlyName));
            }
            return scanner;
        }

        /// <summary>
        /// Admins delete from HKLM. Non-admins delete on their own side unless an earlier GetAll
        /// recorded the id as admin-owned; in that case nothing is deleted and false is returned.
        /// </summary>
        public async Task<bool> Delete(int id)
        {
            var success = false;
            if(this._isAdmin)
            {
                success = await this.Delete(id, true);
            }
            else if(!this._adminScanners.Contains(id))
            {
                success = await this.Delete(id, false);
            }
            return success;
        }

        public async Task<IEnumerable<ClientScanner>> Load()
        {
            return await this.GetAll();
        }

        /// <summary>
        /// Each zero-id scanner gets a new id even after an earlier save has failed. Once one save
        /// fails, the remaining scanners are not written. The result is false if any save failed,
        /// and true for an empty sequence.
        /// </summary>
        public async Task<bool> Save(IEnumerable<ClientScanner> scanners)
        {
            var success = true;
            foreach(var scanner in scanners)
            {
                if (scanner.ClientScannerId == 0)
                {
                    scanner.ClientScannerId = await this.GetNextId(this._isAdmin);
                }
                if (success)
                {
                    success &= (await this.Save(scanner, this._isAdmin));
                }
            }

            return success;
        }

        public async Task<bool> RemoveAll()
        {
            return await this.DeleteAll(this._isAdmin);
        }

        /// <summary>
        /// Loads one scanner per subkey name under the native root on the chosen side; a null key
        /// yields an empty list. The handle is closed in finally even if a load throws.
        /// </summary>
        private async Task<IEnumerable<ClientScanner>> GetAll(bool fromHKLM)
        {
            List<ClientScanner> clients = new List<ClientScanner>();
            RegistryKey clientScannerKey = null;
            try
            {
                clientScannerKey = await Utilities.CreateSubKeyAsync(REG_KEY_CLIENT_SCANNER_ROOT, fromHKLM, !fromHKLM);
                if (clientScannerKey != null)
                {
                    var scannerIds = clientScannerKey.GetSubKeyNames();
                    foreach (var scannerId in scannerIds)
                    {
                        var scannerKey = string.Format(@"{0}\{1}", REG_KEY_CLIENT_SCANNER_ROOT, scannerId);
                        this._clientScannerAccessor.ScannerRoot = scannerKey;
                        clients.Add(await this.Get(scannerId, fromHKLM));
                    }
                }
            }
            finally
            {
                if (clientScannerKey != null)
                {
                    clientScannerKey.Close();
                }
            }
            return clients;
        }

        private async Task<ClientScanner> Get(string id, bool fromHKLM)
        {
            var scannerKey = string.Format(@"{0}\{1}", REG_KEY_CLIENT_SCANNER_ROOT, id);
            this._clientScannerAccessor.ScannerRoot = scannerKey;
            this._clientScannerAccessor.FromHKLM = fromHKLM;
            return await this._clientScannerAccessor.Load();
        }

        /// <summary>
        /// The native root is written first and the Wow6432Node copy only if that succeeded, so a
        /// false result can leave a native copy without its mirror.
        /// </summary>
        private async Task<bool> Save(ClientScanner scanner, bool toHKLM)
        {
            var success = await this.Save(scanner, toHKLM, REG_KEY_CLIENT_SCANNER_ROOT);
            if(success)
            {
                success = await this.Save(scanner, toHKLM, REG_KEY_WOW_SCANNER_ROOT);
            }
            return success;
        }

        private async Task<bool> Save(ClientScanner scanner, bool toHKLM, string root)
        {
            var scannerKey = string.Format(@"{0}\{1}", root, scanner.ClientScannerId.ToString());
            this._clientScannerAccessor.ScannerRoot = scannerKey;
            this._clientScannerAccessor.FromHKLM = toHKLM;
            return await this._clientScannerAccessor.Save(scanner);
        }

        /// <summary>
        /// Deletion runs in the reverse order of Save, removing the Wow6432Node copy before the
        /// native one; if the first step fails, the native copy stays.
        /// </summary>
        private async Task<bool> Delete(int id, bool fromHKLM)
        {
            var delResult = await this.Delete(id, fromHKLM, REG_KEY_WOW_SCANNER_ROOT);
            if(delResult)
            {
                delResult = await this.Delete(id, fromHKLM, REG_KEY_CLIENT_SCANNER_ROOT);
            }
            return delResult;
        }
        private async Task<bool> Delete(int id, bool fromHKLM, string root)
        {
            var success = false;
            RegistryKey clientScannerKey = null;
            try
            {
                clientScannerKey = await Utilities.CreateSubKeyAsync(root, fromHKLM, !fromHKLM);
                if (clientScannerKey != null)
                {
                    // Passing false makes a missing id subkey not an error, so deleting an absent
                    // scanner still counts as success; any exception is turned into false.
                    clientScannerKey.DeleteSubKeyTree(id.ToString(), false);
                    success = true;
                }
            }
            catch
            {
                success = false;
            }
            finally
            {
                if (clientScannerKey != null)
                {
                    clientScannerKey.Close();
                }
            }
            return success;
        }

        private async Task<bool> DeleteAll(bool fromHKLM)
        {
            var success = await Utilities.DeleteAllSubkeysAsync(fromHKLM, REG_KEY_CLIENT_SCANNER_ROOT);
            if (success)
            {
                success = await Utilities.DeleteAllSubkeysAsync(fromHKLM, REG_KEY_WOW_SCANNER_ROOT);
            }
            return success;
        }

        /// <summary>
        /// Returns one more than the largest numeric subkey name under the native root, counting
        /// names that don't parse as 0. For subkeys 1, 3 and abc the values are 1, 3 and 0, giving
        /// 4. With no subkeys the result is 1, and if the key comes back null it stays 0.
        /// </summary>
        private async Task<int> GetNextId(bool fromHKLM)
        {
            int id = 0;
            RegistryKey clientScannerKey = null;
            try
            {
                clientScannerKey = await Utilities.CreateSubKeyAsync(REG_KEY_CLIENT_SCANNER_ROOT, fromHKLM, !fromHKLM);
                if (clientScannerKey != null)
                {
                    var ids = clientScannerKey.GetSubKeyNames()
                        .Select(s =>
                                {
                                    int intId;
                                    if (!int.TryParse(s, out intId))
                                    {
                                        intId = 0;
                                    }
                                    return intId;
                                });
                    id = ids.Count() == 0 ? 1 : ids.Max() + 1;
                }
            }
            finally
            {
                if (clientScannerKey != null)
                {
                    clientScannerKey.Close();
                }
            }
            return id;
        }
    }
}
