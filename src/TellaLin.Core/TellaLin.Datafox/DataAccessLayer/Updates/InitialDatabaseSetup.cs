/*
 * Initial Datafox database setup that applies only when no app version can be read. It names a DDL
 * script and a follow-up init script for Access and SQL Server, and lets failing DROP TABLE
 * statements continue. Before the logical transaction is committed, it creates the internal codes
 * for the two Datafox code tables, and it targets version "4.51".
 */
namespace TellaLin.Datafox.DataAccessLayer.Updates
{
    using System;

    using PrilaVia.Data.Exceptions;

    using TellaLin.Common.DataAccess;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    public class InitialDatabaseSetup : DatabaseUpdateBase
    {
        /// <summary>
        /// Same value as the target version of DatafoxUpdate451, so a fresh setup and that update
        /// end at the same version.
        /// </summary>
        private const string CURRENT_DB_VERSION = "4.51";

        public InitialDatabaseSetup(PrilaVia.Utils.Logging.ITechLogService techLogService) : base(
            "Datafox", techLogService)
        {
        }

        /// <summary>
        /// Applies only when GetAppVersion returns null; any stored version, whatever its value,
        /// makes this step not apply.
        /// </summary>
        public override bool CheckUpdateVersion(string connection)
        {
            var conn = new TellaLinConnection(connection);
            var appVersion = this.GetAppVersion(conn);
            return appVersion == null;
        }

        protected override void LogSqlScriptFile(
            string sql,
            SqlCoreException exception,
            out bool continueExecution)
        {
            // The base class decides first, and the result is only changed afterwards for DROP
            // TABLE statements.
            base.LogSqlScriptFile(sql, exception, out continueExecution);

            // Ein DROP TABLE Fehler in den DDL Scripten soll nicht als Exception behandelt werden
            if (sql.IndexOf("DROP TABLE", StringComparison.InvariantCultureIgnoreCase) >= 0)
            {
                // The match ignores case, so "drop table Foo" also continues; any other failing
                // statement keeps the base class's decision.
                continueExecution = true;
            }
        }

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return "Datafox.Access.ddl";
                case TpDatabaseType.SqlServer:
                    return "Datafox.SqlServer.ddl";
                // MariaDB and SQLite return null here; unknown types throw.
                case TpDatabaseType.MariaDb: case TpDatabaseType.Sqlite: return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dbType), dbType, "The given database type is not supported.");
            }
        }

        /// <summary>
        /// The follow-up init script has the same type split as GetSqlScript: a file for Access and
        /// for SQL Server, null for MariaDB and SQLite, and an exception for any other type.
        /// </summary>
        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return "DatafoxInit.Access.sql";
                case TpDatabaseType.SqlServer:
                    return "DatafoxInit.SqlServer.sql";
                case TpDatabaseType.MariaDb: case TpDatabaseType.Sqlite: return null;
                default:
                    throw new ArgumentOutOfRangeException(nameof(dbType), dbType, "The given database type is not supported.");
            }
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            // do nothing, most of the things are coming from scripts
        }

        protected override void CommitLogicalTransaction(ITellaLinConnection connection)
        {
            // The codes are created on the same connection before the base commit runs, so they
            // are written inside the same logical transaction as the scripts.
            var codeFac = new InternalCodeFactory(this.ModuleKey, this.TechLogService);
            codeFac.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.DatafoxInputCode);
            codeFac.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.DatafoxTaskNumberType);

            // The base commit runs last, after both code tables have been filled.
            base.CommitLogicalTransaction(connection);
        }

        protected override string UpdateToVersion => CURRENT_DB_VERSION;
    }
}
