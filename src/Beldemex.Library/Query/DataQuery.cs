/*
 * Runs a query through QueryTemplate and returns its rows in a DataTable, filled by the provider's
 * data adapter.
 */
using System.Data;
using System.Data.Common;
using System.Threading.Tasks;


namespace Beldemex.Library.Query {
	public class DataQuery : QueryTemplate<DataTable> {
		public DataQuery( string query, string connectionString, DbProviderFactory dbProvider ) : base( query, connectionString, dbProvider ) {}
		
		protected override async Task<DataTable> GetQueryResultAsync(DbCommand command) {
			DataTable dt = new DataTable();
			DbDataAdapter adapter = _dbProvider.CreateDataAdapter();
			adapter.SelectCommand = command;
			// Fill is synchronous, so it runs on the thread pool. It loads every row before the
			// base disposes the command and connection.
			await Task.Run(() => adapter.Fill(dt));

			return dt;
		}
	}
}
