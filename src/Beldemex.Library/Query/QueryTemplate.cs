/*
 * Runs one query on a connection created by the provider. PerformQueryAsync opens the connection,
 * attaches a command with the query text, and lets the derived class's GetQueryResultAsync turn
 * that command into a result. The command and connection are both disposed as soon as that result
 * returns, so derived classes must finish reading before they return.
 */
using System.Data.Common;
using System.Threading.Tasks;


namespace Beldemex.Library.Query {
	/// <summary>Abstract query template that abstracts away the setup of query objects and</summary>
	/// <remarks>none</remarks>
	public abstract class QueryTemplate<T> : IQuery<T> {
		protected string _query;
		protected string _connectionString;
		protected DbProviderFactory _dbProvider;
	
		protected abstract Task<T> GetQueryResultAsync(DbCommand command);
		
		public QueryTemplate( string query, string connectionString, DbProviderFactory dbProvider ) {
			_query = query;
			_connectionString = connectionString;
			_dbProvider = dbProvider;
		}

		public async Task<T> PerformQueryAsync() {
			T result = default(T);
			using (DbConnection connection = _dbProvider.CreateConnection()) {
				connection.ConnectionString = _connectionString;
				// Task.Run unwraps the task returned by OpenAsync, so this await waits for the
				// open itself to finish.
				await Task.Run(() => connection.OpenAsync());

				using (DbCommand command = _dbProvider.CreateCommand()) {
					command.CommandText = _query;
					command.Connection = connection;

					result = await GetQueryResultAsync(command);
				}
			}

			return result;
		}
	}
}
