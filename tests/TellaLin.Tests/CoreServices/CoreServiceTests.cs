using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.Update;
using TellaLin.Update.Services;
using Xunit;
using static TellaLin.Tests.CoreServices.CoreServiceSetup;

namespace TellaLin.Tests.CoreServices
{
    [Collection("Kernel")]
    public class CoreServiceTests
    {
        public CoreServiceTests()
        {
            InitWithNewDatabase();
        }

        [Fact]
        public void LogOnSucceedsAndWrongPasswordsAreRefusedThenLocked()
        {
            var service = new TpAuthenticationService();
            // With the rights the fire and hire timer (029) gives a hired user.
            CreateUser(Connection("anna"), "hans", UserRights.Default);

            var validated = service.ValidateAuthentication(out var fault, LogOn("hans"), Factory.ClientApplicationKeys);
            Assert.Null(fault);
            Assert.NotEmpty(validated.ValidatedPermissions);

            // A wrong password is refused as such; the fifth in a row locks the account, even for the right one.
            for (var i = 0; i < 5; i++)
            {
                Assert.Null(service.ValidateAuthentication(out fault, LogOn("hans", "falsch"), Factory.ClientApplicationKeys));
                Assert.Equal(TellaLin.Module.Infrastructure.ModuleResources.IncorrectPassword, fault.Message);
            }
            service.ValidateAuthentication(out fault, LogOn("hans"), Factory.ClientApplicationKeys);
            Assert.Equal(AuthenticationFailure.UserIsLockedOut, ((TpAuthenticationFault)fault).Failure);
        }

        [Fact]
        public void SavedTimeEntryIsFoundAndAnAdministratorAssignsItToAnotherProject()
        {
            var day = new DateTime(2024, 3, 5, 8, 0, 0);
            BookPlanning(day);
            var service = new TimeEntryServiceImpl();
            var search = new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true };

            var found = service.SearchTimeEntries(out var fault, LogOn("anna"), search);
            Assert.Null(fault);
            Assert.Equal("Planung", found.Single().Description);

            // Filtered to other projects, the entry is not found.
            search.FilteredProjects = new System.Collections.Generic.List<Guid> { Guid.NewGuid(), Guid.NewGuid() };
            Assert.Empty(service.SearchTimeEntries(out fault, LogOn("anna"), search));

            // The time sheet's context menu (timeEntries@restrictedEdit).
            var building = PublicProject("Neubau");
            service.AssignTimeEntriesToProjects(out fault, LogOn("anna"), new[] { found.Single().Id }, building.Id, building.TaskList?.FirstOrDefault()?.Id ?? Guid.Empty);
            Assert.True(fault == null, fault?.Message);
            search.FilteredProjects = null;
            Assert.Equal(building.Id, service.SearchTimeEntries(out fault, LogOn("anna"), search).Single().ProjectId);
        }

        /// <summary>The entry editors' OK (035 ClientEditTimeEntryViewModel, the WPF programs' EditTimeEntryViewModel) through the client:
        /// a refused save comes back as the service's fault, which they show (the stored save is MainForm's test).</summary>
        [Fact]
        public void RefusedTimeEntrySaveThroughTheClientIsTheServicesFault()
        {
            var day = new DateTime(2024, 3, 5, 8, 0, 0);
            BookPlanning(day);
            var entry = new TimeEntryServiceImpl().SearchTimeEntries(out _, LogOn("anna"), new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true }).Single();
            TpFault fault = null;
            using (ClientHost<TimeEntryServiceImpl, TellaLin.Core.Services.TimeEntryService.ITimeEntryService>("/Api/TpTimeEntries.svc"))
                IoC.Kernel.Get<TimeEntryServiceDelegate>()(s => s.EndValidateAndSaveTimeEntry(out fault, s.BeginValidateAndSaveTimeEntry(LogOn("gast"), new TimeEntrySaveDto { Id = entry.Id, Description = "Entwurf" }, null)), throwException: true);

            // gast (View) lacks timeEntries@manage.
            Assert.IsType<TpAuthenticationFault>(fault);
        }

        /// <summary>SplitTimeEntry on anna's stored 08:00-12:00 entry: parts reaching past it are refused with its own times;
        /// a split whose first part keeps the entry's id (and creator) stores both parts.</summary>
        [Fact]
        public void ASplitKeepingTheEntrysIdStoresBothPartsAndAPartOutsideItIsRefused()
        {
            var day = new DateTime(2024, 3, 5, 8, 0, 0);
            BookPlanning(day);
            var service = new TimeEntryServiceImpl();
            var search = new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true };
            var entry = service.SearchTimeEntries(out var fault, LogOn("anna"), search).Single();
            List<TimeEntrySaveDto> Parts(int from) => new[] { entry.Id, Guid.NewGuid() }.Select((id, i) => new TimeEntrySaveDto { Id = id, IsNew = i > 0, LogonTime = day.AddHours(from + 2 * i),
                LogoffTime = day.AddHours(from + 2 * i + 2), Duration = 2, Usage = entry.Usage, Description = "Planung", ProjectId = entry.ProjectId, TaskId = entry.TaskId }).ToList();

            service.SplitTimeEntry(out fault, LogOn("anna"), entry.Id, Parts(1), true);
            Assert.Equal(new TellaLin.Interfaces.TimeEntryService.TimeEntryNotInRangeException(day, day.AddHours(4)).Message, fault?.Message);

            service.SplitTimeEntry(out fault, LogOn("anna"), entry.Id, Parts(0), true);
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(new[] { day, day.AddHours(2) }, service.SearchTimeEntries(out fault, LogOn("anna"), search).Select(t => t.LogonTime).OrderBy(t => t));
        }

        /// <summary>
        /// The hosted user group contract's SaveMembers, which the user profile editor's OK calls (035 SaveUserGroupAssignment),
        /// stores a primary team membership for gast through the client. The member list is built here: the editor's view
        /// model does not load under Mono (VTable setup fails), so its own list is not run.
        /// </summary>
        [Fact]
        public void APrimaryTeamMembershipSentToSaveMembersIsStoredThroughTheClient()
        {
            var anna = Connection("anna");
            var team = Factory.UserGroupService.SaveUserGroup(anna, new UserGroup { GroupName = "Team A", GroupType = GroupType.Team, GroupLeaderId = anna.CurrentUserId });
            var gast = Factory.UserService.EvaluateUserId(anna, "gast");
            TpFault fault = null;
            using (ClientHost<UserGroupServiceImpl, TellaLin.Core.Services.UserGroupService.IUserGroupService>("/Api/TpUserGroups.svc"))
                IoC.Kernel.Get<UserGroupServiceDelegate>()(s => fault = s.EndSaveMembers(s.BeginSaveMembers(LogOn("anna"),
                    new List<UserGroupSaveMemberDto> { new UserGroupSaveMemberDto { UserId = gast, GroupId = team.Id, GroupType = GroupType.Team, IsPrimaryGroup = true } }, null)), throwException: true);

            Assert.True(fault == null, fault?.Message);
            Assert.Equal(team.Id, Factory.UserGroupService.LoadUserGroupMembers(anna, GroupType.Team, new[] { new UserGroupUserTuple(Guid.Empty, gast) }).Single().UserGroupId);
        }

        /// <summary>The update service's core-time check (029), its sign-on exposed.</summary>
        private class Timer : CoreTimeViolationCheckTimer
        {
            public Timer() : base(IoC.Kernel.Get<AppSettings>(), () => false, new FatClientMandantenConfigHandler()) { }
            public TpAuthentication TechnicalUser() => CreateTechnicalUser("tests");
            public void CheckStart(Guid userId, DateTime coreTime) => CheckStartCoreTimeViolations(new CoreTimeCheck { CustomerToken = "tests", CheckTime = CheckTime.Start, CoreTime = coreTime,
                UserIds = new List<Guid> { userId }, Settings = new AutomatedMailsDto { MailCoreTimeViolation = MailReceiver.User } });
        }

        /// <summary>The mailing service the timers call, keeping each mail's receiving users and text.</summary>
        public class MailSink : TellaLin.Core.Services.MailingService.IMailingService
        {
            public static readonly List<(Guid User, string Body)> Sent = new List<(Guid, string)>();
            public void SendMail(out TpFault fault, TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses)
            {
                fault = null;
                Sent.AddRange(userMailAddresses.Select(u => (u.UserId, body)));
            }
            public void SendMailWithAttachements(out TpFault fault, TpAuthentication authentication, string subject, string body, IEnumerable<UserMailAddressDto> userMailAddresses, IEnumerable<PlainMailAddressDto> plainMailAddresses, IEnumerable<MailAttachementDto> mailAttachements) => throw new NotSupportedException();
            public List<LeadingUserDto> GetManagersForMailing(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, bool onlyDirectManagers) => throw new NotSupportedException();
            public List<Guid> GetProjectManagersForMailing(out TpFault fault, TpAuthentication authentication, bool onlyDirectManagers, Guid projectId) => throw new NotSupportedException();
            public DateTime Sanity(out TpFault fault) => throw new NotSupportedException();
        }

        /// <summary>
        /// The core-time check at the core time's start (029 CheckStartCoreTimeViolations) against the hosted reporting service:
        /// anna, who booked yesterday, works every day with core time from midnight and has not logged on today, is mailed that she has not come;
        /// once an entry of hers from midnight is stored, she is not named.
        /// </summary>
        [Fact]
        public void TheStartCheckMailsAUserWhoHasNotLoggedOnByTheCoreTimesStart()
        {
            var anna = AnnaWithCoreTimeFromMidnight();
            var project = BookPlanning(TimeHelper.Today.AddDays(-1).AddHours(8));
            var baseUrl = FreeLoopbackAddress();
            using (Host<ReportingServiceImpl, IReportingService>(baseUrl, "/Api/TpReporting.svc"))
            using (Host<MailSink, TellaLin.Core.Services.MailingService.IMailingService>(baseUrl, "/Api/TpMailing.svc"))
            {
                CheckStart(baseUrl, anna.Id);
                Assert.Contains(MailSink.Sent, m => m.User == anna.Id && m.Body.Contains(TellaLin.Update.Resources.CoreTimes.NotShownUp));

                // Her entry from the core time's start, stored but not running, is no violation.
                BindClient(baseUrl);
                new TimeEntryServiceImpl().ValidateAndSaveTimeEntry(out var fault, LogOn("anna"), new TimeEntrySaveDto { Id = Guid.NewGuid(), IsNew = true, LogonTime = TimeHelper.Today,
                    LogoffTime = TimeHelper.Today.AddHours(4), Duration = 4, Usage = TellaLin.Enums.TimeEntries.TimeEntryType.Project, Description = "Planung", ProjectId = project.Id });
                Assert.True(fault == null, fault?.Message);
                MailSink.Sent.Clear();
                CheckStart(baseUrl, anna.Id);
            }
            Assert.DoesNotContain(MailSink.Sent, m => m.User == anna.Id);
        }

        /// <summary>The start check as above, anna's core time beginning a few seconds ahead: her attendance, read twice before it (Absent),
        /// is not kept past its start, and the check after it and its minute mails her that she has not come.</summary>
        [Fact]
        public void TheStartCheckMailsAUserWhoseAttendanceWasReadBeforeTheCoreTimesStart()
        {
            // The attendance rounds the clock to the nearest minute, so the core time begins in a minute's first half.
            var begin = DateTime.Now.AddSeconds(8);
            begin = begin.Second < 25 ? begin : begin.AddSeconds(61 - begin.Second);
            var anna = AnnaWithCoreTimeFromMidnight(begin);
            BookPlanning(TimeHelper.Today.AddDays(-1).AddHours(8));
            var baseUrl = FreeLoopbackAddress();
            using (Host<ReportingServiceImpl, IReportingService>(baseUrl, "/Api/TpReporting.svc"))
            using (Host<MailSink, TellaLin.Core.Services.MailingService.IMailingService>(baseUrl, "/Api/TpMailing.svc"))
            {
                BindClient(baseUrl);
                foreach (var pause in new[] { 3, 0 })
                {
                    List<ReportAttendanceDto> attendance = null;
                    IoC.Kernel.Get<ReportingServiceDelegate>()(s => attendance = s.GetUserAttendance(out _, LogOn("anna"), new UserSearchDto { UserFiltering = UserFiltering.Both, UserIds = new[] { anna.Id } }), throwException: true);
                    Assert.Equal(AttendanceState.Absent, attendance.Single(a => a.UserId == anna.Id).AttendanceState);
                    Thread.Sleep(TimeSpan.FromSeconds(pause));
                }
                Thread.Sleep(begin.AddMinutes(1).AddSeconds(1) - DateTime.Now);
                CheckStart(baseUrl, anna.Id);
            }
            Assert.Contains(MailSink.Sent, m => m.User == anna.Id && m.Body.Contains(TellaLin.Update.Resources.CoreTimes.NotShownUp));
        }

        /// <summary>
        /// The start check as above for anna, whose only entry lies in last month and whose last month's summary is stored:
        /// her summary for this month is a forecast, and she is mailed that she has not come.
        /// </summary>
        [Fact]
        public void TheStartCheckMailsAUserWhoseOnlyEntryLiesInLastMonth()
        {
            var anna = AnnaWithCoreTimeFromMidnight();
            var lastMonth = TimeHelper.FirstDateInMonth(TimeHelper.Today).AddMonths(-1);
            BookPlanning(lastMonth.AddDays(2).AddHours(8));
            Assert.NotNull(Factory.SummaryService.CalculateMonthlySummary(Connection("anna"), anna.Id, lastMonth.Month, lastMonth.Year));
            var baseUrl = FreeLoopbackAddress();
            using (Host<ReportingServiceImpl, IReportingService>(baseUrl, "/Api/TpReporting.svc"))
            using (Host<MailSink, TellaLin.Core.Services.MailingService.IMailingService>(baseUrl, "/Api/TpMailing.svc"))
                CheckStart(baseUrl, anna.Id);
            Assert.Contains(MailSink.Sent, m => m.User == anna.Id && m.Body.Contains(TellaLin.Update.Resources.CoreTimes.NotShownUp));
        }

        /// <summary>anna as the start check reads her: she works every day, with core time from midnight (or the given time), and has a mail address.</summary>
        private static IUser AnnaWithCoreTimeFromMidnight(DateTime? beginOfCoreTime = null)
        {
            var connection = Connection("anna");
            var anna = Factory.UserService.LoadUser(connection, connection.CurrentUserId);
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                WorkModelStub.GetWorkday(anna.DefaultWorkModel, day).HasToWork = true;
            WorkModelStub.InternalSetCoreTime(anna.DefaultWorkModel, beginOfCoreTime ?? TimeHelper.Today, TimeHelper.Today.AddHours(23));
            anna.Email = "anna@example.org";
            Factory.UserService.SaveUser(connection, anna);
            AppSettings.Register();
            return anna;
        }

        /// <summary>The start check for the user at today's midnight against the services hosted under baseUrl; it fails when it has not answered within a minute.</summary>
        private static void CheckStart(string baseUrl, Guid userId)
        {
            BindClient(baseUrl);
            var check = Task.Run(() => { using (var timer = new Timer()) timer.CheckStart(userId, TimeHelper.Today); });
            Assert.True(check.Wait(TimeSpan.FromSeconds(60)), "The start check has not answered within 60 s.");
        }

        /// <summary>
        /// The update service's timers (029) on a user CreateUser made, signed on by their own ServiceTimerBase.CreateTechnicalUser:
        /// the core-time check's daily summaries over WCF, the recalculation's search and the summary it writes back.
        /// </summary>
        [Fact]
        public void TheBackgroundAccountReadsAndRecalculatesTheSummariesOfACreatedUser()
        {
            BookPlanning(TimeHelper.FirstDateInMonth(TimeHelper.Today).AddHours(8));
            var anna = Connection("anna");
            AppSettings.Register();
            var users = new UserSearchDto { UserFiltering = UserFiltering.SelectedUsers, UserIds = new[] { anna.CurrentUserId } };
            List<ReportDailySummaryDto> days = null;
            TpFault fault = null;
            TpAuthentication background;
            // As the timer calls it: through the client's delegate, the reply serialized.
            using (ClientHost<ReportingServiceImpl, IReportingService>("/Api/TpReporting.svc"))
            {
                using (var timer = new Timer())
                    background = timer.TechnicalUser();
                IoC.Kernel.Get<ReportingServiceDelegate>()(s => days = s.GetDailySummaries(out fault, background, TimeHelper.Today, TimeHelper.Today, users), throwException: true);
            }
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(anna.CurrentUserId, days.Single().UserId);
            Assert.Equal(TimeHelper.Today, days.Single().Date);
            // Each call to the server starts without the principal anna's calls left.
            Thread.CurrentPrincipal = new GenericPrincipal(new GenericIdentity(string.Empty), new string[0]);

            var service = new SummaryServiceImpl();
            var stale = service.SearchMonthlySummaries(out fault, background,
                new MonthlySummarySearchDto { UserFiltering = UserFiltering.UsersActiveToday, LastCalculationTime = TimeHelper.Today, TimeFrameFiltering = TimeFrameFiltering.MonthActive });
            Assert.Equal(anna.CurrentUserId, stale.Single().User.Id);
            service.ReCalculateAllSummaries(out fault, background, users, TimeHelper.Today);
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(4, Factory.SummaryService.LoadSummary(anna, anna.CurrentUserId, TimeHelper.Today.Month, TimeHelper.Today.Year).Worktime, 2);
        }

        /// <summary>
        /// LoadTimeAccounts as the log-on context loads it, for anna, whose last month's summary is stored and locked:
        /// her balance is that month's stored total overtime plus this month's, and the stored row keeps its Id.
        /// </summary>
        [Fact]
        public void TheTimeAccountCarriesTheStoredTotalOfALockedLastMonth()
        {
            var anna = Connection("anna");
            var lastMonth = TimeHelper.FirstDateInMonth(TimeHelper.Today).AddMonths(-1);
            BookPlanning(lastMonth.AddDays(2).AddHours(8));
            var stored = Factory.SummaryService.CalculateMonthlySummary(anna, anna.CurrentUserId, lastMonth.Month, lastMonth.Year);
            Factory.SummaryService.SetSummaryLocking(anna, anna.CurrentUserId, lastMonth.AddMonths(1).AddDays(-1));

            var account = new SummaryServiceImpl().LoadTimeAccounts(out var fault, LogOn("anna"), new UserSearchDto { UserFiltering = UserFiltering.SelectedUser }, TimeHelper.Today).Single();
            Assert.True(fault == null, fault?.Message);
            var current = Factory.SummaryService.LoadSummary(anna, anna.CurrentUserId, TimeHelper.Today.Month, TimeHelper.Today.Year);
            var thisMonth = Factory.SummaryService.LoadSummarizedDailySummary(anna, current, stored.TotalOvertime, TimeHelper.Today).CalculatedOvertime;
            Assert.Equal(stored.TotalOvertime + thisMonth, account.TotalOvertimeUntilToday.Value, 2);
            Assert.Equal(stored.Id, Factory.SummaryService.LoadSummary(anna, anna.CurrentUserId, lastMonth.Month, lastMonth.Year).Id);
        }

        /// <summary>One name the callers pass per search UserSearch makes: the logon user, all, the given ids, the active ones among them (otto fired as 029 FireAndHireTimer fires).</summary>
        [Theory]
        [InlineData(UserFiltering.Principal, "anna")]
        [InlineData(UserFiltering.ExcludeNone, "anna gast otto tp_support")]
        [InlineData(UserFiltering.UserIds, "gast otto")]
        [InlineData(UserFiltering.UsersActiveToday, "gast")]
        public void EachUserFilteringIsOneOfTheSearches(UserFiltering filtering, string expected)
        {
            var connection = Connection("anna");
            CreateUser(connection, "otto", UserRights.Blocked);
            var ids = new[] { "gast", "otto" }.Select(n => Factory.UserService.EvaluateUserId(connection, n)).ToArray();

            var users = new TpAuthenticationService().SearchAuthorizedUsers(out var fault, LogOn("anna"), new UserSearchDto { UserFiltering = filtering, UserIds = ids });
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(expected, string.Join(" ", users.Select(u => u.LogonName).OrderBy(n => n)));
        }

        /// <summary>The user report (GetReportUsers) shows anna's own remaining and additional leave, not her previous leave per day.</summary>
        [Fact]
        public void TheUserReportShowsTheUsersOwnRemainingAndAdditionalLeave()
        {
            var connection = Connection("anna");
            var anna = Factory.UserService.LoadUser(connection, connection.CurrentUserId);
            anna.DefaultPreviousLeavePerDay = 8;
            anna.DefaultRemainingLeave = 24;
            anna.DefaultAdditionalLeave = 12;
            Factory.UserService.SaveUser(connection, anna);
            anna = Factory.UserService.LoadUser(connection, connection.CurrentUserId);

            var user = new ReportingServiceImpl().GetReportUsers(out var fault, LogOn("anna"), new UserSearchDto { UserFiltering = UserFiltering.Principal }).Single();
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(new double?[] { anna.DefaultRemainingLeave, anna.DefaultAdditionalLeave }, new[] { user.DefaultRemainingLeave, user.DefaultAdditionalLeave });
            Assert.NotEqual(anna.DefaultPreviousLeavePerDay, user.DefaultRemainingLeave);
        }

        /// <summary>The document store's folder rename and recursive settings (035 DocumentStoreEditorViewModel) on "/Plan" and "/Akten":
        /// their subfolders change with them, the siblings "/Plan2" and "/Akten2", whose paths they prefix, stay as they are.</summary>
        [Fact]
        public void RenamingOrSettingAFolderLeavesASiblingWhosePathItPrefixes()
        {
            IoC.Kernel.Get<TellaLin.Interfaces.DocumentService.IDocumentService>().CreateFolder(Connection("anna"), SourceData.Project, "/", "documentStore@access", "documentStore@manage", Guid.Empty);
            var service = new DocumentServiceImpl();
            TpFault fault = null;
            foreach (var path in new[] { "/Akten", "/Akten/2024", "/Akten2", "/Plan", "/Plan/2024", "/Plan2" })
            {
                service.CreateFolder(out fault, LogOn("anna"), SourceData.Project, path, "documentStore@access", "documentStore@manage", Guid.Empty);
                Assert.True(fault == null, fault?.Message);
            }

            service.UpdateFolderSettings(out fault, LogOn("anna"), SourceData.Project, "/Akten", "Akten", "document@access", "documentStore@manage", null, true, false);
            Assert.True(fault == null, fault?.Message);
            service.RenameFolder(out fault, LogOn("anna"), SourceData.Project, "/Plan", "/Entwurf");
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(new[] { "/ documentStore@access", "/Akten document@access", "/Akten/2024 document@access", "/Akten2 documentStore@access", "/Entwurf documentStore@access",
                "/Entwurf/2024 documentStore@access", "/Plan2 documentStore@access" },
                service.ListFolder(out fault, LogOn("anna"), SourceData.Project).Select(f => f.Path + " " + f.AccessPermission).OrderBy(p => p, StringComparer.Ordinal));
        }

        /// <summary>SearchMonthlySummaries for anna and gast, who both booked last month and whose summaries of it are stored:
        /// each summary starts from the user's own previous overtime, as searched alone, not from the other's summary before it in the list.</summary>
        [Fact]
        public void EachUsersMonthlySummaryStartsFromTheirOwnPreviousOvertime()
        {
            var anna = Connection("anna");
            var lastMonth = TimeHelper.FirstDateInMonth(TimeHelper.Today).AddMonths(-1);
            var project = BookPlanning(lastMonth.AddDays(2).AddHours(8));
            var gast = Factory.UserService.EvaluateUserId(anna, "gast");
            var day = lastMonth.AddDays(3).AddHours(8);
            new TimeEntryServiceImpl().ValidateAndSaveTimeEntryCopiesMultipleUsers(out var fault, LogOn("anna"), new TimeEntryCopiesDto { IsNew = true, LogonTime = day, LogoffTime = day.AddHours(1), Duration = 1,
                Weekdays = TellaLin.Enums.TimeEntries.Weekdays.All, Usage = TellaLin.Enums.TimeEntries.TimeEntryType.Project, Description = "Planung", ProjectId = project.Id, TaskId = project.TaskList?.FirstOrDefault()?.Id ?? Guid.Empty }, new[] { gast });
            Assert.True(fault == null, fault?.Message);
            foreach (var user in new[] { anna.CurrentUserId, gast })
                Assert.NotNull(Factory.SummaryService.CalculateMonthlySummary(anna, user, lastMonth.Month, lastMonth.Year));
            List<MonthlySummaryDto> Search(params Guid[] users) => new SummaryServiceImpl().SearchMonthlySummaries(out _, LogOn("anna"), new MonthlySummarySearchDto
                { UserFiltering = UserFiltering.Filtered, UserIds = users, TimeFrameFiltering = TimeFrameFiltering.TimeFrameAsMonth, StartReporting = lastMonth, EndReporting = lastMonth });

            var both = Search(anna.CurrentUserId, gast);
            Assert.Equal(2, both.Count);
            Assert.All(both, s => Assert.Equal(Search(s.User.Id).Single().PreviousOvertime, s.PreviousOvertime));
        }
    }
}
