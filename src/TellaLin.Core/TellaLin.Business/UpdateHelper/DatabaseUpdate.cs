using System;
using System.IO;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.AuditTrail;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Business.UpdateHelper
{
    /// <summary>Progress texts that carry no resource of their own.</summary>
    public enum DatabaseUpdateResources
    {
        Empty
    }

    /// <summary>
    /// One step of the TellaLin database schema: BeginUpdate, the pre script, the SQL Server files, InternalUpdate,
    /// the post script, CommitUpdate. Scripts are read from the SqlScripts folder beside the assembly.
    /// </summary>
    public abstract class DatabaseUpdate : BusinessServiceBase, TellaLin.Interfaces.UpdateService.IUpdateService
    {
        public const string MODULE_KEY = "TpCoreDb";

        private string version;

        public event ModuleUpdateInformDelegate OnModuleUpdate;

        protected abstract string GetPreSqlScript(TpDatabaseType dbType);
        protected abstract string GetPostSqlScript(TpDatabaseType dbType);
        protected abstract bool CanVersionUpdated(double version);
        protected abstract void InternalUpdate(ITellaLinConnection connection, ref int currentStep);
        protected abstract void BeginUpdate(ITellaLinConnection connection);
        protected abstract void CommitUpdate(ITellaLinConnection connection);

        /// <summary>Scripts run after the pre script on SQL Server only.</summary>
        protected virtual string[] ExternalSqlServerFiles => new string[0];

        /// <summary>The pre and the post script.</summary>
        public virtual int UpdateSteps => 2;

        protected string StartUpPath => Path.GetDirectoryName(new Uri(GetType().Assembly.CodeBase).LocalPath);

        public bool CheckUpdateVersion(string connection) => CheckUpdateVersion(GetTellaLinConnection(connection));

        public bool CheckUpdateVersion(ITellaLinConnection connection)
        {
            var appVersion = Factory.DatabaseProvider.GetAppVersion(connection);
            return CanVersionUpdated(appVersion == null ? 0 : ParseVersion(appVersion.Version));
        }

        public void DoUpdate(string connectionString) => DoUpdate(GetTellaLinConnection(connectionString));

        public void DoUpdate(ITellaLinConnection connection)
        {
            var currentStep = 1;
            BeginUpdate(connection);
            PublishInformation(GetType(), DatabaseUpdateResources.Empty, currentStep++, GetPreSqlScript(connection.TpDatabaseType));
            RunScript(connection, GetPreSqlScript(connection.TpDatabaseType));
            if (connection.TpDatabaseType == TpDatabaseType.SqlServer)
                foreach (var file in ExternalSqlServerFiles) RunScript(connection, file);
            InternalUpdate(connection, ref currentStep);
            PublishInformation(GetType(), DatabaseUpdateResources.Empty, currentStep, GetPostSqlScript(connection.TpDatabaseType));
            RunScript(connection, GetPostSqlScript(connection.TpDatabaseType));
            CommitUpdate(connection);
        }

        private void RunScript(ITellaLinConnection connection, string file)
        {
            if (string.IsNullOrEmpty(file)) return;
            // MariaDB and SQLite databases are created with the current schema (SqlScripts/TellaLin.<engine>.ddl),
            // so a step without a script of their own only moves the version on.
            if (connection.TpDatabaseType != TpDatabaseType.SqlServer && !System.IO.File.Exists(StartUpPath + SQL_DIRECTORY + file))
            {
                LogService.LogInformation(GetType(), "No " + file + "; nothing to change on " + connection.TpDatabaseType);
                return;
            }
            using (var persister = (INativePersister)GetPersister(connection))
            using (var sql = new SqlFile(StartUpPath + SQL_DIRECTORY + file))
                sql.ExecuteScript(persister, LogSqlScriptFile);
        }

        /// <summary>Logs the failing statement; only a failing DROP TABLE lets the script go on.</summary>
        private void LogSqlScriptFile(string sql, SqlCoreException exception, out bool continueExecution)
        {
            LogService.LogError(GetType(), sql);
            continueExecution = sql.IndexOf("DROP TABLE", StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        /// <summary>Stores the version this step brings the database to.</summary>
        protected void SetVersion(ITellaLinConnection connection, string newVersion)
        {
            var appVersion = Factory.DatabaseProvider.GetAppVersion(connection).Clone<AppVersion, IAppVersion>();
            appVersion.Version = newVersion;
            using (var mapper = CreateMapper(connection))
                mapper.FlatSave(appVersion);
            AuditTrailHelper.ResetVersionCache(connection.ConnectionString, "Tp");
            version = newVersion;
        }

        /// <summary>Tells listeners which step runs; the text is <paramref name="information"/> or the resource's name.</summary>
        protected void PublishInformation(object source, Enum resource, int step, string information = null)
        {
            OnModuleUpdate?.Invoke(MODULE_KEY, version, step, information ?? resource.ToString());
        }

        /// <summary>Tells listeners which step runs, with a text of its own.</summary>
        protected void PublishInformation(object source, string information, int step)
        {
            OnModuleUpdate?.Invoke(MODULE_KEY, version, step, information);
        }
    }
}
