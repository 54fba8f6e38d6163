/*
 * Client uploads of projects or time entries are converted to domain stubs and applied to the
 * database through the sync business layer. The operation returns before that work finishes. Each
 * public operation only names its required right and wraps its sync call in a lambda. Apply does
 * the shared work in a fixed order: it takes the callback channel, evaluates the credentials, and
 * then queues the lambda on a worker thread. The worker receives a progress delegate that turns
 * raw step counts into percentages.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.ProjectService.Mappings;
using TellaLin.Core.Services.SyncService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Interfaces.SyncService;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Applies uploads on a pool thread and reports progress and the result through the
    /// caller's callback channel only.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall, ConcurrencyMode = ConcurrencyMode.Single)]
    public class TpSyncAsyncServiceImpl : BaseServiceImpl, ITpSyncAsyncService
    {
        [ExcludeFromCodeCoverage]
        public TpSyncAsyncServiceImpl() : this(null, null, null) { }

        /// <summary>
        /// Only the authentication, sync and tech-log services reach the base class; every other
        /// slot is passed as null, so members that rely on those slots are not usable here.
        /// </summary>
        public TpSyncAsyncServiceImpl(IInternalAuthentication internalAuthentication, ISyncService syncService, ITechLogService techLogService)
            : base(internalAuthentication, null, null, null, null, null, null, null, null, null, null, null, null, null, syncService, null, null, null, null, techLogService, null, null) { }

        public void ApplyProjects(TpAuthentication authentication, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
        {
            // The two out results of ApplyProjects are discarded, and conversion to stubs happens
            // on the worker thread when the lambda runs.
            Apply(authentication, "projects@download", (connection, progress) =>
                SyncServiceBl.ApplyProjects(connection, projects.Select(p => (IProject)p.ToProjectStub()).ToList(), commonTasks.Select(t => (ITask)t.ToTaskStub()).ToList(), out _, out _, progress));
        }

        public void ApplyTimeEntries(TpAuthentication authentication, IEnumerable<TimeEntrySaveDto> timeEntries, IEnumerable<ProjectDto> projects, IEnumerable<TaskDto> commonTasks)
        {
            // Authentication.IdentityId is read inside the lambda, so it is read after Apply has
            // already called Authentication.Evaluate. The customer list passed along is always
            // empty.
            Apply(authentication, "timeEntries@download", (connection, progress) =>
                SyncServiceBl.ApplyTimeEntries(connection, Authentication.IdentityId, timeEntries.Select(te => te.ToTimeEntry(Authentication.IdentityId)).ToList(),
                    projects.Select(p => (IProject)p.ToProjectStub()).ToList(), commonTasks.Select(t => (ITask)t.ToTaskStub()).ToList(), new List<ICustomer>(), progress));
        }

        /// <summary>
        /// Progress goes out as rising percentages (step 1 of 3 gives 34), then exactly one
        /// SyncSucceeded or SyncFailed.
        /// </summary>
        private void Apply(TpAuthentication authentication, string neededRight, Action<Module.Infrastructure.DatabaseProvider.ITellaLinConnection, Action<int, int>> apply)
        {
            // OperationContext.Current is only available on the request thread, so the channel
            // must be taken here before any work is queued.
            var callback = OperationContext.Current.GetCallbackChannel<ITpSyncCallbackService>();
            // Without a callback channel there is no way to report anything, so nothing is
            // evaluated or queued.
            if (callback == null)
                return;

            // The caller must hold neededRight. On a fault nothing is queued and the client gets
            // only SyncFailed, with no progress messages.
            var connection = Authentication.Evaluate(authentication, out var fault, neededRight);
            if (fault != null)
            {
                callback.SyncFailed(fault);
                return;
            }

            // The principal is captured on the request thread and assigned on the worker, so the
            // sync code sees the caller's identity.
            var principal = Thread.CurrentPrincipal;
            ThreadPool.QueueUserWorkItem(_ =>
            {
                Thread.CurrentPrincipal = principal;
                // lastPercent is local to one Apply call, so each upload tracks its own progress
                // and never sends a smaller or repeated percentage.
                var lastPercent = 0;
                // Any exception from the apply lambda is logged under this type and comes back as
                // the fault, which reuses the outer variable.
                fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TpSyncAsyncServiceImpl), exc), () => apply(connection, (step, max) =>
                {
                    // Step 2 of 3 gives 100/3*2 = 66.67, rounded up to 67. Reporting the same step
                    // twice yields the same value, so no second message is sent.
                    var nextPercent = (int)Math.Ceiling(100d / max * step);
                    if (nextPercent > lastPercent)
                    {
                        callback.SyncProgress(nextPercent);
                        lastPercent = nextPercent;
                    }
                }));
                try
                {
                    // Exactly one final notification follows the progress messages, chosen by
                    // whether ExecuteSafeCall returned a fault.
                    if (fault != null)
                        callback.SyncFailed(fault);
                    else
                        callback.SyncSucceeded();
                }
                catch (Exception exc) when (exc is CommunicationException || exc is TimeoutException || exc is ObjectDisposedException)
                {
                    // The client is no longer reachable, so there is nobody left to notify.
                }
            });
        }
    }
}
