/*
 * Moves a database from version 1.91 to 1.93. It names a SQL script to run first, chosen by
 * database type, then writes 1.93 and brackets the work in a logical transaction. It has no post
 * script and no code steps of its own.
 */
namespace TellaLin.Updates
{
    using TellaLin.Dao;
    using TellaLin.Dao.Core;
    using TellaLin.Entity;
    using TellaLin.Facade;
    using TellaLin.Language;
    using TellaLin.Updates.UpdateHelper;

    public class UpdateTo193 : DatabaseUpdate
    {
        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            // The verbatim literal gives a single backslash, the same path prefix as the escaped
            // form in the later updates.
            return (@"\update193." + dbType + ".sql");
        }
        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }
        protected override bool CanVersionUpdated(double version)
        {
            // The comparison is an exact double match, so a stored 1.91 passes and 1.92 does not.
            return version == 1.91;
        }
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {

        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            SetVersion(connection, "1.93");
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }
    }
}
