/*
 * Takes a database from version 4.32 to 4.60. A pre script file named per database type is the
 * only schema-specific part. BeginUpdate records the new version before opening a logical
 * transaction, and CommitUpdate closes it with a commit.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 4.6.0
    /// </summary>
    public class UpdateTo460: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // The name is formed from the dbType enum name, so every supported type needs a
            // matching "update460.<name>.sql".
            return "update460." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // Null indicates that there is no post script for any database type.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This matches the "4.32" version text written by UpdateTo432.
            return version == 4.32;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version text is stored before the logical transaction starts.
            SetVersion(connection, "4.60");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
