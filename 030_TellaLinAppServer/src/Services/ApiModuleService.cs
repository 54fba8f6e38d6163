/*
 * Runs a health check against each of ten back-end WCF services for one client and reports, per
 * service, how long the call took and whether it failed; it also exposes that client's configured
 * service base URL. EvaluateSanity drives the checks one after another. Each private SanityCheck_
 * method resolves a call delegate from the IoC kernel, starts an asynchronous BeginSanity call,
 * and in the completion callback hands the timestamps and fault to AddSanityCheck. AddSanityCheck
 * builds the SanityCheck entry and passes it back through the callback it was given, and the check
 * then signals completion so EvaluateSanity can stop waiting. The checks share no state with each
 * other; they are coupled only through the result callback and the completion signal that
 * EvaluateSanity supplies.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Models;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Config;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.CommonTaskService;
using TellaLin.Core.Wcf.Client.CustomerService;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Core.Wcf.Client.LoggingService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Core.Wcf.Client.SyncService;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Core.Wcf.Client.WorkModelService;
using TellaLin.Web;

namespace TellaLin.AppServer.Services
{
    public class ApiModuleService : IApiModuleService
    {
        #region API delegates

        /// <summary>
        /// Contract for every check: report at most one result through the SanityCheck callback,
        /// then invoke afterAction, on both the success path and the exception path.
        /// </summary>
        private delegate void SanityCheckDelegate(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction);

        #endregion

        #region API methods

        /// <summary>
        /// Results are produced lazily through yield return, so no service is contacted until the
        /// caller starts enumerating. Enumerating twice runs every check again.
        /// </summary>
        public IEnumerable<SanityCheck> EvaluateSanity(ClientSetting client)
        {
            // The order of this list is the order in which services are checked and entries are
            // yielded; adding a service means adding a matching SanityCheck_ method here.
            var sanityChecks = new List<SanityCheckDelegate>();
            sanityChecks.Add(this.SanityCheck_AuthenticationService);
            sanityChecks.Add(this.SanityCheck_LicensingService);
            sanityChecks.Add(this.SanityCheck_LoggingService);
            sanityChecks.Add(this.SanityCheck_ProjectService);
            sanityChecks.Add(this.SanityCheck_CommonTaskService);
            sanityChecks.Add(this.SanityCheck_SyncService);
            sanityChecks.Add(this.SanityCheck_TimeEntryService);
            sanityChecks.Add(this.SanityCheck_SummaryService);
            sanityChecks.Add(this.SanityCheck_CustomerService);
            sanityChecks.Add(this.SanityCheck_WorkModelService);

            // A signalling delegate and its own auto-reset event are created for each check, so a
            // late Set can only release the wait of the check that made it.
            Action afterAction = null;
            foreach (var check in sanityChecks)
            {
                var reset = new AutoResetEvent(false);
                SanityCheck localResult = null;
                // localResult is declared inside the loop, so each check's result lambda writes
                // only to its own variable.
                check.Invoke(client, (result) => localResult = result, afterAction = () => reset.Set());
                // The return value of WaitOne is ignored. If a check does not signal within 5000
                // ms, the loop moves on, and whatever localResult holds at that moment decides
                // what is yielded. Checks run strictly one after another, so ten slow services can
                // hold the enumeration for about 50 seconds.
                reset.WaitOne(5000);
                // A check that has not reported by the time the wait ends is left out, so the
                // sequence can hold fewer than ten entries.
                if (localResult != null)
                    yield return localResult;
            }
        }

        /// <summary>
        /// Resolves the configuration through the value that ServiceLocator.ClientParameter gives
        /// for this client, and returns its ServiceBaseUrl unchanged.
        /// </summary>
        public string GetBaseUrl(ClientSetting client)
        {
            var configuration = IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[client]);
            var baseUrl = configuration.ServiceBaseUrl;
            return baseUrl;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Checks the authentication service. The pattern here is repeated by every check below,
        /// and only the delegate type and the reported name differ.
        /// </summary>
        private void SanityCheck_AuthenticationService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                // The start time is taken in UTC before the delegate is resolved or the call is
                // made, so the measured OverallTime includes resolving the delegate and opening
                // the call.
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<AuthenticationServiceDelegate>();
                // The third argument is passed as true by every check; its meaning lies in the
                // resolved delegate.
                call(service =>
                {
                    // The callback runs when the asynchronous call completes. The result is
                    // therefore reported from that completion path, while EvaluateSanity is
                    // blocked in WaitOne.
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        // serverTime stays DateTime.MinValue unless EndSanity returns, and success
                        // reflects whether SecuredWebCall completed the wrapped call.
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Authentication Service", serverTime, localStartTime, fault, success);
                        // Signalling comes after AddSanityCheck. Reversing these two steps could
                        // release EvaluateSanity before localResult is set, and the service would
                        // then be dropped from the results.
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                // Exceptions thrown while resolving the delegate or starting the call are turned
                // into a failed entry with success false. Both times are taken at the moment of
                // failure, so the timing fields here carry no round trip.
                this.AddSanityCheck(sanityChecks, "TellaLin Authentication Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                // The wait is released at once so EvaluateSanity does not sit out the full timeout
                // for a call that never started.
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow as the authentication check, against the licensing service.
        /// </summary>
        private void SanityCheck_LicensingService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<LicensingServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Licensing Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin Licensing Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Resolves TimeEntryLoggingServiceDelegate and reports the entry under the Logging Service
        /// name.
        /// </summary>
        private void SanityCheck_LoggingService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Logging Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin Logging Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the project service.
        /// </summary>
        private void SanityCheck_ProjectService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<ProjectServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Project Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin Project Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the common task service.
        /// </summary>
        private void SanityCheck_CommonTaskService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<CommonTaskServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Common Task Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin Common Task Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the sync service. The name reported on the exception path differs
        /// from the one reported on the success path.
        /// </summary>
        private void SanityCheck_SyncService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<SyncServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Sync Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin SyncInfo Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the time entry service.
        /// </summary>
        private void SanityCheck_TimeEntryService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<TimeEntryServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin TimeEntry Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin TimeEntry Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the summary service.
        /// </summary>
        private void SanityCheck_SummaryService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<SummaryServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Summary Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin Summary Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the customer service.
        /// </summary>
        private void SanityCheck_CustomerService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<CustomerServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin Customer Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin Customer Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }
        /// <summary>
        /// Same flow, against the work model service, which is the last entry in EvaluateSanity's
        /// list.
        /// </summary>
        private void SanityCheck_WorkModelService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction)
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                var call = IoC.Kernel.Get<WorkModelServiceDelegate>();
                call(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;
                        var success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, () => { serverTime = service.EndSanity(out fault, async); });
                        this.AddSanityCheck(sanityChecks, "TellaLin WorkModel Service", serverTime, localStartTime, fault, success);
                        afterAction.Invoke();
                    }, null);
                }, client, true);
            }
            catch (Exception exception)
            {
                this.AddSanityCheck(sanityChecks, "TellaLin WorkModel Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exception), false);
                afterAction.Invoke();
            }
        }

        /// <summary>
        /// Splits one round trip into three durations. For example, with a local start of
        /// 10:00:00.000, a server time of 10:00:00.120 and an end of 10:00:00.200, SendTime is 120
        /// ms, ReceiveTime is 80 ms and OverallTime is 200 ms.
        /// </summary>
        private void AddSanityCheck(Action<SanityCheck> sanityChecks, string serviceName, DateTime serverTime, DateTime localTime, TpFault fault, bool success)
        {
            // The end time is taken here in UTC, so OverallTime also covers the time spent inside
            // SecuredWebCall.
            var endTime = TimeHelper.Now().ToUniversalTime();
            // SendTime and ReceiveTime compare the server clock with the local clock, so any skew
            // between them shifts both values and can make one negative. OverallTime uses only
            // local times.
            var sendTime = serverTime - localTime;
            var receiveTime = endTime - serverTime;
            var overallTime = endTime - localTime;
            var result = new SanityCheck
                {
                    Service = serviceName,
                    SendTime = (int)sendTime.TotalMilliseconds,
                    OverallTime = (int)overallTime.TotalMilliseconds,
                    ReceiveTime = (int)receiveTime.TotalMilliseconds,
                    Error = StaticServiceCallHelper.EvaluateFault(fault, success) ? string.Empty : StaticServiceCallHelper.Error,
                };
            // Hands the entry to the caller's callback; in EvaluateSanity this only stores it for
            // the current check.
            sanityChecks(result);
        }

        #endregion
    }
}
