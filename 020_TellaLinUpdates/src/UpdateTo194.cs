/*
 * Moves a database from version 1.93 to 1.94 using only a SQL script run first, chosen by database
 * type. BeginUpdate writes 1.94 and then opens a logical transaction, which CommitUpdate commits.
 */
namespace TellaLin.Updates
{
    using TellaLin.Dao;
    using TellaLin.Dao.Core;
    using TellaLin.Entity;
    using TellaLin.Facade;
    using TellaLin.Language;
    using TellaLin.Updates.UpdateHelper;
    public class UpdateTo194 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return ("\\update194." + dbType + ".sql");
        }
        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }
        protected override bool CanVersionUpdated(double version)
        {
            // Only 1.93, the version UpdateTo193 writes, is accepted.
            return version == 1.93;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {

        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "1.94");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
