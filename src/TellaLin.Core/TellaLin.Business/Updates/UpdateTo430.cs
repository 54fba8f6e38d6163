/*
 * Upgrades a database recorded at version 4.2 to 4.30. Its only specific work is a pre script
 * chosen by database type, with no post script and an empty code step. BeginUpdate writes the new
 * version and opens a logical transaction, which CommitUpdate then commits.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    public class UpdateTo430: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // The enum member's name is inserted, so each database type gets its own file, such as
            // "update430.<type name>.sql".
            return "update430." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            // Null means that no post script name is given, whatever the database type.
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This is an exact double comparison, so only a stored value equal to 4.2 is accepted.
            return version == 4.2;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {            
        }
        
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The version is written first, and only after that is the logical transaction begun.
            SetVersion(connection, "4.30");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
