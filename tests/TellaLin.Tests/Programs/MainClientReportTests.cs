using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.TelviLia.ReportService;
using TellaLin.Tests.Desktop;
using TellaLin.UIDataModel.Reports;
using Xunit;
using static TellaLin.Tests.CoreServices.CoreServiceSetup;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The main client's report job: its report service fills a report from the core services over
    /// the loopback host.
    /// </summary>
    [Collection("Kernel")]
    public class MainClientReportTests
    {
        private static readonly DateTime Day = new DateTime(2024, 3, 5, 8, 0, 0);

        /// <summary>
        /// A project-based report's project times: one row of anna's hours on the booked project, read as the
        /// client's report rows read it (ReportProjectTime casts to the report interfaces).
        /// </summary>
        [Fact]
        public void ProjectBasedReportListsTheBookedProjectWithItsHours()
        {
            InitWithNewDatabase();
            var project = BookPlanning(Day);
            // The project times are kept per project member.
            var fault = new ProjectServiceImpl().ImportProjectUserRelations(LogOn("anna"), new List<TellaLin.Core.Services.ProjectService.Dto.ProjectUserRelationDto> { new TellaLin.Core.Services.ProjectService.Dto.ProjectUserRelationDto { Project = "Umbau", SaveAsName = "anna" } });
            Assert.True(fault == null, fault?.Message);

            new ReportingServiceImpl().GetReportTimeEntriesProjectBased(out fault, LogOn("anna"), out var projectTimes,
                new TimeEntrySearchDto { LogonTime = Day.Date, LogoffTime = Day.Date.AddDays(1), ShowWorkingTime = true });
            Assert.True(fault == null, fault?.Message);

            var row = new ReportProjectTime(Assert.Single(projectTimes));
            Assert.Equal(project.Id, row.ProjectId);
            Assert.Equal("Umbau", row.ProjectName);
            Assert.Equal("anna", row.LogonName);
            Assert.Equal(4, row.HoursWorked);
        }

        /// <summary>A refused logon stops the report at its first service call; nothing is filled.</summary>
        [Fact]
        public void ReportOfARefusedLogonIsAFault()
        {
            InitWithNewDatabase();
            ReportsFactoryTests.HoursReportInTheReportsFolder();
            using (ClientHost<ConfigurationServiceImpl, TellaLin.Core.Services.ConfigurationService.IConfigurationService>("/Api/TpConfiguration.svc"))
            {
                IReportService service = new ReportService();

                var refused = Assert.Throws<FaultException>(() => service.InitializeReport(LogOn("anna", "falsch"), new ReportElement { Key = "Hours", File = "Hours.rdlc", Type = ReportType.UserBased },
                    service.CreateReport(), new TimeEntrySearchDto()));
                // The report's fault carries the service's refusal of the wrong password.
                Assert.Equal(TellaLin.Module.Infrastructure.ModuleResources.IncorrectPassword, refused.Message);
            }
        }
    }
}
