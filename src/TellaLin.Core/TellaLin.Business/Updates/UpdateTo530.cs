/*
 * Upgrades a database from version 5.2 to 5.30. A pre script named for the database type is its
 * only specific work, with no post script and no code step. The version is written, a logical
 * transaction is opened, and CommitUpdate commits it.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.3.0
    /// </summary>
    public class UpdateTo530: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // A type whose enum name is T maps to "update530.T.sql".
            return "update530." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // Null means that no post script is named for any database type.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This accepts exactly 5.2, which is the same number as the "5.20" from UpdateTo520.
            return version == 5.2;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is stored first, and the logical transaction is begun afterwards.
            SetVersion(connection, "5.30");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
