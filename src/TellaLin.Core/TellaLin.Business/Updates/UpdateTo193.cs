/*
 * Moves a database at version 1.91, the value UpdateTo191 writes, to 1.93: it picks a SQL script
 * per database type to run first and none afterwards, and stores the new version before opening
 * the logical transaction that CommitUpdate commits.
 */
using TellaLin.Business.UpdateHelper;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates {
    public class UpdateTo193 : DatabaseUpdate {
        protected override string GetPreSqlScript(TpDatabaseType dbType) {
            return @"\update193." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) {
            return null;
        }

        protected override bool CanVersionUpdated(double version) {
            // This is an exact double comparison, so only a stored 1.91 passes; 1.9 or 1.93 is
            // rejected.
            return version == 1.91;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) {
        }

        protected override void BeginUpdate(ITellaLinConnection connection) {
            SetVersion(connection, "1.93");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection) {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
