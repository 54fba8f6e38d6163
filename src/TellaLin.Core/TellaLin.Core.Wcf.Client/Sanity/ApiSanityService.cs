/*
 * Runs a round-trip check against each of a client's WCF services, one after another, and turns
 * each reply into a SanityCheck with send, receive and overall timings and an error text.
 * EvaluateSanity walks a fixed list of per-service check methods. Each method resolves its service
 * delegate from the IoC kernel, starts the asynchronous BeginSanity call, and in the completion
 * callback finishes it with EndSanity inside StaticServiceCallHelper.SecuredWebCall.
 * AddSanityCheck then turns the timings and fault into a result that is handed back to the loop,
 * and afterAction sets the AutoResetEvent the loop waits on. GetBaseUrl separately looks up the
 * service base URL for a client and an optional mandant.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;
using Action = System.Action;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject.Parameters;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.CommonTaskService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.CustomerService;
using TellaLin.Core.Wcf.Client.CustomFieldService;
using TellaLin.Core.Wcf.Client.DocumentService;
using TellaLin.Core.Wcf.Client.HolidayService;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.ReportingService;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Core.Wcf.Client.SyncService;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Core.Wcf.Client.WorkModelService;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Wcf.Client.Sanity
{
    /// <summary>
    /// The class has no fields. Every call to EvaluateSanity creates its own events and result
    /// variables, so separate enumerations share no state through the instance, only through the
    /// IoC kernel they resolve from.
    /// </summary>
    public class ApiSanityService : IApiSanityService
    {
        /// <summary>
        /// Shape shared by every per-service check. The first callback receives the finished
        /// SanityCheck and the second tells the waiting loop the check is over. Each implementation
        /// below calls them in that order on both its success path and its exception path, so the
        /// result is already stored when the wait is released.
        /// </summary>
        private delegate void SanityCheckDelegate(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction);

        /// <summary>
        /// Iterator method: nothing runs until the caller enumerates. Each MoveNext starts one
        /// check and blocks the enumerating thread until that check signals or the wait runs out.
        /// With 18 checks and a 5000 ms wait each, a full enumeration in which no service answers
        /// blocks for about 90 seconds. Enumerating the result twice repeats every network call.
        /// </summary>
        public IEnumerable<SanityCheck> EvaluateSanity(ClientSetting client, IMandantenConfiguration mandant = null)
        {
            // The order of this list is the order of the yielded results. A new service is checked
            // only once a method matching SanityCheckDelegate is written and added here; nothing
            // else registers it.
            var checks = new List<SanityCheckDelegate>()
            {
                SanityCheck_AuthenticationService,
                SanityCheck_LicensingService,
                SanityCheck_LoggingService,
                SanityCheck_ProjectService,
                SanityCheck_CommonTaskService,
                SanityCheck_SyncService,
                SanityCheck_TimeEntryService,
                SanityCheck_SummaryService,
                SanityCheck_CustomerService,
                SanityCheck_WorkModelService,
                SanityCheck_UserGroupService,
                SanityCheck_HolidayService,
                SanityCheck_UserProfileService,
                SanityCheck_MailingService,
                SanityCheck_ReportingService,
                SanityCheck_ConfigurationService,
                SanityCheck_CustomFieldService,
                SanityCheck_DocumentService
            };

            // Checks run strictly one at a time. The next check starts only after the previous one
            // has signalled or its wait has expired, so a slow service delays every check after it
            // but never runs at the same time as them.
            foreach (var sanityCheckDelegate in checks)
            {
                // Each check gets its own unsignalled event, so a check that reports after its
                // wait has expired cannot release the wait of the next one.
                var reset = new AutoResetEvent(false);
                // Declared inside the loop, so each iteration's lambdas capture a variable of
                // their own. A report that arrives late for one service cannot overwrite the
                // variable that the next iteration reads.
                SanityCheck localResult = null;

                // The first lambda stores the report and the second releases the wait. Both can
                // run on a thread other than this one, because the check methods call them from
                // the asynchronous completion callback.
                sanityCheckDelegate(client, check => { localResult = check; }, () => { reset.Set(); });

                // The return value of WaitOne is not read. A timeout and a signal are told apart
                // only by whether localResult was set by the time the wait ends.
                reset.WaitOne(5000); // more than maximum http-timeout on client side

                // A check that has not reported by now yields nothing. The sequence can therefore
                // hold fewer entries than there are checks, and callers cannot rely on one entry
                // per service.
                if (localResult != null)
                    yield return localResult;
            }

        }

        /// <summary>
        /// Returns the base URL for this client's services, for the given mandant, or for null when
        /// none is passed. The configuration is resolved from the kernel on every call rather than
        /// kept.
        /// </summary>
        public string GetBaseUrl(
            ClientSetting client,
            IMandantenConfiguration mandant = null
        )
        {
            // The client setting indexes ServiceLocator.ClientParameter to get the parameter
            // passed to the kernel, so the configuration that is resolved belongs to that client.
            var tpServiceConfiguration =
                IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[client]);

            // The optional mandant is passed through unchanged, so how a null mandant is handled
            // is up to the configuration object.
            var serviceBaseUrl = tpServiceConfiguration.GetServiceBaseUrl(mandant);

            return serviceBaseUrl;
        }

        /// <summary>
        /// Pings the authentication service. The try block covers only the work done on the calling
        /// thread: resolving the delegate, invoking it and starting BeginSanity. The reply is
        /// handled later in the completion callback, which reports the result itself.
        /// </summary>
        private void SanityCheck_AuthenticationService(ClientSetting client, Action<SanityCheck> sanityChecks,
            Action afterAction)
        {
            try
            {
                // Taken in UTC before the delegate is resolved, so the overall time also covers
                // resolving and preparing the client, not only the round trip on the wire.
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                // The resolved delegate is invoked with three arguments: the work to run against
                // the service client, the client setting and true. The service object that the
                // work receives is the client on which the Begin/End pair is called.
                IoC.Kernel.Get<AuthenticationServiceDelegate>()(service =>
                {
                    // Begin/End asynchronous pattern: the lambda is the completion callback and
                    // runs once the call has finished. The trailing null is the state object,
                    // which is not read.
                    service.BeginSanity(async =>
                    {
                        // Both variables are filled by EndSanity. fault is an out value, and
                        // serverTime keeps DateTime.MinValue if EndSanity does not return
                        // normally.
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        // EndSanity is wrapped in SecuredWebCall, which returns a success flag and
                        // gives an error text through its out parameter. Both are passed on to
                        // AddSanityCheck unchanged.
                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });


                        // Timings are built from the UTC start taken above and the server's own
                        // timestamp. The split between send and receive time therefore depends on
                        // both clocks agreeing.
                        AddSanityCheck(sanityChecks, "TellaLin Authentication Service", serverTime, localStartTime,
                            fault, b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                // Both timestamps are read at the moment of failure, so this entry carries no
                // measured round trip. The fault wraps the exception and success is false, and
                // AddSanityCheck decides the error text from these.
                AddSanityCheck(sanityChecks, "TellaLin Authentication Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                // Signalling here releases the loop at once instead of after the full wait.
                afterAction();
            }
        }

        /// <summary>
        /// Same flow as the authentication check, run against the licensing service. Only the
        /// delegate type resolved and the label reported differ.
        /// </summary>
        private void SanityCheck_LicensingService(ClientSetting client, Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                // The start is taken fresh for each check, so every service's overall time is
                // measured from its own start and not from the start of the enumeration.
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<LicensingServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        // The label passed here becomes SanityCheck.Service and is the only field
                        // that tells the yielded results apart.
                        AddSanityCheck(sanityChecks, "TellaLin Licensing Service", serverTime, localStartTime, fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Licensing Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                // Called even after a failure, so the loop never waits out its full timeout for a
                // check that could not start.
                afterAction();
            }
        }

        /// <summary>
        /// Reported as "TellaLin Logging Service", although the delegate it resolves is
        /// TimeEntryLoggingServiceDelegate. Consumers see only the label.
        /// </summary>
        private void SanityCheck_LoggingService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                // The generic argument alone chooses which service endpoint is contacted; the
                // calling sequence is the same as in every other check here.
                IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Logging Service", serverTime, localStartTime, fault,
                            b, error);
                        // Runs on the completion thread. From here the waiting loop can resume and
                        // start the next check in the list.
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Logging Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the project service with the same Begin, SecuredWebCall-wrapped End and report
        /// sequence.
        /// </summary>
        private void SanityCheck_ProjectService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                // If resolving or invoking the delegate throws, control goes straight to the catch
                // block and BeginSanity is never reached.
                IoC.Kernel.Get<ProjectServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Project Service", serverTime, localStartTime, fault,
                            b, error);

                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                // Reports the service as failed, using the exception's message as the error text
                // before EvaluateFault is applied.
                AddSanityCheck(sanityChecks, "TellaLin Project Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the common task service. The label is the only text in its result that identifies
        /// which service it came from.
        /// </summary>
        private void SanityCheck_CommonTaskService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<CommonTaskServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Common Task Service", serverTime, localStartTime,
                            fault, b,
                            error);

                        // Must stay after AddSanityCheck. If it were called first, the loop could
                        // wake and read localResult before the report is stored.
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Common Task Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex),
                    false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the sync service. Its success and exception paths pass different label strings to
        /// AddSanityCheck, so the Service value depends on which path ran.
        /// </summary>
        private void SanityCheck_SyncService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                // The delegate is resolved on each call, so every enumeration works with whatever
                // the kernel returns at that moment.
                IoC.Kernel.Get<SyncServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Sync Service", serverTime, localStartTime, fault, b,
                            error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin SyncInfo Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex),
                    false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the time entry service. It is separate from the logging check above, which
        /// resolves the time-entry logging delegate instead.
        /// </summary>
        private void SanityCheck_TimeEntryService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<TimeEntryServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            // EndSanity returns the server's time as a DateTime and reports any
                            // service-side fault through the out parameter, not by throwing.
                            serverTime = service.EndSanity(out fault, async);
                        });


                        AddSanityCheck(sanityChecks, "TellaLin TimeEntry Service", serverTime, localStartTime, fault,
                            b,
                            error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin TimeEntry Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the summary service, following the same pattern as the other checks.
        /// </summary>
        private void SanityCheck_SummaryService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<SummaryServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });


                        // Passes the success flag b from SecuredWebCall. A fault is still
                        // unwrapped and evaluated even when b is true.
                        AddSanityCheck(sanityChecks, "TellaLin Summary Service", serverTime, localStartTime, fault,
                            b,
                            error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Summary Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the customer service.
        /// </summary>
        private void SanityCheck_CustomerService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                // The true argument is passed the same way in every check.
                IoC.Kernel.Get<CustomerServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Customer Service", serverTime, localStartTime, fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Customer Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex),
                    false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the work model service.
        /// </summary>
        private void SanityCheck_WorkModelService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<WorkModelServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin WorkModel Service", serverTime, localStartTime, fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin WorkModel Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the user group service.
        /// </summary>
        private void SanityCheck_UserGroupService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<UserGroupServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin UserGroup Service", serverTime, localStartTime, fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin UserGroup Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the holiday service.
        /// </summary>
        private void SanityCheck_HolidayService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<HolidayServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });


                        AddSanityCheck(sanityChecks, "TellaLin Holiday Service", serverTime, localStartTime, fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Holiday Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the user profile service.
        /// </summary>
        private void SanityCheck_UserProfileService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<UserProfileServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin UserProfile Service", serverTime, localStartTime,
                            fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin UserProfile Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the mailing service.
        /// </summary>
        private void SanityCheck_MailingService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<MailingServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });


                        AddSanityCheck(sanityChecks, "TellaLin Mailing Service", serverTime, localStartTime, fault,
                            b,
                            error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Mailing Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the reporting service.
        /// </summary>
        private void SanityCheck_ReportingService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<ReportingServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Reporting Service", serverTime, localStartTime,
                            fault,
                            b, error);

                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Reporting Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the configuration service. This is separate from GetBaseUrl, which reads its
        /// settings locally through ITpServiceConfiguration and makes no call to this service.
        /// </summary>
        private void SanityCheck_ConfigurationService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<ConfigurationServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });


                        AddSanityCheck(sanityChecks, "TellaLin Configuration Service", serverTime, localStartTime,
                            fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Configuration Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex),
                    false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the custom field service.
        /// </summary>
        private void SanityCheck_CustomFieldService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<CustomFieldServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin CustomField Service", serverTime, localStartTime,
                            fault,
                            b, error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin CustomField Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex), false, ex.Message);
                afterAction();
            }
        }

        /// <summary>
        /// Checks the document service. It is last in the list, so its afterAction releases the
        /// final wait of an enumeration.
        /// </summary>
        private void SanityCheck_DocumentService(
            ClientSetting client,
            Action<SanityCheck> sanityChecks,
            Action afterAction
        )
        {
            try
            {
                var localStartTime = TimeHelper.Now().ToUniversalTime();
                IoC.Kernel.Get<DocumentServiceDelegate>()(service =>
                {
                    service.BeginSanity(async =>
                    {
                        TpFault fault = null;
                        var serverTime = DateTime.MinValue;

                        var b = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)service, out var error, () =>
                        {
                            serverTime = service.EndSanity(out fault, async);
                        });

                        AddSanityCheck(sanityChecks, "TellaLin Document Service", serverTime, localStartTime,
                            fault, b,
                            error);
                        afterAction();
                    }, null);
                }, client, true);
            }
            catch (Exception ex)
            {
                AddSanityCheck(sanityChecks, "TellaLin Document Service", TimeHelper.Now(), TimeHelper.Now(),
                    new TpFault(ex),
                    false, ex.Message);
                // Releases the last wait. The enumeration ends after this whether or not a result
                // was recorded.
                afterAction();
            }
        }

        /// <summary>
        /// Builds one SanityCheck from three instants and hands it to the callback. localTime is
        /// the request start, serverTime is the stamp the service reported, and now is read here
        /// once the reply has been processed.
        /// </summary>
        private void AddSanityCheck(Action<SanityCheck> sanityChecks, string serviceName, DateTime serverTime, DateTime localTime, TpFault fault, bool success, string error)
        {
            // Read after the End call has finished, so the receive and overall times include the
            // time spent inside SecuredWebCall.
            var now = TimeHelper.Now().ToUniversalTime();

            // Example: a start of 10:00:00.000, a server stamp of 10:00:00.120 and a now of
            // 10:00:00.200 give a send time of 120 ms, a receive time of 80 ms and an overall time
            // of 200 ms. Send and receive rely on the server clock, so they come out negative or
            // inflated when it differs from the local clock. Overall uses only local readings.
            var send = serverTime - localTime;
            var rcv = now - serverTime;
            var overall = now - localTime;

            //Fault-Details
            while (fault?.InnerFault != null)
            {
                // Replaces fault with its inner fault until none is left, so only the innermost
                // fault reaches EvaluateFault. A null fault skips the loop because of the ?.
                // check.
                fault = fault.InnerFault;
            }

            // The int casts drop the fractional milliseconds, so 120.9 ms is stored as 120. Error
            // is empty when EvaluateFault returns true. Otherwise it holds error, which
            // EvaluateFault can rewrite through ref.
            sanityChecks(new SanityCheck
            {
                Service = serviceName,
                SendTime = (int)send.TotalMilliseconds,
                OverallTime = (int)overall.TotalMilliseconds,
                ReceiveTime = (int)rcv.TotalMilliseconds,
                Error = StaticServiceCallHelper.EvaluateFault(fault, success, ref error) ? string.Empty : error
            });
        }
    }
}
