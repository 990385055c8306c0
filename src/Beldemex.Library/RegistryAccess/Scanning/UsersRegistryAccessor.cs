/*
 * Loads scanning session users from the registry. Load opens the Sessions root and treats each
 * subkey name as a user id. ReadOptionAsync reads that user's values, then ReadAllScannersAsync
 * loads the scanners found under the key named by the user's ScannerIdName, each through a
 * ServerScannerRegistryAccessor. Every opened key is closed in a finally block, even when a read
 * throws.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Win32;

using Beldemex.Library.DataAccess;


namespace Beldemex.Library.RegistryAccess.Scanning {
	public class UsersRegistryAccessor : IDataSource<IEnumerable<User>> {
		/// <summary>
		/// Root whose subkeys are the users. ReadOptionAsync and ReadAllScannersAsync repeat this
		/// path as a literal, so a change here must be made there too.
		/// </summary>
		private const string REG_KEY_SCAN_SERVER_USERS_ROOT = "SOFTWARE\\Beldemex\\ScrewDrivers\\Scanning\\Sessions";

		// It is important that these names not change for backwards compatibility with
		// saved server state (i.e. the Screwdrivers service state is saved and upgraded
		// rather than recreated from scratch).
		private const string REG_OPTION_ACTIVE_CLIENT_ID = "ActiveClientId";
		private const string REG_OPTION_ACTIVE_PROFILE_ID = "ActiveProfileId";
		private const string REG_OPTION_CLIENT_SCANNER_ID = "ClientScannerId";
		private const string REG_OPTION_CONN_TYPE_HINT = "ConnTypeHint";
		private const string REG_OPTION_DOMAIN_NAME = "DomainName";
		private const string REG_OPTION_FRIENDLY_NAME = "FriendlyName";
		private const string REG_OPTION_MACHINE_NAME = "MachineName";
		private const string REG_OPTION_SCANNER_ID = "ScannerId";
		private const string REG_OPTION_SCANNER_ID_NAME = "ScannerIdName";
		private const string REG_OPTION_SCANNER_NAME = "ScannerName";
		private const string REG_OPTION_SESSION_ID = "SessionId";
		private const string REG_OPTION_SESSION_LOCK = "SessionLock";
		private const string REG_OPTION_USER_NAME = "UserName";
		private const string REG_OPTION_USER_SID = "UserSID";


		/// <summary>
		/// Replaced for each scanner loaded, so after Load it refers to the last scanner's
		/// accessor, if there was one.
		/// </summary>
		private ServerScannerRegistryAccessor _scannerRegistryAccessor;

		
		public async Task<IEnumerable<User>> Load() {
			List<User> users = new List<User>();

			RegistryKey key = null;
			try {
				key = await Utilities.CreateSubKeyAsync(REG_KEY_SCAN_SERVER_USERS_ROOT, true, false);

				if (key != null) {
					var subKeys = key.GetSubKeyNames();
					foreach (var subKey in subKeys) {
						// Each user is awaited in turn, so users appear in the order
						// GetSubKeyNames returns them.
						users.Add(await ReadOptionAsync(subKey));
					}
				}
			}
			finally {
				if (key != null)
					key.Close();
			}

			return users;
		}

		private async Task<User> ReadOptionAsync(string userId) {
			User user = null;
			RegistryKey userKey = null;
			try {
				userKey = await Utilities.CreateSubKeyAsync("SOFTWARE\\Beldemex\\ScrewDrivers\\Scanning\\Sessions\\" + userId, true, false);

				if (userKey != null) {
					// Missing values fall back to 0 or an empty string, and the ConnTypeHint
					// integer is cast to ConnectionType. A value stored with another registry type
					// makes its cast throw, and the finally block still closes the key.
					user = new User {
						ActiveClientId	= await Task.Run(() => (int)userKey.GetValue(REG_OPTION_ACTIVE_CLIENT_ID, 0)),
						ActiveProfileId	= await Task.Run(() => (int)userKey.GetValue(REG_OPTION_ACTIVE_PROFILE_ID, 0)),
						ClientScannerId	= await Task.Run(() => (int)userKey.GetValue(REG_OPTION_CLIENT_SCANNER_ID, 0)),
						ConnectionType	= (ConnectionType)await Task.Run(() => (int)userKey.GetValue(REG_OPTION_CONN_TYPE_HINT, 0)),
						DomainName		= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_DOMAIN_NAME, string.Empty)),
						FriendlyName	= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_FRIENDLY_NAME, string.Empty)),
						MachineName		= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_MACHINE_NAME, string.Empty)),
						ScannerId		= await Task.Run(() => (int)userKey.GetValue(REG_OPTION_SCANNER_ID, 0)),
						ScannerIdName	= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_SCANNER_ID_NAME, string.Empty)),
						ScannerName		= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_SCANNER_NAME, string.Empty)),
						SessionId		= await Task.Run(() => (int)userKey.GetValue(REG_OPTION_SESSION_ID, 0)),
						SessionLock		= await Task.Run(() => (int)userKey.GetValue(REG_OPTION_SESSION_LOCK, 0)),
						UserName		= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_USER_NAME, string.Empty)),
						UserSid			= await Task.Run(() => (string)userKey.GetValue(REG_OPTION_USER_SID, string.Empty))
					};

					// Scanners are read only after ScannerIdName is set, because their key path is
					// built from it.
					user.ClientScanners		= await ReadAllScannersAsync(user);

					// Cleared last, after every property and the scanner list have been assigned.
					user.IsDirty = false;
				}
			}
			finally {
				if (userKey != null)
					userKey.Close();
			}

			return user;
		}

		private async Task<IEnumerable<ServerScanner>> ReadAllScannersAsync(User user) {
			List<ServerScanner> clients = new List<ServerScanner>();
			RegistryKey userKey = null;
			// Without a scanner name the path would be Sessions itself, whose subkeys are users.
			if (string.IsNullOrEmpty(user.ScannerIdName)) {
				return clients;
			}
			try {
				userKey = await Utilities.CreateSubKeyAsync("SOFTWARE\\Beldemex\\ScrewDrivers\\Scanning\\Sessions\\" + user.ScannerIdName, true, false);

				if (userKey != null) {
					var subKeys = userKey.GetSubKeyNames();
					foreach (var subKey in subKeys) {
						// For ScannerIdName "A" and subkey "1" this gives
						// SOFTWARE\Beldemex\ScrewDrivers\Scanning\Sessions\A\1, one path for each
						// subkey.
						string regKey = "SOFTWARE\\Beldemex\\ScrewDrivers\\Scanning\\Sessions\\" + user.ScannerIdName + "\\" + subKey;
						// The accessor receives the owning user along with the path.
						this._scannerRegistryAccessor = new ServerScannerRegistryAccessor(regKey, true, user);
						clients.Add(await _scannerRegistryAccessor.Load());
					}
				}
			}
			finally {
				if (userKey != null)
					userKey.Close();
			}

			return clients;
		}
	}
}
