using System;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Enums.TimeEntries;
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
        public void LogOnSucceedsAndAWrongPasswordIsAFault()
        {
            var service = new TpAuthenticationService();

            var validated = service.ValidateAuthentication(out var fault, LogOn("anna"), Factory.ClientApplicationKeys);
            Assert.Null(fault);
            Assert.NotEmpty(validated.ValidatedPermissions);

            Assert.Null(service.ValidateAuthentication(out fault, LogOn("anna", "falsch"), Factory.ClientApplicationKeys));
            Assert.IsType<TpAuthenticationFault>(fault);
        }

        [Fact]
        public void SavedTimeEntryIsFound()
        {
            var service = new TimeEntryServiceImpl();
            var day = new DateTime(2024, 3, 5, 8, 0, 0);
            var entry = new TimeEntryCopiesDto { IsNew = true, LogonTime = day, LogoffTime = day.AddHours(4), Duration = 4, Weekdays = Weekdays.All, Usage = TimeEntryType.Project, Description = "Planung" };

            var projects = new ProjectServiceImpl();
            var project = projects.CreateProject(out var fault, LogOn("anna"), "Umbau", "Umbau Halle 2", "U2", null);
            Assert.True(fault == null, fault?.ErrorCode + " " + fault?.Message);
            // A public project is open to every user, so no user relation is needed.
            project.ProjectAvailability = ProjectAvailability.Public;
            project = projects.SaveProject(out fault, LogOn("anna"), project);
            Assert.True(fault == null, fault?.ErrorCode + " " + fault?.Message);
            entry.ProjectId = project.Id;
            entry.TaskId = project.TaskList?.FirstOrDefault()?.Id ?? Guid.Empty;

            var saved = service.ValidateAndSaveTimeEntryCopies(out fault, LogOn("anna"), entry);
            Assert.True(fault == null, fault?.ErrorCode + " " + fault?.Message);
            Assert.Equal(TimeEntrySaveResult.Success, saved.Result);

            var found = service.SearchTimeEntries(out fault, LogOn("anna"), new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true });
            Assert.Null(fault);
            Assert.Equal("Planung", found.Single().Description);

            // Filtered to other projects, the entry is not found.
            var others = new System.Collections.Generic.List<Guid> { Guid.NewGuid(), Guid.NewGuid() };
            Assert.Empty(service.SearchTimeEntries(out fault, LogOn("anna"), new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true, FilteredProjects = others }));
        }

        [Fact]
        public void AUserWithoutTheRightIsRefused()
        {
            new UserGroupServiceImpl().DeleteUserGroups(out var fault, LogOn("gast"), new[] { Guid.NewGuid() });

            // A right the user's group lacks is refused by the authentication itself
            // (InternalAuthentication.Evaluate: principal not in the needed role).
            Assert.Equal(AuthenticationFailure.TellaLinLicenseFault, Assert.IsType<TpAuthenticationFault>(fault).Failure);
        }

        /// <summary>The recalculation timer's search (029 RecalcSummaryTimer), signed on as the update service's timers sign on (029 ServiceTimerBase).</summary>
        [Fact]
        public void TheBackgroundAccountFindsTheSummariesToRecalculate()
        {
            var day = TimeHelper.Today.ToString(CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            var background = LogOn("tp_background");
            background.TpHashedPwd = (day + IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey("TpCoreDb") + day).GetSha1Hash();

            var summaries = new SummaryServiceImpl().SearchMonthlySummaries(out var fault, background,
                new MonthlySummarySearchDto { UserFiltering = UserFiltering.UsersActiveToday, LastCalculationTime = TimeHelper.Today, TimeFrameFiltering = TimeFrameFiltering.MonthActive });
            Assert.True(fault == null && summaries != null, fault?.Message);
        }

        /// <summary>One name the callers pass per search UserSearch makes: the logon user, all, the given ids, the active ones among them.</summary>
        [Theory]
        [InlineData(UserFiltering.Principal, "anna")]
        [InlineData(UserFiltering.ExcludeNone, "anna gast otto tp_support")]
        [InlineData(UserFiltering.UserIds, "gast otto")]
        [InlineData(UserFiltering.UsersActiveToday, "gast")]
        public void EachUserFilteringIsOneOfTheSearches(UserFiltering filtering, string expected)
        {
            var connection = Factory.DatabaseProvider.CreateConnection();
            connection.ConnectionString = IoC.Kernel.Get<IConnectionProvider>().GetDefaultConnection();
            connection.CurrentUserId = Factory.UserService.EvaluateUserId(connection, "anna");
            CreateUser(connection, "otto", UserRights.Inactive);
            var ids = new[] { "gast", "otto" }.Select(n => Factory.UserService.EvaluateUserId(connection, n)).ToArray();

            var users = new TpAuthenticationService().SearchAuthorizedUsers(out var fault, LogOn("anna"), new UserSearchDto { UserFiltering = filtering, UserIds = ids });
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(expected, string.Join(" ", users.Select(u => u.LogonName).OrderBy(n => n)));
        }

        [Fact]
        public void AHostedServiceAnswersOverHttp()
        {
            // Mono's ServiceModel leaves a completed ambient TransactionScope on the calling
            // thread; the call runs on its own thread so later tests open connections cleanly.
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { CallHostedService(); }
                catch (Exception ex) { failure = ex; }
            });
            thread.Start();
            thread.Join();
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        private static void CallHostedService()
        {
            var host = Host<TpAuthenticationService, ITpAuthenticationService>("/TpAuthentication.svc", out var baseUrl);
            try
            {
                var factory = new ChannelFactory<ITpAuthenticationService>(new BasicHttpBinding(), new EndpointAddress(baseUrl + "/TpAuthentication.svc"));
                var now = factory.CreateChannel().Sanity(out var fault);

                Assert.Null(fault);
                Assert.InRange(now, DateTime.UtcNow.AddMinutes(-5), DateTime.UtcNow.AddMinutes(5));
                factory.Close();
            }
            finally
            {
                host.Close();
            }
        }
    }
}
