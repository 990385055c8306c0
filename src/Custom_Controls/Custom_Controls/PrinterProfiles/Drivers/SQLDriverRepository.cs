/*
 * Finds or adds rows in the ManagedDrivers table, keyed by a driver's name, environment and
 * version. Each SQL statement is built with string.Format, with single quotes in the values
 * doubled. GetSavedDriverForPrinter calls GetDriverId first and calls Create only when that
 * returns null.
 */
using System;
using System.Threading.Tasks;
using Beldemex.Library;
using Beldemex.Library.Logging;

namespace Custom_Controls.PrinterProfiles.Drivers
{
	public class SQLDriverRepository
	{
		private const string GET_DRIVER_ID_BY_NAME_ENVIRONMENT_VERSION = "SELECT ID FROM ManagedDrivers WHERE Name = '{0}' AND Environment = '{1}' AND Version = '{2}';";
		private const string CREATE_DRIVER = "INSERT INTO ManagedDrivers (ID, Name, Environment, Version) VALUES ('{0}', '{1}', '{2}', '{3}');";

		private readonly ISQLAPI _sql;

		public SQLDriverRepository( ISQLAPI sql )
		{
			_sql = sql;
		}

		/// <summary>
		/// Doubles each single quote so the value stays inside its quoted literal, e.g. a'b becomes
		/// a''b. Null stays null, which string.Format renders as an empty string.
		/// </summary>
		private static string EscapeSqlValue( string value )
		{
			return value?.Replace( "'", "''" );
		}

        public async Task<Guid?> GetDriverId( Logger logger, IDriverDetails driverDetails )
		{
			logger.LogMessage( MessageLogLevel.Verbose, "Enter" );
			Guid? driverId = null;

			object result = await _sql.ExecuteScalarQueryAsync( string.Format( GET_DRIVER_ID_BY_NAME_ENVIRONMENT_VERSION, EscapeSqlValue( driverDetails.Name ), EscapeSqlValue( driverDetails.Environment ), EscapeSqlValue( driverDetails.Version ) ) );
			// A missing result, or one whose text does not parse as a Guid, leaves driverId null.
			if( result != null )
			{
				if( Guid.TryParse( result.ToString(), out Guid driverIdKey ) )
				{
					logger.LogMessage( MessageLogLevel.Verbose, "Found driver ID" );
					driverId = driverIdKey;
				}
			}

			logger.LogMessage( MessageLogLevel.Verbose, "Exit" );
			return driverId;
		}

		public async Task<Guid> Create( Logger logger, IDriverDetails driverDetails )
		{
			logger.LogMessage( MessageLogLevel.Verbose, "Enter" );

			// The ID is generated here and returned as is, not read back from the database.
			Guid driverId = Guid.NewGuid();
			await _sql.ExecuteNonQueryAsync( string.Format( CREATE_DRIVER, driverId, EscapeSqlValue( driverDetails.Name ), EscapeSqlValue( driverDetails.Environment ), EscapeSqlValue( driverDetails.Version ) ) );

			logger.LogMessage( MessageLogLevel.Verbose, "Exit" );
			return driverId;
		}
	}
}
