/*
 * Upgrades a database from version 4.9 to 5.10. It names one pre script per database type and no
 * post script, and it has an empty code step. The version is set, and a logical transaction is
 * begun and later committed by CommitUpdate.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.1.0
    /// </summary>
    public class UpdateTo510: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // For example, a type whose enum name is T resolves to "update510.T.sql".
            return "update510." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 4.9 equals the "4.90" written by UpdateTo490 when the two are compared as doubles.
            return version == 4.9;
        }

        /// <summary>
        /// No code work is done here, and currentStep stays as given.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is recorded before the logical transaction begins.
            SetVersion(connection, "5.10");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
