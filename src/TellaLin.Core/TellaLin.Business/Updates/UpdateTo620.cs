/*
 * Moves a database from 6.1 to 6.20. It runs the pre script for the database type and reports one
 * more step than the base class, and its code step is empty. BeginUpdate writes the version and
 * then begins a logical transaction, and CommitUpdate commits it.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 6.2.0
    /// </summary>
    public class UpdateTo620: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // The dbType enum name is inserted, for example "update620.<name>.sql".
            return "update620." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // Null means that no post script is named for any database type.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 6.1 equals the "6.10" written by UpdateTo610 when compared exactly as a double.
            return version == 6.1;
        }

        public override int UpdateSteps
        {
            get
            {
                // One is added to the base class's step count, so a base value of 5 is reported as
                // 6.
                return base.UpdateSteps + 1;
            }
        }
        
        /// <summary>
        /// This step is empty, so currentStep stays as given.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {            
        }
        
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // SetVersion runs before BeginLogicalTransaction.
            SetVersion(connection, "6.20");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }		
    }
}
