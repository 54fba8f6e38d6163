/*
 * Moves a database from 5.5 to 5.60. It runs the pre script for the database type and supplies one
 * extra file name through ExternalSqlServerFiles, and it has no post script and an empty code
 * step. BeginUpdate writes the version and opens a logical transaction, which CommitUpdate
 * commits.
 */
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.UpdateHelper;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// TellaLin 5.6.0
    /// </summary>
    public class UpdateTo560: DatabaseUpdate
    {
        protected override string[] ExternalSqlServerFiles
        {
            // Each read of the property builds a new one-element array.
            get { return new string[]{ "UpdateProjectTrigger.sql" }; }
        }

        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // The dbType enum name is placed in the file name, for example "update560.<name>.sql".
            return "update560." + dbType + ".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // 5.5 is the same number as the "5.50" written by UpdateTo550.
            return version == 5.5;
        }

        /// <summary>
        /// This step is empty, so currentStep is returned unchanged.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {            
        }
        
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            // SetVersion precedes BeginLogicalTransaction.
            SetVersion(connection, "5.60");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }		
    }
}
