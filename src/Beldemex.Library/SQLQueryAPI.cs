/*
 * Runs ODBC queries and commands either as the current Windows identity or, when UseStaticAuth is
 * set, under a logon built from Username, DomainName and Password. With it set, each Execute
 * method and PerformAuthenticatedAction calls LogonUser, wraps the token in a WindowsIdentity and
 * does its work inside RunImpersonated. The Execute methods hand that work to the matching private
 * Perform method. The credentials are read on every call, so changing the properties affects the
 * next call. Each Perform method opens its own connection and disposes it; a failed logon yields
 * an empty table, null or 0, or skips the action, without raising an error.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Security.Permissions;
using System.Security.Principal;
using System.Threading.Tasks;
using Beldemex.Library.WinApi;

namespace Beldemex.Library
{
    public class SQLQueryAPI
    {
        /// <summary>
        /// NEW_CREDENTIALS keeps the caller's local identity and presents the given credentials
        /// only for outbound network access; Windows accepts that logon type only with the WINNT50
        /// provider.
        /// </summary>
        const int LOGON32_PROVIDER_WINNT50 = 3;
        const int LOGON32_LOGON_NEW_CREDENTIALS = 9;

        /// <summary>
        /// SetLastError lets a failed logon's Win32 error be read through Marshal.GetLastWin32Error
        /// right after the call; phToken is marshaled into a SafeTokenHandle, which closes the
        /// token when disposed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("advapi32.dll", SetLastError = true, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern bool LogonUser(
            String lpszUsername,
            String lpszDomain,
            String lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            out SafeTokenHandle phToken);

        /// <summary>
        /// When false, every call runs as the current identity and the three credential properties
        /// are ignored.
        /// </summary>
        public bool UseStaticAuth { get; set; }
        public string DomainName { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public async Task<DataTable> ExecuteQueryAsync(string query, string connectionString)
        {
            // Stays empty; it is returned only when LogonUser fails.
            var dt = new DataTable();

            if (!UseStaticAuth)
                return await PerformQueryAsync(query, connectionString);

            SafeTokenHandle safeTokenHandle;
            var returnValue = LogonUser(Username, DomainName, Password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out safeTokenHandle);

            if (returnValue)
            {
                // RunImpersonated undoes the impersonation on this thread once the query has
                // started, and the query's continuations carry it on whatever thread they resume.
                // The token handle is closed after the identity made from it.
                using (safeTokenHandle)
                using (var identity = new WindowsIdentity(safeTokenHandle.DangerousGetHandle()))
                    return await WindowsIdentity.RunImpersonated(identity.AccessToken, () => PerformQueryAsync(query, connectionString));
            }

            return dt;
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public async Task<object> ExecuteScalarQueryAsync(string query, string connectionString)
        {
            object returnValue = null;

            if (!UseStaticAuth)
                return await PerformScalarQueryAsync(query, connectionString);

            SafeTokenHandle safeTokenHandle;
            var logonReturnValue = LogonUser(Username, DomainName, Password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out safeTokenHandle);

            if (logonReturnValue)
            {
                using (safeTokenHandle)
                using (var identity = new WindowsIdentity(safeTokenHandle.DangerousGetHandle()))
                    return await WindowsIdentity.RunImpersonated(identity.AccessToken, () => PerformScalarQueryAsync(query, connectionString));
            }

            return returnValue;
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public async Task<int> ExecuteNonQueryAsync(string query, string connectionString)
        {
            if (!UseStaticAuth)
                return await PerformNonQueryAsync(query, connectionString);

            SafeTokenHandle safeTokenHandle;
            var returnValue = LogonUser(Username, DomainName, Password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out safeTokenHandle);

            if (returnValue)
            {
                using (safeTokenHandle)
                using (var identity = new WindowsIdentity(safeTokenHandle.DangerousGetHandle()))
                    return await WindowsIdentity.RunImpersonated(identity.AccessToken, () => PerformNonQueryAsync(query, connectionString));
            }

            return 0;
        }

        /// <summary>
        /// Opens a connection under whatever identity the caller currently has, without the
        /// UseStaticAuth logon; the caller owns the returned connection and must dispose it.
        /// </summary>
        public async Task<OdbcConnection> CreateOpenConnection(string connectionString)
        {
            OdbcConnection connection = new OdbcConnection(connectionString);
            await Task.Run(() => connection.OpenAsync());
            return connection;
        }

        /// <summary>
        /// Runs an arbitrary async action under the same logon as the query methods, so a caller
        /// can, for example, use a connection from CreateOpenConnection as the configured account;
        /// if LogonUser fails the action is not run.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public async Task PerformAuthenticatedAction(Func<Task> action)
        {
            if (!UseStaticAuth)
            {
                await action();
                return;
            }

            SafeTokenHandle safeTokenHandle;
            var returnValue = LogonUser(Username, DomainName, Password, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out safeTokenHandle);

            if (returnValue)
            {
                using (safeTokenHandle)
                using (var identity = new WindowsIdentity(safeTokenHandle.DangerousGetHandle()))
                    await WindowsIdentity.RunImpersonated(identity.AccessToken, action);
            }
        }

        /// <summary>
        /// Fills a new DataTable from the query's result set; the connection string is set and the
        /// connection opened on thread-pool threads before the adapter runs, and disposal closes
        /// the connection once Fill returns.
        /// </summary>
        async Task<DataTable> PerformQueryAsync(string query, string connectionString)
        {
            var dt = new DataTable();

            using (OdbcConnection connection = new OdbcConnection())
            {
                await Task.Run(() => connection.ConnectionString = connectionString);
                await Task.Run(() => connection.OpenAsync());
                var adapter = new OdbcDataAdapter(query, connection);
                await Task.Run(() => adapter.Fill(dt));
            }

            return dt;
        }

        async Task<object> PerformScalarQueryAsync(string query, string connectionString)
        {
            object returnValue = null;

            using (OdbcConnection connection = new OdbcConnection())
            {
                await Task.Run(() => connection.ConnectionString = connectionString);
                await Task.Run(() => connection.OpenAsync());
                var command = new OdbcCommand(query, connection);
                // Yields the first column of the first row, or null when the query returns no
                // rows.
                returnValue = await command.ExecuteScalarAsync();
            }

            return returnValue;
        }

        async Task<int> PerformNonQueryAsync(string query, string connectionString)
        {
            var returnValue = 0;

            using (OdbcConnection connection = new OdbcConnection())
            {
                await Task.Run(() => connection.ConnectionString = connectionString);
                await Task.Run(() => connection.OpenAsync());
                OdbcCommand command = new OdbcCommand(query, connection);
                // Passes back the affected-row count the driver reports for the statement.
                returnValue = await command.ExecuteNonQueryAsync();
            }

            return returnValue;
        }
    }
}
