/*
 * Moves a database from 4.61 to 4.70. The pre script named for the database type carries the
 * change, while there is no post script and no code work. The version is recorded and a logical
 * transaction is begun, and CommitUpdate ends it with a commit.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 4.7.0
    /// </summary>
    public class UpdateTo470: DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // The dbType enum name is spliced into the file name, for example
            // "update470.<name>.sql".
            return "update470." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // This accepts exactly the "4.61" recorded by UpdateTo461.
            return version == 4.61;
        }

        /// <summary>
        /// This step is empty and leaves currentStep untouched.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // The new version is written before the logical transaction is opened.
            SetVersion(connection, "4.70");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
