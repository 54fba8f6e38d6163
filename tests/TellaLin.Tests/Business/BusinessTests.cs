/*
 * Runs the business services through Factory against a database that the update chain builds fresh
 * for each test instance; the derived classes choose the engine by overriding Prepare. The
 * constructor initialises the shared IoC kernel at most once, creates a connection, lets Prepare
 * point it at SQLite or MariaDB, and only then lets InitialDatabaseSetup build the schema. Tests
 * sign users on with LogOn, which sets both Thread.CurrentPrincipal and the connection's
 * CurrentUserId, then book time through BookedProject and Entry. The static kernel and the thread
 * principal are the state all tests share, which is why both derived classes sit in one xUnit
 * collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Business.Updates;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.LicensingService;
using Xunit;
using TellaLin.Dao.Groups;
using TellaLin.Enums.Groups;
using TellaLin.Interfaces.ProjectService;

namespace TellaLin.Tests.Business
{
    /// <summary>
    /// The business jobs through Factory on a database the update chain created; the derived
    /// classes pick MariaDB or SQLite.
    /// </summary>
    public abstract class BusinessTests
    {
        /// <summary>
        /// Guards the check-and-initialise of the static kernel, so constructors running on
        /// different threads cannot both call Factory.Init.
        /// </summary>
        private static readonly object InitLock = new object();

        /// <summary>
        /// xUnit builds a new instance for every test method, so each test gets its own connection,
        /// prepared and updated anew.
        /// </summary>
        protected ITellaLinConnection Connection { get; }

        /// <summary>
        /// Called from the base constructor before the update chain runs, so it must set the
        /// database type and location and use no instance state of the derived class.
        /// </summary>
        protected abstract void Prepare(ITellaLinConnection connection);

        protected BusinessTests()
        {
            lock (InitLock)
            {
                // The registration of ITimeEntryLoggingService serves as the sign that
                // Factory.Init has already run in this process.
                if (!IoC.Kernel.IsRegistered<ITimeEntryLoggingService>())
                    Factory.Init();
            }

            Connection = Factory.DatabaseProvider.CreateConnection();
            // The order matters: DoUpdate needs a connection that already names its engine and
            // database, otherwise it has nothing to build the schema in.
            Prepare(Connection);
            IoC.Kernel.Get<InitialDatabaseSetup>().DoUpdate(Connection);
        }

        /// <summary>
        /// Shortcut for the tests, using this instance's connection.
        /// </summary>
        private IUser LogOn(string logonName, UserRights rights = UserRights.User) => LogOn(Connection, logonName, rights);

        /// <summary>A new user with an eight-hour work model, signed on to the connection and the thread.</summary>
        internal static IUser LogOn(ITellaLinConnection connection, string logonName, UserRights rights = UserRights.User)
        {
            var created = Factory.UserService.CreateUser(connection, logonName, Factory.ClientApplicationKeys, rights);
            // Sets the rights on the returned object as well, so the saved user carries the
            // requested rights whatever CreateUser put there.
            created.Rights = rights;
            // The work model begins well before any day the tests book on, so every booking falls
            // under an eight-hour day.
            created.WorkModels.Add(Factory.WorkModelService.CreateWorkModel(new DateTime(2020, 1, 1), TimeSpan.FromHours(8)));
            var user = Factory.UserService.SaveUser(connection, created);
            // Reloads the saved user by logon name and signs that copy on. Each call replaces the
            // principal, so after several LogOn calls the last user created is the current one.
            var logon = (User)Factory.UserService.GetCurrentUser(connection, logonName);
            Thread.CurrentPrincipal = new TellaLinPrincipal(logon, new TellaLinIdentity(logon));
            // Services read the acting user from the connection too, so both the thread and the
            // connection must name the same user.
            connection.CurrentUserId = user.Id;
            return logon;
        }

        /// <summary>
        /// Takes the project's only task; Single throws when the project has none or several, so
        /// this helper only suits one-task projects such as those from BookedProject. The logoff
        /// time is the logon time plus the hours, so zero hours gives an entry that ends where it
        /// starts.
        /// </summary>
        private static ITimeEntry Entry(ITellaLinConnection connection, IUser user, IProject project, DateTime logon, double hours) => new TimeEntryStub
        {
            UserId = user.Id, ProjectId = project.Id, TaskId = Factory.ProjectService.LoadProject(connection, project.Id, default).TaskList.Single().Id,
            LogonDate = logon.Date, LogonTime = logon, LogoffTime = logon.AddHours(hours), IsNew = true, Usage = TimeEntryType.Project, WorktimeFactor = 1, BudgetFactor = 1
        };

        [Fact]
        public void CreatedUserLogsOnAndANewDatabaseRunsOnTrial()
        {
            var user = LogOn("anna");

            Assert.Equal("anna", user.LogonName);
            // A fresh database has no licence key, so the state must be the trial one with between
            // 1 and 30 days left.
            var state = Factory.GetTpClientLicensingService(Factory.ClientApplicationKeys).GetLicensingState(Connection, user.Id, out var daysLeft, out _);
            Assert.Equal(LicensingState.TestLicenseFound, state);
            Assert.InRange(daysLeft, 1, 30);
        }

        [Fact]
        public void SavedEntryIsInTheMonthlySummaryAndALockedMonthRefusesChanges()
        {
            var user = LogOn("bert");

            var project = BookedProject(Connection, user, 40, null);
            // Assert.Single with a predicate demands exactly one entry with work time in the
            // month, namely the 4 hours BookedProject booked.
            Assert.Single(Factory.TimeEntryService.SearchTimeEntries(Connection, new TimeEntryFilter(TimeEntryFilter.OrderByDate) { LogonTime = new DateTime(2024, 3, 1), LogoffTime = new DateTime(2024, 3, 31), UserId = user.Id }), e => e.WorkTime100 > 0);
            var summary = Factory.SummaryService.CalculateMonthlySummary(Connection, user.Id, 3, 2024);
            // The 4 booked hours must show up as 4 hours of work time in the summary, to two
            // decimal places.
            Assert.Equal(4, summary.Worktime, 2);

            // Locks everything up to the month's last day, so a further 2-hour entry in that month
            // must be refused with SummaryIsLockedException.
            Factory.SummaryService.SetSummaryLocking(Connection, user.Id, new DateTime(2024, 3, 31));
            Assert.Throws<SummaryIsLockedException>(() => Factory.TimeEntryService.SaveTimeEntry(Connection, Entry(Connection, user, project, new DateTime(2024, 3, 6, 8, 0, 0), 2), out _));
        }

        /// <summary>SearchSummaries from June 2022 to March 2024: the months in the range are found, the year between included; May 2022 and April 2024 are not.</summary>
        [Fact]
        public void SummarySearchOverThreeYearsFindsTheMonthsOfTheRangeOnly()
        {
            var user = LogOn("sina");
            var project = BookedProject(Connection, user, 100, null);
            // The four booking days lie one month before the range, at its first month, in the
            // middle year, and one month after it; BookedProject adds the booking in the range's
            // last month.
            foreach (var day in new[] { new DateTime(2022, 5, 3), new DateTime(2022, 6, 7), new DateTime(2023, 1, 10), new DateTime(2024, 4, 2) })
                Factory.TimeEntryService.SaveTimeEntry(Connection, Entry(Connection, user, project, day.AddHours(8), 1), out _);
            // Summaries exist only once calculated, so the months of all bookings, the range's
            // first and last months included, are calculated before the search.
            foreach (var (month, year) in new[] { (5, 2022), (6, 2022), (1, 2023), (3, 2024), (4, 2024) })
                Factory.SummaryService.CalculateMonthlySummary(Connection, user.Id, month, year);

            var found = Factory.SummaryService.SearchSummaries(Connection, new SummarySearchStub { TimeFrameFiltering = TimeFrameFiltering.Custom,
                StartReporting = new DateTime(2022, 6, 1), EndReporting = new DateTime(2024, 3, 31) }).Select(s => new DateTime(s.Year, s.Month, 1)).ToList();

            // The month of the middle year must be found, so the search does not stop at a year
            // boundary.
            Assert.Contains(new DateTime(2023, 1, 1), found);
            // The smallest and largest months found must be exactly the range's first and last
            // months, so the bookings a month before and a month after the range are left out.
            Assert.Equal(new[] { new DateTime(2022, 6, 1), new DateTime(2024, 3, 1) }, new[] { found.Min(), found.Max() });
        }

        [Fact]
        public void ProjectKeepsItsTasksAndMembersAndCustomersAreFound()
        {
            var user = LogOn("carl");
            var customer = Factory.CustomerService.SaveCustomers(Connection, new[] { new CustomerStub { CustomerName = "Brauerei", CustomerRefNr = "K-1" } }).Single();
            // Saves project, tasks and member relation in one call, the project tied to the
            // customer just saved.
            var project = Factory.ProjectService.SaveProject(Connection, new ProjectStub { ProjectName = "Umbau", CustomerId = customer.Id },
                new List<ITask> { new TaskStub { Description = "Planung" }, new TaskStub { Description = "Bau" } },
                new List<IProjectUserRelation> { new ProjectUserRelationStub { UserId = user.Id, IsAllowedToUseProject = true } });

            var loaded = Factory.ProjectService.LoadProject(Connection, project.Id, default);
            // The order in which tasks come back is not fixed, so both sides are compared sorted.
            Assert.Equal(new[] { "Bau", "Planung" }, loaded.TaskList.Select(t => t.Description).OrderBy(d => d));
            Assert.Contains(Factory.ProjectService.GetProjectUsers(Connection, new[] { project.Id }), r => r.UserId == user.Id);
            // The search passes only the start of the customer name and must still find exactly
            // that customer.
            Assert.Equal("Brauerei", Factory.CustomerService.SearchCustomers(Connection, new CustomerSearchStub { CustomerName = "Brau" }).Single().CustomerName);
        }

        [Fact]
        public void HolidaysAreReadForTheUsersDistrict()
        {
            var user = LogOn("dora");
            var germany = Factory.HolidayService.GetCountryCollection(Connection).Single(c => c.Name == "Deutschland");
            var bavaria = Factory.HolidayService.GetDistrictCollection(Connection, germany.Id).Single(d => d.Name == "Bayern");
            user.DefaultCountryId = germany.Id;
            user.DefaultDistrictId = bavaria.Id;
            // The user must be saved with country and district before the holiday lookup, which
            // takes only the user id.
            Factory.UserService.SaveUser(Connection, user);

            var holidays = Factory.HolidayService.GetBankHolidays(Connection, user.Id, new DateTime(2024, 1, 1), new DateTime(2024, 1, 31));

            // January of that district must yield exactly two holidays, on the 1st and the 6th.
            Assert.Equal(new[] { 1, 6 }, holidays.Select(h => h.LogonDate.Day).OrderBy(d => d));
        }

        [Fact]
        public void ANewDatabaseIsAtTheLatestVersionAndAnUpdateStepMovesItOn()
        {
            // The version string is parsed with the invariant culture so the decimal point is read
            // the same under any thread culture, and comparing it as a number makes trailing zeros
            // irrelevant.
            Assert.Equal(6.3, double.Parse(Factory.DatabaseProvider.GetAppVersion(Connection).Version, System.Globalization.CultureInfo.InvariantCulture));

            // Sets the stored version back so the next step has something to do.
            new StepBack().To(Connection, "6.20");
            // Running this one update step must bring the database back to the latest version.
            IoC.Kernel.Get<UpdateTo630>().DoUpdate(Connection);

            Assert.Equal(6.3, double.Parse(Factory.DatabaseProvider.GetAppVersion(Connection).Version, System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Derives from the update step only to reach its SetVersion through inheritance.
        /// </summary>
        internal class StepBack : UpdateTo630
        {
            public void To(ITellaLinConnection connection, string version) => SetVersion(connection, version);
        }

        [Fact]
        public void StoredDocumentIsReadBack()
        {
            var user = LogOn("emil");
            var folder = IoC.Kernel.Get<TellaLin.Interfaces.DocumentService.IDocumentService>().CreateFolder(Connection, SourceData.User, "/Verträge", "Admin", "Admin", Guid.Empty);
            var content = Encoding.UTF8.GetBytes("Arbeitsvertrag");

            // The returned document carries the ContentId by which its bytes are read back.
            var document = IoC.Kernel.Get<TellaLin.Interfaces.DocumentService.IDocumentService>()
                .UploadDocument(Connection, SourceData.User, user.Id, folder, "vertrag.txt", "text/plain", content, out _);

            // The bytes read back must equal the uploaded ones exactly.
            Assert.Equal(content, IoC.Kernel.Get<TellaLin.Interfaces.DocumentService.IDocumentService>().DownloadDocumentContent(Connection, SourceData.User, document.ContentId));
        }

        /// <summary>A project with the given pools, the user its only member, and 4 hours the user booked on it.</summary>
        internal static IProject BookedProject(ITellaLinConnection connection, IUser user, double projectPool, double? personalPool)
        {
            // The project's pool is projectPool hours, the user's own pool personalPool hours,
            // null for none. The one task has all factors at 1, so booked time counts fully.
            var project = Factory.ProjectService.SaveProject(connection, new ProjectStub { ProjectName = "Budget", MaxWorkingTime = projectPool },
                new List<ITask> { new TaskStub { Description = "Arbeit", WorktimeFactor = 1, CostFactor = 1, BudgetFactor = 1 } },
                new List<IProjectUserRelation> { new ProjectUserRelationStub { UserId = user.Id, IsAllowedToUseProject = true, MaxWorkingTime = personalPool } });
            // Books 4 hours from 08:00 on a fixed day; the pool, overlap and summary tests all
            // rely on this booking.
            Factory.TimeEntryService.SaveTimeEntry(connection, Entry(connection, user, project, new DateTime(2024, 3, 5, 8, 0, 0), 4), out _);
            return project;
        }

        [Fact]
        public void TeamLeaderAndGroupAdministratorLeadAMember()
        {
            var leader = LogOn("lena", UserRights.Manager);
            var admin = LogOn("adam");
            var member = LogOn("mia");
            // The manager leads the team; the second user becomes its group administrator and the
            // third a fixed member.
            var team = new UserGroup { GroupName = "Team A", GroupType = GroupType.Team, GroupLeaderId = leader.Id };
            team.GroupMembers = new List<UserGroupMember>
            {
                new UserGroupMember { UserGroupId = team.Id, UserId = member.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix },
                new UserGroupMember { UserGroupId = team.Id, UserId = admin.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Administrator }
            };
            Factory.UserGroupService.SaveUserGroup(Connection, team);

            // Asks for the leaders of the member alone, so every row must name that member.
            var leaders = Factory.UserService.GetLeaders(Connection, new[] { member.Id });

            Assert.All(leaders, l => Assert.Equal(member.Id, l.UserId));
            // Both the group administrator, with plain user rights, and the team leader, with
            // manager rights, must be returned; both sides are ordered by leader id so the order
            // in which they come back does not matter.
            Assert.Equal(new[] { Tuple.Create(admin.Id, UserRights.User), Tuple.Create(leader.Id, UserRights.Manager) }.OrderBy(t => t.Item1),
                leaders.Select(l => Tuple.Create(l.LeaderId, l.LeaderRights)).OrderBy(t => t.Item1));
        }

        [Fact]
        public void AMemberAddedToASecondTeamKeepsOnePrimaryTeam()
        {
            var user = LogOn("tina");
            // The user leads both teams; SaveUserGroup returns the saved groups with their ids.
            var teams = new[] { "Team A", "Team B" }.Select(name => Factory.UserGroupService.SaveUserGroup(Connection, new UserGroup { GroupName = name, GroupType = GroupType.Team, GroupLeaderId = user.Id })).ToList();

            foreach (var team in teams)
                Factory.UserGroupService.SaveUserGroupMembers(Connection, GroupType.Team, new[] { new UserGroupMemberStub { UserGroupId = team.Id, UserId = user.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix } });

            var memberships = Factory.UserGroupService.LoadUserGroupMembers(Connection, GroupType.Team, new[] { new UserGroupUserTuple(Guid.Empty, user.Id) });
            // Both memberships must be stored.
            Assert.Equal(2, memberships.Count);
            // Only the membership of the first team must be primary; adding a second one leaves it
            // so.
            Assert.Equal(new[] { teams[0].Id }, memberships.Where(m => m.IsPrimaryGroup).Select(m => m.UserGroupId));
        }

        [Fact]
        public void EntriesCopiedToAnotherUserAreStoredAndTheCallerStaysSignedOn()
        {
            var lisa = LogOn("lisa");
            var karl = LogOn("karl");
            // Replaces the principal with one that also holds the projects@seeall role, as the
            // last user signed on.
            Thread.CurrentPrincipal = new TellaLinPrincipal(karl, new[] { "projects@seeall" }, new TellaLinIdentity(karl));
            var project = Factory.ProjectService.SaveProject(Connection, new ProjectStub { ProjectName = "Umzug" }, new List<ITask> { new TaskStub { Description = "Arbeit", WorktimeFactor = 1, CostFactor = 1, BudgetFactor = 1 } },
                new[] { karl, lisa }.Select(u => (IProjectUserRelation)new ProjectUserRelationStub { UserId = u.Id, IsAllowedToUseProject = true }).ToList());
            Factory.TimeEntryService.SaveTimeEntry(Connection, Entry(Connection, karl, project, new DateTime(2024, 3, 5, 8, 0, 0), 4), out _);
            var entries = Factory.TimeEntryService.SearchTimeEntries(Connection, new TimeEntryFilter(TimeEntryFilter.OrderByDate) { LogonTime = new DateTime(2024, 3, 1), LogoffTime = new DateTime(2024, 3, 31), UserId = karl.Id });

            // Copies only the entries with work time to the other user, onto a later day of the
            // same month.
            Factory.TimeEntryService.CopyEntries(Connection, lisa.Id, entries.Where(e => e.WorkTime100 > 0).ToList(), new DateTime(2024, 3, 12));

            // The copy must not leave the other user signed on: the thread still names the caller.
            Assert.Equal(karl.Id, ((TellaLinIdentity)Thread.CurrentPrincipal.Identity).UserId);
            // The target day must hold exactly one entry with work time for the other user.
            Assert.Single(Factory.TimeEntryService.SearchTimeEntries(Connection, new TimeEntryFilter(TimeEntryFilter.OrderByDate) { LogonTime = new DateTime(2024, 3, 12), LogoffTime = new DateTime(2024, 3, 12), UserId = lisa.Id }), e => e.WorkTime100 > 0);
        }

        [Fact]
        public void ImportedRowsNamingANewProjectInOtherLetterCaseAreStoredOnOneProject()
        {
            var user = LogOn("ida");
            // The projects@manage role lets the import create the project the rows name.
            Thread.CurrentPrincipal = new TellaLinPrincipal(user, new[] { "projects@manage" }, new TellaLinIdentity(user));
            // Two rows on consecutive days, 08:00 to 12:00 each, naming one new project in two
            // letter cases.
            var rows = new[] { "Neubau", "neubau" }.Select((name, i) => new ImportRow(new TimeEntryStub { ProjectName = name, LogonTime = new DateTime(2024, 3, 4 + i, 8, 0, 0), LogoffTime = new DateTime(2024, 3, 4 + i, 12, 0, 0) })).ToList();

            // Resolves project and task names against the database before the rows are turned into
            // entries.
            Factory.TimeEntryService.EnhanceImportWithProjectsAndTasks(Connection, user.Id, ImportMode.All, rows);
            var entries = Factory.TimeEntryService.ConvertToTimeEntries(Connection, user.Id, rows, out var projects, out var customers);
            // Applies the entries together with the projects and customers the conversion
            // produced; the progress callback is ignored.
            IoC.Kernel.Get<TellaLin.Interfaces.SyncService.ISyncService>().ApplyTimeEntries(Connection, user.Id, entries, projects, Factory.ProjectService.GetAllCommonTasks(Connection), customers, (step, max) => { });

            var stored = Factory.TimeEntryService.SearchTimeEntries(Connection, new TimeEntryFilter(TimeEntryFilter.OrderByDate) { LogonTime = new DateTime(2024, 3, 4), LogoffTime = new DateTime(2024, 3, 5), UserId = user.Id }).Where(e => e.WorkTime100 > 0).ToList();
            // Both rows must be stored as entries with work time.
            Assert.Equal(2, stored.Count);
            // Both entries must sit on one project, and it keeps the spelling of the first row.
            Assert.Equal("Neubau", Factory.ProjectService.LoadProject(Connection, stored.Select(e => e.ProjectId).Distinct().Single(), default).ProjectName);
        }

        [Fact]
        public void AnApproverWithoutAManualApproverIsApprovedByTheLeaderOfHisTeam()
        {
            var lena = LogOn("lena", UserRights.GroupAdministrator);
            var mia = LogOn("mia");
            var tom = LogOn("tom");
            var team = new UserGroup { GroupName = "Team A", GroupType = GroupType.Team, GroupLeaderId = lena.Id };
            // Only the second user is a member of the team; the first user leads it as group
            // administrator.
            team.GroupMembers = new List<UserGroupMember> { new UserGroupMember { UserGroupId = team.Id, UserId = mia.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix } };
            Factory.UserGroupService.SaveUserGroup(Connection, team);
            var approvals = IoC.Kernel.Get<TellaLin.Interfaces.ApprovalService.IApprovalService>();
            // The third user gets the second user as a manual approver of change requests.
            approvals.SaveApprover(Connection, new ApproverStub { UserId = tom.Id, ApproverId = mia.Id, Origin = TellaLin.Enums.Approval.ApprovalOrigin.ChangeRequests, IsNew = true });

            var approvers = approvals.GetApprovers(Connection, new List<Guid> { mia.Id, tom.Id }, TellaLin.Enums.Approval.ApprovalOrigin.ChangeRequests);

            // The team member has no manual approver, so the team leader is returned for him.
            Assert.Equal(lena.Id, approvers.Single(a => a.UserId == mia.Id).ApproverId);
            // The manual approver is returned as saved.
            Assert.Equal(mia.Id, approvers.Single(a => a.UserId == tom.Id).ApproverId);
        }

        [Fact]
        public void AnEntryOverlapsTheEntriesItMeetsButNotTheOnesItOnlyTouches()
        {
            var user = LogOn("olga");
            var project = BookedProject(Connection, user, 40, null);
            var day = new DateTime(2024, 3, 5);

            // Each pair is start hour and length, checked against the 08:00 to 12:00 booking:
            // 10:00 to 14:00 runs past its end, 06:00 to 10:00 into its start, 06:00 to 14:00
            // covers it and 09:00 to 11:00 lies inside it. The span's text names the failing case.
            Assert.All(new[] { (10, 4), (6, 4), (6, 8), (9, 2) }, span =>
                Assert.True(Factory.TimeEntryService.CheckTimeEntryOverlapping(Connection, Entry(Connection, user, project, day.AddHours(span.Item1), span.Item2), out _), span.ToString()));
            // 12:00 to 14:00 starts just where the booking ends and only touches it, so it does
            // not overlap.
            Assert.False(Factory.TimeEntryService.CheckTimeEntryOverlapping(Connection, Entry(Connection, user, project, day.AddHours(12), 2), out _));
        }

        /// <summary>An entry from 22:00 to 00:00 (logoff clock time before logon) is stored with its two hours.</summary>
        [Fact]
        public void AnEntryEndingAtMidnightIsStoredWithItsTwoHours()
        {
            var user = LogOn("nina");
            // A zero-hour entry at 22:00, whose end is then set to the day's midnight.
            var entry = Entry(Connection, user, BookedProject(Connection, user, 40, null), new DateTime(2024, 3, 6, 22, 0, 0), 0);
            // The end's clock time 00:00 lies before the start at 22:00, which the service must
            // read as the following midnight, giving 22:00 to 24:00.
            entry.LogoffTime = entry.LogonDate;

            Factory.TimeEntryService.SaveTimeEntry(Connection, entry, out _);

            var stored = Factory.TimeEntryService.SearchTimeEntries(Connection, new TimeEntryFilter(TimeEntryFilter.OrderByDate) { LogonTime = entry.LogonDate, LogoffTime = entry.LogonDate, UserId = user.Id });
            // The entry starting at hour 22 must be stored with 2 hours, to two decimal places.
            Assert.Equal(2, stored.Single(e => e.LogonTime.Hour == 22).Duration100, 2);
        }

        [Fact]
        public void SearchWithAnExcludedGroupLeavesOutItsMembersOnly()
        {
            var anna = LogOn("x-anna");
            var ben = LogOn("x-ben");
            var cleo = LogOn("x-cleo");
            var teamA = new UserGroup { GroupName = "A", GroupType = GroupType.Team, GroupLeaderId = cleo.Id };
            // The third user leads both teams without being a member; the first is in both teams,
            // the second only in team B.
            var teamB = new UserGroup { GroupName = "B", GroupType = GroupType.Team, GroupLeaderId = cleo.Id };
            teamA.GroupMembers = new List<UserGroupMember> { new UserGroupMember { UserGroupId = teamA.Id, UserId = anna.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix } };
            teamB.GroupMembers = new List<UserGroupMember>
            {
                new UserGroupMember { UserGroupId = teamB.Id, UserId = anna.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix },
                new UserGroupMember { UserGroupId = teamB.Id, UserId = ben.Id, GroupType = GroupType.Team, MemberType = GroupMemberType.Fix }
            };
            Factory.UserGroupService.SaveUserGroup(Connection, teamA);
            Factory.UserGroupService.SaveUserGroup(Connection, teamB);

            // The name prefix limits the search to these three users; team A is excluded.
            var found = Factory.UserService.SearchUserLogonViews(Connection, new UserSearchStub { LogonName = "x-", UserFiltering = UserFiltering.AnyUser, IsNotInGroupIds = new[] { teamA.Id } });

            // The first user is left out although also in team B, because membership in any
            // excluded group suffices; the leader, who is no member, is kept.
            Assert.Equal(new[] { "x-ben", "x-cleo" }, found.Select(u => u.LogonName));
        }

        [Fact]
        public void ProjectOverviewAddsThePoolsAndTheBookedHours()
        {
            var user = LogOn("paul");
            var project = BookedProject(Connection, user, 40, 10);

            var overview = Factory.ProjectService.GetProjectTimeOverview(Connection, new[] { project.Id }).Single();

            Assert.Equal(project.Id, overview.ProjectId);
            // Worked numbers: a shared pool of 40 and a private pool of 10 schedule 50 hours; 4
            // are booked, leaving 50 - 4 = 46.
            Assert.Equal(new[] { 40, 10, 50, 4, 46.0 }, new[] { overview.SharedPool, overview.PrivatePool, overview.ScheduledWork, overview.HoursWorked, overview.AvailableWork });
        }

        [Fact]
        public void MemberOfTheSharedPoolCannotBookBeyondWhatIsLeft()
        {
            var user = LogOn("pia");
            var project = BookedProject(Connection, user, 5, null);

            var time = Factory.ProjectService.GetProjectTimes(Connection, new[] { project.Id }, new[] { user.Id }).Single();

            // With no personal pool the user books from the shared pool.
            Assert.Equal("S", time.PoolType);
            // A pool of 5 with 4 hours booked leaves 5 - 4 = 1.
            Assert.Equal(new[] { 5, 4, 1.0 }, new[] { time.ScheduledWork, time.HoursWorked, time.AvailableWork });
            // Asking for 2 more hours than the 1 left must throw.
            Assert.Throws<ProjectMaxTimeExceededException>(() => Factory.ProjectService.CheckProjectMaxWorkingTime(Connection, project.Id, user.Id, null, 2));
        }
    }

    /// <summary>
    /// Sharing the collection keeps these tests from running in parallel with the others that use
    /// the static kernel.
    /// </summary>
    [Collection("Kernel")]
    public class SqliteBusinessTests : BusinessTests
    {
        protected override void Prepare(ITellaLinConnection connection)
        {
            connection.TpDatabaseType = TpDatabaseType.Sqlite;
            // A new file name per test instance, so each test starts from an empty SQLite
            // database.
            connection.DatabaseFile = Path.Combine(Path.GetTempPath(), "tl-business-" + Guid.NewGuid() + ".db");
        }
    }

    [Collection("Kernel")]
    public class MariaDbBusinessTests : BusinessTests
    {
        /// <summary>
        /// Every test instance uses this same database name, so NewDatabase creates it again for
        /// each test.
        /// </summary>
        private const string Database = "tl_business_tests";

        protected override void Prepare(ITellaLinConnection connection) => NewDatabase(connection, Database);

        /// <summary>The connection pointed at a new, empty MariaDB database of that name.</summary>
        internal static void NewDatabase(ITellaLinConnection connection, string database)
        {
            // The database must exist before the update chain connects to it.
            TellaLin.Tests.Data.MariaDbObjectMapperTests.CreateDatabase(database);
            connection.TpDatabaseType = TpDatabaseType.MariaDb;
            // The MariaDB server is expected on the local machine.
            connection.ServerName = "127.0.0.1";
            connection.DatabaseName = database;
            connection.UserName = "tl_data";
            connection.Password = "tl_data_pw";
        }
    }
}
