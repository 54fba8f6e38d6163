/*
 * Loads and saves autoregistration settings through the authentication service, reloads authorized
 * projects and active common tasks, and holds general option properties for the UI. Each service
 * call sets IsLoading, runs the End call inside SecuredWebCall, clears IsLoading, and applies
 * results only when EvaluateFault passes. LoadAutoregistration keeps the fetched DTO in
 * autoregistrationBacking, and SaveAutoregistration compares the current selections against it to
 * skip saves when nothing changed. Many setters raise LoggingSettingChanged only when
 * SetPropertyValue reports a change. The logging settings list is shown through a collection view
 * that UserFilter filters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Data;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.CommonTaskService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.UIDataModel.Reports;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.Mappings;
using TellaLin.Wpf.Common.UI.ViewModels;
using Autoregistration = TellaLin.Core.Services.AuthenticationService.Dto.AutoregistrationDto;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// ClientOptionsViewModel.
    /// </summary>
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        #region public properties

        /// <summary>
        /// Fetches the autoregistration DTO and copies its non-null fields into SelectedUserRight,
        /// IsAutoregistrationAllowed and IsAutomaticLicensingAllowed. okAction runs on every path,
        /// whether the section is hidden, the call fails or it succeeds, so callers can chain
        /// further loads after it.
        /// </summary>
        protected virtual void LoadAutoregistration(Action okAction = null)
        {
            if (!IsAutoregistrationVisible)
            {
                // When the section is hidden, no request is made, but the continuation still runs
                // so a chained sequence is not cut short.
                okAction?.Invoke();
                return;
            }
            IsLoading = true;
            AuthenticationService.Invoke(
                s => s.BeginGetAutoRegistration(Authentication, (async) =>
                {
                    TpFault fault = null;
                    List<Autoregistration> registration = null;
                    // The single result is wrapped in an array and nulls are filtered out. A null
                    // response therefore becomes an empty list, and the Count check below skips
                    // it, leaving the current UI values unchanged.
                    var success = SecuredWebCall(s, delegate () { registration = new[] { s.EndGetAutoRegistration(out fault, async) }.Where(r => r != null).ToList(); });
                    // IsLoading is cleared before the fault check, so the busy state ends even
                    // when the call failed.
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        if (registration is { Count: > 0 })
                        {
                            // Each field is applied only when the server sent a value, so a null
                            // in the DTO keeps whatever the property already held.
                            if (registration[0].DefaultUserRights != null)
                            {
                                // The matching entry in UserRights is looked up by Value. If no
                                // entry matches, FirstOrDefault sets SelectedUserRight to null.
                                SelectedUserRight = UserRights.FirstOrDefault(ur => ur.Value == registration[0].DefaultUserRights);
                            }
                            if (registration[0].IsAutoregistrationAllowed != null)
                            {
                                IsAutoregistrationAllowed = registration[0].IsAutoregistrationAllowed;
                            }
                            if (registration[0].IsAutomaticLicensing != null)
                            {
                                IsAutomaticLicensingAllowed = registration[0].IsAutomaticLicensing;
                            }
                            // This becomes the baseline for SaveAutoregistration's change check.
                            // It is replaced only when a non-null registration arrives, so a
                            // failed or empty load keeps the previous baseline.
                            autoregistrationBacking = registration[0];
                        }
                    }
                    // Runs on success and on fault alike, unlike SaveAutoregistration, which
                    // continues only on success.
                    okAction?.Invoke();
                }, null), ClientSetting.None);
        }

        /// <summary>
        /// Sends the current autoregistration selections to the server, but only when they differ
        /// from the last loaded DTO and the section is visible. okAction runs when the save is
        /// skipped or when it succeeds, and not after a faulted save.
        /// </summary>
        protected virtual void SaveAutoregistration(Action okAction = null)
        {
            // && binds tighter than ||, so the save is skipped when all three values equal the
            // baseline, or when the section is hidden. With a null baseline each ?. side yields
            // null, so the values are equal only where the current selection is also null.
            if (autoregistrationBacking?.DefaultUserRights == SelectedUserRight?.Value &&
                autoregistrationBacking?.IsAutomaticLicensing == IsAutomaticLicensingAllowed && 
                autoregistrationBacking?.IsAutoregistrationAllowed == IsAutoregistrationAllowed ||
                !IsAutoregistrationVisible)
            {
                okAction?.Invoke();
                return;
            }
            // The DTO is built from the current UI state, not from the baseline, so all three
            // fields are sent together even if only one changed.
            var registration = new Autoregistration
            {
                DefaultUserRights = SelectedUserRight!.Value,
                IsAutoregistrationAllowed = IsAutoregistrationAllowed,
                IsAutomaticLicensing = IsAutomaticLicensingAllowed,
            };

            IsLoading = true;
            AuthenticationService.Invoke(
                s => s.BeginSaveAutoRegistration(Authentication, registration, async =>
                {
                    TpFault fault = null;
                    // EndSaveAutoRegistration returns the fault directly instead of through an out
                    // parameter.
                    var success = SecuredWebCall(s, delegate () { fault = s.EndSaveAutoRegistration(async); });
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        // Only a successful save continues the chain. On fault, okAction is
                        // dropped after EvaluateFault has handled the error.
                        okAction?.Invoke();
                    }
                }, null), ClientSetting.None);
        }

        /// <summary>
        /// ShortTimeWorkCalculation
        /// </summary>
        public ObservableCollection<Resource<ShortTimeWork>> ShortTimeWorkCalculation
        {
            get => GetPropertyValue(() => ShortTimeWorkCalculation);
            set => SetPropertyValue(() => ShortTimeWorkCalculation, value);
        }

        /// <summary>
        /// SelectedShortTimeWorkCalculation
        /// </summary>
        public Resource<ShortTimeWork> SelectedShortTimeWorkCalculation
        {
            get => GetPropertyValue(() => SelectedShortTimeWorkCalculation);
            set
            {
                // LoggingSettingChanged is raised only when SetPropertyValue reports a real
                // change, so assigning the same value again does not mark the options as changed.
                if (SetPropertyValue(() => SelectedShortTimeWorkCalculation, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// OvernightEntriesHandling
        /// </summary>
        public ObservableCollection<Resource<OvernightEntries>> OvernightEntriesHandling
        {
            get => GetPropertyValue(() => OvernightEntriesHandling);
            set => SetPropertyValue(() => OvernightEntriesHandling, value);
        }

        /// <summary>
        /// SelectedOvernightEntriesHandling
        /// </summary>
        public Resource<OvernightEntries> SelectedOvernightEntriesHandling
        {
            get => GetPropertyValue(() => SelectedOvernightEntriesHandling);
            set
            {
                if (SetPropertyValue(() => SelectedOvernightEntriesHandling, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Requests the authorized projects with their tasks included and passes the mapped items
        /// to SetOnlyProjects. okAction runs whatever the outcome.
        /// </summary>
        private void UpdateProjects(Action okAction)
        {
            IsLoading = true;
            ProjectService.Invoke(
                s => s.BeginSearchAuthorizedProjects(Authentication, new ProjectSearchDto { EnrichWithTasks = true }, (async) =>
                    {
                        TpFault fault = null;
                        // Starts as an empty list, so the mapping below has a list to work on even
                        // if the End call never assigned one.
                        List<ProjectDto> projects = new List<ProjectDto>();
                        var success = SecuredWebCall(s, delegate () { projects = s.EndSearchAuthorizedProjects(out fault, async); });
                        IsLoading = false;
                        if (EvaluateFault(success, fault, null, Authentication))
                        {
                            // Each ProjectDto is mapped through ToProjectItem into a new
                            // observable collection.
                            SetOnlyProjects(projects.Select(p => p.ToProjectItem()).ToObservableCollection());
                        }
                        okAction?.Invoke();
                    }, null), ClientSetting.None);
        }

        /// <summary>
        /// Reloads the active common tasks and replaces CommonTasks wholesale on success. Like
        /// UpdateProjects, the continuation runs even after a fault.
        /// </summary>
        private void UpdateCommonTasks(Action okAction = null)
        {
            IsLoading = true;
            CommonTaskService.Invoke(
                s => s.BeginGetActiveCommonTasks(Authentication, (async) =>
                    {
                        TpFault fault = null;
                        List<TaskDto> tasks = new List<TaskDto>();
                        var success = SecuredWebCall(s, delegate () { tasks = s.EndGetActiveCommonTasks(out fault, async); });
                        IsLoading = false;
                        if (EvaluateFault(success, fault, null, Authentication))
                        {
                            // A new collection is assigned instead of the existing one being
                            // edited, so bindings see a single property change.
                            CommonTasks = tasks.Select(t => t.ToTaskItem()).ToObservableCollection();
                        }
                        okAction?.Invoke();
                    }, null), ClientSetting.None);
        }

        /// <summary>
        /// SelectedIndex
        /// </summary>
        public int SelectedIndex
        {
            // Plain bound value. Changing it does not set LoggingSettingChanged.
            get => GetPropertyValue(() => SelectedIndex);
            set => SetPropertyValue(() => SelectedIndex, value);
        }

        /// <summary>
        /// Languages
        /// </summary>
        public ObservableCollection<Resource<CultureInfo>> Languages
        {
            get => GetPropertyValue(() => Languages);
            set => SetPropertyValue(() => Languages, value);
        }

        /// <summary>
        /// SelectedLanguage
        /// </summary>
        public Resource<CultureInfo> SelectedLanguage
        {
            get => GetPropertyValue(() => SelectedLanguage);
            set
            {
                if (SetPropertyValue(() => SelectedLanguage, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// AskOnClose
        /// </summary>
        public bool AskOnClose
        {
            get => GetPropertyValue(() => AskOnClose);
            set
            {
                if (SetPropertyValue(() => AskOnClose, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// Reports
        /// </summary>
        public ObservableCollection<Resource<ReportElement>> Reports
        {
            get => GetPropertyValue(() => Reports);
            set => SetPropertyValue(() => Reports, value);
        }

        /// <summary>
        /// SelectedReport
        /// </summary>
        public Resource<ReportElement> SelectedReport
        {
            get => GetPropertyValue(() => SelectedReport);
            set
            {
                if (SetPropertyValue(() => SelectedReport, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ReportFooter
        /// </summary>
        public string ReportFooter
        {
            get => GetPropertyValue(() => ReportFooter);
            set
            {
                if (SetPropertyValue(() => ReportFooter, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ReportUseColors
        /// </summary>
        public bool ReportUseColors
        {
            get => GetPropertyValue(() => ReportUseColors);
            // Unlike the other report settings beside it, changing this value does not set
            // LoggingSettingChanged.
            set => SetPropertyValue(() => ReportUseColors, value);
        }

        /// <summary>
        /// IsUpdateCheckEnabled
        /// </summary>
        public bool IsUpdateCheckEnabled
        {
            get => GetPropertyValue(() => IsUpdateCheckEnabled);
            set
            {
                if (SetPropertyValue(() => IsUpdateCheckEnabled, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// UpdateOnDays
        /// </summary>
        public int UpdateOnDays
        {
            get => GetPropertyValue(() => UpdateOnDays);
            set
            {
                if (SetPropertyValue(() => UpdateOnDays, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// LastUpdateCheck
        /// </summary>
        public string LastUpdateCheck
        {
            get => GetPropertyValue(() => LastUpdateCheck);
            // Stored as a string and not flagged as a settings change when it is assigned.
            set => SetPropertyValue(() => LastUpdateCheck, value);
        }

        /// <summary>
        /// IsProxyEnabled
        /// </summary>
        public bool IsProxyEnabled
        {
            get => GetPropertyValue(() => IsProxyEnabled);
            set
            {
                if (SetPropertyValue(() => IsProxyEnabled, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ProxyHost
        /// </summary>
        public string ProxyHost
        {
            get => GetPropertyValue(() => ProxyHost);
            set
            {
                if (SetPropertyValue(() => ProxyHost, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ProxyPort
        /// </summary>
        public int ProxyPort
        {
            get => GetPropertyValue(() => ProxyPort);
            set
            {
                if (SetPropertyValue(() => ProxyPort, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ProxyUser
        /// </summary>
        public string ProxyUser
        {
            get => GetPropertyValue(() => ProxyUser);
            set
            {
                if (SetPropertyValue(() => ProxyUser, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ProxyPassword
        /// </summary>
        public string ProxyPassword
        {
            get => GetPropertyValue(() => ProxyPassword);
            set
            {
                if (SetPropertyValue(() => ProxyPassword, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// ProxyDomain
        /// </summary>
        public string ProxyDomain
        {
            get => GetPropertyValue(() => ProxyDomain);
            set
            {
                if (SetPropertyValue(() => ProxyDomain, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// UserFilter
        /// </summary>
        public string UserFilter
        {
            get => GetPropertyValue(() => UserFilter);
            set
            {
                // The view's filter predicate reads UserFilter each time it runs, so a Refresh is
                // enough to apply new text. The refresh goes through DispatchDelayed rather than
                // running inline in the setter.
                if (SetPropertyValue(() => UserFilter, value))
                {
                    DispatchDelayed(() => FilteredLoggingSettings.Refresh());
                }
            }
        }

        /// <summary>
        /// LoggingSettings
        /// </summary>
        public ObservableCollection<LoggingSettingsItem> LoggingSettings
        {
            get => GetPropertyValue(() => LoggingSettings);
            set
            {
                // A new list gets a new default view and filter. Editing items in the same list
                // leaves the existing view in place.
                if (SetPropertyValue(() => LoggingSettings, value))
                {
                    Dispatch(() =>
                    {
                        // GetDefaultView returns the view WPF keeps for this collection, so other
                        // bindings to the same list see the same filter and current item.
                        FilteredLoggingSettings = CollectionViewSource.GetDefaultView(value);
                        // An empty or null UserFilter shows every item. Otherwise an item stays
                        // when its SaveAsName contains the text case-insensitively in the current
                        // culture. For example, the filter "dev" keeps "MyDevSetting" and hides
                        // "Release". Objects that are not LoggingSettingsItem are hidden whenever
                        // a filter is set.
                        FilteredLoggingSettings.Filter = (o) => string.IsNullOrEmpty(UserFilter) || o is LoggingSettingsItem item && item.SaveAsName.IndexOf(UserFilter, StringComparison.CurrentCultureIgnoreCase) >= 0;
                    });
                }
            }
        }

        /// <summary>
        /// FilteredLoggingSettings
        /// </summary>
        public ICollectionView FilteredLoggingSettings
        {
            get => GetPropertyValue(() => FilteredLoggingSettings);
            set
            {
                if (SetPropertyValue(() => FilteredLoggingSettings, value))
                {
                    // A null view leaves SelectedLoggingSetting as it was.
                    if (value == null)
                    {
                        return;
                    }
                    // The first visible item is selected each time the view is replaced. On an
                    // empty view CurrentItem is null, so the as-cast sets the selection to null.
                    value.MoveCurrentToFirst();
                    SelectedLoggingSetting = value.CurrentItem as LoggingSettingsItem;
                }
            }
        }

        #endregion
    }
}
