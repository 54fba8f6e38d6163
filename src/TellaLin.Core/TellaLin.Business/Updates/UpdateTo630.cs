/*
 * Upgrades a database from version 6.2 to 6.30. It runs a pre script chosen by database type,
 * lists one extra file through ExternalSqlServerFiles, and reports one more update step than the
 * base class. The code step does nothing. The version is written and a logical transaction begun,
 * and CommitUpdate commits it.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 6.3.0
    /// </summary>
    public class UpdateTo630: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // A type whose enum name is T maps to "update630.T.sql".
            return "update630." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This accepts 6.2, the same number as the "6.20" that UpdateTo620 writes.
            return version == 6.2;
        }

        public override int UpdateSteps
        {
            get
            {
                // The base class's count plus one; for example, 4 becomes 5.
                return base.UpdateSteps + 1;
            }
        }

        /// <summary>
        /// No code migration is done, and currentStep is left untouched.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {            
        }
        
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is recorded ahead of the logical transaction.
            SetVersion(connection, "6.30");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }

        /// <summary>
        /// Unlike the getters in the other updates, this auto-property initializer creates the
        /// array once per instance and returns that same array on every read.
        /// </summary>
        protected override string[] ExternalSqlServerFiles { get; } = new string[]
        {
            "UpdateGetLeadersWithSameUsers.sql"
        };
    }
}
