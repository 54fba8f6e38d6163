/*
 * Upgrades a database from version 4.7 to 4.80. Apart from a pre script chosen by database type,
 * it does no work of its own. BeginUpdate writes the version and opens a logical transaction, and
 * CommitUpdate commits that transaction.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{  
    /// <summary>
    /// TellaLin 4.8.0
    /// </summary>
    public class UpdateTo480: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // A database type with enum name T maps to "update480.T.sql".
            return "update480." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // No post script is named for any database type.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 4.7 is the same number as the "4.70" written by UpdateTo470.
            return version == 4.7;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is set first, and the logical transaction is started second.
            SetVersion(connection, "4.80");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
