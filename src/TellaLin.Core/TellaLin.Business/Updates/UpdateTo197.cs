/*
 * Moves a database at version 1.95 straight to 1.97: it names a SQL script per database type to
 * run first and none afterwards, and writes the new version before the logical transaction that
 * CommitUpdate commits.
 */
using TellaLin.Business.UpdateHelper;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates {
    public class UpdateTo197 : DatabaseUpdate {
        protected override string GetPreSqlScript(TpDatabaseType dbType) {
            return @"\update197." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) {
            return null;
        }

        protected override bool CanVersionUpdated(double version) {
            return version == 1.95;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) {
        }

        protected override void BeginUpdate(ITellaLinConnection connection) {
            SetVersion(connection, "1.97");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection) {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
