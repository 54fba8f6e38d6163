/*
 * Sets up a new database as an update step that applies only at version 0. BeginUpdate creates the
 * database through the database provider. InternalUpdate then switches the connection to the
 * background user, saves public holidays read from a JSON file under the startup path, and creates
 * internal codes for the administration, planning and timetrack tables. No pre or post SQL script
 * is supplied, commit does nothing, and four SQL Server script files are listed for the base
 * class.
 */
using Ninject;
using TellaLin.Business.DataAccess;
using TellaLin.Business.UpdateHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Holidays;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates
{
    public class InitialDatabaseSetup :
        DatabaseUpdate
    {
        private const string BACKGROUND_USER = "tp_background";

        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return null;
        }
        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {

            return null;
        }

        protected override bool CanVersionUpdated(double version)
        {
            // Only a stored version of 0.0 qualifies. A database at any other version, such as
            // 1.0, is not set up again by this step.
            return Equals(version, default(double));
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            PublishInformation(GetType(), DatabaseUpdateResources.Empty, currentStep++, "Load holiday definitions");

            // Set before the holiday and internal-code writes below, so those writes run under the
            // background user's id.
            connection.CurrentUserId = Factory.UserService.EvaluateUserId(connection, BACKGROUND_USER);


            PublishInformation(GetType(), DatabaseUpdateResources.Empty, currentStep++, "Apply holiday definitions");
            var holidays = HolidayProvider.LoadFromJson(StartUpPath + "\\Holidays\\Holidays.json");
            Factory.HolidayService.SavePublicHolidays(connection, null, null, holidays);

            var factory = new InternalCodeFactory("Tp", LogService);
            factory.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.Administration);
            factory.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.Planning);
            factory.CreateInternalCodes(connection, InternalCodeFactory.CodeTable.Timetrack);
        }

        protected override void BeginUpdate(ITellaLinConnection connection)
        {
            PublishInformation(GetType(), DatabaseUpdateResources.Empty, 0, "Create TellaLin database");

            Factory.DatabaseProvider.CreateDatabase(connection);
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
        }

        public override int UpdateSteps
        {
            // Adds one for each progress message this class publishes: one in BeginUpdate and two
            // in InternalUpdate.
            get { return base.UpdateSteps + 3; }
        }

        protected override string[] ExternalSqlServerFiles { get; } = {
            "UpdateProjectTrigger.sql",
            "UpdateProjectUserTrigger.sql",
            "Retention.sqlServer.sql",
            "UpdateGetLeadersWithSameUsers.sql"
        };
    }
}
