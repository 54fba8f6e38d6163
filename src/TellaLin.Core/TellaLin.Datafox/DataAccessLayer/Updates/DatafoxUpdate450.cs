/*
 * Datafox update step from exactly 4.40 to 4.50 for any database type. CheckUpdateVersion checks
 * only the stored version string, not the database type. GetSqlScript names an Access and a SQL
 * Server script, returns null for MariaDb and Sqlite, and throws ArgumentOutOfRangeException
 * otherwise. No post script is named and InternalUpdate is empty, so the script carries the whole
 * change.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Updates
{
    public class DatafoxUpdate450 : DatabaseUpdateBase
    {
        #region Constructor

        public DatafoxUpdate450(ITechLogService techLogService)
            : base("Datafox", techLogService)
        {
        }

        #endregion

        #region DatabaseUpdateBase Members

        protected override string UpdateToVersion => "4.50";

        public override bool CheckUpdateVersion(string connection)
        {
            var tellaLinConnection = new TellaLinConnection(connection);

            var appVersion = GetAppVersion(tellaLinConnection);
            // A null version record, or any version other than "4.40", returns false.
            return (appVersion != null && appVersion.Version == "4.40");
        }
        #endregion

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return "DatafoxUpdate450.Access.sql";

                case TpDatabaseType.SqlServer:
                    return "DatafoxUpdate450.SqlServer.sql";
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
