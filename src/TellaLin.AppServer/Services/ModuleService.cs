/*
 * A WCF service that lets remote callers read a tenant user's permissions, back up and update a
 * tenant's database, and list available module and server updates. The tenant is always found
 * through its customer token, which maps to a stored database connection string. The methods that
 * take a TpAuthentication first pass it to IInternalAuthentication. Backups branch by database
 * type: SQLite files are copied, MariaDB is dumped to an SQL script, and SQL Server runs its own
 * BACKUP. Dependencies are looked up in the IoC container on every call, so one concurrent
 * instance keeps no shared state of its own.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Data;
using PrilaVia.Data.SqlServer;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Configuration;
using TellaLin.AppServer.Controllers;
using TellaLin.AppServer.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Dao;
using TellaLin.Interfaces.ModuleProvider;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.AppServer.Services
{
    /// <summary>
    /// The module service (Api/TpModules.svc) as 018's ModuleServiceClient calls it.
    /// </summary>
    [ServiceContract]
    public interface IModuleService
    {
        /// <summary>
        /// Errors are reported in a TpFault, as return value or out parameter, with null meaning
        /// success; callers must check it before using any result.
        /// </summary>
        [OperationContract]
        TpFault BackupDatabase(TpAuthentication authentication, string customerToken = null);

        [OperationContract]
        List<TellaLinModule> GetModuleUpdates(string culture);

        [OperationContract]
        List<string> GetPermissionsForUser(out TpFault fault, string customerToken, string logonName);

        [OperationContract]
        TellaLinServer GetServerUpdate(string culture);

        [OperationContract]
        bool IsDatabaseUpdateAvailable(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        TpFault UpdateDatabase(out bool didRunUpdates, TpAuthentication authentication);
    }

    /// <summary>
    /// Permissions, database updates and backups of the tenants, and the available updates of the installed modules
    /// and of this server, for the update provider and the web sign-on.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class ModuleService : IModuleService
    {
        /// <summary>
        /// Looked up in the container on every access rather than kept in a field. With
        /// InstanceContextMode.Single and ConcurrencyMode.Multiple, one instance serves all calls
        /// at once, so the class holds no fields that calls share.
        /// </summary>
        private static IMandantenConfigHandler MandantenConfigHandler => IoC.Kernel.Get<IMandantenConfigHandler>();

        private static AppSettings AppSettings => IoC.Kernel.Get<AppSettings>();

        /// <summary>
        /// The server's own database page names the tenant; the update provider signs on as the tenant's technical user.
        /// </summary>
        public TpFault BackupDatabase(TpAuthentication authentication, string customerToken = null)
        {
            // On the customer-token path fault stays null, so only the authentication path can end
            // the method at the fault check below.
            TpFault fault = null;
            // A given customer token selects the tenant without any authentication check; only
            // without a token does the caller's authentication decide the tenant.
            var connectionString = customerToken != null
                ? MandantenConfigHandler.GetDbConnectionStringByCustomerToken(customerToken)
                : TenantConnectionString(authentication, out fault);
            if (fault != null)
            {
                return fault;
            }
            // Reached with no fault when the token names no configured tenant, or when
            // authentication passed but the tenant has no stored connection.
            if (string.IsNullOrEmpty(connectionString))
            {
                return TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.MandantenNotFound);
            }

            try
            {
                var connection = new TellaLinConnection(connectionString);
                // CreateDirectory does nothing when the folder already exists, so repeated backups
                // reuse it.
                Directory.CreateDirectory(AppSettings.BackupFolder);
                // The base name is the SQLite file name without its extension, or else the
                // database name, followed by the local time to the second. For example, database
                // Sales gives Sales_yyyyMMdd_HHmmss, and each case below appends its own
                // extension.
                var name = Path.Combine(AppSettings.BackupFolder, (connection.TpDatabaseType == TpDatabaseType.Sqlite ? Path.GetFileNameWithoutExtension(connection.DatabaseFile) : connection.DatabaseName)
                                                                  + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture));
                IoC.TechLogService.LogInformation(GetType(), "Backup " + connection.HardenedDisplayName + " to " + name);
                switch (connection.TpDatabaseType)
                {
                    case TpDatabaseType.Sqlite:
                        // File.Copy refuses an existing target, so a second backup within the same
                        // second throws, and the catch returns it as a fault.
                        File.Copy(connection.DatabaseFile, name + Path.GetExtension(connection.DatabaseFile));
                        break;
                    case TpDatabaseType.MariaDb:
                        // The MariaDB backup is a script of CREATE and INSERT statements built by
                        // WriteTablesAndRows.
                        WriteTablesAndRows(connection, name + ".sql");
                        break;
                    case TpDatabaseType.SqlServer:
                        // The using block closes the SQL Server connection even when the BACKUP
                        // statement throws.
                        using (var database = new SqlPersister())
                        {
                            // A trusted connection connects without user name and password;
                            // otherwise the stored credentials are passed.
                            if (connection.TrustedConnection)
                                database.Connect(connection.DatabaseName, connection.ServerName);
                            else
                                database.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
                            // The database server writes the file, into the backup folder as seen from its machine.
                            database.ExecuteWithParameter("BACKUP DATABASE " + database.Quote(connection.DatabaseName) + " TO DISK = " + database.ParameterName(1), name + ".bak");
                        }
                        break;
                    default:
                        // Any other database type ends in the catch below and reaches the caller
                        // as a fault, not as an exception.
                        throw new NotSupportedException(connection.TpDatabaseType.ToString());
                }
            }
            catch (Exception ex)
            {
                // Every failure, including an unsupported database type, is logged and turned into
                // a fault for the caller.
                IoC.TechLogService.LogException(GetType(), ex);
                return new TpFault(ex);
            }
            return null;
        }

        /// <summary>
        /// The installed modules whose version is older than the one in the update description.
        /// </summary>
        public List<TellaLinModule> GetModuleUpdates(string culture)
        {
            // The availability flag is discarded; instead, each module is compared with the
            // description's version below.
            var updateInfo = GetUpdateInfo(out _);
            // A null description yields an empty list. A module qualifies when CompareTo returns a
            // positive value. Every qualifying module gets the same online version and links from
            // the one description. An unknown culture name, or a module version string that
            // System.Version cannot parse, throws out of this method.
            return IoC.Kernel.Get<IModuleUpdateProvider>().GetInstalledModules()
                .Where(module => updateInfo != null && updateInfo.CompareTo(new Version(module.ModuleVersion.Version)) > 0)
                .Select(module => new TellaLinModule
                {
                    Key = module.ModuleKey,
                    Name = module.GetModuleName(new CultureInfo(culture)),
                    Version = module.ModuleVersion.Version,
                    OnlineVersion = updateInfo.Version,
                    InformationUri = updateInfo.InfoUrl,
                    DownloadUrl = updateInfo.DownloadUrl
                })
                .ToList();
        }

        /// <summary>
        /// The functions the user has in the tenant's database, as the services grant them to the user's rights.
        /// </summary>
        public List<string> GetPermissionsForUser(out TpFault fault, string customerToken, string logonName)
        {
            // This path has no authentication check: the customer token and the logon name alone
            // decide whose permissions are returned.
            var connectionString = MandantenConfigHandler.GetDbConnectionStringByCustomerToken(customerToken);
            if (string.IsNullOrEmpty(connectionString))
            {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.MandantenNotFound);
                return null;
            }

            // A fresh connection object is built for each call from the stored connection string.
            var user = IoC.Kernel.Get<IUserService>().GetCurrentUser(new TellaLinConnection(connectionString), logonName);
            if (user == null)
            {
                fault = TpAuthenticationFaultFactory.CreateAuthenticationFault(AuthenticationFailure.FalseUser);
                return null;
            }

            fault = null;
            // The user's rights are passed as their string form to every installed module. The
            // functions from all modules are concatenated, and duplicates are kept.
            return IoC.Kernel.Get<ITechModuleProvider>().GetInstalledModules().SelectMany(m => m.EvaluateAllowedFunctions(user.Rights.ToString())).ToList();
        }

        /// <summary>
        /// This server with the version of the update description, when that is newer; else null.
        /// </summary>
        public TellaLinServer GetServerUpdate(string culture)
        {
            // Returns null when no update is available; otherwise Version is the version of the
            // running assembly.
            var updateInfo = GetUpdateInfo(out var isUpdateAvailable);
            return isUpdateAvailable
                ? new TellaLinServer
                {
                    Version = GetType().Assembly.GetName().Version.ToString(),
                    OnlineVersion = updateInfo.Version,
                    InformationUri = updateInfo.InfoUrl,
                    DownloadUri = updateInfo.DownloadUrl
                }
                : null;
        }

        public bool IsDatabaseUpdateAvailable(out TpFault fault, TpAuthentication authentication)
        {
            var connectionString = TenantConnectionString(authentication, out fault);
            // Short-circuits: when authentication fails, the pending update steps are not looked
            // up and the method returns false with the fault.
            return fault == null && GetUpdateServices(connectionString).Any();
        }

        /// <summary>
        /// Runs the pending update steps round by round, as the database page does, until none is left or one fails.
        /// </summary>
        public TpFault UpdateDatabase(out bool didRunUpdates, TpAuthentication authentication)
        {
            // Set first so that every early return reports that nothing ran.
            didRunUpdates = false;
            var connectionString = TenantConnectionString(authentication, out var fault);
            if (fault != null)
            {
                return fault;
            }

            try
            {
                // The steps are looked up again after each round, because finishing one step can
                // make others pending; the loop ends only when a fresh lookup finds none.
                for (var updates = GetUpdateServices(connectionString); updates.Any(); updates = GetUpdateServices(connectionString))
                {
                    foreach (var update in updates)
                    {
                        // A throwing step stops the remaining ones. didRunUpdates stays true if
                        // earlier steps ran, even though a fault is returned.
                        update.DoUpdate(connectionString);
                        didRunUpdates = true;
                    }
                }
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(), ex);
                return new TpFault(ex);
            }
            return null;
        }

        /// <summary>
        /// The configured connection of the caller's tenant, once the caller is let in.
        /// </summary>
        private static string TenantConnectionString(TpAuthentication authentication, out TpFault fault)
        {
            // Evaluate returns null and sets fault when the caller is refused; the connection is
            // looked up only after it succeeds.
            return IoC.Kernel.Get<IInternalAuthentication>().Evaluate(authentication, out fault) == null
                ? null
                : MandantenConfigHandler.GetDbConnectionStringByCustomerToken(authentication.CustomerToken);
        }

        private static WebUpdateInfo GetUpdateInfo(out bool isUpdateAvailable)
        {
            // A new CachedWebUpdateInfo is built on every call from the logger and the settings.
            isUpdateAvailable = new CachedWebUpdateInfo(new WebUpdateService(IoC.TechLogService, AppSettings)).IsUpdateAvailable(out var updateInfo);
            return updateInfo;
        }

        /// <summary>
        /// The pending update steps, as the database page finds them.
        /// </summary>
        private static List<IUpdateService> GetUpdateServices(string connectionString) => DatabaseController.GetUpdateServices(IoC.Kernel.Get<ModuleHelper>(), connectionString);

        /// <summary>
        /// Each table as its CREATE statement and one INSERT per row, then each view as its CREATE statement.
        /// </summary>
        private static void WriteTablesAndRows(ITellaLinConnection connection, string file)
        {
            // Always connects with user name and password; there is no trusted-connection branch
            // here.
            using (var database = new MariaDbPersister())
            using (var writer = new StreamWriter(file))
            {
                database.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
                // Written first so that a restore can create tables and insert rows in any order,
                // whatever foreign keys refer to.
                writer.WriteLine("SET FOREIGN_KEY_CHECKS = 0;");
                // Column 0 of SHOW FULL TABLES is the table name; filtering by Table_type keeps
                // views for the second pass.
                foreach (DataRow table in database.FillTable("SHOW FULL TABLES WHERE Table_type = 'BASE TABLE'").Rows)
                {
                    var name = database.Quote((string)table[0]);
                    // Column 1 of the SHOW CREATE TABLE result holds the CREATE statement itself.
                    writer.WriteLine(database.FillTable("SHOW CREATE TABLE " + name).Rows[0][1] + ";");
                    // Each table's rows are read completely by one query before they are written.
                    foreach (DataRow row in database.FillTable("SELECT * FROM " + name).Rows)
                    {
                        // The values follow the column order and no column list is given, so a
                        // restore needs tables with the same column order, as the CREATE
                        // statements above give.
                        writer.WriteLine("INSERT INTO " + name + " VALUES (" + string.Join(", ", row.ItemArray.Select(SqlLiteral)) + ");");
                    }
                }
                // Views are written after all tables, so the tables they select from already exist
                // when the script is replayed.
                foreach (DataRow view in database.FillTable("SHOW FULL TABLES WHERE Table_type = 'VIEW'").Rows)
                {
                    writer.WriteLine(database.FillTable("SHOW CREATE VIEW " + database.Quote((string)view[0])).Rows[0][1] + ";");
                }
            }
        }

        /// <summary>
        /// Turns one cell into an SQL literal. DBNull becomes NULL, and bytes 0x0A 0xFF become
        /// X'0AFF'. Dates keep microseconds, written as 'yyyy-MM-dd HH:mm:ss.ffffff'. Booleans and
        /// numbers use the invariant culture, so 1.5 stays 1.5, and true becomes True. Everything
        /// else, including char, is quoted with backslashes doubled and quotes doubled, so O'Brien
        /// becomes 'O''Brien'.
        /// </summary>
        private static string SqlLiteral(object value)
        {
            switch (value)
            {
                case DBNull _:
                    return "NULL";
                case byte[] bytes:
                    return "X'" + BitConverter.ToString(bytes).Replace("-", string.Empty) + "'";
                case DateTime date:
                    return "'" + date.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "'";
                // Because && binds tighter than ||, this reads as Boolean or any type code from
                // SByte to Decimal, which covers all integer and floating types.
                case IConvertible number when number.GetTypeCode() == TypeCode.Boolean || number.GetTypeCode() >= TypeCode.SByte && number.GetTypeCode() <= TypeCode.Decimal:
                    return Convert.ToString(value, CultureInfo.InvariantCulture);
                default:
                    return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("\\", "\\\\").Replace("'", "''") + "'";
            }
        }
    }
}
