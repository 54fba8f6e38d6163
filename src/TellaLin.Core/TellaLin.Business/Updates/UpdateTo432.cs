/*
 * Upgrades a database from 4.31 to 4.32. It names a pre script for each database type and no post
 * script, and it performs no code work. The version is written, and a logical transaction is then
 * begun and later committed.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    public class UpdateTo432 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // For example, a database type whose enum name is T maps to "update432.T.sql".
            return "update432." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This accepts the "4.31" that UpdateTo431 records; any other value, such as 4.3, is
            // refused.
            return version == 4.31;
        }

        /// <summary>
        /// This step is empty, and currentStep is left unchanged.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "4.32");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
