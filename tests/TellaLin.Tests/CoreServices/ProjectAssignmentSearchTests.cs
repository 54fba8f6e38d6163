using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using Xunit;

namespace TellaLin.Tests.CoreServices
{
    [Collection("Kernel")]
    public class ProjectAssignmentSearchTests
    {
        /// <summary>The update service's project-assignment timer (029), only for its sign-on as the background account.</summary>
        private class Timer : TellaLin.Update.Services.ProjectAssignmentTimer
        {
            public Timer() : base(new TellaLin.Update.AppSettings(new ServerSettings.AppServerSection()), () => true, null) { }
            public TpAuthentication Background => CreateTechnicalUser("tests");
        }

        /// <summary>The timer's search (ProjectAssignmentTimer.cs:360) over the client, as the background account: it names no
        /// flag, and the working-time entry on the project it searches (the tenant's placeholder) is found.</summary>
        [Fact]
        public void TheProjectAssignmentSearchFindsTheEntryOnThePlaceholderProject()
        {
            CoreServiceSetup.InitWithNewDatabase();
            var day = TimeHelper.Today.AddDays(-1).AddHours(8);
            var placeholder = CoreServiceSetup.BookPlanning(day);
            using (CoreServiceSetup.ClientHost<TimeEntryServiceImpl, TellaLin.Core.Services.TimeEntryService.ITimeEntryService>("/Api/TpTimeEntries.svc"))
            using (var timer = new Timer())
            {
                TpFault fault = null;
                List<TimeEntryDto> found = null;
                var search = new TimeEntrySearchDto { UsePaging = false, FilteredUsers = new List<Guid> { CoreServiceSetup.Connection("anna").CurrentUserId },
                    FilteredProjects = new List<Guid> { placeholder.Id }, TimeFrame = TimeFrameFiltering.Free, LogonTime = day.Date, LogoffTime = TimeHelper.Now() };
                IoC.Kernel.Get<TimeEntryServiceDelegate>()(s => found = s.SearchTimeEntries(out fault, timer.Background, search), throwException: true);

                Assert.True(fault == null, fault?.Message);
                Assert.Equal("Planung", Assert.Single(found).Description);
            }
        }
    }
}
