using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Core.Services;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.ReportService;
using TellaLin.UIDataModel.Reports;
using TellaLin.Wpf.Common.UI.Configuration;
using Xunit;
using static TellaLin.Tests.CoreServices.CoreServiceSetup;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The main client's report job: its report service fills a report from the core services over
    /// the loopback host and exports it.
    /// </summary>
    [Collection("Kernel")]
    public class MainClientReportTests
    {
        private static readonly DateTime Day = new DateTime(2024, 3, 5, 8, 0, 0);

        [Fact(Skip = "The service reads the client settings through ITelviLiaProvider, whose members name WPF's Window: Mono cannot load its implementation (TypeLoadException)")]
        public void TimeEntryReportListsTheSavedEntriesAndExportsThem()
        {
            InitWithNewDatabase();
            BookPlanning();
            TellaLin.Business.Client.TelviLiaProvider.InitBinding();

            // The rows read the signed-in user's rights, as the client binds them at logon.
            IoC.Kernel.Rebind<TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication>().ToConstant(LogOn("anna"));
            Run(LogOn("anna"), (service, report, folder) =>
            {
                var entries = (List<ReportTimeEntry>)report.DataSources.Single(d => d.Name == "TimeEntries").Value;
                Assert.Equal("Planung", entries.Single().Description);
                var excel = Path.Combine(folder, "Hours.xls");
                service.ExportToExcel(excel, report);
                Assert.Contains("Planung", File.ReadAllText(excel));
            });
        }

        /// <summary>
        /// A project-based report's project times: one row of anna's hours on the booked project, read as the
        /// client's report rows read it (ReportProjectTime casts to the report interfaces).
        /// </summary>
        [Fact]
        public void ProjectBasedReportListsTheBookedProjectWithItsHours()
        {
            InitWithNewDatabase();
            var project = BookPlanning();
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

            Assert.Throws<FaultException>(() => Run(LogOn("anna", "falsch"), (service, report, folder) => { }));
        }

        /// <summary>Books anna four hours of "Planung" on Day on a new public project "Umbau".</summary>
        private static TellaLin.Core.Services.ProjectService.Dto.ProjectDto BookPlanning()
        {
            var projects = new ProjectServiceImpl();
            var project = projects.CreateProject(out var fault, LogOn("anna"), "Umbau", "Umbau Halle 2", "U2", null);
            project.ProjectAvailability = ProjectAvailability.Public;
            project = projects.SaveProject(out fault, LogOn("anna"), project);
            new TimeEntryServiceImpl().ValidateAndSaveTimeEntryCopies(out fault, LogOn("anna"), new TimeEntryCopiesDto { IsNew = true, LogonTime = Day, LogoffTime = Day.AddHours(4), Duration = 4, Weekdays = Weekdays.All,
                Usage = TimeEntryType.Project, Description = "Planung", ProjectId = project.Id, TaskId = project.TaskList?.FirstOrDefault()?.Id ?? Guid.Empty });
            Assert.True(fault == null, fault?.Message);
            return project;
        }

        /// <summary>Hosts the services the report service calls under one base address, fills an "Hours" report (user based) for Day and hands it over.</summary>
        private static void Run(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, Action<IReportService, Microsoft.Reporting.WinForms.LocalReport, string> check)
        {
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "Hours.rdlc"),
                "<Report xmlns=\"http://schemas.microsoft.com/sqlserver/reporting/2008/01/reportdefinition\"><ReportParameters><ReportParameter Name=\"ReportingStart\" /></ReportParameters></Report>");
            var client = new InMemoryRegistry();
            client.SetValue("ReportsFolder", folder);
            IoC.Kernel.Rebind<IClientRegistry>().ToConstant(new ClientRegistry(client, new InMemoryRegistry(), new InMemoryRegistry(), new InMemoryRegistry(), new InMemoryRegistry()));
            var hosts = new List<ServiceHost> { Host<ReportingServiceImpl, TellaLin.Core.Services.ReportingService.IReportingService>("/Api/TpReporting.svc", out var baseUrl) };
            hosts.Add(Host<ConfigurationServiceImpl, TellaLin.Core.Services.ConfigurationService.IConfigurationService>(baseUrl, "/Api/TpConfiguration.svc"));
            hosts.Add(Host<CustomFieldServiceImpl, TellaLin.Core.Services.CustomFieldService.ICustomFieldService>(baseUrl, "/Api/TpCustomFields.svc"));
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(new FatClientMandantenConfiguration { ApplicationBaseUrl = baseUrl });
            if (!IoC.Kernel.IsRegistered<HolidayServiceDelegate>())
                new ServiceLocator().InitServiceBindings(ClientSetting.Intranet);
            try
            {
                IReportService service = new ReportService();
                var report = service.CreateReport();
                service.InitializeReport(authentication, new ReportElement { Key = "Hours", File = "Hours.rdlc", Type = ReportType.UserBased }, report,
                    new TimeEntrySearchDto { LogonTime = Day.Date, LogoffTime = Day.Date.AddDays(1), ShowWorkingTime = true, FilteredUsers = new List<Guid>() });
                check(service, report, folder);
            }
            finally
            {
                hosts.ForEach(h => h.Close());
            }
        }
    }
}
