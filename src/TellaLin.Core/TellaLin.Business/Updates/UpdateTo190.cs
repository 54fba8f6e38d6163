/*
 * Moves data from the TP182_ tables into the new user, project, time-entry and summary tables as a
 * database update that CanVersionUpdated accepts only for version 1.82. InternalUpdate records
 * version "1.90" and then runs four migrations inside one logical transaction. Each migration
 * publishes one progress step. MigrateUser runs first because it returns the Guid that every later
 * step writes into CREATED_BY and LASTUPDATE_BY. Projects must exist before time entries, because
 * entries find their user and project by name through inner joins. Summaries come last, and each
 * row's running totals are then recomputed in user, year and month order.
 */
using System;
using System.Data;
using System.Threading;
using PrilaVia;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.Updates
{
    /// <summary>
    /// Updates the database from version 1.82 to 1.90
    /// </summary>
    public class UpdateTo190 : UpdateHelper.DatabaseUpdate
    {
        /// <summary>
        /// Progress message keys passed to PublishInformation, one per migration step, listed in
        /// the order InternalUpdate calls the steps.
        /// </summary>
        private enum Resources
        {
            MigrateUser,
            MigrateProjects,
            MigrateTimeEntries,
            MigrateSummaries
        }

        /// <summary>
        /// Number of ++currentStep calls made by the four migration methods, one each; UpdateSteps
        /// adds it to the base count, so it must change whenever a step is added or removed.
        /// </summary>
        private const int STEPS = 4;

        /// <summary>
        /// The call order is a dependency chain: time entries join TP_ANWENDER on LOGON and
        /// TP_PROJECTS on PROJECT, and summaries join TP_ANWENDER, so any old row whose user or
        /// project has not been inserted yet is silently left out by the inner joins.
        /// </summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            // SetVersion runs before BeginLogicalTransaction, so it is not inside the Begin and
            // Commit pair below.
            SetVersion(connection, "1.90");

            // CommitLogicalTransaction is only reached when all four migrations return without
            // throwing.
            Factory.DatabaseProvider.BeginLogicalTransaction(connection);
            // The name of the running principal is matched case-insensitively against the old
            // Anwender logons; MigrateUser falls back to the last migrated user when nothing
            // matches.
            Guid currentUserId = MigrateUser(connection, ref currentStep, Thread.CurrentPrincipal.Identity.Name);
            MigrateProjects(connection, ref currentStep, currentUserId);
            MigrateTimeEntries(connection, ref currentStep, currentUserId);
            MigrateSummaries(connection, ref currentStep, currentUserId);
            Factory.DatabaseProvider.CommitLogicalTransaction(connection);
        }

        /// <summary>
        /// Left empty; the transaction bracketing for this update is done inside InternalUpdate
        /// instead.
        /// </summary>
        protected override void BeginUpdate(ITellaLinConnection connection)
        {
        }

        protected override void CommitUpdate(ITellaLinConnection connection)
        {
        }

        /// <summary>
        /// Copies old summaries, then walks every TP_SUMMARY row to fill TOTAL_OVERTIME,
        /// REMAIN_LEAVE_AS_DAYS_YEAR, LEAVE_AS_DAYS_YEAR and SICK_AS_DAYS_YEAR as running values.
        /// It then maps country and district, and finally unlocks the current and future months.
        /// </summary>
        private void MigrateSummaries(ITellaLinConnection connection, ref int currentStep, Guid currentUserId)
        {
            PublishInformation(this, Resources.MigrateSummaries, ++currentStep);
        
            // Values for @p01 to @p04, which map to CREATED, LASTUPDATE, CREATED_BY and
            // LASTUPDATE_BY in that order. Now() is called twice, so the two timestamps are
            // separate readings.
            object[] parameters = new object[]
                              {
                                  TimeHelper.Now(),
                                  TimeHelper.Now(),
                                  currentUserId,
                                  currentUserId
                              };

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                ITpDatabase persister = (ITpDatabase) mapper.Persister;
                // Old Ids are kept so the country and district updates below can match
                // TP_SUMMARY.id to the old row. Summaries whose LogonName has no migrated user are
                // dropped by the join. LOCKED starts at -1 for every copied row. OvertimeKey 'P'
                // sets IS_OVERTIME_PAID and 'C' sets IS_OVERTIME_CUT; any other value leaves both
                // at 0.
                string sql = persister.PrepareSql(
                    "INSERT INTO TP_SUMMARY ( Id, [USER], CUR_MONTH, CUR_YEAR, ESTIMATED_WORKTIME, " +
                    "Overtime, Breaktime, DriveTime, SpareTime, Worktime, TAKEN_OVERTIME, TAKEN_LEAVE, " +
                    "TAKEN_LEAVE_AS_DAYS, SICK, SICK_AS_DAYS, Locked, IS_OVERTIME_PAID, IS_OVERTIME_CUT, " +
                    "PERCENT_DRIVINGTIME, ANNUAL_VACATION, MAX_OVERTIME " +
                    ", CREATED, LASTUPDATE, CREATED_BY, LASTUPDATE_BY " +
                    ") SELECT TP182_TP_SUMMARY.Id, TP_ANWENDER.ID, TP182_TP_SUMMARY.curMonth, " +
                    "TP182_TP_SUMMARY.curYear, 0, TP182_TP_SUMMARY.Overtime, TP182_TP_SUMMARY.Breaktime, " +
                    "TP182_TP_SUMMARY.DriveTime, TP182_TP_SUMMARY.SpareTime, TP182_TP_SUMMARY.Worktime, " +
                    "TP182_TP_SUMMARY.TakenOvertime, TP182_TP_SUMMARY.TakenHoliday, TP182_TP_SUMMARY.TakenHolidayAsDays, " +
                    "TP182_TP_SUMMARY.Illness, TP182_TP_SUMMARY.IllnessAsDays, -1, case when OvertimeKey = 'P' then 1 else 0 end, " +
                    "case when OvertimeKey = 'C' then 1 else 0 end, TP182_TP_SUMMARY.PercentDrivingtime, TP182_TP_SUMMARY.HolidayPerYear, " +
                    "TP182_TP_SUMMARY.MaxOvertime, @p01, @p02, @p03, @p04 " +
                    "FROM TP182_TP_SUMMARY INNER JOIN TP_ANWENDER ON TP182_TP_SUMMARY.LogonName = TP_ANWENDER.LOGON");

                persister.ExecuteWithParameter(sql, parameters);

                // The ORDER BY is required: the loop carries totals from row to row and resets
                // them when the user or the year changes, so unsorted rows would mix users and
                // years.
                DataTable summaries = persister.FillTable(
                    "SELECT TP_SUMMARY.[USER], TP_SUMMARY.CUR_YEAR, TP_SUMMARY.CUR_MONTH, TP_SUMMARY.ID, TP_SUMMARY.TAKEN_LEAVE_AS_DAYS, " +
                    "TP_SUMMARY.SICK_AS_DAYS, TP_SUMMARY.ANNUAL_VACATION, TP_SUMMARY.OVERTIME " +
                    " FROM TP_SUMMARY ORDER BY TP_SUMMARY.[USER], TP_SUMMARY.CUR_YEAR, TP_SUMMARY.CUR_MONTH");

                // Running state for the current user. overtime is never reset by a year change,
                // while leave and sick days restart each year.
                double overtime = 0;
                double remain = 0;
                double remainingLeaveAsDays = 0;
                double remainingSickDays = 0;
                int startYear = 0;
                Guid currentUser = Guid.Empty;
                int currentYear = 0;
                double currentlyTakenLeaveAsDays = 0;

                foreach (DataRow row in summaries.Rows)
                {
                    // On a new user, overtime starts from PREV_OVERTIME in TP_ANWENDER and the
                    // leave budget from REMAIN_LEAVE_AS_DAYS. startYear is that user's earliest
                    // year, because of the sort order. currentYear is not reset here, but with
                    // remain just set to 0 the year block would give the same starting values
                    // anyway.
                    if (currentUser != (Guid) row["USER"])
                    {
                        currentUser = (Guid) row["USER"];
                        remain = 0;
                        currentlyTakenLeaveAsDays = 0;
                        remainingSickDays = 0;
                        overtime = GetPreviousOvertime(persister, currentUser);
                        startYear = (int) row["CUR_YEAR"];
                        remainingLeaveAsDays = GetRemainingLeaveAsDays(persister, currentUser);
                    }

                    // Leftover leave carries into the new year as negative taken days. Example:
                    // remain 5 at year end gives taken -5; with ANNUAL_VACATION 30 and 2 days
                    // taken in the first month, taken is -3 and remain is 30 - (-3) = 33. An
                    // overdrawn remain of -2 carries as +2 taken.
                    if (currentYear != (int) row["CUR_YEAR"])
                    {
                        currentlyTakenLeaveAsDays = -remain;
                        currentYear = (int) row["CUR_YEAR"];
                        remainingSickDays = 0;
                    }

                    // The unboxing casts require OVERTIME, TAKEN_LEAVE_AS_DAYS and SICK_AS_DAYS to
                    // be non-null doubles and ANNUAL_VACATION to be an int; a DBNull or another
                    // numeric type throws an InvalidCastException.
                    overtime = overtime + (double) row["OVERTIME"];
                    currentlyTakenLeaveAsDays = currentlyTakenLeaveAsDays + (double) row["TAKEN_LEAVE_AS_DAYS"];
                    // Only the user's first year uses the carried-over REMAIN_LEAVE_AS_DAYS as its
                    // budget; later years use the row's ANNUAL_VACATION. Example: budget 12 and 2
                    // days taken in the first month give remain 10.
                    remain = ((startYear == (int) row["CUR_YEAR"]
                                   ? remainingLeaveAsDays
                                   : (int) row["ANNUAL_VACATION"]) - currentlyTakenLeaveAsDays);
                    remainingSickDays = remainingSickDays + (double)row["SICK_AS_DAYS"];

                    // Matches @p01 to @p05 in the UPDATE below; the row's ID comes last for the
                    // WHERE clause.
                    parameters = new object[]
                                     {
                                         overtime,
                                         remain,
                                         currentlyTakenLeaveAsDays,
                                         remainingSickDays,
                                         row["ID"]
                                     };

                    sql = persister.PrepareSql(
                        "UPDATE TP_SUMMARY SET TOTAL_OVERTIME=@p01, REMAIN_LEAVE_AS_DAYS_YEAR=@p02, LEAVE_AS_DAYS_YEAR=@p03, SICK_AS_DAYS_YEAR=@p04 WHERE ID=@p05");

                    persister.ExecuteWithParameter(sql, parameters);
                }

                // Old district Guids are resolved through TP182_LAENDER: its Land is matched by
                // name to PH_COUNTRY, and its Bundesland to PH_DISTRICT. A TP_SUMMARY row with no
                // matching old row or name gets NULL, because the scalar subquery returns nothing.
                persister.Execute(
                        "UPDATE TP_SUMMARY SET TP_SUMMARY.country = (SELECT c.id FROM TP182_TP_SUMMARY s, TP182_LAENDER l, PH_COUNTRY c WHERE s.district = l.GuidId AND l.Land = c.Name AND TP_SUMMARY.id = s.id)");
                persister.Execute(
                        "UPDATE TP_SUMMARY SET TP_SUMMARY.district = (SELECT c.id FROM TP182_TP_SUMMARY s, TP182_LAENDER l, PH_DISTRICT c WHERE s.district = l.GuidId AND l.Bundesland = c.Name AND TP_SUMMARY.id = s.id)");

                // Update Locked-Property
                parameters = new object[]
                                 {
                                     TimeHelper.Today.Month,
                                     TimeHelper.Today.Year,
                                     TimeHelper.Today.Year
                                 };

                // Every row starts locked (-1 from the insert); this unlocks the current month and
                // later months of the current year plus all later years. Example: today in month 3
                // of year Y unlocks months 3 to 12 of Y and everything after Y.
                persister.ExecuteWithParameter("UPDATE TP_SUMMARY SET LOCKED=0 WHERE (CUR_MONTH>=@p01 AND CUR_YEAR=@p02) OR CUR_YEAR>@p03", parameters);
            }
        }

        /// <summary>
        /// Rows[0] needs a TP_ANWENDER row for the id; rows inserted above get their USER from
        /// TP_ANWENDER.ID. The cast requires a non-null double. The id is written into the SQL as a
        /// literal through the TypeMapper instead of as a parameter.
        /// </summary>
        private static double GetPreviousOvertime(ITpDatabase persister, Guid userId)
        {
            string sql = "SELECT PREV_OVERTIME FROM TP_ANWENDER WHERE ID=" +
                         persister.TypeMapper.GetParamValueAsSQLString(userId);
            return (double) persister.FillTable(sql).Rows[0]["PREV_OVERTIME"];
        }

        /// <summary>
        /// Same lookup pattern as GetPreviousOvertime, with the same need for an existing user row
        /// and a non-null double value.
        /// </summary>
        private static double GetRemainingLeaveAsDays(ITpDatabase persister, Guid userId)
        {
            string sql = "SELECT REMAIN_LEAVE_AS_DAYS FROM TP_ANWENDER WHERE ID=" +
                         persister.TypeMapper.GetParamValueAsSQLString(userId);
            return (double) persister.FillTable(sql).Rows[0]["REMAIN_LEAVE_AS_DAYS"];
        }

        /// <summary>
        /// A single INSERT ... SELECT copies time entries, keeping their Ids. The user is found
        /// through Anwender = LOGON and the project through Projekt = PROJECT, so an entry with no
        /// match in either table is not copied. The description keeps its first 4000 characters,
        /// and a NULL IsPayed becomes 0.
        /// </summary>
        private void MigrateTimeEntries(ITellaLinConnection connection, ref int currentStep, Guid currentUserId)
        {
            object[] parameters = new object[]
                              {
                                  TimeHelper.Now(),
                                  TimeHelper.Now(),
                                  currentUserId,
                                  currentUserId
                              };

            PublishInformation(this, Resources.MigrateTimeEntries, ++currentStep);

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                ITpDatabase persister = (ITpDatabase) mapper.Persister;

                string sql = persister.PrepareSql(
                    "INSERT INTO TP_ENTRIES ( Id, [USER], PROJECT, LOGON, LOGOFF, DESCRIPTION, SPECIAL, BREAKTIME, Duration, DurationAsDay, Worktime, IS_PAID " +
                    ", CREATED, LASTUPDATE, CREATED_BY, LASTUPDATE_BY " +
                    ") SELECT TP182_TP_ENTRIES.Id, TP_ANWENDER.ID, TP_PROJECTS.ID, " +
                    "TP182_TP_ENTRIES.Angemeldet, TP182_TP_ENTRIES.Abgemeldet, substring(TP182_TP_ENTRIES.Bemerkung,1,4000) as bemerkung, TP182_TP_ENTRIES.Spezial, " +
                    "TP182_TP_ENTRIES.Pause, TP182_TP_ENTRIES.Duration, TP182_TP_ENTRIES.DurationAsDay, " +
                    "TP182_TP_ENTRIES.Worktime, IsNull(TP182_TP_ENTRIES.IsPayed,0), " +
                    "@p01, @p02, @p03, @p04 FROM (TP182_TP_ENTRIES INNER JOIN TP_ANWENDER ON TP182_TP_ENTRIES.Anwender = TP_ANWENDER.LOGON) " + 
                    "INNER JOIN TP_PROJECTS ON TP182_TP_ENTRIES.Projekt = TP_PROJECTS.PROJECT;");

                persister.ExecuteWithParameter(sql, parameters);
            }
        }

        /// <summary>
        /// Copies projects with their Ids and a BACK_COLOR of -1, then tasks, and then task-list
        /// links whose parent is an old project. It ends by creating placeholder projects for every
        /// name used by old time entries but absent from TP_PROJECTS, so that MigrateTimeEntries'
        /// join finds them.
        /// </summary>
        private void MigrateProjects(ITellaLinConnection connection, ref int currentStep, Guid currentUserId)
        {
            object[] parameters = new object[]
                              {
                                  TimeHelper.Now( ),
                                  TimeHelper.Now( ),
                                  currentUserId,
                                  currentUserId
                              };

            PublishInformation(this, Resources.MigrateProjects, ++currentStep);
            using (ObjectMapper mapper = CreateMapper(connection))
            {
                ITpDatabase persister = (ITpDatabase) mapper.Persister;
                string sql =
                    persister.PrepareSql(
                        "INSERT INTO TP_PROJECTS ( Id, Project, Description, Deleted, StartDate, EndDate, CURRENCY_STR, " +
                        "PRICE_PER_HOUR, VAT, COLOR, BACK_COLOR" +
                        ", CREATED, LASTUPDATE, CREATED_BY, LASTUPDATE_BY " +
                        ") SELECT TP182_TP_PROJECTS.Id, TP182_TP_PROJECTS.Project, " +
                        "TP182_TP_PROJECTS.Description, TP182_TP_PROJECTS.Deleted, TP182_TP_PROJECTS.StartDate, TP182_TP_PROJECTS.EndDate, " +
                        "TP182_TP_PROJECTS.CurrencyStr, TP182_TP_PROJECTS.PricePerHour, TP182_TP_PROJECTS.MwSt, TP182_TP_PROJECTS.Color, -1" +
                        ", @p01, @p02, @p03, @p04 FROM TP182_TP_PROJECTS");

                persister.ExecuteWithParameter(sql, parameters);

                // Migrate Task-List
                sql = "INSERT INTO TP_TASKS ( Id, Description ) SELECT TP182_TP_TASKS.Id, TP182_TP_TASKS.Description FROM TP182_TP_TASKS";
                persister.Execute(sql);
                sql = "INSERT INTO TP_PROJECTS_TASKLIST ( Property, ParentObject ) SELECT TP182_TP_PROJECTS_TASKLIST.Property, TP182_TP_PROJECTS_TASKLIST.ParentObject FROM TP182_TP_PROJECTS_TASKLIST, TP182_TP_PROJECTS WHERE TP182_TP_PROJECTS_TASKLIST.ParentObject = TP182_TP_PROJECTS.ID";
                persister.Execute(sql);

                // The DataRow lookup below uses "Projekt"; DataRow falls back to a
                // case-insensitive column match, so it finds the PROJEKT column returned here.
                DataTable projects =
                    persister.FillTable(
                        "SELECT DISTINCT TP182_TP_ENTRIES.PROJEKT FROM TP182_TP_ENTRIES WHERE TP182_TP_ENTRIES.PROJEKT NOT IN (SELECT PROJECT FROM TP_PROJECTS)");
                
                foreach (DataRow  row in projects.Rows)
                {
                    parameters = new object[]
                                     {
                                         Guid.NewGuid(),
                                         row["Projekt"],
                                         TimeHelper.Now(),
                                         TimeHelper.Now(),
                                         currentUserId,
                                         currentUserId
                                     };
                    
                    // Placeholder values: a new Guid id, the old project name, currency '€', VAT
                    // 19, COLOR 0 and BACK_COLOR -1, followed by the four audit values as @p03 to
                    // @p06.
                    sql = persister.PrepareSql("INSERT INTO TP_PROJECTS ( ID, PROJECT, CURRENCY_STR, VAT, COLOR, BACK_COLOR" +
                                                   ", CREATED, LASTUPDATE, CREATED_BY, LASTUPDATE_BY " +
                                                   ") VALUES (@p01, @p02, '€', 19, 0, -1, @p03, @p04, @p05, @p06)");
                    persister.ExecuteWithParameter(sql, parameters);
                }
            }
        }

        /// <summary>
        /// Copies workday models, adding Date() to each time value, and work models. For each old
        /// user with Rechte &gt;= 0 or NULL, it creates watcher settings, client settings, a
        /// default work model when none is set, and the TP_ANWENDER row. It then copies work-model
        /// list entries whose parent is a migrated user. The returned Guid is the user whose logon
        /// matches logonName, otherwise the last user processed.
        /// </summary>
        private Guid MigrateUser(ITellaLinConnection connection, ref int currentStep, string logonName)
        {
            PublishInformation(this, Resources.MigrateUser, ++currentStep);

            Guid result = Guid.Empty;
            Guid anyUser = Guid.Empty;
            using (ObjectMapper mapper = CreateMapper(connection))
            {
                ITpDatabase persister = (ITpDatabase) mapper.Persister;

                persister.Execute(persister.PrepareSql(
                    "INSERT INTO TP_WORKDAYMODEL " +
                    "( Id, HasToWork, WorkTime, TIMEFRAME_DEFINED, BeginOfWork, EndOfWork, BREAK_DEFINED, BeginOfBreak, EndOfBreak ) " +
                    "SELECT TP182_TP_WORKDAYMODEL.Id, TP182_TP_WORKDAYMODEL.HasToWork, TP182_TP_WORKDAYMODEL.WorkTime, " +
                    "TP182_TP_WORKDAYMODEL.TimeFrameDefined, TP182_TP_WORKDAYMODEL.BeginOfWork + Date(), TP182_TP_WORKDAYMODEL.EndOfWork + Date(), " +
                    "TP182_TP_WORKDAYMODEL.BreakDefined, TP182_TP_WORKDAYMODEL.BeginOfBreak + Date(), TP182_TP_WORKDAYMODEL.EndOfBreak + Date() " +
                    "FROM TP182_TP_WORKDAYMODEL"));

                // Migrate WORKMODEL
                persister.Execute(persister.PrepareSql("INSERT INTO TP_WORKMODEL ( Id, ValidSince, Monday, Tuesday, Wednesday, Thursday, " +
                    "Friday, Saturday, Sunday ) SELECT TP182_TP_WORKMODEL.Id, TP182_TP_WORKMODEL.ValidSince, TP182_TP_WORKMODEL.Monday, " +
                    "TP182_TP_WORKMODEL.Tuesday, TP182_TP_WORKMODEL.Wednesday, TP182_TP_WORKMODEL.Thursday, TP182_TP_WORKMODEL.Friday, " +
                    "TP182_TP_WORKMODEL.Saturday, TP182_TP_WORKMODEL.Sunday FROM TP182_TP_WORKMODEL"));

                string sql = 
                    "SELECT Id, Anwender, Name, Rechte, Fahrtzeitanrechung, Jahresurlaub, Selbststaendig, MaxUeberstunden, " +
                                              "KeyUeberstunden, RestUrlaub, RestUeberstunden, Krank, DefaultWorkModel " +
                    "FROM TP182_TP_ANWENDER WHERE RECHTE>=0 or RECHTE is NULL";

                DataTable users = persister.FillTable(sql);

                // Create Settings
                foreach (DataRow user in users.Rows)
                {
                    // WatcherSettings
                    NorneRexSettings watcherSettings = NorneRexSettings.DefaultSetting();

                    // Positions follow the INSERT column list: RECORD_SCREENSAVER false,
                    // QUICK_SELECT_DAYS 14, DIALOG_AFTER_LOGON set to the negation of
                    // AutomaticStartEndLogging, and so on. Adding a column means changing both
                    // lists in step.
                    object[] watcherSettingsParameters = new object[]
                                   {
                                       false,
                                       14,
                                       !watcherSettings.AutomaticStartEndLogging,
                                       true,
                                       watcherSettings.Id,
                                       1,
                                       watcherSettings.RemaindUserAfterMinutes,
                                       watcherSettings.RecordBreakTimeAsSeparateEntries,
                                       100,
                                       1,
                                       100000000,
                                       3,
                                       watcherSettings.RemaindUserAfterTimeSpanActivated,
                                       true,
                                       1
                                   };
                    sql =
                        persister.PrepareSql(
                            "INSERT INTO [NORNEREX_SETTINGS] ( [RECORD_SCREENSAVER], [QUICK_SELECT_DAYS], [DIALOG_AFTER_LOGON], [QUICK_SELECT], [ID], [PRECISION_IN_MINUTES], [REMAIND_TIMESPAN], [RECORD_BREAK_SEPARATED], [TOOLTIP_OPAQUENESS], [TOOLTIP_VISIBLE], [MIN_TIMEENTRY], [TOOLTIP], [REMAIND_USER], [DIALOG_ON_BREAK], [PRECISION]) VALUES ( @p01, @p02, @p03, @p04, @p05, @p06, @p07, @p08, @p09, @p10, @p11, @p12, @p13, @p14, @p15 )");
                    persister.ExecuteWithParameter(sql, watcherSettingsParameters);

                    // ClientSettings
                    Guid clientSettingsId = Guid.NewGuid();
                    // Values for HOLIDAYS, VIEWING_SYSTEM, WEEKENDS and ID, in that order;
                    // clientSettingsId is reused for the user's CLIENT_SETTINGS.
                    object[] clientSettingsParameters = new object[]
                                   {
                                       true,
                                       ViewingSystem.Buero,
                                       true,                                       
                                       clientSettingsId
                                   };
                    sql =
                        persister.PrepareSql(
                            "INSERT INTO [TP_CLIENT_SETTINGS] ( [HOLIDAYS], [VIEWING_SYSTEM], [WEEKENDS], [ID]) VALUES ( @p01, @p02, @p03, @p04)");
                    persister.ExecuteWithParameter(sql, clientSettingsParameters);

                    // Assure WorkModel
                    IWorkModel workModel = 
                        Factory.WorkModelService.CreateWorkModel(DateTime.MinValue, new TimeSpan(8, 0, 0));

                    if (user["DefaultWorkModel"] == DBNull.Value)
                    {
                        // Each weekday row is inserted before the TP_WORKMODEL row that refers to
                        // it.
                        WriteWorkday(persister, workModel.Monday);
                        WriteWorkday(persister, workModel.Tuesday);
                        WriteWorkday(persister, workModel.Wednesday);
                        WriteWorkday(persister, workModel.Thursday);
                        WriteWorkday(persister, workModel.Friday);
                        WriteWorkday(persister, workModel.Saturday);
                        WriteWorkday(persister, workModel.Sunday);

                        // The parameter order follows the column order of the INSERT below (ID,
                        // Wednesday, Friday, and so on), not the order of the week.
                        object[] workModelParameter = new object[]
                                                          {
                                                              workModel.Id,
                                                              workModel.Wednesday,
                                                              workModel.Friday,
                                                              workModel.Saturday,
                                                              workModel.Sunday,
                                                              workModel.Tuesday,
                                                              workModel.Thursday,
                                                              workModel.Monday
                                                          };
                        sql =
                            persister.PrepareSql(
                                "INSERT INTO [TP_WORKMODEL] ( [ID], [WEDNESDAY], [FRIDAY], [SATURDAY], [SUNDAY], [TUESDAY], [THURSDAY], [MONDAY]) VALUES ( @p01, @p02, @p03, @p04, @p05, @p06, @p07, @p08)");
                        persister.ExecuteWithParameter(sql, workModelParameter);
                    }

                    // Maps the old columns to the new ones, with nvl defaults for NULLs: rights 3,
                    // annual vacation 30, overtime key "-", and 0 or false elsewhere. The logon is
                    // stored in lower case, and the cast needs Anwender to be non-null. CREATED_BY
                    // and LASTUPDATE_BY are the user's own Id.
                    object[] parameters = new object[]
                                          {
                                              user["Id"],
                                              ((string) user["Anwender"]).ToLower(),
                                              nvl(user, "Name", String.Empty),
                                              nvl(user, "Rechte", 3),
                                              nvl(user, "Fahrtzeitanrechung", 0),
                                              nvl(user, "Jahresurlaub", 30),
                                              nvl(user, "Selbststaendig", false),
                                              nvl(user, "MaxUeberstunden", 0),
                                              nvl(user, "KeyUeberstunden", "-"),
                                              nvl(user, "RestUrlaub", 0),
                                              nvl(user, "RestUeberstunden", 0),
                                              nvl(user, "Krank", 0),
                                              nvl(user, "DefaultWorkModel", workModel.Id),
                                              user["Id"],
                                              user["Id"],
                                              TimeHelper.Now(),
                                              TimeHelper.Now(),
                                              watcherSettings.Id,
                                              clientSettingsId,
                                              workModel.Monday.BeginOfWork
                                          };
                    sql = persister.PrepareSql("INSERT INTO [TP_ANWENDER] ( [Id], [LOGON], [USERNAME], [RIGHTS], [PERCENT_DRIVINGTIME], " +
                                               "[ANNUAL_VACATION], [SELFEMPLOYED], [MAX_OVERTIME], [OVERTIME_KEY], [REMAIN_LEAVE_AS_DAYS], " +
                                               "[PREV_OVERTIME], [SICK_AS_DAYS], [DEFAULT_WORKMODEL], [CREATED_BY], [LASTUPDATE_BY], " +
                                               "[CREATED], [LASTUPDATE], [WATCHER_SETTINGS], [CLIENT_SETTINGS], [BEGIN_WORK] " +
                                               ") VALUES (@p01, @p02, @p03, @p04, @p05, @p06, @p07, @p08, @p09, @p10, @p11, @p12, @p13, @p14, @p15, @p16, @p17, @p18, @p19, @p20)");
                    persister.ExecuteWithParameter(sql, parameters);

                    // The comparison ignores case, so comparing the original Anwender gives the
                    // same result as comparing the lowercased logon stored above.
                    if (String.Equals((string) user["Anwender"], logonName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        result = (Guid) user["Id"];
                    }

                    // Overwritten on every row, so after the loop it holds the last user
                    // processed.
                    anyUser = (Guid) user["Id"];
                }

                // Migrate Worklist
                sql =
                        "INSERT INTO TP_ANWENDER_WORKMODELLIST ( ParentObject, Property ) " +
                        "SELECT TP182_TP_ANWENDER_WORKMODELLIST.ParentObject, TP182_TP_ANWENDER_WORKMODELLIST.Property " +
                        "FROM TP182_TP_ANWENDER_WORKMODELLIST, TP_ANWENDER WHERE TP182_TP_ANWENDER_WORKMODELLIST.ParentObject = TP_ANWENDER.ID";

                // Users skipped by the Rechte filter have no TP_ANWENDER row, so their list
                // entries are left out by the join.
                persister.Execute(sql);
            }

            // If user was found use it to migrate. Else use any in 182.
            if (result != Guid.Empty)
                return result;

            // When the filtered user table is empty, this is Guid.Empty, and that value becomes
            // the audit user for the later steps.
            return anyUser;
        }

        /// <summary>
        /// Writes one TP_WORKDAYMODEL row with no break (both break times DateTime.MinValue,
        /// BREAK_DEFINED and TIMEFRAME_DEFINED false). ENDOFWORK is BeginOfWork plus
        /// EstimatedWorkTime taken as hours; for example, a begin of 08:00 and a value of 8 give
        /// 16:00.
        /// </summary>
        private static void WriteWorkday(ITpDatabase persister, IWorkday workday)
        {

            object[] parameters = new object[]
                                       {
                                           DateTime.MinValue,
                                           workday.Id,
                                           DateTime.MinValue,
                                           workday.EstimatedWorkTime,
                                           false,
                                           false,
                                           workday.BeginOfWork,
                                           workday.HasToWork,
                                           workday.BeginOfWork.AddHours(workday.EstimatedWorkTime)
                                       };

            string sql =
               persister.PrepareSql("INSERT INTO [TP_WORKDAYMODEL] ( [ENDOFBREAK], [ID], [BEGINOFBREAK], [WORKTIME], [BREAK_DEFINED], [TIMEFRAME_DEFINED], [BEGINOFWORK], [HASTOWORK], [ENDOFWORK]) VALUES ( @p01, @p02, @p03, @p04, @p05, @p06, @p07, @p08, @p09)");

            persister.ExecuteWithParameter(sql, parameters);
        }
        
        /// <summary>
        /// Here row is the column name; the column's value is returned unless it is DBNull, in
        /// which case defaultValue is returned.
        /// </summary>
        private static object nvl(DataRow anwender, string row, object defaultValue)
        {
            if (anwender[row] == DBNull.Value)
                return defaultValue;
            return anwender[row];
        }

        public override int UpdateSteps
        {
            get { return base.UpdateSteps + STEPS; }
        }

        protected override string GetPreSqlScript(TpDatabaseType dbType)
        {
            return @"\update190."+dbType+".sql";
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        #region Activator

        public UpdateTo190()
        {
        }

        #endregion

        #region Initialize

        /// <summary>
        /// An exact double comparison; only a version value equal to the literal 1.82 qualifies.
        /// </summary>
        protected override bool CanVersionUpdated(double version)
        {
            return version == 1.82;
        }

        #endregion
    }
}
