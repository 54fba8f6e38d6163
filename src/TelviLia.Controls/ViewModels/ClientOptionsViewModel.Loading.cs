/*
 * Loads and saves the client options page's settings, from two sources: server-side configuration
 * fetched through asynchronous service calls, and local client settings read and written
 * synchronously through ClientFactory providers. InitializePage starts a chain of server loads in
 * which each loader receives the next stage as its okAction continuation, so the calls run one
 * after another and IsLoading is cleared at the end of the chain. Each loader whose section is
 * hidden calls its continuation at once without contacting the server. The local values (report,
 * proxy, language, touch style, web update and grid colours) are loaded by
 * LoadClientRegistrySettings and written back by SaveClientRegistrySettings, which converts
 * colours between packed ARGB integers and WPF colours.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using TellaLin.Business.Client;
using TellaLin.ClientInterfaces.WebUpdateService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.ViewModels;
using Enum = System.Enum;
using Color = System.Drawing.Color;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Wpf.Common.UI.Resources;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Application = System.Windows.Forms.Application;
using TellaLin.UIDataModel.WebUpdate;
using TellaLin.UIDataModel.Reports;
using MoreLinq;
using TellaLin.TelviLia.Controls.NavigationEvents;
using TellaLin.UIDataModel.Datev;
using TellaLin.UIDataModel.Settings;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// Only a NavigateToClientOptions payload triggers loading; any other or null extraData
        /// leaves the page with just the base initialization and Authentication unset.
        /// </summary>
        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            var data = extraData as NavigateToClientOptions;
            if (data != null)
            {
                Authentication = data.Authentication;
                // Autoregistration needs both the Pro edition and the core@administrate
                // permission, while managing internals needs only the permission.
                IsAutoregistrationVisible = IsTellaLinPro && Authentication.Permissions.Contains("core@administrate");
                CanManageInternals = Authentication.Permissions.Contains("core@administrate");

                // The mail and logging callbacks reset IsLoading themselves and the next stage
                // sets it again, so the flag can briefly drop mid-chain; the final reset happens
                // only when the whole chain reaches its innermost continuation.
                IsLoading = true;
                // The nesting fixes the order: a stage starts only after the previous one has
                // called its continuation. The mail and logging loaders call it only on success,
                // so a failure there stops all later stages, including autoregistration.
                LoadCalculationSettings(() =>
                {
                    LoadDatevSettings(() =>
                    {
                        LoadCostCenterSettings(() =>
                        {
                            UpdateCommonTasks(() =>
                            {
                                UpdateProjects(() =>
                                {
                                    LoadAutomatedMailSettings(() =>
                                    {
                                        LoadUserSettings(() =>
                                        {
                                            LoadLoggingSettings(() =>
                                            {
                                                LoadAutoregistration(() =>
                                                {
                                                    IsLoading = false;
                                                });
                                            });
                                        });
                                    });
                                });
                            });
                        });
                    });
                });

                // Runs right after the chain is started, outside it, so the local settings are
                // filled without waiting for any server response.
                LoadClientRegistrySettings();
            }
        }
       
        #region ClientRegFields:
        /// <summary>
        /// Copies stored client settings into the bound properties, picking list entries that match
        /// stored values and falling back to a default entry when nothing matches.
        /// </summary>
        private void LoadClientRegistrySettings()
        {  
            var regSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();

            AskOnClose = regSettings.AskOnClose;
            // An unknown stored report key falls back to the first report; First throws if Reports
            // is empty.
            SelectedReport = Reports.FirstOrDefault(r => r.Value.Key == regSettings.StandardReport) ?? Reports.First();
            ReportFooter = regSettings.ReportFooter;
            ReportUseColors = regSettings.ReportUseColors;
            
            var proxySettings = ClientFactory.TelviLiaProvider.LoadRegProxySettings();
            IsProxyEnabled = proxySettings.UseProxySettings;
            ProxyHost = proxySettings.ProxyHost;
            ProxyUser = proxySettings.User;
            ProxyPassword = proxySettings.Password;
            ProxyPort = proxySettings.ProxyPort;

            var culture = ClientFactory.LocalizationProvider.CurrentCultureInfo;
            // Matching tries the full culture name, then the two-letter language code, then the
            // first entry; for example a current culture of de-AT with only de-DE in the list
            // matches de-DE on the second test.
            SelectedLanguage = Languages.FirstOrDefault(c => c.Value.Name == culture.Name) ??
                               Languages.FirstOrDefault(c => c.Value.TwoLetterISOLanguageName == culture.TwoLetterISOLanguageName) ??
                               Languages.First();
            
            // A stored null counts as enabled; if no style has the wanted value the selection
            // stays null, which saving turns into false.
            CurrentIsTouchSelectionEnabled = ControlStyles.FirstOrDefault(cs => cs.Value == (regSettings.IsTouchSelectionEnabled ?? true));
            // A stored count not offered in the list selects the third entry, so the list must
            // hold at least three items.
            CurrentMaxSearchResults = MaxSearchResultsList.FirstOrDefault(v => v.Value == regSettings.MaxSearchResults) ?? MaxSearchResultsList[2];

            // The web update values are read only when an IWebUpdateService is registered; the
            // same flag gates saving them.
            IsWebUpdateAvailable = IoC.Kernel.IsRegistered<IWebUpdateService>();
            if (IsWebUpdateAvailable)
            {
                var webUpdateReg = ClientFactory.WebUpdateService.LoadWebUpdateSettings();
                IsUpdateCheckEnabled = webUpdateReg.IsWebUpdateCheckActive;
                // Stored as text formatted with the current culture's long date pattern, not as a
                // date.
                LastUpdateCheck = webUpdateReg.LastWebUpdateCheck.ToLongDateString();
                SelectedBuildVersion = BuildVersions.FirstOrDefault(v => v.Value == webUpdateReg.WebUpdateCheckEnum) ?? BuildVersions.First();
                UpdateOnDays = webUpdateReg.TimeSpanInDaysBetweenCheck;
            }

            // Each stored colour is a packed ARGB integer; its channels are copied into a WPF
            // colour, for example 0xFF336699 gives A 255, R 0x33, G 0x66, B 0x99.
            var backgroundColor = Color.FromArgb(regSettings.BreakBackgroundColor);
            BreakBackgroundColor = System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B);

            var textColor = Color.FromArgb(regSettings.BreakTextColor);
            BreakTextColor = System.Windows.Media.Color.FromArgb(textColor.A, textColor.R, textColor.G, textColor.B);

            backgroundColor = Color.FromArgb(regSettings.ActiveBackgroundColor);
            ActiveBackgroundColor = System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B);
            textColor = Color.FromArgb(regSettings.ActiveTextColor);
            ActiveTextColor = System.Windows.Media.Color.FromArgb(textColor.A, textColor.R, textColor.G, textColor.B);

            backgroundColor = Color.FromArgb(regSettings.MissingBackgroundColor);
            MissingBackgroundColor = System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B);

            textColor = Color.FromArgb(regSettings.MissingTextColor);
            MissingTextColor = System.Windows.Media.Color.FromArgb(textColor.A, textColor.R, textColor.G, textColor.B);

            backgroundColor = Color.FromArgb(regSettings.UpdatedBackgroundColor);
            UpdatedBackgroundColor = System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B);

            textColor = Color.FromArgb(regSettings.UpdatedTextColor);
            UpdatedTextColor = System.Windows.Media.Color.FromArgb(textColor.A, textColor.R, textColor.G, textColor.B);

            backgroundColor = Color.FromArgb(regSettings.DataPreviewBackgroundColor);
            DataPreviewBackgroundColor = System.Windows.Media.Color.FromArgb(backgroundColor.A, backgroundColor.R, backgroundColor.G, backgroundColor.B);

            textColor = Color.FromArgb(regSettings.DataPreviewTextColor);
            DataPreviewTextColor = System.Windows.Media.Color.FromArgb(textColor.A, textColor.R, textColor.G, textColor.B);
        }

        /// <summary>
        /// Starts from the stored settings object and overwrites only the fields this page edits,
        /// so any other stored fields keep their values.
        /// </summary>
        protected void SaveClientRegistrySettings()
        {
            var regSettings = ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            regSettings.AskOnClose = AskOnClose;
            regSettings.StandardReport = SelectedReport.Value.Key;
            regSettings.ReportFooter = ReportFooter;
            regSettings.ReportUseColors = ReportUseColors;
            // A missing touch style selection is saved as false.
            regSettings.IsTouchSelectionEnabled = CurrentIsTouchSelectionEnabled != null && CurrentIsTouchSelectionEnabled.Value;
            regSettings.MaxSearchResults = CurrentMaxSearchResults.Value;

            // Reverses the load conversion: the WPF channels are packed back into one ARGB
            // integer.
            var backgroundColor = Color.FromArgb(BreakBackgroundColor.A, BreakBackgroundColor.R, BreakBackgroundColor.G, BreakBackgroundColor.B);
            regSettings.BreakBackgroundColor = backgroundColor.ToArgb();

            var textColor = Color.FromArgb(BreakTextColor.A, BreakTextColor.R, BreakTextColor.G, BreakTextColor.B);
            regSettings.BreakTextColor = textColor.ToArgb();

            backgroundColor = Color.FromArgb(ActiveBackgroundColor.A, ActiveBackgroundColor.R, ActiveBackgroundColor.G, ActiveBackgroundColor.B);
            regSettings.ActiveBackgroundColor = backgroundColor.ToArgb();

            textColor = Color.FromArgb(ActiveTextColor.A, ActiveTextColor.R, ActiveTextColor.G, ActiveTextColor.B);
            regSettings.ActiveTextColor = textColor.ToArgb();

            backgroundColor = Color.FromArgb(MissingBackgroundColor.A, MissingBackgroundColor.R, MissingBackgroundColor.G, MissingBackgroundColor.B);
            regSettings.MissingBackgroundColor = backgroundColor.ToArgb();

            textColor = Color.FromArgb(MissingTextColor.A, MissingTextColor.R, MissingTextColor.G, MissingTextColor.B);
            regSettings.MissingTextColor = textColor.ToArgb();

            backgroundColor = Color.FromArgb(UpdatedBackgroundColor.A, UpdatedBackgroundColor.R, UpdatedBackgroundColor.G, UpdatedBackgroundColor.B);
            regSettings.UpdatedBackgroundColor = backgroundColor.ToArgb();

            textColor = Color.FromArgb(UpdatedTextColor.A, UpdatedTextColor.R, UpdatedTextColor.G, UpdatedTextColor.B);
            regSettings.UpdatedTextColor = textColor.ToArgb();

            backgroundColor = Color.FromArgb(DataPreviewBackgroundColor.A, DataPreviewBackgroundColor.R, DataPreviewBackgroundColor.G, DataPreviewBackgroundColor.B);
            regSettings.DataPreviewBackgroundColor = backgroundColor.ToArgb();

            textColor = Color.FromArgb(DataPreviewTextColor.A, DataPreviewTextColor.R, DataPreviewTextColor.G, DataPreviewTextColor.B);
            regSettings.DataPreviewTextColor = textColor.ToArgb();

            // All settings writes happen before the language branch below, so a restart triggered
            // there does not drop them.
            ClientFactory.TelviLiaProvider.SaveRegTpClientSettings(regSettings);

            var proxySettings = ClientFactory.TelviLiaProvider.LoadRegProxySettings();
            proxySettings.UseProxySettings = IsProxyEnabled;
            proxySettings.ProxyHost = ProxyHost;
            proxySettings.User = ProxyUser;
            proxySettings.Password = ProxyPassword;
            proxySettings.ProxyPort = ProxyPort;
            ClientFactory.TelviLiaProvider.SaveRegProxySettings(proxySettings);
     
            // Skipped when no web update service is registered, mirroring the load;
            // SelectedBuildVersion must then be set.
            if (IsWebUpdateAvailable)
            {
                var webUpdateReg = ClientFactory.WebUpdateService.LoadWebUpdateSettings();
                webUpdateReg.IsWebUpdateCheckActive = IsUpdateCheckEnabled;
                webUpdateReg.WebUpdateCheckEnum = SelectedBuildVersion.Value;
                webUpdateReg.TimeSpanInDaysBetweenCheck = UpdateOnDays;
                ClientFactory.WebUpdateService.SaveWebUpdateSettings(webUpdateReg);
            }
        
            // A change of language (for example de to en) sets the culture, informs the user and
            // restarts the application, while a change of region only (for example en-US to en-GB)
            // is applied in place.
            if (ClientFactory.LocalizationProvider.CurrentCultureInfo.TwoLetterISOLanguageName != SelectedLanguage.Value.TwoLetterISOLanguageName)
            {
                ClientFactory.LocalizationProvider.CurrentCultureInfo = SelectedLanguage.Value;
                EventAggregator.PublishMessage(new MessageBoxEvent(Resources.ClientOptions.LanguageSettingsUpdate, CoreStrings.Information, MessageBoxButton.OK, MessageBoxImage.Information));
                Application.Restart();
            }
            else if (ClientFactory.LocalizationProvider.CurrentCultureInfo.Name != SelectedLanguage.Value.Name)
            {
                // The chained assignment sets the provider culture and the current thread's UI
                // culture to the same value, without a restart.
                ClientFactory.LocalizationProvider.CurrentCultureInfo = Thread.CurrentThread.CurrentUICulture = SelectedLanguage.Value;
            }
            
        } 
        #endregion

        public bool CanAccessLastUpdate
        {
            // Returns false until InitializePage has set Authentication, then needs the
            // lastUpdate@access permission and the Pro edition.
            get { return Authentication != null && Authentication.Permissions.Contains("lastUpdate@access") && IsTellaLinPro; }
        }

        public ObservableCollection<Resource<OvertimeSurcharge>> OvertimeGetsDailySurchargedAfterList
        {
            get { return GetPropertyValue(() => OvertimeGetsDailySurchargedAfterList); }
            set { SetPropertyValue(() => OvertimeGetsDailySurchargedAfterList, value); }
        }
        public Resource<OvertimeSurcharge> SelectedOvertimeGetsDailySurchargedAfter
        {
            get { return GetPropertyValue(() => SelectedOvertimeGetsDailySurchargedAfter); }
            set { SetPropertyValue(() => SelectedOvertimeGetsDailySurchargedAfter, value); }
        }
        public double OvertimeGetsDailySurchargedAfter
        {
            get { return GetPropertyValue(() => OvertimeGetsDailySurchargedAfter); }
            set { SetPropertyValue(() => OvertimeGetsDailySurchargedAfter, value); }
        }
        public ObservableCollection<Resource<OvertimeSurcharge>> OvertimeGetsMonthlySurchargedAfterList
        {
            get { return GetPropertyValue(() => OvertimeGetsMonthlySurchargedAfterList); }
            set { SetPropertyValue(() => OvertimeGetsMonthlySurchargedAfterList, value); }
        }
        public Resource<OvertimeSurcharge> SelectedOvertimeGetsMonthlySurchargedAfter
        {
            get { return GetPropertyValue(() => SelectedOvertimeGetsMonthlySurchargedAfter); }
            set { SetPropertyValue(() => SelectedOvertimeGetsMonthlySurchargedAfter, value); }
        }
        public double OvertimeGetsMonthlySurchargedAfter
        {
            get { return GetPropertyValue(() => OvertimeGetsMonthlySurchargedAfter); }
            set { SetPropertyValue(() => OvertimeGetsMonthlySurchargedAfter, value); }
        }

        /// <summary>
        /// Set while loading the local settings and read again when saving, so both sides see the
        /// same availability.
        /// </summary>
        public bool IsWebUpdateAvailable
        {
            get { return GetPropertyValue(() => IsWebUpdateAvailable); }
            set { SetPropertyValue(() => IsWebUpdateAvailable, value); }
        }

        #region CostCenter

        /// <summary>
        /// Hidden section: the continuation runs synchronously and no call is made; otherwise the
        /// continuation is passed on to OnCostCenterSettingsLoaded together with the async result.
        /// </summary>
        protected void LoadCostCenterSettings(Action okAction = null)
        {
            if (!IsCostCenterSettingsVisible)
            {
                if (okAction != null) { okAction(); }
                return;
            }

            IsLoading = true;
            ConfigurationService.Invoke(svc => svc.BeginLoadCostCenterSettings(Authentication, async => OnCostCenterSettingsLoaded(svc, async, okAction), null));
        }

        #endregion CostCenter

        #region Calculation

        /// <summary>
        /// Follows the same pattern as the other loaders; as the first stage of the chain, when
        /// hidden, it moves straight on to the Datev stage.
        /// </summary>
        protected virtual void LoadCalculationSettings(Action okAction = null)
        {
            if (!IsCalculationSettingsVisible)
            {
                if (okAction != null) { okAction(); }
                return;
            }

            IsLoading = true;
            ConfigurationService.Invoke(service => service.BeginLoadCalculationSettings(Authentication, async => OnCalculationSettingsLoaded(service, async, okAction), null));
        }

        #endregion Calculation

        #region Mailing

        /// <summary>
        /// Fetches mail settings and maps each mail kind's receiver flags and custom address onto
        /// separate checkbox and text properties.
        /// </summary>
        protected virtual void LoadAutomatedMailSettings(Action okAction = null)
        {
            if (!IsMailingVisible)
            {
                if (okAction != null) { okAction(); }
                return;
            }

            IsLoading = true;
            ConfigurationService.Invoke(service => service.BeginLoadMailSettings(Authentication,
                asyncResult =>
                {
                    TpFault fault = null;
                    // The End call fills fault through its out parameter and stores the result in
                    // mailSettingsBacking, which is kept for later use rather than a local.
                    var success = SecuredWebCall(service, () => mailSettingsBacking = service.EndLoadMailSettings(out fault, asyncResult));
                    // Cleared before the result is checked, so the spinner stops even when the
                    // call failed.
                    IsLoading = false;

                    // The continuation runs only when the fault check passes and settings arrived;
                    // otherwise the loading chain ends here.
                    if (EvaluateFault(success, fault, null, Authentication) && mailSettingsBacking != null)
                    {
                        // The receiver value is a flags enum, so several receivers can be on at
                        // once; for example User with Manager sets the first two properties true
                        // and ManagerAll false.
                        MailCoreTimeUser = mailSettingsBacking.MailCoreTimeViolation.HasFlag(MailReceiver.User);
                        MailCoreTimeManager = mailSettingsBacking.MailCoreTimeViolation.HasFlag(MailReceiver.Manager);
                        MailCoreTimeManagerAll = mailSettingsBacking.MailCoreTimeViolation.HasFlag(MailReceiver.ManagerAll);
                        MailCoreTimeAddress = mailSettingsBacking.MailCoreTimeViolationToCustomMailAddress;
                        // The self-defined option is inferred from the address: null or empty
                        // means off, any text means on.
                        MailCoreTimeSelfDefined = !string.IsNullOrEmpty(MailCoreTimeAddress);

                        MailMonthEndClosingUser = mailSettingsBacking.MailMonthEndClosing.HasFlag(MailReceiver.User);
                        MailMonthEndClosingManager = mailSettingsBacking.MailMonthEndClosing.HasFlag(MailReceiver.Manager);
                        MailMonthEndClosingManagerAll = mailSettingsBacking.MailMonthEndClosing.HasFlag(MailReceiver.ManagerAll);
                        MailMonthEndClosingAddress = mailSettingsBacking.MailMonthEndClosingCustomMailAddress;
                        MailMonthEndClosingSelfDefined = !string.IsNullOrEmpty(MailMonthEndClosingAddress);

                        MailFireHireUser = mailSettingsBacking.MailFireAndHire.HasFlag(MailReceiver.User);
                        MailFireHireManager = mailSettingsBacking.MailFireAndHire.HasFlag(MailReceiver.Manager);
                        MailFireHireManagerAll = mailSettingsBacking.MailFireAndHire.HasFlag(MailReceiver.ManagerAll);
                        MailFireHireAddress = mailSettingsBacking.MailFireAndHireToCustomMailAddress;
                        MailFireHireSelfDefined = !string.IsNullOrEmpty(MailFireHireAddress);

                        MailTimeEntryAuditUser = mailSettingsBacking.MailTimeEntryAudit.HasFlag(MailReceiver.User);
                        MailTimeEntryAuditManager = mailSettingsBacking.MailTimeEntryAudit.HasFlag(MailReceiver.Manager);
                        MailTimeEntryAuditManagerAll = mailSettingsBacking.MailTimeEntryAudit.HasFlag(MailReceiver.ManagerAll);
                        MailTimeEntryAuditAddress = mailSettingsBacking.MailTimeEntryAuditToCustomMailAddress;
                        MailTimeEntryAuditSelfDefined = !string.IsNullOrEmpty(MailTimeEntryAuditAddress);
                        
                        if (okAction != null) { okAction(); }
                    }
                }, null));
        }

        #endregion Mailing


        #region User

        /// <summary>
        /// Hidden section: the continuation runs at once; otherwise it is handed to
        /// OnUserSettingsLoaded with the async result.
        /// </summary>
        protected virtual void LoadUserSettings(Action okAction = null)
        {
            if (!IsUserSettingsVisible)
            {
                if (okAction != null) { okAction(); }
                return;
            }

            IsLoading = true;
            ConfigurationService.Invoke(service => service.BeginLoadUserSettings(Authentication, async => OnUserSettingsLoaded(service, async, okAction), null));
        }

        #endregion User

        #region Datev

        /// <summary>
        /// Unlike the other loaders, this one does not set IsLoading before calling the service.
        /// </summary>
        protected virtual void LoadDatevSettings(Action okAction = null)
        {
            if (!IsDatevSettingsVisible)
            {
                if (okAction != null) { okAction(); }
                return;
            }

            ConfigurationService.Invoke(service => service.BeginLoadDatevSettings(Authentication, async => OnDatevSettingsLoaded(service, async, okAction), null));
        }

        #endregion Datev

        #region Logging

        /// <summary>
        /// Loads the logging settings for the signed-in user and replaces LoggingSettings with
        /// them, sorted by name.
        /// </summary>
        protected virtual void LoadLoggingSettings(Action okAction = null)
        {
            if (!IsLoggingSettingsVisible)
            {
                if (okAction != null) { okAction(); }
                return;
            }

            IsLoading = true;
            // The search is limited to the caller's own, non-deleted user and turns paging off, so
            // all matches come back in one response.
            LoggingService.Invoke(service => service.BeginSearchLoggingSettings(
                Authentication,
                new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.OwnOnly, IsUserDeleted = false },
                asyncResult =>
                {
                    List<LoggingSettingsDto> settings = null;
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () => settings = service.EndSearchLoggingSettings(out fault, asyncResult));
                    IsLoading = false;

                    if (EvaluateFault(success, fault, null, Authentication) && settings != null)
                    {
                        // Each DTO is wrapped in a LoggingSettingsItem and ordered by SaveAsName;
                        // a new collection replaces the old one instead of being merged into it.
                        LoggingSettings = settings.Select(dto => new LoggingSettingsItem(dto)).OrderBy(item => item.SaveAsName).ToObservableCollection();

                        // As with mail, the continuation runs only after a successful load, so a
                        // failed search prevents autoregistration from loading and the chain's
                        // final IsLoading reset.
                        if (okAction != null)
                        {
                            okAction();
                        }
                    }
                }, null));
        }

        #endregion Logging
    }
}
