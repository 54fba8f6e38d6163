/*
 * Takes a database from 4.8 to 4.90. Besides the pre script per database type, it lists three
 * extra SQL files through ExternalSqlServerFiles. The code step is empty. The version is written
 * and a logical transaction opened in BeginUpdate, and the transaction is committed in
 * CommitUpdate.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 4.9.0
    /// </summary>
    public class UpdateTo490: DatabaseUpdate
    {
        protected override string[] ExternalSqlServerFiles
        {
            get
            {
                // A new three-element array is built on every read of the property, so a caller
                // that changes the returned array does not affect later reads.
                return new string[]
                {
                    "UpdateProjectTrigger390.sql",
                    "AuditDataReadonlyTrigger.sql",
                    "AuditObjectsReadonlyTrigger.sql"
                };
            }
        }
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // Produces "update490." followed by the dbType enum name and ".sql".
            return "update490." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This matches the "4.80" that UpdateTo480 records, since 4.80 and 4.8 are equal.
            return version == 4.8;
        }
        /// <summary>
        /// There is no code migration, and currentStep is returned unchanged.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is written before BeginLogicalTransaction is called.
            SetVersion(connection, "4.90");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }
        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
