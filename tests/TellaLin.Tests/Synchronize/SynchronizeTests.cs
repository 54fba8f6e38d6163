/*
 * Drives the Synchronize push and pull calls through MelneTixServiceLocator.TorroNor against an
 * in-process cloud sync server, mapping core DTOs to the Sync proxy DTOs and back with the mapping
 * extension methods. Each test rebinds the kernel's sync client to that server's URL before
 * calling, so the locator's delegate talks to it. A push registers data under a mail address; the
 * server records the access code it mails, and a pull with that code and address returns what was
 * pushed. One test also hosts the core sync service to apply pulled entries and find them again,
 * and one points the client at an address where nothing answers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Synchronize.Core;
using TellaLin.Synchronize.Mappings;
using TellaLin.Tests.CoreServices;
using Xunit;
using Sync = TellaLin.Synchronize.TorroNor;

namespace TellaLin.Tests.Synchronize
{
    /// <summary>
    /// The Synchronize jobs below their view models: the view models build on TpViewModelBase, whose
    /// constructor needs PresentationCore (not in Mono), so the tests make the calls the upload and
    /// pull pages make: the 043 mappings and MelneTixServiceLocator.TorroNor against stubs/TpCloudSyncServer.
    /// </summary>
    [Collection("Kernel")]
    public class SynchronizeTests
    {
        /// <summary>
        /// Address under which every test pushes and pulls; the server's mailed access codes are
        /// looked up by it.
        /// </summary>
        private const string Mail = "anna@example.org";

        /// <summary>
        /// Rebind replaces whatever binding an earlier test left, so the URL set here is the one
        /// each following call uses.
        /// </summary>
        private static void UseServer(string url)
        {
            IoC.Kernel.Rebind<Sync.TpSyncServiceClient>().ToProvider(new WcfServiceProvider<Sync.TpSyncServiceClient>(null, () => url));
        }

        /// <summary>
        /// The lambda assigns the fault and the list inside the delegate, so both stay null if the
        /// delegate never completes; the discarded outs are further pulled lists, among them the
        /// projects.
        /// </summary>
        private static Sync.TpSyncFault Pull(string code, out List<Sync.TimeEntryDto> entries)
        {
            Sync.TpSyncFault fault = null;
            List<Sync.TimeEntryDto> pulled = null;
            MelneTixServiceLocator.TorroNor(svc => fault = svc.PullTimeEntries(out pulled, out _, out _, out _, code, Mail));
            entries = pulled;
            return fault;
        }

        [Fact]
        public void PushedTimeEntriesComeBackOnPullWithMailedAccessCode()
        {
            using (var server = new TpCloudSyncServer.CloudSyncServer())
            {
                UseServer(server.Url);
                // Fixed times, so the round trip can be compared field by field.
                var entry = new TimeEntrySaveDto { Id = Guid.NewGuid(), Description = "offline", CustomerId = Guid.NewGuid(), ProjectId = Guid.NewGuid(), LogonTime = new DateTime(2024, 5, 2, 8, 0, 0), LogoffTime = new DateTime(2024, 5, 2, 12, 0, 0) };
                Sync.TpSyncFault pushFault = null;

                // The pull below reads the access code the server recorded for the mail address,
                // so it has to follow this push.
                MelneTixServiceLocator.TorroNor(svc => svc.PushTimeEntries(out pushFault, "de-DE", Mail, "anna", MelneTixServiceLocator.APP_ID,
                    new List<Sync.TimeEntryDto> { entry.ToTimeEntryDto() }, new List<Sync.ProjectDto>(), new List<Sync.TaskDto>(), new List<Sync.CustomerDto>()));
                var fault = Pull(server.MailedAccessCodes[Mail], out var pulled);

                Assert.Null(pushFault);
                Assert.Null(fault);
                // Mapping the pulled entry back to the core DTO checks both directions of the
                // mapping on Id, description, end time and customer.
                var back = Assert.Single(pulled).ToTimeEntrySaveDto();
                Assert.Equal(entry.Id, back.Id);
                Assert.Equal("offline", back.Description);
                Assert.Equal(entry.LogoffTime, back.LogoffTime);
                Assert.Equal(entry.CustomerId, back.CustomerId);
            }
        }

        [Fact]
        public void PushedProjectsTasksAndCustomersComeBackOnPull()
        {
            using (var server = new TpCloudSyncServer.CloudSyncServer())
            {
                UseServer(server.Url);
                // The customer is nested in the project and also pushed in its own list; the pull
                // checks both.
                var customer = new CustomerDto { Id = Guid.NewGuid(), CustomerName = "Demo", VatRegNo = "DE123" };
                var task = new TaskDto { Id = Guid.NewGuid(), TaskDescription = "Design" };
                var project = new ProjectDto { Id = Guid.NewGuid(), ProjectName = "Website", Customer = customer, TaskList = new List<TaskDto> { task } };

                // The push fault is discarded; a failed push shows up in the pull assertions
                // below.
                MelneTixServiceLocator.TorroNor(svc => svc.PushStaticData(out _, "de-DE", Mail, "anna", MelneTixServiceLocator.APP_ID,
                    new List<Sync.ProjectDto> { project.ToProjectDto() }, new List<Sync.TaskDto> { task.ToTaskDto() }, new List<Sync.CustomerDto> { customer.ToCustomerDto() }));
                Sync.TpSyncFault fault = null;
                List<Sync.ProjectDto> projects = null;
                List<Sync.TaskDto> tasks = null;
                List<Sync.CustomerDto> customers = null;
                MelneTixServiceLocator.TorroNor(svc => fault = svc.PullStaticData(out projects, out tasks, out customers, server.MailedAccessCodes[Mail], Mail));

                Assert.Null(fault);
                // The project must come back with its customer reference and its single task
                // intact.
                var pulledProject = Assert.Single(projects).ToProjectDto();
                Assert.Equal("Website", pulledProject.ProjectName);
                Assert.Equal(customer.Id, pulledProject.Customer.Id);
                Assert.Equal("Design", Assert.Single(pulledProject.TaskList).TaskDescription);
                Assert.Equal("Design", Assert.Single(tasks).ToTaskDto().TaskDescription);
                Assert.Equal("DE123", Assert.Single(customers).ToCustomerDto().VatRegNo);
            }
        }

        /// <summary>
        /// The time-entry pull saves through the sync service Synchronize hosts (SynchronizeTimeEntryViewModel), and its
        /// upload search finds the entry again there (ChooseTimeEntriesToUploadViewModel).
        /// </summary>
        [Fact]
        public void PulledTimeEntriesAreAppliedAndFoundThroughTheHostedSyncService()
        {
            // This test writes through the core sync service, so it resets the database itself;
            // the class has no constructor doing so.
            CoreServiceSetup.InitWithNewDatabase();
            // Hosts the core sync service on loopback; url receives its base address, and both
            // hosts close when the using blocks end.
            using (CoreServiceSetup.Host<TpSyncServiceImpl, TellaLin.Core.Services.SyncService.ITpSyncService>("/Api/TpSync.svc", out var url))
            using (var server = new TpCloudSyncServer.CloudSyncServer())
            {
                UseServer(server.Url);
                var project = new ProjectDto { Id = Guid.NewGuid(), ProjectName = "Website", TaskList = new List<TaskDto>() };
                // Times relative to today, so the entry falls inside the search window below: from
                // today minus seven days, it includes today 08:00 to 12:00.
                var entry = new TimeEntrySaveDto { Id = Guid.NewGuid(), Description = "offline", ProjectId = project.Id, LogonTime = DateTime.Today.AddHours(8), LogoffTime = DateTime.Today.AddHours(12) };
                MelneTixServiceLocator.TorroNor(svc => svc.PushTimeEntries(out _, "de-DE", Mail, "anna", MelneTixServiceLocator.APP_ID,
                    new List<Sync.TimeEntryDto> { entry.ToTimeEntryDto() }, new List<Sync.ProjectDto> { project.ToProjectDto() }, new List<Sync.TaskDto>(), new List<Sync.CustomerDto>()));
                List<Sync.TimeEntryDto> pulled = null;
                List<Sync.ProjectDto> projects = null;
                // The projects are pulled too, so the entry's project can be applied together with
                // it.
                MelneTixServiceLocator.TorroNor(svc => svc.PullTimeEntries(out pulled, out projects, out _, out _, server.MailedAccessCodes[Mail], Mail));
                // A plain WCF client to the hosted service, its endpoint made from the base
                // address plus the service path.
                var client = new TellaLin.Core.Wcf.Client.SyncService.TpSyncServiceClient(new BasicHttpBinding(), new EndpointAddress(url + "/Api/TpSync.svc"));
                var anna = CoreServiceSetup.LogOn("anna");

                // The pulled Sync DTOs are mapped back to core DTOs and applied with their project
                // as the logged-on test user; no tasks or customers are sent.
                var fault = client.ApplyTimeEntries(anna, pulled.Select(e => e.ToTimeEntrySaveDto()), projects.Select(p => p.ToProjectDto()), new List<TaskDto>(), new List<CustomerDto>());
                // The search for entries since seven days ago must find the applied entry and its
                // project.
                var searchFault = client.SearchTimeEntriesForSynchronisation(anna, DateTime.Today.AddDays(-7), out var found, out var foundProjects, out _, out _);

                Assert.True(fault == null, fault?.Message);
                Assert.True(searchFault == null, searchFault?.Message);
                Assert.Equal("offline", Assert.Single(found).Description);
                Assert.Equal("Website", Assert.Single(foundProjects).ProjectName);
            }
        }

        [Fact]
        public void PullWithWrongAccessCodeGetsFaultReason()
        {
            using (var server = new TpCloudSyncServer.CloudSyncServer())
            {
                UseServer(server.Url);
                MelneTixServiceLocator.TorroNor(svc => svc.PushTimeEntries(out _, "de-DE", Mail, "anna", MelneTixServiceLocator.APP_ID,
                    new List<Sync.TimeEntryDto> { new TimeEntrySaveDto { Id = Guid.NewGuid() }.ToTimeEntryDto() }, new List<Sync.ProjectDto>(), new List<Sync.TaskDto>(), new List<Sync.CustomerDto>()));

                // The test expects the lower-cased access code to be refused with a reason.
                var fault = Pull(server.MailedAccessCodes[Mail].ToLowerInvariant(), out var entries);

                Assert.False(string.IsNullOrEmpty(fault?.Reason));
                // Null entries show that the pull assigned no list at all.
                Assert.Null(entries);
            }
        }

        [Fact]
        public void CallToUnreachableSyncServiceIsSwallowed()
        {
            // An address the test expects no service to answer at.
            UseServer("http://127.0.0.1:9/TpSyncService.svc");
            var done = false;

            // The test expects TorroNor to return without throwing, and without the delegate
            // reaching done = true, because the call fails first.
            MelneTixServiceLocator.TorroNor(svc =>
            {
                svc.MarkAsProcessed("ABCDEF");
                done = true;
            });

            Assert.False(done);
        }
    }
}
