/*
 * Executes a query through QueryTemplate and returns the first column of the first row, as the
 * provider's ExecuteScalarAsync gives it.
 */
using System.Data.Common;
using System.Threading.Tasks;


namespace Beldemex.Library.Query {
	public class ScalarQuery : QueryTemplate<object> {
		public ScalarQuery( string query, string connectionString, DbProviderFactory dbProvider ) : base( query, connectionString, dbProvider ) {}
		
		protected override async Task<object> GetQueryResultAsync(DbCommand command) {
			object result = await command.ExecuteScalarAsync();
			return result;
		}
	}
}
