/*
 * Executes a statement through QueryTemplate and returns the affected-row count that the provider
 * reports.
 */
using System.Data.Common;
using System.Threading.Tasks;


namespace Beldemex.Library.Query {
	public class NonQuery : QueryTemplate<int> {
		public NonQuery( string query, string connectionString, DbProviderFactory dbProvider ) : base( query, connectionString, dbProvider ) {}
		
		protected override async Task<int> GetQueryResultAsync(DbCommand command) {
			int rowsAffected = await command.ExecuteNonQueryAsync();
			return rowsAffected;
		}
	}
}
