/*
 * Datafox database update step that moves a SQL Server database recorded at exactly 1.60 to 1.80.
 * CheckUpdateVersion returns false for any other database type, and for a missing or different
 * version record. GetSqlScript returns the SQL Server script name and null for Access, MariaDb and
 * Sqlite, and it throws for unsupported types. No post script runs, and InternalUpdate does
 * nothing, so the schema change lives entirely in the script.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Updates
{
    public class DatafoxUpdate180 : DatabaseUpdateBase
    {
        #region Constructor

        public DatafoxUpdate180(ITechLogService techLogService)
            : base("Datafox", techLogService)
        {
        }

        #endregion

        #region DatabaseUpdateBase Members

        protected override string UpdateToVersion => "1.80";

        public override bool CheckUpdateVersion(string connection)
        {
            var tellaLinConnection = new TellaLinConnection(connection);
            // Only update for SQL Server.
            if (tellaLinConnection.TpDatabaseType != TpDatabaseType.SqlServer)
                return false;

            var appVersion = GetAppVersion(tellaLinConnection);
            // The stored version must be the string "1.60" exactly; any other value, or no record
            // at all, skips this step.
            return (appVersion != null && appVersion.Version == "1.60");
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
                    return "DatafoxUpdate180.SqlServer.sql";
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
