/*
 * Moves a database from version 1.94 to 1.95 by naming a SQL script to run first, chosen by
 * database type. It then writes 1.95, begins a logical transaction and later commits it. It has no
 * post script and no code steps.
 */
namespace TellaLin.Updates
{
    using TellaLin.Dao;
    using TellaLin.Dao.Core;
    using TellaLin.Entity;
    using TellaLin.Facade;
    using TellaLin.Language;
    using TellaLin.Updates.UpdateHelper;

    public class UpdateTo195 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return ("\\update195." + dbType + ".sql");
        }
        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }
        protected override bool CanVersionUpdated(double version)
        {
            // Only a version equal to 1.94, the value UpdateTo194 writes, is accepted; 1.93 or
            // 1.95 return false.
            return version == 1.94;
        }
        /// <summary>
        /// The method is empty, so the whole change comes from the SQL script and currentStep is
        /// left untouched.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {

        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "1.95");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
