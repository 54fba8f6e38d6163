/*
 * Updates one module's schema against a database given by connection string. DoUpdate raises
 * OnModuleUpdate before each script with a running step number, and lets the subclass add its own
 * work in InternalUpdate through the shared step counter. It ends by saving UpdateToVersion and
 * resetting the version cache for that connection and module. A subclass returns a script file
 * name per database type, and a null or empty name skips that script.
 */
using System;
using System.IO;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// One schema step of a module: the script, InternalUpdate, the post script, then the module's version row is set
    /// to <see cref="UpdateToVersion"/>. Scripts are read from the SqlScripts folder beside the assembly.
    /// </summary>
    public abstract class DatabaseUpdateBase : DataAccessBase, IUpdateService
    {
        protected DatabaseUpdateBase(string moduleKey, ITechLogService techLogService)
            : base(moduleKey, techLogService)
        {
        }

        public event ModuleUpdateInformDelegate OnModuleUpdate;

        public abstract bool CheckUpdateVersion(string connection);
        protected abstract string GetSqlScript(TpDatabaseType dbType);
        protected abstract string GetPostSqlScript(TpDatabaseType dbType);
        /// <summary>
        /// currentStep arrives as 2. Whatever value it holds on return is the step number reported
        /// for the post script.
        /// </summary>
        protected abstract void InternalUpdate(ITellaLinConnection connection, ref int currentStep);
        protected abstract string UpdateToVersion { get; }

        /// <summary>The script, the update itself and the post script.</summary>
        public virtual int UpdateSteps => 3;

        public void DoUpdate(string connectionString)
        {
            var connection = new TellaLinConnection(connectionString);
            // Worked example: if InternalUpdate leaves the counter alone, the first event reports
            // step 1, the counter becomes 2, and the post-script event also reports step 2. Step 3
            // is reported only if InternalUpdate increments the counter.
            var currentStep = 1;
            OnModuleUpdate?.Invoke(ModuleKey, UpdateToVersion, currentStep++, GetSqlScript(connection.TpDatabaseType));
            RunScript(connection, GetSqlScript(connection.TpDatabaseType));
            InternalUpdate(connection, ref currentStep);
            OnModuleUpdate?.Invoke(ModuleKey, UpdateToVersion, currentStep, GetPostSqlScript(connection.TpDatabaseType));
            RunScript(connection, GetPostSqlScript(connection.TpDatabaseType));
            // This is reached only when nothing above threw, so writing the version row is the
            // last action of an update.
            CommitLogicalTransaction(connection);
        }

        private void RunScript(ITellaLinConnection connection, string file)
        {
            // A null or empty name returns before any mapper is created or any file is opened.
            if (string.IsNullOrEmpty(file)) return;
            // The path is the assembly's directory plus SqlScripts plus the name, joined with
            // backslashes. A failing statement is handed to LogSqlScriptFile.
            using (var mapper = CreateMapper(connection))
            using (var sql = new SqlFile(Path.GetDirectoryName(GetType().Assembly.Location) + @"\SqlScripts\" + file))
                sql.ExecuteScript(mapper.Persister, LogSqlScriptFile);
        }

        /// <summary>Logs the failing statement and stops the script.</summary>
        protected virtual void LogSqlScriptFile(string sql, SqlCoreException exception, out bool continueExecution)
        {
            // Only the statement text is logged, not the exception. Because continueExecution is
            // set to false, the remaining statements stop after the first failure unless an
            // override sets it to true.
            TechLogService.LogError(GetType(), sql);
            continueExecution = false;
        }

        /// <summary>The module's version row, or null when it has none.</summary>
        protected IAppVersion GetAppVersion(ITellaLinConnection connection)
        {
            try
            {
                using (var mapper = CreateMapper(connection))
                {
                    var version = AuditTrailHelper.GetLatestVersion(mapper.Persister, connection.ConnectionString, ModuleKey);
                    return version == null || version.Version == "0.0.0.0" ? null : version;
                }
            }
            catch (SqlCoreException)
            {
                // Any SqlCoreException raised while reading is swallowed and reported as no
                // version, rather than failing the caller.
                return null;
            }
        }

        /// <summary>Stores <see cref="UpdateToVersion"/> as the module's consistent version.</summary>
        protected virtual void CommitLogicalTransaction(ITellaLinConnection connection)
        {
            var version = GetAppVersion(connection)?.Clone<AppVersion, IAppVersion>() ?? new AppVersion { AppKey = ModuleKey, InstallDate = TimeHelper.Now() };
            version.Version = UpdateToVersion;
            // The flag is cleared on every commit, whatever it held before.
            version.IsInconsistent = false;
            using (var mapper = CreateMapper(connection))
                mapper.FlatSave(version);
            // The reset happens only after the save has completed, and only for this connection
            // string and module key.
            AuditTrailHelper.ResetVersionCache(connection.ConnectionString, ModuleKey);
        }
    }
}
