/*
 * Upgrades a database from version 5.6 to 5.70. The pre script chosen by database type is its only
 * specific change, with no post script and no code work. The version is written, then a logical
 * transaction is begun, and CommitUpdate commits it.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.7.0
    /// </summary>
    public class UpdateTo570: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // A type with enum name T maps to "update570.T.sql".
            return "update570." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // No post script is named for any database type.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This accepts 5.6, which equals the "5.60" that UpdateTo560 writes.
            return version == 5.6;
        }

        /// <summary>
        /// No code migration is done, and currentStep is left as passed in.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {            
        }
        
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is recorded before the logical transaction opens.
            SetVersion(connection, "5.70");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }		
    }
}
