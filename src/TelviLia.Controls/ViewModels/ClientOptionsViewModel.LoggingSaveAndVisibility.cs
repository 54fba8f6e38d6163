/*
 * Holds the save path for logging settings and the permission-based visibility flags of the client
 * options view model. SaveLoggingSettings copies the dialog's current choices onto every selected
 * logging-settings DTO. It then sends the first selected one to the logging service asynchronously
 * and runs the caller's continuation only after the call comes back without a fault. Three
 * permission booleans raise LoggingSettingChanged when their value changes, static lists hold the
 * salary export choices offered for each export kind, and each visibility flag pairs a permission
 * check with the multi-user flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.MVVM.Commands;
using TellaLin.TelviLia.Controls.Resources;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// okAction is the continuation to run after a successful save; when the save faults it is
        /// not called at all.
        /// </summary>
        protected virtual void SaveLoggingSettings(Action okAction)
        {
            // A hidden logging section cannot have been edited, so the continuation runs at once
            // and no service call is made.
            if (!IsLoggingSettingsVisible)
            {
                okAction();
                return;
            }

            // All selected entries get the same values. Each nullable selection falls back to the
            // DTO's own value, so a dropdown left empty keeps that field as it was.
            foreach (var setting in LoggingSettings.Where(l => l.IsSelected))
            {
                setting.WrappedDto.RecordingMode = SelectedRecordingMode?.Value ?? setting.WrappedDto.RecordingMode;
                setting.WrappedDto.InstantLogging = IsInstantLoggingAvailable;
                // The boolean maps true to Project and false to Activity.
                setting.WrappedDto.DefaultProjectMode = DefaultProjectMode
                    ? TellaLin.Enums.Settings.DefaultProjectMode.Project
                    : TellaLin.Enums.Settings.DefaultProjectMode.Activity;

                // Unlike the fallback lines below, project and task ids become null when nothing
                // is chosen, which clears any earlier default.
                setting.WrappedDto.DefaultProjectId = CurrentProject?.Id;
                setting.WrappedDto.DefaultTaskId = CurrentTask?.Id;
                setting.WrappedDto.RemaindUserAfterMinutes = SelectedRemindUser?.Value ?? setting.WrappedDto.RemaindUserAfterMinutes;
                setting.WrappedDto.MaxTimeOfInactivity = MaxTimeOfInactivity?.Value ?? setting.WrappedDto.MaxTimeOfInactivity;
                setting.WrappedDto.TimeRecordingPrecision = SelectedRoundTo?.Value ?? setting.WrappedDto.TimeRecordingPrecision;
                setting.WrappedDto.GPSTracking = SelectedGPSTracking?.Value ?? setting.WrappedDto.GPSTracking;
            }

            // Stays true until the service callback resets it.
            IsLoading = true;
            // Only the first selected DTO is sent, even when several were updated above; with none
            // selected, FirstOrDefault passes null.
            LoggingService.Invoke(s => s.BeginSaveLoggingSettings(
                Authentication,
                LoggingSettings.Where(l => l.IsSelected).Select(l => l.WrappedDto).FirstOrDefault(),
                async =>
                {
                    TpFault fault = null;
                    // The End call runs inside SecuredWebCall, and the closure captures its
                    // returned fault so EvaluateFault can inspect it.
                    var isResultSet = SecuredWebCall(s, () => fault = s.EndSaveLoggingSettings(async));
                    // Reset before the fault is checked, so a failed save also clears the loading
                    // state.
                    IsLoading = false;
                    // The continuation runs only when EvaluateFault returns true; otherwise the
                    // dialog stays open.
                    if (EvaluateFault(isResultSet, fault, null, Authentication))
                    {
                        okAction();
                    }
                },
                null));
        }

        public bool IsAllowedToOverwriteBreaks
        {
            get => GetPropertyValue(() => IsAllowedToOverwriteBreaks);
            set
            {
                // LoggingSettingChanged is set only when SetPropertyValue returns true, so
                // assigning the same value leaves the flag alone.
                if (SetPropertyValue(() => IsAllowedToOverwriteBreaks, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public bool IsAllowedToManageProjectAccess
        {
            get => GetPropertyValue(() => IsAllowedToManageProjectAccess);
            set
            {
                if (SetPropertyValue(() => IsAllowedToManageProjectAccess, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        public bool DisableCreationOfMasterdataDuringImport
        {
            get => GetPropertyValue(() => DisableCreationOfMasterdataDuringImport);
            set
            {
                if (SetPropertyValue(() => DisableCreationOfMasterdataDuringImport, value))
                {
                    LoggingSettingChanged = true;
                }
            }
        }

        /// <summary>
        /// This list offers all three payout types, while the two lists below each leave one out:
        /// the next has no floating payout and the last has no subsequent payout.
        /// </summary>
        private static List<Resource<SalaryExportType>> DatevLodasExportTypes = new List<Resource<SalaryExportType>>
        {
            new Resource<SalaryExportType>(ClientOptions.ExportType_SimplePayout, SalaryExportType.SimplePayout),
            new Resource<SalaryExportType>(ClientOptions.ExportType_SubsequentPayout, SalaryExportType.SubsequentPayout),
            new Resource<SalaryExportType>(ClientOptions.ExportType_FloatingPayout, SalaryExportType.FloatingPayout)
        };

        private static List<Resource<SalaryExportType>> DatevLohnUndGehaltExportTypes = new List<Resource<SalaryExportType>>
        {
            new Resource<SalaryExportType>(ClientOptions.ExportType_SimplePayout, SalaryExportType.SimplePayout),
            new Resource<SalaryExportType>(ClientOptions.ExportType_SubsequentPayout, SalaryExportType.SubsequentPayout)
        };

        private static List<Resource<SalaryExportType>> OtherExportTypes = new List<Resource<SalaryExportType>>
        {
            new Resource<SalaryExportType>(ClientOptions.ExportType_SimplePayout, SalaryExportType.SimplePayout),
            new Resource<SalaryExportType>(ClientOptions.ExportType_FloatingPayout, SalaryExportType.FloatingPayout)
        };

        /// <summary>
        /// The null check short-circuits before Permissions is read. In single-user mode every
        /// section below is hidden whatever the permissions.
        /// </summary>
        public bool IsDatevSettingsVisible => Authentication != null &&
                                            Authentication.Permissions.Contains("salary@export") &&
                                            IsTellaLinMultiUser;

        /// <summary>
        /// Cost center, calculation and user settings check the same permission, so they show or
        /// hide together.
        /// </summary>
        public bool IsCostCenterSettingsVisible => Authentication != null &&
                                                    Authentication.Permissions.Contains("core@administrate") &&
                                                    IsTellaLinMultiUser;

        public bool IsCalculationSettingsVisible => Authentication != null &&
                                                    Authentication.Permissions.Contains("core@administrate") &&
                                                    IsTellaLinMultiUser;

        /// <summary>
        /// SaveLoggingSettings reads this flag to decide whether to skip the service call.
        /// </summary>
        public bool IsLoggingSettingsVisible => Authentication != null &&
                                                Authentication.Permissions.Contains("logging@settings") &&
                                                IsTellaLinMultiUser;

        public bool IsUserSettingsVisible => Authentication != null &&
                                             Authentication.Permissions.Contains("core@administrate") &&
                                             IsTellaLinMultiUser;

        public List<Resource<ProjectAvailability>> ProjectAvailabilities
        {
            get => GetPropertyValue(() => ProjectAvailabilities);
            set => SetPropertyValue(() => ProjectAvailabilities, value);
        }

        /// <summary>
        /// Plain backing-store property, meant to hold the entry chosen from ProjectAvailabilities;
        /// no change flag is raised here.
        /// </summary>
        public Resource<ProjectAvailability> CurrentProjectAvailability
        {
            get => GetPropertyValue(() => CurrentProjectAvailability);
            set => SetPropertyValue(() => CurrentProjectAvailability, value);
        }
    }
}
