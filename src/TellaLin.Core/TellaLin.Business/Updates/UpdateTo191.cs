/*
 * Moves a database at version 1.9 to 1.91: it names a SQL script per database type to run first
 * and none afterwards, then records the new version before opening a logical transaction that
 * CommitUpdate closes.
 */
using TellaLin.Business.UpdateHelper;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates {
    public class UpdateTo191 : DatabaseUpdate {
        protected override string GetPreSqlScript(TpDatabaseType dbType) {
            // The enum value's name is appended to the path, so each database type gets its own
            // script file.
            return @"\update191." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) {
            return null;
        }

        protected override bool CanVersionUpdated(double version) {
            return version == 1.9;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) {
        }

        protected override void BeginUpdate(ITellaLinConnection connection) {
            SetVersion(connection, "1.91");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection) {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
