/*
 * Saves the client options dialog's settings sections (calculation internals, user settings,
 * automated mails, DATEV salary export and cost centers) to the configuration service, one method
 * per section. Each method first checks its section's visibility flag and, when the section is
 * hidden, calls the continuation at once without contacting the server. Otherwise it copies the
 * view-model properties into a DTO, and all but the cost-center method compare that DTO with a
 * backing snapshot and skip the request when nothing differs. A request sets IsLoading and runs an
 * asynchronous Begin/End pair, and okAction runs only if EvaluateFault accepts the result, so a
 * failed save never reaches the continuation.
 */
using System;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        /// <summary>
        /// Runs okAction once the calculation settings are stored, are unchanged, or are not shown;
        /// if the server call fails, okAction is never invoked.
        /// </summary>
        protected virtual void SaveCalculationInternals(Action okAction)
        {
            // A hidden section cannot have been edited here, so it is passed over; the
            // null-conditional invoke accepts a null continuation on this path.
            if (!IsCalculationSettingsVisible)
            {
                okAction?.Invoke();
                return;
            }

            // Overbooking and the overtime surcharge start values are sent only when their option
            // is active and otherwise set to null. For example, StartAfter with
            // OvertimeGetsDailySurchargedAfter = 2.5 sends 2.5, while any other daily choice sends
            // null. A stale hours value left in a property is therefore neither saved nor counted
            // as a change. IsDataPreview is copied from the snapshot (false when there is none)
            // rather than taken from the UI.
            var leaveCalculation = new CalculationInternalsDto
            {
                LeavePayoutCalculation = SelectedLeavePayout.Value,
                SickPayoutCalculation = SelectedSickPayout.Value,
                BankHolidayPayoutCalculation = SelectedBankHolidayPayout.Value,
                ProhibitPaymentBelowRegularTime = ProhibitPaymentBelowRegularTime,
                OverbookingIsAllowedSince = IsOverbookingAllowed ? OverbookingIsAllowedSince : null,
                DailyOvertimeSurcharge = SelectedOvertimeGetsDailySurchargedAfter.Value,
                DailyOvertimeSurchargeStart = SelectedOvertimeGetsDailySurchargedAfter.Value == OvertimeSurcharge.StartAfter ? OvertimeGetsDailySurchargedAfter : (double?) null,
                MonthlyOvertimeSurcharge = SelectedOvertimeGetsMonthlySurchargedAfter.Value,
                MonthlyOvertimeSurchargeStart = SelectedOvertimeGetsMonthlySurchargedAfter.Value == OvertimeSurcharge.StartAfter ? OvertimeGetsMonthlySurchargedAfter : (double?)null,
                IsDataPreview = internalsBacking?.IsDataPreview ?? false,
                NightShiftEndTime1 = NightShiftEndTime1,
                NightShiftEndTime2 = NightShiftEndTime2,
                NightShiftStartTime = NightShiftStartTime,
                SaturdaySplitTime = SaturdaySplitTime,
                OvernightEntries = SelectedOvernightEntriesHandling.Value                
            };
            // The four checkboxes become one flag value that starts at Nothing and gains one bit
            // per checked box. For example, SurchargeTotalWorkingTime and
            // NightShiftPaymentStart2HoursDelay checked gives Total | NSPaymentStart2HoursDelay.
            // Resetting first keeps bits from being carried over.
            leaveCalculation.SurchargePayment = SurchargePayment.Nothing;
            if (SurchargeTotalWorkingTime)
                leaveCalculation.SurchargePayment |= SurchargePayment.Total;
            if (PublicHolidayOverwritesSaturdaySunday)
                leaveCalculation.SurchargePayment |= SurchargePayment.PHOverwritesSS;
            if (NightShiftOverwritesOtherSurcharges)
                leaveCalculation.SurchargePayment |= SurchargePayment.NSOverwritesOther;
            if (NightShiftPaymentStart2HoursDelay)
                leaveCalculation.SurchargePayment |= SurchargePayment.NSPaymentStart2HoursDelay;


            // Every DTO field except IsDataPreview is compared with the snapshot, so a change only
            // to that flag never sends a request. With a null snapshot each lifted comparison
            // gives null, which equals only a null DTO value, so non-null settings always lead to
            // a save.
            if (internalsBacking?.LeavePayoutCalculation == leaveCalculation.LeavePayoutCalculation
                 && internalsBacking?.SickPayoutCalculation == leaveCalculation.SickPayoutCalculation
                 && internalsBacking?.BankHolidayPayoutCalculation == leaveCalculation.BankHolidayPayoutCalculation
                 && internalsBacking?.ProhibitPaymentBelowRegularTime == leaveCalculation.ProhibitPaymentBelowRegularTime
                 && internalsBacking?.NightShiftEndTime1 == leaveCalculation.NightShiftEndTime1
                 && internalsBacking?.NightShiftEndTime2 == leaveCalculation.NightShiftEndTime2
                 && internalsBacking?.NightShiftStartTime == leaveCalculation.NightShiftStartTime
                 && internalsBacking?.SaturdaySplitTime == leaveCalculation.SaturdaySplitTime
                 && internalsBacking?.DailyOvertimeSurcharge == leaveCalculation.DailyOvertimeSurcharge
                 && internalsBacking?.DailyOvertimeSurchargeStart == leaveCalculation.DailyOvertimeSurchargeStart
                 && internalsBacking?.MonthlyOvertimeSurcharge == leaveCalculation.MonthlyOvertimeSurcharge
                 && internalsBacking?.MonthlyOvertimeSurchargeStart == leaveCalculation.MonthlyOvertimeSurchargeStart
                 && internalsBacking?.OverbookingIsAllowedSince == leaveCalculation.OverbookingIsAllowedSince
                 && internalsBacking?.OvernightEntries == leaveCalculation.OvernightEntries
                 && internalsBacking?.SurchargePayment == leaveCalculation.SurchargePayment)
            {
                // Nothing changed, so the continuation runs synchronously with no server round
                // trip and IsLoading is left untouched.
                okAction.Invoke();
                return;
            }
            // IsLoading stays true until the asynchronous callback below resets it.
            IsLoading = true;
            ConfigurationService.Invoke(s => s.BeginSaveCalculationInternals(Authentication, leaveCalculation,
                async =>
                {
                    // The End call's fault is captured through this closure so that EvaluateFault
                    // can inspect it along with the success flag returned by SecuredWebCall.
                    TpFault fault = null;
                    var success = SecuredWebCall(s, () => fault = s.EndSaveCalculationInternals(async));

                    // The busy state is cleared before the fault check, so it is reset on failure
                    // as well as on success.
                    IsLoading = false;
                    // The continuation runs only when EvaluateFault returns true; otherwise the
                    // chain of saves stops here.
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        okAction.Invoke();
                    }
                }));
        }

        /// <summary>
        /// Saves the user permission and import settings with the same visibility check, snapshot
        /// comparison and asynchronous call pattern as the calculation settings.
        /// </summary>
        protected virtual void SaveUserSettings(Action okAction)
        {
            // When the user settings section is hidden, okAction is called immediately without
            // building a DTO or contacting the server.
            if (!IsUserSettingsVisible)
            {
                okAction?.Invoke();
                return;
            }

            // The project availability for new projects is taken from
            // CurrentProjectAvailability.Value, so it must hold a value by the time this runs.
            var userSettings = new UserSettingsDto
            {
                IsAllowedToOverwriteBreaks = IsAllowedToOverwriteBreaks,
                IsAllowedToManageProjectAccess = IsAllowedToManageProjectAccess,
                DisableCreationOfMasterdataDuringImport = DisableCreationOfMasterdataDuringImport,
                ProjectAvailabilityForNewProjects = CurrentProjectAvailability.Value
            };

            // All four DTO fields are compared with userSettingsBacking; a null snapshot makes the
            // comparisons false for non-null values, which forces a save.
            if (userSettingsBacking?.IsAllowedToOverwriteBreaks == userSettings.IsAllowedToOverwriteBreaks
                && userSettingsBacking?.IsAllowedToManageProjectAccess == userSettings.IsAllowedToManageProjectAccess
                && userSettingsBacking?.ProjectAvailabilityForNewProjects == userSettings.ProjectAvailabilityForNewProjects
                && userSettingsBacking?.DisableCreationOfMasterdataDuringImport == userSettings.DisableCreationOfMasterdataDuringImport)
            {
                // The settings are unchanged, so the continuation runs directly without calling
                // the service.
                okAction.Invoke();
                return;
            }
            
            // IsLoading is set before the request is sent and cleared in the callback once
            // EndSaveUserSettings has run.
            IsLoading = true;
            ConfigurationService.Invoke(s => s.BeginSaveUserSettings(Authentication, userSettings,
                async =>
                {
                    // The fault returned by EndSaveUserSettings is captured by this closure and
                    // passed to EvaluateFault together with the success flag.
                    TpFault fault = null;
                    var success = SecuredWebCall(s, () => fault = s.EndSaveUserSettings(async));

                    // The flag is cleared before evaluating the result, so the loading state ends
                    // whether the save succeeded or failed.
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        okAction.Invoke();
                    }
                }));
        }

        /// <summary>
        /// Saves who receives each of the four automated mail types. Each type's receivers are
        /// built by OR-ing one flag per checked box, with MailReceiver.Nobody contributed by
        /// unchecked boxes.
        /// </summary>
        protected virtual void SaveAutomatedMailSettings(Action okAction)
        {
            // A hidden mailing section means no mail settings are saved and okAction runs at once.
            if (!IsMailingVisible)
            {
                okAction?.Invoke();
                return;
            }

            // A custom address is kept only when its self-defined box is checked and otherwise
            // becomes an empty string. For example, with Manager and SelfDefined checked for core
            // time, the receivers are ProjectManager | CustomMailAddress and the typed address is
            // sent. With SelfDefined unchecked, an address left in the field is dropped and does
            // not count as a change.
            var mailSettings = new AutomatedMailsDto
            {
                MailCoreTimeViolationToCustomMailAddress = MailCoreTimeSelfDefined ? MailCoreTimeAddress : string.Empty,
                MailCoreTimeViolation = (MailCoreTimeManager ? MailReceiver.ProjectManager : MailReceiver.Nobody)
                                        | (MailCoreTimeManagerAll ? MailReceiver.AllManagers : MailReceiver.Nobody)
                                        | (MailCoreTimeSelfDefined ? MailReceiver.CustomMailAddress : MailReceiver.Nobody)
                                        | (MailCoreTimeUser ? MailReceiver.SingleUser : MailReceiver.Nobody),
                MailMonthEndClosingCustomMailAddress = MailMonthEndClosingSelfDefined ? MailMonthEndClosingAddress : string.Empty,
                MailMonthEndClosing = (MailMonthEndClosingManager ? MailReceiver.ProjectManager : MailReceiver.Nobody)
                                        | (MailMonthEndClosingManagerAll ? MailReceiver.AllManagers : MailReceiver.Nobody)
                                        | (MailMonthEndClosingSelfDefined ? MailReceiver.CustomMailAddress : MailReceiver.Nobody)
                                        | (MailMonthEndClosingUser ? MailReceiver.SingleUser : MailReceiver.Nobody),
                MailFireAndHireToCustomMailAddress = MailFireHireSelfDefined ? MailFireHireAddress : string.Empty,
                MailFireAndHire = (MailFireHireManager ? MailReceiver.ProjectManager : MailReceiver.Nobody)
                                        | (MailFireHireManagerAll ? MailReceiver.AllManagers : MailReceiver.Nobody)
                                        | (MailFireHireSelfDefined ? MailReceiver.CustomMailAddress : MailReceiver.Nobody)
                                        | (MailFireHireUser ? MailReceiver.SingleUser : MailReceiver.Nobody),
                MailTimeEntryAuditToCustomMailAddress = MailTimeEntryAuditSelfDefined ? MailTimeEntryAuditAddress : string.Empty,
                MailTimeEntryAudit = (MailTimeEntryAuditManager ? MailReceiver.ProjectManager : MailReceiver.Nobody)
                                        | (MailTimeEntryAuditManagerAll ? MailReceiver.AllManagers : MailReceiver.Nobody)
                                        | (MailTimeEntryAuditSelfDefined ? MailReceiver.CustomMailAddress : MailReceiver.Nobody)
                                        | (MailTimeEntryAuditUser ? MailReceiver.SingleUser : MailReceiver.Nobody)
            };

            // Both the receiver flags and the custom address of each mail type are compared. The
            // string comparison is ordinal, so a snapshot address of null differs from the empty
            // string built above.
            if (mailSettingsBacking?.MailCoreTimeViolationToCustomMailAddress == mailSettings.MailCoreTimeViolationToCustomMailAddress
                && mailSettingsBacking?.MailCoreTimeViolation == mailSettings.MailCoreTimeViolation
                && mailSettingsBacking?.MailFireAndHireToCustomMailAddress == mailSettings.MailFireAndHireToCustomMailAddress
                && mailSettingsBacking?.MailFireAndHire == mailSettings.MailFireAndHire
                && mailSettingsBacking?.MailMonthEndClosingCustomMailAddress == mailSettings.MailMonthEndClosingCustomMailAddress
                && mailSettingsBacking?.MailMonthEndClosing == mailSettings.MailMonthEndClosing
                && mailSettingsBacking?.MailTimeEntryAuditToCustomMailAddress == mailSettings.MailTimeEntryAuditToCustomMailAddress
                && mailSettingsBacking?.MailTimeEntryAudit == mailSettings.MailTimeEntryAudit)
            {
                // No mail setting changed, so the continuation runs without a server call.
                okAction.Invoke();
                return;
            }
            
            // IsLoading stays true until BeginSaveMailSettings completes and its callback runs.
            IsLoading = true;
            ConfigurationService.Invoke(s => s.BeginSaveMailSettings(Authentication, mailSettings,
                async =>
                {
                    // The fault from EndSaveMailSettings is captured here and then checked by
                    // EvaluateFault along with the success flag.
                    TpFault fault = null;
                    var success = SecuredWebCall(s, () => fault = s.EndSaveMailSettings(async));

                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        okAction.Invoke();
                    }
                }));
        }

        /// <summary>
        /// Saves the DATEV salary export mapping, which consists of the export type and target, the
        /// accountant and client numbers, and a wage type number for each kind of time.
        /// </summary>
        protected virtual void SaveDatevExportSettings(Action okAction)
        {
            // If the DATEV settings section is hidden, the export mapping is left unsaved and
            // okAction runs immediately.
            if (!IsDatevSettingsVisible)
            {
                okAction?.Invoke();
                return;
            }

            // Surcharge type numbers gated by a checkbox are sent as the empty string when
            // unchecked, so unchecking clears them. The statistic type numbers are sent unchanged
            // together with their separate Checked flags, keeping the number even while its box is
            // unchecked.
            var exportSaveDto = new GlobalSalaryExportDto
            {
                ExportType = SelectedSalaryExportType.Value,
                ExportTarget = SelectedSalaryExportTarget.Value,
                AccountendNo = AccountendNo,
                ClientNo = ClientNo,
                FixedSalaryTypeNo = DatevFixedSalaryTypeNo,
                HourlyWageTypeNo = DatevHourlyWageTypeNo,
                TemporaryHourlyWageTypeNo = DatevTemporaryHourlyWageTypeNo,
                SpecialLeaveTypeNo = DatevSpecialLeaveTypeNo,
                LeaveTypeNo = DatevLeaveTypeNo,
                SicknessTypeNo = DatevSicknessTypeNo,
                SicknessNotPaidTypeNo = DatevSicknessNotPaidTypeNo,
                PaidOvertimeTypeNo = DatevPaidOvertimeTypeNo,
                PaidOfficialBankHolidayTypeNo = DatevPaidOfficialBankHolidayTypeNo,
                OnCallServiceTypeNo = DatevOnCallServiceTypeNo,
                ShortTimeWorkTypeNo = DatevShortTimeWorkTypeNo,
                StatisticLeaveAsDaysTypeNo = DatevStatisticLeaveAsDaysTypeNo,
                StatisticSickAsDaysTypeNo = DatevStatisticSickAsDaysTypeNo,
                StatisticRemainingLeaveAsDaysTypeNo = DatevStatisticRemainingLeaveAsDaysTypeNo,
                StatisticWorkAccountTypeNo = DatevStatisticWorkAccountTypeNo,
                StatisticLeaveAsDaysTypeNoChecked = DatevStatisticLeaveAsDaysTypeNoChecked,
                StatisticSickAsDaysTypeNoChecked = DatevStatisticSickAsDaysTypeNoChecked,
                StatisticRemainingLeaveAsDaysTypeNoChecked = DatevStatisticRemainingLeaveAsDaysTypeNoChecked,
                StatisticWorkAccountTypeNoChecked = DatevStatisticWorkAccountTypeNoChecked,
                NightShiftCoreTypeNo = DatevNightShiftCoreTypeNoChecked ? DatevNightShiftCoreTypeNo : string.Empty,
                NightShiftTypeNo = DatevNightShiftTypeNoChecked ? DatevNightShiftTypeNo : string.Empty,
                SaturdayWorkAmTypeNo = DatevSaturdayWorkAmTypeNoChecked ? DatevSaturdayWorkAmTypeNo : string.Empty,
                SaturdayWorkPmTypeNo = DatevSaturdayWorkPmTypeNoChecked ? DatevSaturdayWorkPmTypeNo : string.Empty,
                SundayWorkTypeNo = DatevSundayWorkTypeNoChecked ? DatevSundayWorkTypeNo : string.Empty,
                OfficialBankHolidayTypeNo = DatevOfficialBankHolidayTypeNoChecked ? DatevOfficialBankHolidayTypeNo : string.Empty,
                OvertimeTypeNo = DatevOvertimeTypeNoChecked ? DatevOvertimeTypeNo : string.Empty,
            };

            // Every field set on the DTO is compared with datevBacking, so a change to any single
            // number or checkbox triggers a save.
            if (datevBacking?.ExportType == exportSaveDto.ExportType
                && datevBacking?.ExportTarget == exportSaveDto.ExportTarget
                && datevBacking?.FixedSalaryTypeNo == exportSaveDto.FixedSalaryTypeNo
                && datevBacking?.HourlyWageTypeNo == exportSaveDto.HourlyWageTypeNo
                && datevBacking?.TemporaryHourlyWageTypeNo == exportSaveDto.TemporaryHourlyWageTypeNo
                && datevBacking?.AccountendNo == exportSaveDto.AccountendNo
                && datevBacking?.ClientNo == exportSaveDto.ClientNo
                && datevBacking?.OfficialBankHolidayTypeNo == exportSaveDto.OfficialBankHolidayTypeNo
                && datevBacking?.LeaveTypeNo == exportSaveDto.LeaveTypeNo
                && datevBacking?.SicknessTypeNo == exportSaveDto.SicknessTypeNo
                && datevBacking?.SicknessNotPaidTypeNo == exportSaveDto.SicknessNotPaidTypeNo
                && datevBacking?.StatisticLeaveAsDaysTypeNo == exportSaveDto.StatisticLeaveAsDaysTypeNo
                && datevBacking?.StatisticSickAsDaysTypeNo == exportSaveDto.StatisticSickAsDaysTypeNo
                && datevBacking?.StatisticRemainingLeaveAsDaysTypeNo == exportSaveDto.StatisticRemainingLeaveAsDaysTypeNo
                && datevBacking?.StatisticWorkAccountTypeNo == exportSaveDto.StatisticWorkAccountTypeNo
                && datevBacking?.StatisticLeaveAsDaysTypeNoChecked == exportSaveDto.StatisticLeaveAsDaysTypeNoChecked
                && datevBacking?.StatisticSickAsDaysTypeNoChecked == exportSaveDto.StatisticSickAsDaysTypeNoChecked
                && datevBacking?.StatisticRemainingLeaveAsDaysTypeNoChecked == exportSaveDto.StatisticRemainingLeaveAsDaysTypeNoChecked
                && datevBacking?.StatisticWorkAccountTypeNoChecked == exportSaveDto.StatisticWorkAccountTypeNoChecked
                && datevBacking?.NightShiftCoreTypeNo == exportSaveDto.NightShiftCoreTypeNo
                && datevBacking?.SaturdayWorkAmTypeNo == exportSaveDto.SaturdayWorkAmTypeNo
                && datevBacking?.SaturdayWorkPmTypeNo == exportSaveDto.SaturdayWorkPmTypeNo
                && datevBacking?.SpecialLeaveTypeNo == exportSaveDto.SpecialLeaveTypeNo
                && datevBacking?.NightShiftTypeNo == exportSaveDto.NightShiftTypeNo
                && datevBacking?.PaidOvertimeTypeNo == exportSaveDto.PaidOvertimeTypeNo
                && datevBacking?.PaidOfficialBankHolidayTypeNo == exportSaveDto.PaidOfficialBankHolidayTypeNo
                && datevBacking?.OnCallServiceTypeNo == exportSaveDto.OnCallServiceTypeNo
                && datevBacking?.ShortTimeWorkTypeNo == exportSaveDto.ShortTimeWorkTypeNo
                && datevBacking?.SundayWorkTypeNo == exportSaveDto.SundayWorkTypeNo
                && datevBacking?.OvertimeTypeNo == exportSaveDto.OvertimeTypeNo)
            {
                // The mapping is unchanged, so the continuation runs without calling the service.
                okAction.Invoke();
                return;
            }

            // IsLoading covers the DATEV request until its callback has run
            // EndSaveDatevExportSettings.
            IsLoading = true;
            ConfigurationService.Invoke(s => s.BeginSaveDatevExportSettings(Authentication, exportSaveDto,
                async =>
                {
                    // The fault from EndSaveDatevExportSettings is captured here for
                    // EvaluateFault.
                    TpFault fault = null;
                    var success = SecuredWebCall(s, () => fault = s.EndSaveDatevExportSettings(async));

                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        okAction.Invoke();
                    }
                }));
        }

        /// <summary>
        /// Saves the five cost-center fields. Unlike the other sections there is no snapshot
        /// comparison, so each call with the section visible sends a request.
        /// </summary>
        protected void SaveCostCenterSettings(Action okAction)
        {
            // A hidden cost-center section is skipped, and okAction is called at once.
            if (!IsCostCenterSettingsVisible)
            {
                okAction?.Invoke();
                return;
            }

            var costCenterDto = new CostCenterDto
            {
                LeaveCostcenter = LeaveCostcenter,
                OfficialBankHolidayCostcenter = OfficialBankHolidayCostcenter,
                SicknessCostcenter = SicknessCostcenter,
                CorrectionCostCenter = CorrectionCostCenter,
                SpecialLeaveCostCenter = SpecialLeaveCostCenter
            };

            // Because nothing is compared, IsLoading is set and a server round trip is made even
            // when no cost-center value was edited.
            IsLoading = true;
            ConfigurationService.Invoke(s => s.BeginSaveCostCenterSettings(Authentication, costCenterDto,
                async =>
                {
                    // The fault from EndSaveCostCenterSettings is captured here and evaluated
                    // after the call.
                    TpFault fault = null;
                    var success = SecuredWebCall(s, () => fault = s.EndSaveCostCenterSettings(async));

                    // The busy state is cleared before the fault check, so the dialog leaves the
                    // loading state even if the save fails.
                    IsLoading = false;
                    if (EvaluateFault(success, fault, null, Authentication))
                    {
                        okAction.Invoke();
                    }
                }));
        }
    }
}
