/*
 * Raises the Datafox schema version from exactly 1.80 to 1.95. Unlike the earlier steps,
 * CheckUpdateVersion does not filter on database type, so any connection whose recorded version is
 * 1.80 qualifies. GetSqlScript supplies separate Access and SQL Server script names, returns null
 * for MariaDb and Sqlite, and throws for any other type. No post script runs, and InternalUpdate
 * does no work.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Updates
{
    public class DatafoxUpdate195 : DatabaseUpdateBase
    {
        #region Constructor

        public DatafoxUpdate195(ITechLogService techLogService)
            : base("Datafox", techLogService)
        {
        }

        #endregion

        #region DatabaseUpdateBase Members

        protected override string UpdateToVersion => "1.95";

        public override bool CheckUpdateVersion(string connection)
        {
            var tellaLinConnection = new TellaLinConnection(connection);

            var appVersion = GetAppVersion(tellaLinConnection);
            // A null version record counts as not applicable.
            return (appVersion != null && appVersion.Version == "1.80");
        }
        #endregion

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return "DatafoxUpdate195.Access.sql";

                case TpDatabaseType.SqlServer:
                    return "DatafoxUpdate195.SqlServer.sql";
                case TpDatabaseType.MariaDb: case TpDatabaseType.Sqlite: return null;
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
