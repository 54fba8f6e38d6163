/*
 * Moves a database at version 1.97, the value UpdateTo197 writes, to 2.30: it names a SQL script
 * per database type to run first and none afterwards, and records 2.30 before opening the logical
 * transaction that CommitUpdate commits.
 */
using TellaLin.Business.UpdateHelper;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates {
    public class UpdateTo230 : DatabaseUpdate {
        protected override string GetPreSqlScript(TpDatabaseType dbType) {
            return @"update230." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) {
            return null;
        }

        protected override bool CanVersionUpdated(double version) {
            // Only an exact stored 1.97 qualifies, and 1.95 or 2.30 is rejected, so this step can
            // only follow UpdateTo197.
            return version == 1.97;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) {
        }

        protected override void BeginUpdate(ITellaLinConnection connection) {
            SetVersion(connection, "2.30");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection) {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
