/*
 * Upgrades a database from version 4.6 to 4.61. It uses one pre script per database type and no
 * post script, and its code step is empty. The version is set, and then a logical transaction is
 * opened that CommitUpdate commits.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 4.6.1
    /// </summary>
    public class UpdateTo461: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // A type whose enum name is T resolves to "update461.T.sql".
            return "update461." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 4.6 equals the "4.60" that UpdateTo460 writes, compared exactly as a double.
            return version == 4.6;
        }

        /// <summary>
        /// No code migration is needed, so currentStep stays as it was passed in.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // SetVersion comes ahead of BeginLogicalTransaction.
            SetVersion(connection, "4.61");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
