/*
 * Three wizard-page view models: one checks for updates, one downloads and installs an update, and
 * one chooses time-entry markers. CheckUpdateViewModel loads the web-update settings and fetches
 * update info for the configured channel. It compares that info with the assembly version and asks
 * the licensing service, asynchronously, whether a license upgrade is needed for this version or
 * the next minor one. Its NextStep publishes NavigateToDownloadUpdatePage. DownloadUpdateViewModel
 * expects that message as extraData, starts the download with progress and completion callbacks,
 * and on NextStep launches the installer, possibly ending the current process. SetMarkerViewModel
 * turns four tri-state choices into mark and unmark flag sets and publishes them with the
 * time-entry filter.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using TellaLin.Business.Client;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.NavigationEvents.Marker;
using TellaLin.TelviLia.Controls.NavigationEvents.Updates;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.UIDataModel.Settings;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.Wpf.Common.UI.Assistent;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Views;
#region PageImports

using System.Runtime.ExceptionServices;
using System.Windows.Input;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Enums.Core;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.TelviLia.Controls.NavigationEvents.Updates;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Views;
using PrilaVia.Utils.IoC;
using Ninject;
#endregion
#region Helpers
namespace TellaLin.TelviLia.Controls.ViewModels
{
#region Updates
namespace Updates
{
    /// <summary>
    /// Wizard page that downloads the update chosen on the check page, reports progress, and starts
    /// the installer once the download has completed successfully.
    /// </summary>
    public class DownloadUpdateViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Set from the return value of DownloadWebUpdate and handed to StartWebUpdateInstallation
        /// in NextStep; it stays empty if the page was initialized with extraData of another type.
        /// </summary>
        private string installationPath = string.Empty;
        /// <summary>
        /// Becomes true only in OnDownloadCompleted when the download was neither cancelled nor
        /// failed; it is never reset, and together with IsLoading it gates IsNextStepEnabled.
        /// </summary>
        private bool downloadSucceeded;
        #region Initialize
        public override void Initialize()
        {
            base.Initialize();
        }
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            // Any other extraData type skips the whole block, so no download starts and Next stays
            // disabled because downloadSucceeded stays false.
            var extradata = extraData as NavigateToDownloadUpdatePage;
            if (extradata != null)
            {
                Action doAfterLastDownload;

                // Progress and completion arrive through the two handlers below; the returned path
                // is kept for NextStep.
                installationPath = ClientFactory.WebUpdateService.DownloadWebUpdate(extradata.UpdateInfo,
                    new DownloadProgressChangedEventHandler(OnDownloadProgress),
                    new AsyncCompletedEventHandler(OnDownloadCompleted),
                    out doAfterLastDownload);

                // OnDownloadProgress reads Application and Version from this to build its feedback
                // text.
                UpdateInfo = extradata.UpdateInfo;
                IsLoading = true;
                // Ties IsNextStepEnabled to IsLoading, so the Next button is re-evaluated when
                // OnDownloadCompleted clears IsLoading.
                AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled);
            }

        }

        public WebUpdateInfo UpdateInfo { get; set; }

        private void OnDownloadCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A download counts as successful only if neither flag is set; a cancelled download
            // with no Error still takes the failure branch.
            if (!e.Cancelled && e.Error == null)
            {
                DownloadFinishFeedback = UpdateWindowResources.DownloadComplete;
                downloadSucceeded = true;
            }
            else
            {
                // Prefers the transport error's message and falls back to the standard message of
                // a new OperationCanceledException when the download was only cancelled.
                Error = e.Error != null ? e.Error.Message : new OperationCanceledException().Message;
            }
            // Cleared in both branches, which raises the IsNextStepEnabled notification; the
            // button is enabled only if downloadSucceeded was set above.
            IsLoading = false;
        }
        private void OnDownloadProgress(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgress = e.ProgressPercentage;
            // The text is rebuilt on every progress event, although only the percentage changes
            // between calls.
            DownloadFeedback = string.Format(UpdateWindowResources.Downloading, UpdateInfo.Application, UpdateInfo.Version);
        }
        #endregion

        #region Properties
        public string DownloadFinishFeedback
        {
            get { return GetPropertyValue(() => DownloadFinishFeedback); }
            set { SetPropertyValue(() => DownloadFinishFeedback, value); }
        }
        public string DownloadFeedback
        {
            get { return GetPropertyValue(() => DownloadFeedback); }
            set { SetPropertyValue(() => DownloadFeedback, value); }
        }
        public int DownloadProgress
        {
            get { return GetPropertyValue(() => DownloadProgress); }
            set { SetPropertyValue(() => DownloadProgress, value); }
        }
        #endregion



        #region Overrides
        public override bool IsNextStepEnabled
        {
            // Example: after a successful download IsLoading is false and downloadSucceeded is
            // true, so Next is enabled; after an error or cancel it stays disabled.
            get { return !IsLoading && downloadSucceeded; }
        }
        public override bool IsPreviousStepEnabled
        {
            get { return true; }
        }

        public override void NextStep()
        {
            try
            {
                Process installerProcess;
                // The boolean result tells whether the running application must be ended for the
                // installation to proceed.
                var needsCloseWeb = ClientFactory.WebUpdateService.StartWebUpdateInstallation(installationPath, out installerProcess);
                if (needsCloseWeb)
                {
                    // Kill ends the process at once, without the application's normal shutdown
                    // path.
                    System.Diagnostics.Process.GetCurrentProcess().Kill();
                }
            }
            catch (Exception ex)
            {
                // Any failure while starting the installer is shown on the page instead of
                // propagating out of the wizard.
                Error = ex.Message;
            }
        }
        #endregion


    }
}
#endregion
#region Terminals

namespace Terminals
{
    /// <summary>
    /// Wizard page that decides whether a newer web update exists and whether the user's license
    /// must be upgraded for it or for the following minor version.
    /// </summary>
    public class CheckUpdateViewModel : TpAssistantViewModel
    {
        /// <summary>
        /// Factory invoked on every read of LicensingService, so each call may obtain a fresh
        /// delegate.
        /// </summary>
        private Func<LicensingServiceDelegate> licensingService;

        /// <summary>
        /// Result of IsUpgradeAvailable: not needed at all, needed for the next minor version, or
        /// needed for the offered version itself.
        /// </summary>
        public enum UpgradeInfoEnum
        {
            NotAvailable,
            SoonAvailable,
            UpgradeIsNeeded
        }
        #region Construction

        /// <summary>
        /// Passing null selects the container-based factory in the other constructor.
        /// </summary>
        public CheckUpdateViewModel()
            : this(null) { }

        public CheckUpdateViewModel(Func<LicensingServiceDelegate> licensingServiceFunc)
            : base()
        {
            // A null argument falls back to resolving LicensingServiceDelegate from IoC.Kernel
            // each time the factory runs.
            this.licensingService = licensingServiceFunc ?? (() => IoC.Kernel.Get<LicensingServiceDelegate>());
        }
        #endregion

        #region Properties
        public LicensingServiceDelegate LicensingService
        {
            get { return licensingService.Invoke(); }
        }
        #endregion

        #region Initialize

        public override void Initialize()
        {
            base.Initialize();

            // Next depends on both SuccessfullyFinished and IsLoading, and the heading text
            // depends on VersionType, so changes to these re-raise the dependents.
            AddPropertyChangedNotification(() => SuccessfullyFinished, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => IsLoading, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => VersionType, () => CheckForText);

            RequestUpgradeCommand = RegisterCommand(ExecuteRequestUpgradeCommand, CanExecuteRequestUpgradeCommand);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var navigationInfos = extraData as NavigateToCheckUpdatePage;
            if (navigationInfos != null)
            {
                Authentication = navigationInfos.Authentication;


                // The WebUpdateCheckEnum setting selects which update channel is queried, and its
                // name is shown through CheckForText.
                var settings = ClientFactory.WebUpdateService.LoadWebUpdateSettings();
                UpdateInfo = ClientFactory.WebUpdateService.GetWebUpdateInfo(settings.WebUpdateCheckEnum);
                VersionType = settings.WebUpdateCheckEnum.ToString();

                // No update info means nothing to download, so the page is finished and Next stays
                // disabled.
                if (UpdateInfo == null)
                {
                    UpdateState = UpdateWindowResources.NoUpdateAvailable;
                    SuccessfullyFinished = true;
                }
                else if (UpdateInfo.CompareTo(InstalledVersion) == 1)
                {
                    // A CompareTo result of 1 means the offered version is newer;
                    // SuccessfullyFinished is not set here, so Next is enabled once no licensing
                    // call is pending.
                    UpdateState = UpdateWindowResources.NewVersionAvailable;
                }
                else if (UpdateInfo.CompareTo(InstalledVersion) == -1)
                {
                    // A result of -1 means the installed assembly is newer than the offered
                    // update.
                    UpdateState = UpdateWindowResources.NewerVersionInstalled;
                    SuccessfullyFinished = true;
                }
                else //Gleiche Version
                {
                    // Reached for equal versions and for any CompareTo result other than exactly 1
                    // or -1.
                    UpdateState = UpdateWindowResources.NoUpdateAvailable;
                    SuccessfullyFinished = true;
                }

                if (UpdateInfo != null)
                {
                    // Runs asynchronously through the licensing service, so the callback may fire
                    // after this method returns; for the two upgrade cases it clears UpdateState
                    // so that only the upgrade message remains.
                    IsUpgradeAvailable(UpdateInfo, upgradeInfo =>
                    {
                        UpgradeInfo = upgradeInfo;
                        switch (UpgradeInfo)
                        {
                            case UpgradeInfoEnum.NotAvailable:
                                break;
                            case UpgradeInfoEnum.SoonAvailable:
                                UpgradeState = UpdateWindowResources.UpgradeIsSoonAvailable;
                                UpdateState = null; break;
                            case UpgradeInfoEnum.UpgradeIsNeeded:
                                UpgradeState = UpdateWindowResources.UpgradeIsNeeded;
                                UpdateState = null; break;
                            default:
                                // Reached only for a value outside the three declared members.
                                throw new ArgumentOutOfRangeException();
                        }

                    });
                }

                // Raised explicitly so IsNextStepEnabled is re-evaluated through the notification
                // registered in Initialize, even when no branch assigned SuccessfullyFinished.
                OnPropertyChanged(() => SuccessfullyFinished, true);
            }

        }

        #endregion
        #region RequestUpgrade
        public ICommand RequestUpgradeCommand
        {
            get { return GetPropertyValue(() => RequestUpgradeCommand); }
            set { SetPropertyValue(() => RequestUpgradeCommand, value); }
        }
        public void CanExecuteRequestUpgradeCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // The upgrade offer can always be requested, whatever the check result.
            eventArgs.CanExecute = true;
        }

        public void ExecuteRequestUpgradeCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Navigates to the upgrade offer, using the authentication received in InitializePage.
            EventAggregator.PublishMessage(new NavigateToUpgradeOffer(Authentication));
        }
        #endregion

        #region Properties

        public string UpgradeState
        {
            get { return GetPropertyValue(() => UpgradeState); }
            set { SetPropertyValue(() => UpgradeState, value); }
        }
        public string UpdateState
        {
            get { return GetPropertyValue(() => UpdateState); }
            set { SetPropertyValue(() => UpdateState, value); }
        }
        public string VersionType
        {
            get { return GetPropertyValue(() => VersionType); }
            set { SetPropertyValue(() => VersionType, value); }
        }
        public WebUpdateInfo UpdateInfo
        {
            get { return GetPropertyValue(() => UpdateInfo); }
            set { SetPropertyValue(() => UpdateInfo, value); }
        }
        public UpgradeInfoEnum UpgradeInfo
        {
            get { return GetPropertyValue(() => UpgradeInfo); }
            set { SetPropertyValue(() => UpgradeInfo, value); }
        }
        public Version InstalledVersion
        {
            get
            {
                // GetType() refers to the runtime type, so a subclass in another assembly would
                // report that assembly's version.
                return GetType().Assembly.GetName().Version;
            }
        }
        #endregion

        #region Overrides
        public override bool IsNextStepEnabled
        {
            // Enabled only when a newer version was found and no licensing call is still pending.
            get { return !IsLoading && !SuccessfullyFinished; }
        }
        public override bool IsPreviousStepEnabled
        {
            get { return false; }
        }

        public override void NextStep()
        {
            // Hands the found update to the download page, which expects it in
            // NavigateToDownloadUpdatePage.
            EventAggregator.PublishMessage(new NavigateToDownloadUpdatePage(UpdateInfo));
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            base.ExecuteOkDialogCommand(sender, eventArgs);

            EventAggregator.PublishMessage(new CloseWindowEvent());
        }

        #endregion

        public string CheckForText
        {
            // Example: VersionType "X" yields CheckForPrefix, a space, "X", a space and then the
            // Version resource text.
            get { return UpdateWindowResources.CheckForPrefix + " " + VersionType + " " + UpdateWindowResources.Version; }
        }

        #region LicenseUpgradeCheck
        /// <summary>
        /// Two chained licensing calls: first for the offered version, then, only if that needs no
        /// upgrade, for the next minor version; the callback receives exactly one result.
        /// </summary>
        public void IsUpgradeAvailable(WebUpdateInfo updateInfo, Action<UpgradeInfoEnum> upgradeInfo)
        {
            this.IsLicenseUpgradeNeeded(updateInfo.Version, need =>
            {
                if (need)
                    upgradeInfo(UpgradeInfoEnum.UpgradeIsNeeded);
                else
                {
                    var nextVersion = GetNextVersion(updateInfo);
                    this.IsLicenseUpgradeNeeded(nextVersion, need2 =>
                    {
                        if (need2)
                            upgradeInfo(UpgradeInfoEnum.SoonAvailable);
                        else
                            upgradeInfo(UpgradeInfoEnum.NotAvailable);
                    });
                }
            });
        }

        private static string GetNextVersion(WebUpdateInfo updateInfo)
        {
            int minor = int.Parse(updateInfo.Minor.ToString().Substring(0, 1));
            int major = updateInfo.Major;
            minor++;
            if (minor == 10)
            {
                minor = 0;
                major++;
            }
            return $"{major}.{minor}.0.0";
        }

        /// <summary>
        /// Can be overridden to replace the service call. IsLoading is set before the asynchronous
        /// request and cleared in its completion callback, and any fault is reported to afterAction
        /// as false.
        /// </summary>
        protected internal virtual void IsLicenseUpgradeNeeded(string version, Action<bool> afterAction)
        {
            // The product line from the stored client settings is turned into the application keys
            // sent with the request.
            var regClientSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            var upgradeNeeded = false;

            TpFault fault = null;
            IsLoading = true;
            LicensingService(service =>
            {
                service.BeginIsLicenseUpgradeNeeded(Authentication, regClientSettings.ProductLine.ToApplicationKeys().ToList(), version, async =>
                {
                    // EndIsLicenseUpgradeNeeded runs inside SecuredWebCall, which reports success
                    // and an error; the service fault comes back through the out parameter.
                    var success = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var error, () =>
                        upgradeNeeded = service.EndIsLicenseUpgradeNeeded(out fault, async));
                    IsLoading = false;
                    // EvaluateFault combines the fault and the call result, and any failure is
                    // treated as "no upgrade needed".
                    if (StaticServiceCallHelper.EvaluateFault(fault, success, ref error))
                        afterAction(upgradeNeeded);
                    else afterAction(false);
                }, null);
            }, ClientSetting.WebService);
        }
        #endregion
    }
}

#endregion
#region Marker
namespace Marker
{
    /// <summary>
    /// Wizard page where the user picks, per marker, whether matching time entries should gain it,
    /// lose it or keep it unchanged, before the result page applies the choice.
    /// </summary>
    public class SetMarkerViewModel : TpAssistantViewModel
    {
        #region Initialize

        public override void Initialize()
        {
            base.Initialize();

            // Next depends on whether any marker has a value, so each of the four properties
            // re-raises IsNextStepEnabled.
            AddPropertyChangedNotification(() => MarkImportantEntries, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => MarkNotInvoicedEntries, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => MarkOnSiteEntries, () => IsNextStepEnabled);
            AddPropertyChangedNotification(() => MarkPaidEntries, () => IsNextStepEnabled);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);

            var extradata = extraData as NavigateToSetMarkerPage;
            if (extradata != null)
            {
                Authentication = extradata.Authentication;
                TimeEntryFilter = extradata.TimeEntryFilter;
                // The page starts in the single-employee scope; only AllEmployees is read in
                // NextStep.
                SingleEmployee = true;
            }
        }

        #endregion

        #region Properties
        public TimeEntrySearchDto TimeEntryFilter { get; private set; }

        /// <summary>
        /// Tri-state: true adds the marker, false removes it and null leaves it unchanged; the
        /// other three Mark properties follow the same rule.
        /// </summary>
        public bool? MarkPaidEntries
        {
            get { return GetPropertyValue(() => MarkPaidEntries); }
            set { SetPropertyValue(() => MarkPaidEntries, value); }
        }
        public bool? MarkImportantEntries
        {
            get { return GetPropertyValue(() => MarkImportantEntries); }
            set { SetPropertyValue(() => MarkImportantEntries, value); }
        }
        public bool? MarkOnSiteEntries
        {
            get { return GetPropertyValue(() => MarkOnSiteEntries); }
            set { SetPropertyValue(() => MarkOnSiteEntries, value); }
        }
        public bool? MarkNotInvoicedEntries
        {
            get { return GetPropertyValue(() => MarkNotInvoicedEntries); }
            set { SetPropertyValue(() => MarkNotInvoicedEntries, value); }
        }
        public bool SingleEmployee
        {
            get { return GetPropertyValue(() => SingleEmployee); }
            set { SetPropertyValue(() => SingleEmployee, value); }
        }
        /// <summary>
        /// When true, NextStep clears FilteredUsers on the filter so the result page gets no user
        /// restriction.
        /// </summary>
        public bool AllEmployees
        {
            get { return GetPropertyValue(() => AllEmployees); }
            set { SetPropertyValue(() => AllEmployees, value); }
        }
        #endregion

        #region Overrides
        public override bool IsNextStepEnabled
        {
            // Example: all four null disables Next, and setting any one to true or false enables
            // it.
            get { return (MarkImportantEntries != null || MarkNotInvoicedEntries != null || MarkOnSiteEntries != null || MarkPaidEntries != null); }
        }
        public override bool IsPreviousStepEnabled
        {
            get { return false; }
        }

        public override void NextStep()
        {
            // Flags are combined with |=. Example: Important true and Paid false give mark set
            // IMPORTANT and unmark set PAID, with the others untouched.
            var entriesToMarkAs = Enums.TimeEntries.TimeEntryMarkAs.NONE;
            if (MarkImportantEntries == true)
                entriesToMarkAs |= Enums.TimeEntries.TimeEntryMarkAs.IMPORTANT;
            if (MarkNotInvoicedEntries == true)
                entriesToMarkAs |= Enums.TimeEntries.TimeEntryMarkAs.NOT_INVOICED;
            if (MarkOnSiteEntries == true)
                entriesToMarkAs |= Enums.TimeEntries.TimeEntryMarkAs.ON_SITE;
            if (MarkPaidEntries == true)
                entriesToMarkAs |= Enums.TimeEntries.TimeEntryMarkAs.PAID;

            // Built separately from the mark set, so a marker can never be in both sets at once.
            var entriesToUnmarkAs = Enums.TimeEntries.TimeEntryMarkAs.NONE;
            if (MarkImportantEntries == false)
                entriesToUnmarkAs |= Enums.TimeEntries.TimeEntryMarkAs.IMPORTANT;
            if (MarkNotInvoicedEntries == false)
                entriesToUnmarkAs |= Enums.TimeEntries.TimeEntryMarkAs.NOT_INVOICED;
            if (MarkOnSiteEntries == false)
                entriesToUnmarkAs |= Enums.TimeEntries.TimeEntryMarkAs.ON_SITE;
            if (MarkPaidEntries == false)
                entriesToUnmarkAs |= Enums.TimeEntries.TimeEntryMarkAs.PAID;

            var filter = TimeEntryFilter;

            if (AllEmployees)
                filter.FilteredUsers = null;

            // Both flag sets and the possibly widened filter go to the result page, which performs
            // the marking.
            EventAggregator.PublishMessage(new NavigateToShowMarkerResultPage(Authentication, filter, entriesToMarkAs, entriesToUnmarkAs));
        }
        #endregion
    }
}
#endregion
}
#endregion
