/*
 * Moves a database from 1.93 to 1.94, the step after UpdateTo193: the SQL script to run first is
 * chosen by database type, no script is named for afterwards, and the version is set before the
 * logical transaction starts.
 */
using TellaLin.Business.UpdateHelper;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates {
    public class UpdateTo194 : DatabaseUpdate {
        protected override string GetPreSqlScript(TpDatabaseType dbType) {
            return @"\update194." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) {
            return null;
        }

        protected override bool CanVersionUpdated(double version) {
            // Only an exact 1.93 qualifies, so the database must already carry the version
            // UpdateTo193 writes.
            return version == 1.93;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) {
        }

        protected override void BeginUpdate(ITellaLinConnection connection) {
            SetVersion(connection, "1.94");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection) {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
