/*
 * Runs the stopwatch's start and stop against a logging service hosted for each test, and checks
 * through the logging context which time entry is active. The constructor resets the database and
 * hosts the service, keeping the full endpoint in a static field; Dispose closes the host after
 * each test. Every call goes through Logging, which opens a client, begins the asynchronous call,
 * ends it in the callback and waits for it, so the tests read results synchronously.
 */
using System;
using System.ServiceModel;
using System.Threading;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Watcher
{
    /// <summary>
    /// The stopwatch's start and stop (StopWatchViewModel.StartLogging/StopLogging) as the same calls
    /// of the logging client on the logging service the watcher hosts (NorneRexServiceHoster); the
    /// service is hosted here on loopback HTTP, as named pipes do not run under Mono.
    /// </summary>
    [Collection("Kernel")]
    public class StopWatchLoggingTests : IDisposable
    {
        private readonly ServiceHost host;
        /// <summary>
        /// Static so the static helpers can reach it; every test's constructor sets it again for
        /// its own host.
        /// </summary>
        private static string url;

        public StopWatchLoggingTests()
        {
            CoreServiceSetup.InitWithNewDatabase();
            host = CoreServiceSetup.Host<TimeEntryLoggingServiceImpl, TellaLin.Core.Services.TimeEntryLoggingService.ITimeEntryLoggingService>("/Api/TpLogging.svc", out url);
            // Base address plus service path gives the endpoint the clients use.
            url += "/Api/TpLogging.svc";
        }

        public void Dispose() => host.Close();

        [Fact]
        public void StopwatchStartsAndStopsAnActiveTimeEntry()
        {
            var anna = CoreServiceSetup.LogOn("anna");
            var project = CoreServiceSetup.PublicProject("Wartung").Id;
            TpFault fault = null;

            // Starts logging on the project with a description; the End call's fault is assigned
            // to the local through the closure.
            var started = Logging((s, done) => s.BeginStartWorkTimeLogging(anna, project, null, null, "Wartung", null, null, done),
                (s, r) => s.EndStartWorkTimeLogging(out fault, out _, r));

            Assert.True(fault == null, fault?.Message);
            Assert.Equal(project, started.ProjectId);
            Assert.Equal("Wartung", started.Description);
            Assert.Equal(project, Context(anna).ActiveTimeEntry.ProjectId);

            // Ending the logging is expected to return no further running entry and to leave the
            // context without an active entry.
            var running = Logging((s, done) => s.BeginEndLogging(anna, null, null, done),
                (s, r) => s.EndEndLogging(out fault, out _, out _, r));

            Assert.True(fault == null, fault?.Message);
            Assert.Null(running);
            Assert.Null(Context(anna).ActiveTimeEntry);
        }

        [Fact]
        public void StartingAnotherProjectReplacesTheRunningEntry()
        {
            var anna = CoreServiceSetup.LogOn("anna");
            var first = CoreServiceSetup.PublicProject("Wartung").Id;
            var second = CoreServiceSetup.PublicProject("Umbau").Id;
            TpFault fault = null;

            // The fault of this first start is overwritten by the second start, so only the last
            // one is checked.
            Logging((s, done) => s.BeginStartWorkTimeLogging(anna, first, null, null, null, null, null, done), (s, r) => s.EndStartWorkTimeLogging(out fault, out _, r));
            var started = Logging((s, done) => s.BeginStartWorkTimeLogging(anna, second, null, null, null, null, null, done), (s, r) => s.EndStartWorkTimeLogging(out fault, out _, r));

            Assert.True(fault == null, fault?.Message);
            Assert.Equal(second, started.ProjectId);
            // The second start has replaced the first entry as the active one.
            Assert.Equal(second, Context(anna).ActiveTimeEntry.ProjectId);
        }

        private static LoggingContextDto Context(TpAuthentication authentication)
        {
            TpFault fault = null;
            var context = Logging((s, done) => s.BeginGetLoggingContext(authentication, done), (s, r) => s.EndGetLoggingContext(out fault, r));
            Assert.True(fault == null, fault?.Message);
            return context;
        }

        /// <summary>One call of the logging client that the stopwatch's delegate resolves, begun and ended as the stopwatch does it.</summary>
        private static T Logging<T>(Func<ITimeEntryLoggingService, AsyncCallback, IAsyncResult> begin, Func<ITimeEntryLoggingService, IAsyncResult, T> end)
        {
            // Set in the callback's finally block, so the wait also ends when End throws.
            var answered = new ManualResetEvent(false);
            var result = default(T);
            Exception error = null;
            var client = new TimeEntryLoggingServiceClient(new BasicHttpBinding(), new EndpointAddress(url));
            begin(client, r =>
            {
                // End runs on the callback's thread; an exception is kept and asserted after the
                // wait instead of being lost on that thread.
                try { result = end(client, r); }
                catch (Exception e) { error = e; }
                finally { answered.Set(); }
            });
            // A thirty-second limit fails the test instead of letting it hang when no answer
            // comes.
            Assert.True(answered.WaitOne(TimeSpan.FromSeconds(30)));
            client.Close();
            Assert.Null(error);
            return result;
        }
    }
}
