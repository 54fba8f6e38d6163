/*
 * Datafox database update step that raises the schema version to 1.50 by running a SQL Server
 * script. CheckUpdateVersion accepts a connection only when it targets SQL Server and the recorded
 * version is exactly 1.00, so this step applies to that single version. GetSqlScript names the
 * script per database type and returns null for Access, MariaDb and Sqlite. No post script runs,
 * and InternalUpdate adds no code step.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Updates
{
    public class DatafoxUpdate150 : DatabaseUpdateBase
    {
        #region Constructor

        public DatafoxUpdate150(ITechLogService techLogService)
            : base("Datafox", techLogService)
        {
        }

        #endregion

        #region DatabaseUpdateBase Members

        protected override string UpdateToVersion => "1.50";

        public override bool CheckUpdateVersion(string connection)
        {
            var tellaLinConnection = new TellaLinConnection(connection);
            // Only update for SQL Server.
            if (tellaLinConnection.TpDatabaseType != TpDatabaseType.SqlServer)
                return false;

            var appVersion = GetAppVersion(tellaLinConnection);
            // A missing version record (null) makes the step not applicable rather than failing.
            return (appVersion != null && appVersion.Version == "1.00");
        }
        #endregion

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                case TpDatabaseType.MariaDb: case TpDatabaseType.Sqlite:
                    return null;

                case TpDatabaseType.SqlServer:
                    return "DatafoxUpdate150.SqlServer.sql";
                default:
                    throw new System.ArgumentOutOfRangeException(nameof(dbType), dbType, "The given database type is not supported.");
            }
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }
    }
}
