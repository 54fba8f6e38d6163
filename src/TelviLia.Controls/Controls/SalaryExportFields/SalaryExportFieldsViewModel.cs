/*
 * Loads one user's salary export settings from the configuration service, exposes them as editable
 * notifying properties, and writes them back. LoadSalaryExportFields checks the access permission
 * and calls the service asynchronously through SecuredWebCall. It then copies the returned DTO
 * into the properties, derives a tri-state "checked" flag for seven of the type numbers, and
 * finally clears LoggingSettingChanged. Each property setter raises LoggingSettingChanged when
 * SetPropertyValue returns true. SaveSalaryExportFields sends data only when that flag is set and
 * the manage permission is present, and it maps each checked flag back onto its type number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;


using Ninject;

using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.Controls.SalaryExportFields
{
    /// <summary>
    /// View model behind the salary export fields editor; all service traffic goes through the
    /// ConfigurationServiceDelegate produced by the factory field, with busy state shown via
    /// IsLoading.
    /// </summary>
    public class SalaryExportFieldsViewModel : TpViewModelBase
    {
        /// <summary>
        /// Factory rather than a stored instance: every read of ConfigurationService invokes it
        /// again, so a fresh delegate is obtained for each load or save.
        /// </summary>
        private readonly Func<ConfigurationServiceDelegate> configurationService;
        /// <summary>
        /// Passes a null authentication; CanManageInternals then reads false, and Authentication
        /// has to be assigned before Load or Save, both of which read Authentication.Permissions
        /// directly.
        /// </summary>
        public SalaryExportFieldsViewModel() : this(null)
        {
        }

        public SalaryExportFieldsViewModel(TpAuthentication authentication, Func<ConfigurationServiceDelegate> configurationServiceFunc = null, IClientRegistry clientRegistry = null, ITechLogService techLogService = null, IEventAggregator eventAggregator = null) 
            : base(clientRegistry, techLogService, eventAggregator)
        {
            Authentication = authentication;
            // When no factory is injected, the fallback resolves the delegate from the IoC kernel
            // at call time, not here in the constructor.
            configurationService = configurationServiceFunc ?? (() => IoC.Kernel.Get<ConfigurationServiceDelegate>());
        }

        /// <summary>
        /// An expression-bodied property, so each read constructs a new, separate view model with
        /// null authentication.
        /// </summary>
        public static SalaryExportFieldsViewModel Create => new SalaryExportFieldsViewModel();

        public override void Initialize()
        {
            base.Initialize();

            // Registered after base initialization so a change of Authentication is also announced
            // for CanManageInternals, which is computed and has no setter that could raise its own
            // notification.
            AddPropertyChangedNotification(() => Authentication, () => CanManageInternals);
        }

        /// <summary>
        /// Invokes the factory on every read; callers use the result as a method, passing a lambda
        /// that receives the service client s.
        /// </summary>
        public ConfigurationServiceDelegate ConfigurationService => configurationService();

        /// <summary>
        /// A null Authentication gives false through the null-conditional chain instead of
        /// throwing.
        /// </summary>
        public bool CanManageInternals => Authentication?.Permissions.Contains("salaryExport@manage") ?? false;

        public void LoadSalaryExportFields(Guid userId, Action onOkAction, Action onErrorAction)
        {
            // Without the access permission nothing is loaded and the caller is told the operation
            // succeeded, so the properties keep whatever values they already held.
            if (!Authentication.Permissions.Contains("salaryExport@access"))
            {
                onOkAction();
                return;
            }

            // Set before the asynchronous call and cleared inside the completion callback, before
            // the fault check, so both the success and error paths leave IsLoading false.
            IsLoading = true;
            // The request carries a one-element list with userId; the lambda passed after it is
            // the completion callback that finishes the call.
            ConfigurationService(s => s.BeginLoadUserSalaryExportDto(
                Authentication,
                new List<Guid> { userId },
                @async =>
                {
                    // Both locals are captured by the closure below and filled inside
                    // SecuredWebCall; they stay null if the End call never runs or throws.
                    TpFault fault = null;
                    List<UserSalaryExportDto> salaryExportResult = null;

                    // ok is the wrapper's outcome of running the End call; EvaluateFault below
                    // combines it with the service fault to decide success.
                    bool ok = SecuredWebCall(
                        s,
                        () =>
                        {
                            salaryExportResult = s.EndLoadUserSalaryExportDto(out fault, @async);
                        });

                    IsLoading = false;

                    // A null result list is treated as failure even if no fault was reported,
                    // whereas an empty list succeeds (see the note below).
                    if (EvaluateFault(ok, fault, null, Authentication) && salaryExportResult != null)
                    {
                        // Only the first result is used because exactly one user id was requested.
                        // If the service returns no row, the fields are cleared to empty values and
                        // success is still reported.
                        Backing = salaryExportResult.FirstOrDefault() ?? new UserSalaryExportDto();

                        // Always true here because of the fallback to a new DTO; the block
                        // therefore runs on every successful load.
                        if (Backing != null)
                        {
                            // Each assignment goes through a property setter that may set
                            // LoggingSettingChanged, which is why that flag is reset only after
                            // all fields are copied.
                            FixedSalaryTypeNo = Backing.FixedSalaryTypeNo;
                            TemporaryHourlyWageTypeNo = Backing.TemporaryHourlyWageTypeNo;
                            HourlyWageTypeNo = Backing.HourlyWageTypeNo;
                            SicknessTypeNo = Backing.SicknessTypeNo;
                            LeaveTypeNo = Backing.LeaveTypeNo;
                            SicknessNotPaidTypeNo = Backing.SicknessNotPaidTypeNo;
                            SpecialLeaveTypeNo = Backing.SpecialLeaveTypeNo;
                            PaidOvertimeTypeNo = Backing.PaidOvertimeTypeNo;
                            PaidOfficialBankHolidayTypeNo = Backing.PaidOfficialBankHolidayTypeNo;
                            OnCallServiceTypeNo = Backing.OnCallServiceTypeNo;
                            ShortTimeWorkTypeNo = Backing.ShortTimeWorkTypeNo;
                            OfficialBankHolidayTypeNo = Backing.OfficialBankHolidayTypeNo;
                            SaturdayWorkAmTypeNo = Backing.SaturdayWorkAmTypeNo;
                            SaturdayWorkPmTypeNo = Backing.SaturdayWorkPmTypeNo;
                            SundayWorkTypeNo = Backing.SundayWorkTypeNo;
                            NightShiftTypeNo = Backing.NightShiftTypeNo;
                            NightShiftCoreTypeNo = Backing.NightShiftCoreTypeNo;
                            OvertimeTypeNo = Backing.OvertimeTypeNo;

                            // Tri-state derivation repeated for seven fields: a null stored number
                            // gives null, an empty string gives false, and any other value gives
                            // true. For example, null gives null, "" gives false, and "310" gives
                            // true. The property read back equals the Backing value assigned just
                            // above.
                            OfficialBankHolidayTypeNoChecked = Backing.OfficialBankHolidayTypeNo != null ? (bool?)!string.IsNullOrEmpty(OfficialBankHolidayTypeNo) : null;
                            SaturdayWorkAmTypeNoChecked = Backing.SaturdayWorkAmTypeNo != null ? (bool?)!string.IsNullOrEmpty(SaturdayWorkAmTypeNo) : null;
                            SaturdayWorkPmTypeNoChecked = Backing.SaturdayWorkPmTypeNo != null ? (bool?)!string.IsNullOrEmpty(SaturdayWorkPmTypeNo) : null;
                            SundayWorkTypeNoChecked = Backing.SundayWorkTypeNo != null ? (bool?)!string.IsNullOrEmpty(SundayWorkTypeNo) : null;
                            NightShiftTypeNoChecked = Backing.NightShiftTypeNo != null ? (bool?)!string.IsNullOrEmpty(NightShiftTypeNo) : null;
                            NightShiftCoreTypeNoChecked = Backing.NightShiftCoreTypeNo != null ? (bool?)!string.IsNullOrEmpty(NightShiftCoreTypeNo) : null;
                            OvertimeTypeNoChecked = Backing.OvertimeTypeNo != null ? (bool?)!string.IsNullOrEmpty(OvertimeTypeNo) : null;

                            // The time settings have no checked flag and are copied verbatim,
                            // nulls included.
                            NightShiftStartTime = Backing.NightShiftStartTime;
                            NightShiftEndTime1 = Backing.NightShiftEndTime1;
                            NightShiftEndTime2 = Backing.NightShiftEndTime2;
                            SaturdaySplitTime = Backing.SaturdaySplitTime;

                            // Marks the freshly loaded state as unchanged; without this a save
                            // right after loading would always send data.
                            LoggingSettingChanged = false;
                        }

                        // Invoked only after the properties are populated, so the caller sees the
                        // loaded values.
                        onOkAction?.Invoke();
                    }
                    else
                    {
                        onErrorAction?.Invoke();
                    }
                },
                null));
        }

        /// <summary>
        /// Persists the current property values for userId; callers are expected to load first so
        /// the properties and the dirty flag reflect that user.
        /// </summary>
        public void SaveSalaryExportFields(Guid userId, Action onOkAction, Action onErrorAction)
        {
            // Without the manage permission nothing is sent and success is reported, leaving any
            // local edits unsaved.
            if (!Authentication.Permissions.Contains("salaryExport@manage"))
            {
                onOkAction?.Invoke();
                return;
            }

            // If no setter changed a value since the last load, the service call is skipped and
            // success is reported.
            if (!LoggingSettingChanged)
            {
                onOkAction?.Invoke();
                return;
            }

            // The plain type numbers and times are sent as they stand. The seven checked pairs are
            // mapped as follows: a null flag sends null, false sends an empty string, and true
            // sends the edited number. For example, NightShiftTypeNoChecked false with
            // NightShiftTypeNo "120" sends "", and true sends "120". This is the inverse of the
            // derivation done in the load callback.
            var toSave = new UserSalaryExportDto
            {
                UserId = userId,
                FixedSalaryTypeNo = FixedSalaryTypeNo,
                TemporaryHourlyWageTypeNo = TemporaryHourlyWageTypeNo,
                HourlyWageTypeNo = HourlyWageTypeNo,
                SicknessTypeNo = SicknessTypeNo,
                LeaveTypeNo = LeaveTypeNo,
                SicknessNotPaidTypeNo = SicknessNotPaidTypeNo,
                SpecialLeaveTypeNo = SpecialLeaveTypeNo,
                PaidOvertimeTypeNo = PaidOvertimeTypeNo,
                PaidOfficialBankHolidayTypeNo = PaidOfficialBankHolidayTypeNo,
                OnCallServiceTypeNo = OnCallServiceTypeNo,
                ShortTimeWorkTypeNo = ShortTimeWorkTypeNo,
                OfficialBankHolidayTypeNo = OfficialBankHolidayTypeNoChecked.HasValue ? (bool)OfficialBankHolidayTypeNoChecked == true ? OfficialBankHolidayTypeNo : string.Empty : null,
                SaturdayWorkAmTypeNo = SaturdayWorkAmTypeNoChecked.HasValue ? (bool)SaturdayWorkAmTypeNoChecked == true ? SaturdayWorkAmTypeNo : string.Empty : null,
                SaturdayWorkPmTypeNo = SaturdayWorkPmTypeNoChecked.HasValue ? (bool)SaturdayWorkPmTypeNoChecked == true ? SaturdayWorkPmTypeNo : string.Empty : null,
                SundayWorkTypeNo = SundayWorkTypeNoChecked.HasValue ? (bool)SundayWorkTypeNoChecked == true ? SundayWorkTypeNo : string.Empty : null,
                NightShiftTypeNo = NightShiftTypeNoChecked.HasValue ? (bool)NightShiftTypeNoChecked == true ? NightShiftTypeNo : string.Empty : null,
                NightShiftCoreTypeNo = NightShiftCoreTypeNoChecked.HasValue ? (bool)NightShiftCoreTypeNoChecked == true ? NightShiftCoreTypeNo : string.Empty : null,
                OvertimeTypeNo = OvertimeTypeNoChecked.HasValue ? (bool)OvertimeTypeNoChecked == true ? OvertimeTypeNo : string.Empty : null,
                NightShiftStartTime = NightShiftStartTime,
                NightShiftEndTime1 = NightShiftEndTime1,
                NightShiftEndTime2 = NightShiftEndTime2,
                SaturdaySplitTime = SaturdaySplitTime,
            };

            // Same busy-flag pattern as the load: IsLoading is cleared in the callback before
            // either outcome callback runs.
            IsLoading = true;
            ConfigurationService(s => s.BeginSaveUserSalaryExportDto(
                Authentication,
                new List<UserSalaryExportDto> { toSave },
                @async =>
                {
                    TpFault fault = null;

                    bool ok = SecuredWebCall(
                        s,
                        () =>
                        {
                            // The save End call returns the fault itself instead of using an out
                            // parameter; there is no result payload.
                            fault = s.EndSaveUserSalaryExportDto(@async);
                        });

                    IsLoading = false;

                    // Success depends only on the wrapper outcome and the fault, because the save
                    // returns no data to check.
                    if (EvaluateFault(ok, fault, null, Authentication))
                    {
                        onOkAction?.Invoke();
                    }
                    else
                    {
                        onErrorAction?.Invoke();
                    }
                },
                null));
        }

        /// <summary>
        /// Holds the last DTO received by a load; it is only read inside the load callback, and
        /// saving builds a new DTO instead of modifying this one.
        /// </summary>
        private UserSalaryExportDto Backing { get; set; }

        /// <summary>
        /// Dirty flag shared by all editable properties: any setter whose SetPropertyValue returns
        /// true sets it, and only the end of a successful load clears it. SaveSalaryExportFields
        /// reads it to decide whether to call the service.
        /// </summary>
        public bool LoggingSettingChanged { get => GetPropertyValue(() => LoggingSettingChanged); set => SetPropertyValue(() => LoggingSettingChanged, value); }

        /// <summary>
        /// Every editable property below follows this pattern: the value is stored by the base
        /// class, and only a call where SetPropertyValue returns true marks the settings as
        /// changed, so assigning an equal value leaves the flag untouched.
        /// </summary>
        public string FixedSalaryTypeNo
        {
            get => GetPropertyValue(() => FixedSalaryTypeNo);
            set
            {
                if (SetPropertyValue(() => FixedSalaryTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string HourlyWageTypeNo
        {
            get => GetPropertyValue(() => HourlyWageTypeNo);
            set
            {
                if (SetPropertyValue(() => HourlyWageTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string TemporaryHourlyWageTypeNo
        {
            get => GetPropertyValue(() => TemporaryHourlyWageTypeNo);
            set
            {
                if (SetPropertyValue(() => TemporaryHourlyWageTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string SicknessTypeNo
        {
            get => GetPropertyValue(() => SicknessTypeNo);
            set
            {
                if (SetPropertyValue(() => SicknessTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string LeaveTypeNo
        {
            get => GetPropertyValue(() => LeaveTypeNo);
            set
            {
                if (SetPropertyValue(() => LeaveTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string SicknessNotPaidTypeNo
        {
            get => GetPropertyValue(() => SicknessNotPaidTypeNo);
            set
            {
                if (SetPropertyValue(() => SicknessNotPaidTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string SpecialLeaveTypeNo
        {
            get => GetPropertyValue(() => SpecialLeaveTypeNo);
            set
            {
                if (SetPropertyValue(() => SpecialLeaveTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string PaidOvertimeTypeNo
        {
            get => GetPropertyValue(() => PaidOvertimeTypeNo);
            set
            {
                if (SetPropertyValue(() => PaidOvertimeTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string PaidOfficialBankHolidayTypeNo
        {
            get => GetPropertyValue(() => PaidOfficialBankHolidayTypeNo);
            set
            {
                if (SetPropertyValue(() => PaidOfficialBankHolidayTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string OnCallServiceTypeNo
        {
            get => GetPropertyValue(() => OnCallServiceTypeNo);
            set
            {
                if (SetPropertyValue(() => OnCallServiceTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public string ShortTimeWorkTypeNo
        {
            get => GetPropertyValue(() => ShortTimeWorkTypeNo);
            set
            {
                if (SetPropertyValue(() => ShortTimeWorkTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Paired with OfficialBankHolidayTypeNoChecked; on save this number is sent only when that
        /// flag is true.
        /// </summary>
        public string OfficialBankHolidayTypeNo
        {
            get => GetPropertyValue(() => OfficialBankHolidayTypeNo);
            set
            {
                if (SetPropertyValue(() => OfficialBankHolidayTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Tri-state flag: null passes a null number to the service, false sends an empty string,
        /// and true sends OfficialBankHolidayTypeNo. Toggling it marks the settings changed even
        /// when the number itself is unchanged.
        /// </summary>
        public bool? OfficialBankHolidayTypeNoChecked
        {
            get => GetPropertyValue(() => OfficialBankHolidayTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => OfficialBankHolidayTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        public string SaturdayWorkAmTypeNo
        {
            get => GetPropertyValue(() => SaturdayWorkAmTypeNo);
            set
            {
                if (SetPropertyValue(() => SaturdayWorkAmTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Same tri-state rule as the other checked flags, applied to SaturdayWorkAmTypeNo on save.
        /// </summary>
        public bool? SaturdayWorkAmTypeNoChecked
        {
            get => GetPropertyValue(() => SaturdayWorkAmTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => SaturdayWorkAmTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        public string SaturdayWorkPmTypeNo
        {
            get => GetPropertyValue(() => SaturdayWorkPmTypeNo);
            set
            {
                if (SetPropertyValue(() => SaturdayWorkPmTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public bool? SaturdayWorkPmTypeNoChecked
        {
            get => GetPropertyValue(() => SaturdayWorkPmTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => SaturdayWorkPmTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        public string SundayWorkTypeNo
        {
            get => GetPropertyValue(() => SundayWorkTypeNo);
            set
            {
                if (SetPropertyValue(() => SundayWorkTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public bool? SundayWorkTypeNoChecked
        {
            get => GetPropertyValue(() => SundayWorkTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => SundayWorkTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        public string NightShiftTypeNo
        {
            get => GetPropertyValue(() => NightShiftTypeNo);
            set
            {
                if (SetPropertyValue(() => NightShiftTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// A false value here makes the save send an empty NightShiftTypeNo even if text remains in
        /// that field, so the UI can keep the number while the option is switched off.
        /// </summary>
        public bool? NightShiftTypeNoChecked
        {
            get => GetPropertyValue(() => NightShiftTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => NightShiftTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        public string NightShiftCoreTypeNo
        {
            get => GetPropertyValue(() => NightShiftCoreTypeNo);
            set
            {
                if (SetPropertyValue(() => NightShiftCoreTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public bool? NightShiftCoreTypeNoChecked
        {
            get => GetPropertyValue(() => NightShiftCoreTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => NightShiftCoreTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        public string OvertimeTypeNo
        {
            get => GetPropertyValue(() => OvertimeTypeNo);
            set
            {
                if (SetPropertyValue(() => OvertimeTypeNo, value))
                    LoggingSettingChanged = true;
            }
        }

        public bool? OvertimeTypeNoChecked
        {
            get => GetPropertyValue(() => OvertimeTypeNoChecked);
            set
            {
                if (SetPropertyValue(() => OvertimeTypeNoChecked, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Nullable time values without a checked flag; null is stored and sent unchanged, and no
        /// ordering between the start and end times is checked here.
        /// </summary>
        public TimeSpan? NightShiftStartTime
        {
            get => GetPropertyValue(() => NightShiftStartTime);
            set
            {
                if (SetPropertyValue(() => NightShiftStartTime, value))
                    LoggingSettingChanged = true;
            }
        }

        public TimeSpan? NightShiftEndTime1
        {
            get => GetPropertyValue(() => NightShiftEndTime1);
            set
            {
                if (SetPropertyValue(() => NightShiftEndTime1, value))
                    LoggingSettingChanged = true;
            }
        }

        public TimeSpan? NightShiftEndTime2
        {
            get => GetPropertyValue(() => NightShiftEndTime2);
            set
            {
                if (SetPropertyValue(() => NightShiftEndTime2, value))
                    LoggingSettingChanged = true;
            }
        }

        /// <summary>
        /// Like the night shift times, copied verbatim on both load and save; any change sets the
        /// shared dirty flag.
        /// </summary>
        public TimeSpan? SaturdaySplitTime
        {
            get => GetPropertyValue(() => SaturdaySplitTime);
            set
            {
                if (SetPropertyValue(() => SaturdaySplitTime, value))
                    LoggingSettingChanged = true;
            }
        }

    }
}
