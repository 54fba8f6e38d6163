/*
 * Moves a database from version 4.3 to 4.31. The per-type pre script is the only schema work. The
 * version write and the start of a logical transaction happen in BeginUpdate, and the commit
 * happens in CommitUpdate.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    public class UpdateTo431: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // Produces "update431." plus the database type's enum name plus ".sql".
            return "update431." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 4.3 is the same number as the "4.30" that UpdateTo430 writes.
            return version == 4.3;
        }

        /// <summary>
        /// There is no code-level migration step, and currentStep is returned as it was passed in.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // SetVersion runs before BeginLogicalTransaction.
            SetVersion(connection, "4.31");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
