using System;
using System.DirectoryServices.AccountManagement;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading.Tasks;


namespace Beldemex.Library.Query {
	/// <summary>Proxy that wraps an IQuery object to enable it to be run with impersonated Windows Authentication credentials</summary>
	public class WindowsAuthQueryProxy<T> : IQuery<T> {
		private IQuery<T> _queryObject;
		private string _username;
		private string _password;

		public WindowsAuthQueryProxy( IQuery<T> queryObject, string username, string password ) {
			_queryObject = queryObject;
			_username = username;
			_password = password;
		}

		/// <summary>
		/// If logon fails, the wrapped query is never run and default(T) is returned. This is the
		/// same value an empty result may give.
		/// </summary>
		[PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
		public async Task<T> PerformQueryAsync() {
			T result = default(T);
			using (Impersonation impersonationContext = Authenticate(_username, _password)) {
				if (impersonationContext != null) {
					result = await _queryObject.PerformQueryAsync();
				}
			}
			return result;
		}

		/// <summary>
		/// Returns null instead of throwing when the impersonation context cannot be created.
		/// </summary>
		private Impersonation Authenticate( string username, string password ) {
			Impersonation impersonationContext = null;

			string domain = ParseDomainNameFromUsername(ref username);
			try {
				impersonationContext = new Impersonation(domain, username, password);
			}
			catch( Exception ) {
				// If they cannot authenticate, do nothing.
			}

			return impersonationContext;
		}

		private string ParseDomainNameFromUsername( ref string username ) {
			string result = string.Empty;
			int index = 0;

			index = username.IndexOf('@');
			if( index >= 0 ) {
				// Have UPN which org+username
				string _username = username;
				using (PrincipalContext context = new PrincipalContext(ContextType.Domain)) {
					_username = _username.Substring(0, index);
					// Determine the identity of the user.
					using (UserPrincipal userPrincipal = UserPrincipal.FindByIdentity(context, _username)) {
						if (userPrincipal != null) {
							// must find the domain that the user belongs to...so user can login without specifying <domain>\<username>
							// crazy, but you can do it with .net, via the sid property of the UserPrincipal
							string dom = userPrincipal.Sid.Translate(typeof(NTAccount)).ToString();
							index = dom.IndexOf('\\');
							if( index >= 0 ) {
								result = dom.Substring(0, index);
								username = dom.Substring(index + 1);
							}
						}
					}
				}
			}
			else {
				index = username.IndexOf('\\');
				if( index >= 0 ) {
					result = username.Substring( 0, index );
					username = username.Substring( index + 1 );
				}
			}
		
			return result;
		}
	}
}
