/*
 * Runs a periodic job that, for each tenant database, asks the sync service which mobile devices
 * are ready for an update-check sync and then asks it to pull and sync them, one call per user
 * profile. A static lock keeps ticks from overlapping: a tick that starts while another is still
 * running is dropped. Each tenant is handled inside its own SingularMandantRegion. Calls go
 * through StaticServiceCallHelper.SecuredWebCall, whose result and error text decide what gets
 * logged or reported.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService;
using MoreLinq.Extensions;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.MobileSync;
using Ninject;

namespace TellaLin.Update.Services
{
    public class MobileDeviceSyncTimer : ServiceTimerBase
    {
        /// <summary>
        /// Static, so every instance shares the one lock and the sync never runs twice at the same
        /// time.
        /// </summary>
        private static readonly object lockedObject = new object();

        /// <summary>
        /// The first run is scheduled from CalcDueTime on SyncMobileDevicesTime, with repeats every
        /// SyncMobileDevicesSpan; the sync delegate is resolved from the IoC kernel once and reused
        /// by every tick.
        /// </summary>
        public MobileDeviceSyncTimer(AppSettings appSettings, Func<bool> serviceHostStarted, TellaLin.Module.Infrastructure.Configuration.IMandantenConfigHandler mandantenConfigHandler)
            : base(appSettings, CalcDueTime(appSettings.SyncMobileDevicesTime), appSettings.SyncMobileDevicesSpan, serviceHostStarted)
        {
            MandantenConfigHandler = mandantenConfigHandler;
            SyncService = IoC.Kernel.Get<SyncServiceDelegate>();
        }

        private TellaLin.Module.Infrastructure.Configuration.IMandantenConfigHandler MandantenConfigHandler { get; }

        private SyncServiceDelegate SyncService { get; }

        protected override void DoWork(object state)
        {
            if (!ServiceHostStarted)
            {
                return;
            }

            // With TimeSpan.Zero a busy tick returns at once instead of queueing. This return sits
            // before the try, so the Monitor.Exit in finally only runs when the lock was actually
            // taken.
            if (!Monitor.TryEnter(lockedObject, TimeSpan.Zero))
            {
                return;
            }

            try
            {
                // DistinctBy on the connection string means each database is synced only once, by
                // the first config that points at it; e.g. three configs where two share a string
                // give two passes.
                foreach (var mandantenConfig in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(m => m.ConnectionString))
                {
                    using (var uninstallMandant = new TellaLin.Core.Wcf.Client.Mandant.SingularMandantRegion(mandantenConfig))
                    {
                        IoC.TechLogService.LogInformation(GetType(), "Sync mobile devices for " + mandantenConfig.CustomerToken);
                        var technicalUser = CreateTechnicalUser(mandantenConfig.CustomerToken);
                        var success = false;
                        string errorMsg = null;
                        var devices = default(System.Collections.Generic.List<TellaLin.Core.Services.SyncService.Dto.ConnectedDeviceDto>);
                        // If the call fails, success is false and devices stays null.
                        SyncService.Invoke(s => success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg,
                            () =>
                            {
                                TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
                                devices = s.GetUseableConnectedDevicesForSync(out fault, technicalUser);
                            }));
                        // A failed lookup is only logged; devices is still null, so the next check
                        // skips this tenant.
                        if (!success)
                        {
                            IoC.TechLogService.LogError(GetType(), "Error finding connected devices for syncing at " + mandantenConfig.CustomerToken + ": " + errorMsg);
                        }

                        // A tenant is skipped unless at least one device is both
                        // SyncedUpdateCheckActive and Bound; the same filter is then applied to
                        // keep only those devices.
                        if (devices == null || !devices.Any(d => d.SyncState == SyncState.SyncedUpdateCheckActive && d.BindingState == BindingState.Bound))
                        {
                            continue;
                        }

                        devices = devices.Where(d => d.SyncState == SyncState.SyncedUpdateCheckActive && d.BindingState == BindingState.Bound).ToList();
                        // Grouping by UserProfile.Id gives one PullAndSyncConnectedDevices call
                        // per profile; e.g. four eligible devices across two profiles give two
                        // calls.
                        foreach (var groupedDevices in devices.GroupBy(d => d.UserProfile.Id))
                        {
                            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = null;
                            foreach (var device in groupedDevices)
                            {
                                IoC.TechLogService.LogInformation(GetType(), "Sync device " + device.DeviceName + " with " + device.SyncedUserProfileName);
                            }

                            SyncService.Invoke(s => success = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg,
                                () => fault = s.PullAndSyncConnectedDevices(technicalUser, groupedDevices.Key)));
                            // EvaluateFault weighs the returned fault together with the call's
                            // success and error text. When it returns false, the error is reported
                            // under the technical user and the loop moves on to the next profile.
                            if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                            {
                                ReportError(technicalUser, "MobileDeviceSyncTimer.DoWork", new Exception(errorMsg));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception that reaches here stops the remaining tenants for this tick; it is
                // only logged, and the next tick starts fresh.
                IoC.TechLogService.LogException(GetType(), ex);
            }
            finally
            {
                Monitor.Exit(lockedObject);
            }
        }
    }
}
