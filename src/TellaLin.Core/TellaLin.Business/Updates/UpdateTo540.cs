/*
 * Takes a database from 5.3 to 5.40. It uses a pre script chosen by database type and has no post
 * script and no code step. BeginUpdate records the version and begins a logical transaction, and
 * CommitUpdate commits it.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.4.0
    /// </summary>
    public class UpdateTo540: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // Produces "update540." plus the dbType enum name plus ".sql".
            return "update540." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 5.3 equals the "5.30" written by UpdateTo530 when compared exactly as a double.
            return version == 5.3;
        }

        /// <summary>
        /// No code migration is done, and currentStep is unchanged.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is written ahead of the logical transaction.
            SetVersion(connection, "5.40");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
