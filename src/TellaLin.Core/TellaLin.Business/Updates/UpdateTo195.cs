/*
 * Moves a database at version 1.94 to 1.95: the script path joins 195 with the database type name,
 * no later script is named, and the new version is recorded before a logical transaction begins.
 */
using TellaLin.Business.UpdateHelper;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates {
    public class UpdateTo195 : DatabaseUpdate {
        protected override string GetPreSqlScript(TpDatabaseType dbType) {
            return @"\update195." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) {
            return null;
        }

        protected override bool CanVersionUpdated(double version) {
            return version == 1.94;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) {
        }

        protected override void BeginUpdate(ITellaLinConnection connection) {
            // The version is written before BeginLogicalTransaction is called, so that write comes
            // ahead of the transaction opened here.
            SetVersion(connection, "1.95");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection) {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
