/*
 * Reads, creates, updates and deletes driver profiles in a SQL database over ODBC through the
 * injected ISQLAPI. A driver profile is stored as a DriverProfiles row plus an Objects row, and
 * both carry the same Guid. Create writes the Objects row first and then the DriverProfiles row,
 * on one open connection. Reads join DriverProfiles with ManagedDrivers for the admin creator and
 * run one extra query per profile to find a referencing object name. Deletes first remove the
 * Objects rows of printer profiles that point at a driver profile, then the profile's own rows.
 * Each public method logs Enter on entry and Exit when it completes.
 */
using Custom_Controls.PrinterProfiles.Drivers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Threading.Tasks;
using Beldemex.Library;
using Beldemex.Library.Logging;

namespace Custom_Controls.PrinterProfiles.DriverProfiles
{
    public class SQLDriverProfileRepository
    {
        /// <summary>
        /// The {0} placeholder sits inside single quotes and is filled by string.Format with the
        /// creator name. The join supplies the driver name, version and environment for the
        /// SavedDriver built from each row.
        /// </summary>
        private const string GET_ALL_PROFILES_BY_CREATOR = @"SELECT p.ID, p.DriverID, p.Name, p.Description, p.Devmode, p.PrinterName, d.Name AS DriverName, d.Version, d.Environment FROM DriverProfiles p INNER JOIN ManagedDrivers d ON p.DriverID = d.ID WHERE p.Creator = '{0}';";
        /// <summary>
        /// Filled with a driver profile Guid, this returns the names of objects whose
        /// PrinterProfiles row references that profile; GetAllAdminProfiles reads only the first
        /// returned name.
        /// </summary>
        private const string GET_OBJECT_NAMES_BY_ID = @"SELECT O.Name FROM Objects O INNER JOIN PrinterProfiles P ON O.ObjectID = P.ObjectID WHERE P.DriverProfileID = '{0}';";

        /// <summary>
        /// The ? markers are positional, because ODBC binds parameters in the order they are added
        /// and ignores the @ names. The Parameters.Add calls in Create must therefore follow this
        /// column order exactly.
        /// </summary>
        private const string CREATE_DRIVER_PROFILE = @"INSERT INTO DriverProfiles(ID, DriverID, Name, Description, Creator, Devmode, PrinterName) VALUES
                                                        (?, ?, ?, ?, ?, ?, ?);";

        private const string CREATE_DRIVER_PROFILE_OBJECT = @"INSERT INTO Objects(ObjectID, ObjectType, Name, Comment, GroupID, Enabled) VALUES
                                                        (?, ?, ?, ?, ?, ?);";

        private const string UPDATE_DRIVER_PROFILE = @"UPDATE DriverProfiles SET DriverID = ?, Name = ?, Description = ?, Devmode = ?, PrinterName = ? WHERE ID = ?;";

        /// <summary>
        /// This deletes the Objects row whose ObjectID equals the driver profile id. Create gives
        /// that row and the DriverProfiles row the same Guid.
        /// </summary>
        private const string DELETE_DRIVER_PROFILE = @"DELETE FROM Objects WHERE ObjectID = '{0}';";
        /// <summary>
        /// The {0} placeholder takes the comma-separated list of quoted Guids that DeleteMany
        /// builds.
        /// </summary>
        private const string DELETE_PROFILES_BY_ID = @"DELETE FROM DriverProfiles WHERE ID IN ({0});";

        private const string DELETE_PRINTER_PROFILES = @"DELETE Objects FROM Objects O INNER JOIN PrinterProfiles P ON O.ObjectID = P.ObjectID WHERE P.DriverProfileID = '{0}';";
        private const string DELETE_PRINTER_PROFILES_BY_ID = @"DELETE Objects FROM Objects O INNER JOIN PrinterProfiles P ON O.ObjectID = P.ObjectID WHERE P.DriverProfileID IN ({0});";

        private readonly ISQLAPI _sql;

        public SQLDriverProfileRepository(ISQLAPI sql)
        {
            _sql = sql;
        }

        public async Task<IEnumerable<DriverProfile>> GetAllAdminProfiles(Logger logger)
        {
            logger.LogMessage(MessageLogLevel.Debug, "Enter", nameof(GetAllAdminProfiles));

            List<DriverProfile> profiles = new List<DriverProfile>();
            string adminCreatorName = DriverProfile.ADMIN_CREATOR_NAME;

            DataTable driverProfilesTable = await _sql.ExecuteQueryAsync(string.Format(GET_ALL_PROFILES_BY_CREATOR, adminCreatorName));
            foreach (DataRow row in driverProfilesTable.Rows)
            {
                string referencingObjectName = "";
                // This runs one extra query per profile row, so N admin profiles cost N+1 queries
                // in total.
                DataTable referencingObjectNamesTable = await _sql.ExecuteQueryAsync(string.Format(GET_OBJECT_NAMES_BY_ID, row.Field<Guid>("ID")));
                // When no object references the profile, ReferencingObjectName stays an empty
                // string. When several objects do, the first row returned wins.
                if (referencingObjectNamesTable.Rows.Count != 0)
                {
                    referencingObjectName = referencingObjectNamesTable.Rows[0].Field<string>("Name");
                }

                // Creator comes from the constant instead of the row; it matches the row because
                // the query filtered on that same name.
                DriverProfile profile = new DriverProfile()
                {
                    DriverProfileID = row.Field<Guid>("ID"),
                    Name = row.Field<string>("Name"),
                    Description = row.Field<string>("Description"),
                    Creator = adminCreatorName,
                    Devmode = row.Field<byte[]>("Devmode"),
                    ReferencingObjectName = referencingObjectName,
                    Driver = new SavedDriver()
                    {
                        Id = row.Field<Guid>("DriverID"),
                        Name = row.Field<string>("DriverName"),
                        Version = row.Field<string>("Version"),
                        Environment = row.Field<string>("Environment")
                    },
                    PrinterName = row.Field<string>("PrinterName")
                };

                profiles.Add(profile);
            }

            logger.LogMessage(MessageLogLevel.Debug, "Exit", nameof(GetAllAdminProfiles));

            return profiles;
        }

        public async Task<Guid> Create(Logger logger, DriverProfile driverProfile)
        {
            logger.LogMessage(MessageLogLevel.Debug, "Enter", nameof(Create));

            // A new Guid is generated on every call and overwrites any DriverProfileID the caller
            // set. That id keys both inserts and is the return value.
            driverProfile.DriverProfileID = Guid.NewGuid();
            using (OdbcConnection connection = await _sql.CreateOpenConnection())
            {
                // Create the driver profile SuiteObject
                OdbcCommand objectCommand = connection.CreateCommand();
                // The Objects insert runs before the DriverProfiles insert, and the two run as
                // separate commands on this connection.
                objectCommand.CommandText = CREATE_DRIVER_PROFILE_OBJECT;
                objectCommand.Parameters.Add("@ObjectID", OdbcType.UniqueIdentifier).Value = driverProfile.DriverProfileID;
                objectCommand.Parameters.Add("@ObjectType", OdbcType.Int).Value = 16777665;
                objectCommand.Parameters.Add("@Name", OdbcType.NVarChar).Value = driverProfile.Name;
                objectCommand.Parameters.Add("@Comment", OdbcType.NVarChar).Value = DBNull.Value;
                objectCommand.Parameters.Add("@GroupID", OdbcType.NVarChar).Value = DBNull.Value;
                objectCommand.Parameters.Add("@Enabled", OdbcType.Bit).Value = true;

                logger.LogMessage(MessageLogLevel.Debug, "Creating driver profile object", nameof(Create));
                await _sql.PerformAuthenticatedAction(() => objectCommand.ExecuteNonQueryAsync());
                logger.LogMessage(MessageLogLevel.Debug, "Created driver profile object", nameof(Create));

                // Create the driver profile
                OdbcCommand command = connection.CreateCommand();
                command.CommandText = CREATE_DRIVER_PROFILE;
                command.Parameters.Add("@ID", OdbcType.UniqueIdentifier).Value = driverProfile.DriverProfileID;
                command.Parameters.Add("@DriverID", OdbcType.UniqueIdentifier).Value = driverProfile.DriverID;
                command.Parameters.Add("@Name", OdbcType.NVarChar).Value = driverProfile.Name;
                command.Parameters.Add("@Description", OdbcType.NVarChar).Value = driverProfile.Description;
                command.Parameters.Add("@Creator", OdbcType.NVarChar).Value = driverProfile.Creator;
                // A null Devmode is written as a zero-length binary value rather than as NULL.
                // Update does the same.
                command.Parameters.Add("@DevMode", OdbcType.VarBinary).Value = driverProfile.Devmode ?? new byte[0];
                command.Parameters.Add("@PrinterName", OdbcType.NVarChar).Value = driverProfile.PrinterName;

                logger.LogMessage(MessageLogLevel.Debug, "Creating driver profile", nameof(Create));
                await _sql.PerformAuthenticatedAction(() => command.ExecuteNonQueryAsync());
                logger.LogMessage(MessageLogLevel.Debug, "Created driver profile", nameof(Create));
            }

            logger.LogMessage(MessageLogLevel.Debug, "Exit", nameof(Create));

            return driverProfile.DriverProfileID;
        }

        public async Task<DriverProfile> Update(Logger logger, Guid id, DriverProfile driverProfile)
        {
            logger.LogMessage(MessageLogLevel.Debug, "Enter", nameof(Update));

            using (OdbcConnection connection = await _sql.CreateOpenConnection())
            {
                OdbcCommand command = connection.CreateCommand();
                // The parameters are added in the marker order of UPDATE_DRIVER_PROFILE, with @ID
                // last.
                command.CommandText = UPDATE_DRIVER_PROFILE;
                command.Parameters.Add("@DriverID", OdbcType.UniqueIdentifier).Value = driverProfile.DriverID;
                command.Parameters.Add("@Name", OdbcType.NVarChar).Value = driverProfile.Name;
                command.Parameters.Add("@Description", OdbcType.NVarChar).Value = driverProfile.Description;
                command.Parameters.Add("@DevMode", OdbcType.VarBinary).Value = driverProfile.Devmode ?? new byte[0];
                command.Parameters.Add("@PrinterName", OdbcType.NVarChar).Value = driverProfile.PrinterName;
                command.Parameters.Add("@ID", OdbcType.UniqueIdentifier).Value = id;

                await _sql.PerformAuthenticatedAction(() => command.ExecuteNonQueryAsync());
            }

            // The id argument, not any id already on driverProfile, chooses which row is updated.
            // It is then copied onto the object that is returned.
            driverProfile.DriverProfileID = id;

            logger.LogMessage(MessageLogLevel.Debug, "Exit", nameof(Update));

            return driverProfile;
        }

        public async Task Delete(Logger logger, Guid driverProfileId)
        {
            logger.LogMessage(MessageLogLevel.Debug, "Enter", nameof(Delete));

            // The Objects rows of referencing printer profiles are removed first, then the Objects
            // row keyed by the driver profile id.
            await _sql.ExecuteNonQueryAsync(string.Format(DELETE_PRINTER_PROFILES, driverProfileId));
            await _sql.ExecuteNonQueryAsync(string.Format(DELETE_DRIVER_PROFILE, driverProfileId));

            logger.LogMessage(MessageLogLevel.Debug, "Exit", nameof(Delete));
        }

        public async Task DeleteMany(Logger logger, IEnumerable<Guid> ids)
        {
            logger.LogMessage(MessageLogLevel.Debug, "Enter", nameof(DeleteMany));

            // Each Guid is wrapped in quotes and the results are joined with commas, so two ids a
            // and b become 'a','b'. An empty sequence gives an empty string, which leaves IN () in
            // both statements.
            string idsString = string.Join(",", ids.Select(g => string.Format("'{0}'", g)));
            await _sql.ExecuteNonQueryAsync(string.Format(DELETE_PRINTER_PROFILES_BY_ID, idsString));
            await _sql.ExecuteNonQueryAsync(string.Format(DELETE_PROFILES_BY_ID, idsString));
            // As in Delete, each profile's own Objects row goes as well.
            foreach (Guid id in ids)
            {
                await _sql.ExecuteNonQueryAsync(string.Format(DELETE_DRIVER_PROFILE, id));
            }

            logger.LogMessage(MessageLogLevel.Debug, "Exit", nameof(DeleteMany));
        }
    }
}
