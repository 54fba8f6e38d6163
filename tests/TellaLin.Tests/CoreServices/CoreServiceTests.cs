using System;
using System.Globalization;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Business;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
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
        }

        /// <summary>The entry editors' OK (035 ClientEditTimeEntryViewModel, the WPF programs' EditTimeEntryViewModel): the changed entry, sent through the client as they build it, is stored; a refused save comes back as the service's fault.</summary>
        [Fact]
        public void EditedTimeEntrySavedThroughTheClientIsStored()
        {
            var day = new DateTime(2024, 3, 5, 8, 0, 0);
            BookPlanning(day);
            var search = new TimeEntrySearchDto { LogonTime = day.Date, LogoffTime = day.Date.AddDays(1), ShowWorkingTime = true };
            var entry = new TimeEntryServiceImpl().SearchTimeEntries(out _, LogOn("anna"), search).Single();
            var edited = new TimeEntrySaveDto { Id = entry.Id, LogonName = entry.LogonName, LogonTime = entry.LogonTime, LogoffTime = entry.LogoffTime.AddHours(1), ProjectId = entry.ProjectId, TaskId = entry.TaskId,
                CustomerId = entry.CustomerId, Description = "Entwurf", Usage = entry.Usage, BreakTime = entry.BreakTime, IsImportant = entry.IsImportant, IsOnSite = entry.IsOnSite, IsNotInvoiced = entry.IsNotInvoiced, HasBeenPaid = entry.HasBeenPaid };

            TpFault Save(string user)
            {
                TpFault fault = null;
                IoC.Kernel.Get<TimeEntryServiceDelegate>()(s => s.EndValidateAndSaveTimeEntry(out fault, s.BeginValidateAndSaveTimeEntry(LogOn(user), edited, null)), throwException: true);
                return fault;
            }

            using (ClientHost<TimeEntryServiceImpl, TellaLin.Core.Services.TimeEntryService.ITimeEntryService>("/Api/TpTimeEntries.svc"))
            {
                // gast (View) lacks timeEntries@manage: the editors show the service's refusal.
                Assert.IsType<TpAuthenticationFault>(Save("gast"));
                var fault = Save("anna");
                Assert.True(fault == null, fault?.Message);
            }
            var stored = new TimeEntryServiceImpl().SearchTimeEntries(out _, LogOn("anna"), search).Single();
            Assert.Equal(("Entwurf", 5.0), (stored.Description, stored.Duration));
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
            var connection = Connection("anna");
            CreateUser(connection, "otto", UserRights.Inactive);
            var ids = new[] { "gast", "otto" }.Select(n => Factory.UserService.EvaluateUserId(connection, n)).ToArray();

            var users = new TpAuthenticationService().SearchAuthorizedUsers(out var fault, LogOn("anna"), new UserSearchDto { UserFiltering = filtering, UserIds = ids });
            Assert.True(fault == null, fault?.Message);
            Assert.Equal(expected, string.Join(" ", users.Select(u => u.LogonName).OrderBy(n => n)));
        }
    }
}
