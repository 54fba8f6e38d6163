/*
 * Checks, creates and versions a TellaLin database, using the object mappers and persisters that
 * the base service builds for a connection. Callers usually run IsDatabaseAvailable and then
 * IsDatabaseValid, which compares the expected version with the physical one and checks the
 * inconsistency flag on the latest version record keyed "Tp". CreateDatabase runs a DDL script and
 * a baseline script, then saves a fresh version record. BeginLogicalTransaction and
 * CommitLogicalTransaction set and clear that record's IsInconsistent flag. After each version
 * write, AuditTrailHelper.ResetVersionCache is called. The WCF methods accept connection strings
 * and forward to the connection-based methods.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess;
using TellaLin.Common.DataAccess.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    /// <summary>
    /// Implements two IDatabaseProvider interfaces from different namespaces. The connection-based
    /// members serve one of them, and the string-based members in the WCF region serve callers that
    /// only hold a connection string.
    /// </summary>
    public class DatabaseProvider : BusinessServiceBase, TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider, TellaLin.Module.Infrastructure.DatabaseProvider.IDatabaseProvider
    {
        #region Private Methods
        #region Constants
        /// <summary>
        /// The database template.
        /// </summary>
        private const string TEMPLATE = "Template.mdb";

        #endregion Constants

        public DatabaseProvider()
            : base(null, null)
        {
        }

        /// <summary>
        /// Determines whether [is db not available].
        /// </summary>
        public void IsDatabaseAvailable(ITellaLinConnection connection)
        {
            LogService.LogMethodInvocation(GetType(), "IsDatabaseAvailable", connection.ConnectionString);

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                // A null mapper, or a persister that exists but reports IsConnected false, counts
                // as unavailable. A mapper whose Persister is null passes this check.
                if (mapper == null || (mapper.Persister != null && mapper.Persister.IsConnected == false))
                    throw new DatabaseNotAvailableException(connection.DatabaseName);

                // A physical version of exactly 0.0 is taken to mean an uninitialized database.
                // The check runs while the mapper for the connection is open, as
                // GetDatabaseVersion does when it reads the same property.
                if (connection.PhysicalDatabaseVersion == 0.0)
                    throw new DatabaseNotInitializedException();
            }
        }

        /// <summary>
        /// Determines whether [is db outdated].
        /// </summary>
        public void IsDatabaseValid(ITellaLinConnection connection)
        {
            LogService.LogMethodInvocation(GetType(), "IsDatabaseValid", connection.ConnectionString);

            // The mapper is not used directly; the version comparisons below run while it is open.
            using (CreateMapper(connection))
            {
                // Only equal versions pass. For example, expected 6.3 with physical 6.2 throws
                // OldDatabaseVersionException, and expected 6.3 with physical 6.4 throws
                // TellaLinOutdatedException.
                if (connection.DatabaseVersion > connection.PhysicalDatabaseVersion)
                    throw new OldDatabaseVersionException(connection.DatabaseVersion, connection.PhysicalDatabaseVersion);

                if (connection.DatabaseVersion < connection.PhysicalDatabaseVersion)
                    throw new TellaLinOutdatedException(connection.DatabaseVersion, connection.PhysicalDatabaseVersion);

                // A null result means there is no usable version record, and in that case the
                // inconsistency check is skipped.
                IAppVersion version = GetAppVersion(connection);
                if (version != null && version.IsInconsistent)
                    throw new DatabaseIsInconsistentException();
            }
        }


        /// <summary>
        /// Gets the application version.
        /// </summary>
        public IAppVersion GetAppVersion(ITellaLinConnection connection)
        {
            // The null check sits outside the try block, so ArgumentNullException reaches the
            // caller. Only SqlCoreException is turned into a logged warning and a null result.
            if (connection == null)
                throw new ArgumentNullException("connection");

            try
            {
                using (ObjectMapper mapper = CreateMapper(connection))
                {
                    IAppVersion version = AuditTrailHelper.GetLatestVersion(mapper.Persister, connection.ConnectionString, "Tp");
                    if (version.Version == "0.0.0.0")
                        return null;

                    return version;
                }
            }
            catch (SqlCoreException ex)
            {
                IoC.TechLogService.LogWarning(GetType(), ex.Message);
                return null;
            }
        }

        #region GetDatabaseVersion
        /// <summary>
        /// Gets the database version.
        /// </summary>
        public double GetDatabaseVersion(ITellaLinConnection connection)
        {
            LogService.LogMethodInvocation(GetType(), "GetDatabaseVersion");

            // The persister is opened and disposed at once. Only afterwards is
            // PhysicalDatabaseVersion read from the connection and logged.
            GetPersister(connection).Dispose();

            LogService.LogFieldContent(GetType(),
              "PhysicalDatabaseVersion",
              connection.PhysicalDatabaseVersion);

            return connection.PhysicalDatabaseVersion;
        }

        /// <summary>
        /// Creates a connection.
        /// </summary>
        public ITellaLinConnection CreateConnection()
        {
            ITellaLinConnection connection = new TellaLinConnection();
            // The expected version 6.3 is also the literal that CreateDatabase writes into the new
            // version record, so the two values should change together.
            connection.DatabaseVersion = 6.3;
            connection.ExtendWebServiceUrl = true;
            return connection;
        }
        #endregion

        #region CreateDatabase
        /// <summary>
        /// Creates the database.
        /// </summary>
        public void CreateDatabase(ITellaLinConnection connection)
        {
            LogService.LogMethodInvocation(GetType(), "CreateDatabase", connection.ConnectionString);

            // Both scripts run on one persister, in order: schema DDL first, then the baseline
            // script. Each failing statement goes to LogSqlScriptFile, which decides whether
            // execution continues.
            using (INativePersister persister = GetPersister(connection) as INativePersister)
            {
                // The script name depends on the connection's database type. A type value X gives
                // "TellaLin.X.ddl", looked up under StartUpPath + SQL_DIRECTORY.
                string fileName = String.Format("TellaLin.{0}.ddl", connection.TpDatabaseType);
                SqlFile sql = new SqlFile(StartUpPath + SQL_DIRECTORY + fileName);
                sql.ExecuteScript(persister, LogSqlScriptFile);
                sql.Dispose();

                fileName = String.Format("baseline.{0}.sql", connection.TpDatabaseType);
                // The baseline script is first passed through TranslateFile. This runs a
                // translated temporary copy, or the original path if translation failed.
                sql = new SqlFile(TranslateFile(StartUpPath + SQL_DIRECTORY + fileName));
                sql.ExecuteScript(persister, LogSqlScriptFile);
                sql.Dispose();
            }

            // Invariant culture keeps the stored version as "6.3" with a dot on every locale.
            // IsInconsistent starts false, so IsDatabaseValid accepts the new database.
            AppVersion version = new AppVersion();
            version.AppKey = "Tp";
            version.InstallDate = TimeHelper.Now();
            version.IsInconsistent = false;
            version.Version = 6.3.ToString(CultureInfo.InvariantCulture.NumberFormat);

            // The record is saved through a new persister, separate from the one used for the
            // scripts.
            using (ObjectMapper mapper = new ObjectMapper(new UniversalFactory(), GetPersister(connection)))
            {
                mapper.FlatSave(version);
            }

            // This call passes null as the key, whereas the logical transaction methods pass "Tp".
            AuditTrailHelper.ResetVersionCache(connection.ConnectionString, null);

        }

        /// <summary>
        /// Error callback for SqlFile.ExecuteScript. It logs each failing statement as an error and
        /// stops the script unless the statement text contains "DROP TABLE" or "REFERENCES
        /// TP_ANWENDER", ignoring case. For example, a failing "drop table X" lets execution
        /// continue, and a failing INSERT stops it.
        /// </summary>
        private void LogSqlScriptFile(string sql, SqlCoreException exception, out bool continueExecution)
        {
            IoC.TechLogService.LogError(GetType(), sql);

            continueExecution = false;
            if (sql.IndexOf("DROP TABLE", StringComparison.InvariantCultureIgnoreCase) >= 0)
                continueExecution = true;

            if (sql.IndexOf("REFERENCES TP_ANWENDER", StringComparison.InvariantCultureIgnoreCase) >= 0)
                continueExecution = true;
        }

        /// <summary>
        /// Reads the whole script, applies StringHelper.Translate, writes the result to a new
        /// temporary file and returns that file's path. Any exception is logged, and the original
        /// path is returned, so the script then runs untranslated.
        /// </summary>
        private string TranslateFile(string file)
        {
            try
            {
                string sql = File.ReadAllText(file);
                string tempFileName = Path.GetTempFileName();
                File.WriteAllText(tempFileName, StringHelper.Translate(sql));
                return tempFileName;
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(), ex);
                return file;
            }
        }

        #endregion CreateDatabase


        /// <summary>
        /// Checks the database integrity.
        /// </summary>
        public List<IIntegrityInfo> CheckDatabaseIntegrity(ITellaLinConnection connection)
        {
            using (ObjectMapper mapper = CreateMapper(connection))
            {
                // Checks integrity against the types in Mappings and converts each result with
                // IntegrityInfoMapping.ToIntegrityInfo. The final ToList runs inside the using
                // block, so all results exist before the mapper is disposed.
                return mapper.Persister.Integrity.CheckIntegrity(Mappings, mapper).ToList().Select(IntegrityInfoMapping.ToIntegrityInfo).ToList();
            }
        }


        #region BeginLogicalTransaction
        /// <summary>
        /// Begins the logical transaction.
        /// </summary>
        public void BeginLogicalTransaction(ITellaLinConnection connection)
        {
            // Works on a clone of the latest version record. An already set IsInconsistent flag
            // means a logical transaction is open, so starting another throws
            // InvalidOperationException.
            AppVersion appVersion = GetAppVersion(connection).Clone<AppVersion, IAppVersion>();

            if (appVersion.IsInconsistent)
                throw new InvalidOperationException();

            // The flag is saved as true until CommitLogicalTransaction clears it. If that commit
            // never runs, IsDatabaseValid throws DatabaseIsInconsistentException on the next
            // check.
            appVersion.IsInconsistent = true;

            using (ObjectMapper mapper = new ObjectMapper(new UniversalFactory(), GetPersister(connection)))
            {
                mapper.FlatSave(appVersion);
            }
            // Called after the save, with "Tp", the same key GetAppVersion uses when reading the
            // latest version.
            AuditTrailHelper.ResetVersionCache(connection.ConnectionString, "Tp");
        }
        #endregion

        #region CommitLogicalTransaction
        /// <summary>
        /// Commits the logical transaction.
        /// </summary>
        public void CommitLogicalTransaction(ITellaLinConnection connection)
        {
            // Mirrors BeginLogicalTransaction: the flag must already be true, otherwise
            // InvalidOperationException is thrown, and it is then saved as false.
            AppVersion appVersion = GetAppVersion(connection).Clone<AppVersion, IAppVersion>();

            if (!appVersion.IsInconsistent)
                throw new InvalidOperationException();

            appVersion.IsInconsistent = false;

            using (ObjectMapper mapper = new ObjectMapper(new UniversalFactory(), GetPersister(connection)))
            {
                mapper.FlatSave(appVersion);
            }
            AuditTrailHelper.ResetVersionCache(connection.ConnectionString, "Tp");
        }
        #endregion

        #endregion Private Methods

        #region DBAccess
        /// <summary>
        /// Gets the startup path.
        /// </summary>
        /// <value>The startup path.</value>
        private string StartUpPath
        {
            get
            {
                // Takes the assembly's CodeBase URI, converts it to a local file path and returns
                // that file's directory. The SQL script paths in CreateDatabase are built from
                // this directory.
                Uri uri = new Uri(Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath), UriKind.Absolute);
                return uri.LocalPath;
            }
        }

        /// <summary>
        /// Builds a new list on every access. It is the set of mapped types whose integrity
        /// CheckDatabaseIntegrity checks.
        /// </summary>
        public static List<Type> Mappings
        {
                get
                {
                      return new System.Collections.Generic.List<System.Type>()
                      {
                          typeof(PrilaVia.Model.PublicHolidays.Ascension),
                          typeof(PrilaVia.Model.PublicHolidays.AshWednesday),
                          typeof(PrilaVia.Model.PublicHolidays.CorpusChristi),
                          typeof(PrilaVia.Model.PublicHolidays.Country),
                          typeof(PrilaVia.Model.PublicHolidays.District),
                          typeof(PrilaVia.Model.PublicHolidays.EasterDay),
                          typeof(PrilaVia.Model.PublicHolidays.EasterMonday),
                          typeof(PrilaVia.Model.PublicHolidays.FixHoliday),
                          typeof(PrilaVia.Model.PublicHolidays.GoodFriday),
                          typeof(PrilaVia.Model.PublicHolidays.NumberedWeekday),
                          typeof(PrilaVia.Model.PublicHolidays.Pentecost),
                          typeof(PrilaVia.Model.PublicHolidays.ShroveTuesday),
                          typeof(PrilaVia.Model.PublicHolidays.WeekdayAfterDate),
                          typeof(PrilaVia.Model.PublicHolidays.WeekdayAfterHoliday),
                          typeof(TellaLin.Common.DataAccess.AppVersion),
                          typeof(TellaLin.Dao.Users.User),
						  typeof(TellaLin.Dao.Users.UserPicture),
						  typeof(TellaLin.Dao.Projects.Project),
						  typeof(TellaLin.Dao.TimeEntries.TimeEntry),
						  typeof(TellaLin.Dao.Users.Summary),
						  typeof(TellaLin.Dao.Users.Workday),
						  typeof(TellaLin.Dao.Users.WorkModel),
						  typeof(TellaLin.Dao.Projects.Task),
						  typeof(TellaLin.Dao.Settings.NorneRexSettings),
						  typeof(TellaLin.Dao.TimeEntries.ActiveTimeEntry),
						  typeof(TellaLin.Dao.TimeEntries.ChangeRequestTimeEntry),
						  typeof(TellaLin.Dao.Settings.TipSetting),
						  typeof(TellaLin.Dao.TimeEntries.TimeEntryFilter),
						  typeof(TellaLin.Dao.Licensing.ApplicationLicense),
						  typeof(TellaLin.Dao.Licensing.UserLicense),
						  typeof(TellaLin.Dao.Projects.ProjectUserRelation),
						  typeof(TellaLin.Dao.Customers.Customer),
						  typeof(TellaLin.Dao.Groups.UserGroup),
						  typeof(TellaLin.Dao.Groups.UserGroupMember),
						  typeof(TellaLin.Dao.Users.YearlySummary),
						  typeof(TellaLin.Dao.Users.YearlySummaryStatics),
						  typeof(TellaLin.Dao.Settings.TpSetting),
						  typeof(TellaLin.Dao.Settings.TpExtension),
						  typeof(TellaLin.Dao.MobileSync.ConnectedDevice),
						  typeof(TellaLin.Dao.TimeEntries.Approver),
						  typeof(TellaLin.Dao.TimeEntries.CoverPerson),
						  typeof(TellaLin.Dao.CustomFields.CustomField),
						  typeof(TellaLin.Dao.CustomFields.ActiveTimeEntryCustomField),
						  typeof(TellaLin.Dao.CustomFields.ChangeRequestTimeEntryCustomField),
						  typeof(TellaLin.Dao.CustomFields.CustomerCustomField),
						  typeof(TellaLin.Dao.CustomFields.EmployeeCustomField),
						  typeof(TellaLin.Dao.CustomFields.ProjectCustomField),
						  typeof(TellaLin.Dao.CustomFields.TaskCustomField),
						  typeof(TellaLin.Dao.CustomFields.TimeEntryCustomField),
						  typeof(TellaLin.Dao.CustomFields.UserGroupCustomField),
						  typeof(TellaLin.Dao.CustomFields.SummaryCustomField),
						  typeof(TellaLin.Common.DataAccess.JoinId),
						  typeof(TellaLin.Dao.Documents.DocumentType),
						  typeof(TellaLin.Dao.Documents.DocumentContent),
						  typeof(TellaLin.Dao.Documents.Folder),
						  typeof(TellaLin.Dao.Documents.ActiveTimeEntryDocument),
						  typeof(TellaLin.Dao.Documents.CustomerDocument),
						  typeof(TellaLin.Dao.Documents.EmployeeDocument),
						  typeof(TellaLin.Dao.Documents.ProjectDocument),
						  typeof(TellaLin.Dao.Documents.TaskDocument),
						  typeof(TellaLin.Dao.Documents.TimeEntryDocument),
						  typeof(TellaLin.Dao.Documents.UserGroupDocument),
						  typeof(TellaLin.Dao.Documents.SummaryDocument),
						  typeof(TellaLin.Dao.Reporting.SalaryExportHistory),
						  typeof(TellaLin.Dao.Reporting.SalaryExport),
						  typeof(TellaLin.Dao.Admin.ItSupport),
                          typeof(AuditData),
                          typeof(TellaLin.Dao.AuditTrail.AuditObject)
                      };
                }
        }

        #endregion DBAccess


        #region WCF

        public IEnumerable<IIntegrityInfo> CheckDatabaseIntegrity(string connectionString)
        {
          // Wraps the raw connection string in a TellaLinConnection and reuses the
          // connection-based integrity check.
          TellaLinConnection connection = new TellaLinConnection(connectionString);
          return CheckDatabaseIntegrity(connection);
        }


  	    public IAppVersion CurrentDatabaseVersion(string connectionString)
        {
            // Builds the connection through GetTellaLinConnection, so the result may be null just
            // as GetAppVersion can return null.
            return GetAppVersion(GetTellaLinConnection(connectionString));
        }

        #endregion WCF
    }


}
