/*
 * Takes a database from 5.8 to 5.90. It runs a pre script per database type and reports one more
 * update step than the base class does. Its code step is still empty. BeginUpdate writes the
 * version and begins a logical transaction, and CommitUpdate commits it.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.9.0
    /// </summary>
    public class UpdateTo590: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // Produces "update590." plus the dbType enum name plus ".sql".
            return "update590." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Only a stored value exactly equal to 5.8 is accepted.
            return version == 5.8;
        }

        public override int UpdateSteps
        {
            get
            {
                // This adds one to whatever the base class reports; for example, a base count of 3
                // becomes 4.
                return base.UpdateSteps + 1;
            }
        }

        /// <summary>
        /// This step is empty, and currentStep is not advanced here.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {            
        }
        
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is written before BeginLogicalTransaction.
            SetVersion(connection, "5.90");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
