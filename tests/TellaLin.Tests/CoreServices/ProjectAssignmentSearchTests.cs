/*
 * Runs the project-assignment timer once against services hosted in-process and checks its
 * warnings. The test creates a fresh database, a planning booking two days old on the placeholder
 * project, and a configuration that reminds after one day. It hosts the authentication,
 * configuration and time-entry services on a free loopback address and binds the client to them. A
 * recording log is swapped in, one timer pass runs, and the previous log and tenant bindings are
 * restored in finally.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Configuration;
using Xunit;

namespace TellaLin.Tests.CoreServices
{
    [Collection("Kernel")]
    public class ProjectAssignmentSearchTests
    {
        /// <summary>The update service's project-assignment timer (029), for the tenant the client services are bound to.</summary>
        private class Timer : TellaLin.Update.Services.ProjectAssignmentTimer
        {
            /// <summary>
            /// A fresh AppSettings is built from an empty AppServerSection, together with a
            /// predicate that always returns true.
            /// </summary>
            public Timer() : base(new TellaLin.Update.AppSettings(new ServerSettings.AppServerSection()), () => true, new FatClientMandantenConfigHandler()) { }
            /// <summary>
            /// DoWork is called directly with null, so one pass runs synchronously instead of
            /// waiting for the timer to fire.
            /// </summary>
            public void Run() => DoWork(null);
        }

        /// <summary>The technical log, its warnings kept.</summary>
        private class Warnings : TechLogService, ITechLogService
        {
            public readonly List<string> Seen = new List<string>();
            /// <summary>
            /// The new method hides the base one. Because the class re-declares ITechLogService,
            /// calls through the interface still reach it, while calls typed as TechLogService do
            /// not. The values are joined with single spaces.
            /// </summary>
            public new void LogWarning(Type callingClass, params object[] value) => Seen.Add(string.Join(" ", value));
        }

        /// <summary>The timer searches the placeholder project's entries as the background account (its search names no
        /// flag): anna's entry, older than the reminder's days, is found, and as she has no mail address the timer logs her.</summary>
        [Fact]
        public void TheTimerFindsTheEntryOnThePlaceholderProjectAndLogsTheUserWithoutMailAddress()
        {
            CoreServiceSetup.InitWithNewDatabase();
            // A booking two days old is older than RemindUserAfterDays of 1 and within the 7 days
            // for retroactive assignment.
            var placeholder = CoreServiceSetup.BookPlanning(TimeHelper.Today.AddDays(-2).AddHours(8));
            new ConfigurationServiceImpl().SaveRetroactiveProjectAssignment(out var fault, CoreServiceSetup.LogOn("anna"),
                new RetroactiveProjectAssignmentDto { DefaultAccountingProjectId = placeholder.Id, DaysForRetroactiveAssignment = 7, RemindUserAfterDays = 1 });
            Assert.True(fault == null, fault?.Message);
            var baseUrl = CoreServiceSetup.FreeLoopbackAddress();
            var log = new Warnings();
            var previousLog = IoC.TechLogService;
            using (CoreServiceSetup.Host<TpAuthenticationService, TellaLin.Core.Services.AuthenticationService.ITpAuthenticationService>(baseUrl, "/Api/TpAuth.svc"))
            using (CoreServiceSetup.Host<ConfigurationServiceImpl, TellaLin.Core.Services.ConfigurationService.IConfigurationService>(baseUrl, "/Api/TpConfiguration.svc"))
            using (CoreServiceSetup.Host<TimeEntryServiceImpl, TellaLin.Core.Services.TimeEntryService.ITimeEntryService>(baseUrl, "/Api/TpTimeEntries.svc"))
            {
                CoreServiceSetup.BindClient(baseUrl);
                // The tenant binding is captured before the timer runs, so finally can restore it.
                var tenant = IoC.Kernel.Get<IMandantenConfiguration>();
                // The recording log is bound before the timer is constructed and run, so the
                // timer's warnings land in Seen.
                IoC.Kernel.Rebind<ITechLogService>().ToConstant(log);
                try
                {
                    using (var timer = new Timer())
                        timer.Run();
                }
                finally
                {
                    // Restoring in finally leaves the original bindings in place for later tests
                    // in the Kernel collection, even if the timer throws.
                    IoC.Kernel.Rebind<ITechLogService>().ToConstant(previousLog);
                    IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(tenant);
                }
            }
            // The exact warning text must appear, naming the booked user who has no mail address.
            Assert.Contains("User anna has no email assigned.", log.Seen);
        }
    }
}
