/*
 * Completion handlers for the asynchronous loads of the configuration service. Each one ends its
 * call through SecuredWebCall. Only when EvaluateFault returns true and the call returned a result
 * does it copy the DTO into the bound properties and then run okAction. On a fault or a null
 * result, the properties stay unchanged and okAction never runs, so any step chained to it does
 * not start. The calculation, user and Datev results are written to the fields internalsBacking,
 * userSettingsBacking and datevBacking, while the cost center result lives only in a local
 * variable. Three handlers clear IsLoading right after the call ends; the Datev handler clears it
 * only at the end.
 */
using System;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.ViewModels;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>
    /// Completion of the settings loads: each shows the loaded settings and keeps them as backing
    /// for the change checks of the save steps; okAction runs only after a successful load.
    /// </summary>
    public partial class ClientOptionsViewModel : ProjectTaskSelectionViewModel
    {
        private void OnCostCenterSettingsLoaded(IConfigurationService service, IAsyncResult async, Action okAction)
        {
            TpFault fault = null;
            CostCenterDto costCenter = null;
            // The result is held locally, so later code can read these five cost center values
            // only from the properties.
            var success = SecuredWebCall(service, () => costCenter = service.EndLoadCostCenterSettings(out fault, async));
            IsLoading = false;
            if (EvaluateFault(success, fault, null, Authentication) && costCenter != null)
            {
                LeaveCostcenter = costCenter.LeaveCostcenter;
                OfficialBankHolidayCostcenter = costCenter.OfficialBankHolidayCostcenter;
                SicknessCostcenter = costCenter.SicknessCostcenter;
                CorrectionCostCenter = costCenter.CorrectionCostCenter;
                SpecialLeaveCostCenter = costCenter.SpecialLeaveCostCenter;
                okAction?.Invoke();
            }
        }

        private void OnCalculationSettingsLoaded(IConfigurationService service, IAsyncResult async, Action okAction)
        {
            TpFault fault = null;
            // The backing field is overwritten inside the lambda with whatever the End call
            // returns, before the check below; a null result therefore leaves the field null.
            var success = SecuredWebCall(service, () => internalsBacking = service.EndLoadCalculationSettings(out fault, async));
            IsLoading = false;
            if (EvaluateFault(success, fault, null, Authentication) && internalsBacking != null)
            {
                // Each payout selection falls back to the first list entry when no entry matches
                // the stored value; it is null only when the list is empty.
                SelectedLeavePayout = LeavePayouts.FirstOrDefault(lp => lp.Value == internalsBacking.LeavePayoutCalculation) ?? LeavePayouts.FirstOrDefault();
                SelectedSickPayout = SickPayouts.FirstOrDefault(lp => lp.Value == internalsBacking.SickPayoutCalculation) ?? SickPayouts.FirstOrDefault();
                SelectedBankHolidayPayout = BankHolidayPayouts.FirstOrDefault(lp => lp.Value == internalsBacking.BankHolidayPayoutCalculation) ?? BankHolidayPayouts.FirstOrDefault();
                ProhibitPaymentBelowRegularTime = internalsBacking.ProhibitPaymentBelowRegularTime;
                NightShiftStartTime = internalsBacking.NightShiftStartTime;
                NightShiftEndTime1 = internalsBacking.NightShiftEndTime1;
                NightShiftEndTime2 = internalsBacking.NightShiftEndTime2;
                SaturdaySplitTime = internalsBacking.SaturdaySplitTime;
                OverbookingIsAllowedSince = internalsBacking.OverbookingIsAllowedSince;
                // The flag is derived, not stored: any non-null OverbookingIsAllowedSince means
                // allowed, and null means not allowed.
                IsOverbookingAllowed = OverbookingIsAllowedSince != null;
                SelectedOvertimeGetsDailySurchargedAfter = OvertimeGetsDailySurchargedAfterList.FirstOrDefault(ot => ot.Value == internalsBacking.DailyOvertimeSurcharge) ?? OvertimeGetsDailySurchargedAfterList.FirstOrDefault();
                // A missing surcharge start is shown as 0.0.
                OvertimeGetsDailySurchargedAfter = internalsBacking.DailyOvertimeSurchargeStart ?? 0.0;
                SelectedOvertimeGetsMonthlySurchargedAfter = OvertimeGetsMonthlySurchargedAfterList.FirstOrDefault(ot => ot.Value == internalsBacking.MonthlyOvertimeSurcharge) ?? OvertimeGetsMonthlySurchargedAfterList.FirstOrDefault();
                OvertimeGetsMonthlySurchargedAfter = internalsBacking.MonthlyOvertimeSurchargeStart ?? 0.0;
                // Unlike the selections above, this one has no fallback, so a stored value with no
                // matching entry leaves the selection null.
                SelectedOvernightEntriesHandling = OvernightEntriesHandling.FirstOrDefault(c => c.Value == internalsBacking.OvernightEntries);
                // SurchargePayment is a flag set, and each checkbox reflects one flag. For
                // example, a stored value of Total | PHOverwritesSS sets the first two properties
                // to true and the last two to false.
                SurchargeTotalWorkingTime = internalsBacking.SurchargePayment.HasFlag(SurchargePayment.Total);
                PublicHolidayOverwritesSaturdaySunday = internalsBacking.SurchargePayment.HasFlag(SurchargePayment.PHOverwritesSS);
                NightShiftOverwritesOtherSurcharges = internalsBacking.SurchargePayment.HasFlag(SurchargePayment.NSOverwritesOther);
                NightShiftPaymentStart2HoursDelay = internalsBacking.SurchargePayment.HasFlag(SurchargePayment.NSPaymentStart2HoursDelay);
                okAction?.Invoke();
            }
        }

        private void OnUserSettingsLoaded(IConfigurationService service, IAsyncResult async, Action okAction)
        {
            TpFault fault = null;
            var success = SecuredWebCall(service, () => userSettingsBacking = service.EndLoadUserSettings(out fault, async));
            IsLoading = false;
            if (EvaluateFault(success, fault, null, Authentication) && userSettingsBacking != null)
            {
                IsAllowedToOverwriteBreaks = userSettingsBacking.IsAllowedToOverwriteBreaks;
                IsAllowedToManageProjectAccess = userSettingsBacking.IsAllowedToManageProjectAccess;
                DisableCreationOfMasterdataDuringImport = userSettingsBacking.DisableCreationOfMasterdataDuringImport;
                // The fallback uses First(), so ProjectAvailabilities must not be empty when no
                // entry matches.
                CurrentProjectAvailability = ProjectAvailabilities.FirstOrDefault(p => p.Value == userSettingsBacking.ProjectAvailabilityForNewProjects) ?? ProjectAvailabilities.First();
                okAction?.Invoke();
            }
        }

        private void OnDatevSettingsLoaded(IConfigurationService service, IAsyncResult async, Action okAction)
        {
            TpFault fault = null;
            // Unlike the other handlers, IsLoading stays set while the properties are copied and
            // okAction runs.
            var success = SecuredWebCall(service, () => datevBacking = service.EndLoadDatevSettings(out fault, async));
            if (EvaluateFault(success, fault, null, Authentication) && datevBacking != null)
            {
                AccountendNo = datevBacking.AccountendNo;
                ClientNo = datevBacking.ClientNo;
                DatevFixedSalaryTypeNo = datevBacking.FixedSalaryTypeNo;
                DatevTemporaryHourlyWageTypeNo = datevBacking.TemporaryHourlyWageTypeNo;
                DatevHourlyWageTypeNo = datevBacking.HourlyWageTypeNo;
                DatevSicknessTypeNo = datevBacking.SicknessTypeNo;
                DatevSicknessNotPaidTypeNo = datevBacking.SicknessNotPaidTypeNo;
                DatevLeaveTypeNo = datevBacking.LeaveTypeNo;
                DatevSpecialLeaveTypeNo = datevBacking.SpecialLeaveTypeNo;
                DatevPaidOvertimeTypeNo = datevBacking.PaidOvertimeTypeNo;
                DatevPaidOfficialBankHolidayTypeNo = datevBacking.PaidOfficialBankHolidayTypeNo;
                DatevOnCallServiceTypeNo = datevBacking.OnCallServiceTypeNo;
                DatevShortTimeWorkTypeNo = datevBacking.ShortTimeWorkTypeNo;
                DatevOfficialBankHolidayTypeNo = datevBacking.OfficialBankHolidayTypeNo;
                DatevSaturdayWorkAmTypeNo = datevBacking.SaturdayWorkAmTypeNo;
                DatevSaturdayWorkPmTypeNo = datevBacking.SaturdayWorkPmTypeNo;
                DatevSundayWorkTypeNo = datevBacking.SundayWorkTypeNo;
                DatevNightShiftTypeNo = datevBacking.NightShiftTypeNo;
                DatevNightShiftCoreTypeNo = datevBacking.NightShiftCoreTypeNo;
                DatevOvertimeTypeNo = datevBacking.OvertimeTypeNo;
                // These seven checkbox states are derived from whether the matching type number is
                // non-empty. For example, an empty DatevSundayWorkTypeNo leaves its checkbox
                // unchecked.
                DatevOfficialBankHolidayTypeNoChecked = !string.IsNullOrEmpty(DatevOfficialBankHolidayTypeNo);
                DatevSaturdayWorkAmTypeNoChecked = !string.IsNullOrEmpty(DatevSaturdayWorkAmTypeNo);
                DatevSaturdayWorkPmTypeNoChecked = !string.IsNullOrEmpty(DatevSaturdayWorkPmTypeNo);
                DatevSundayWorkTypeNoChecked = !string.IsNullOrEmpty(DatevSundayWorkTypeNo);
                DatevNightShiftTypeNoChecked = !string.IsNullOrEmpty(DatevNightShiftTypeNo);
                DatevNightShiftCoreTypeNoChecked = !string.IsNullOrEmpty(DatevNightShiftCoreTypeNo);
                DatevOvertimeTypeNoChecked = !string.IsNullOrEmpty(DatevOvertimeTypeNo);
                DatevStatisticLeaveAsDaysTypeNo = datevBacking.StatisticLeaveAsDaysTypeNo;
                DatevStatisticSickAsDaysTypeNo = datevBacking.StatisticSickAsDaysTypeNo;
                DatevStatisticRemainingLeaveAsDaysTypeNo = datevBacking.StatisticRemainingLeaveAsDaysTypeNo;
                DatevStatisticWorkAccountTypeNo = datevBacking.StatisticWorkAccountTypeNo;
                // The four statistic checkboxes are taken as stored on the server, not derived
                // from their type numbers.
                DatevStatisticLeaveAsDaysTypeNoChecked = datevBacking.StatisticLeaveAsDaysTypeNoChecked;
                DatevStatisticSickAsDaysTypeNoChecked = datevBacking.StatisticSickAsDaysTypeNoChecked;
                DatevStatisticRemainingLeaveAsDaysTypeNoChecked = datevBacking.StatisticRemainingLeaveAsDaysTypeNoChecked;
                DatevStatisticWorkAccountTypeNoChecked = datevBacking.StatisticWorkAccountTypeNoChecked;
                // Both export selections fall back to the first entry and use First(), so their
                // lists must not be empty when no entry matches.
                SelectedSalaryExportTarget = SalaryExportTargets.FirstOrDefault(et => et.Value == datevBacking.ExportTarget) ?? SalaryExportTargets.First();
                SelectedSalaryExportType = SalaryExportTypes.FirstOrDefault(et => et.Value == datevBacking.ExportType) ?? SalaryExportTypes.First();
                okAction?.Invoke();
            }
            // Reached on both the success branch and the fault branch.
            IsLoading = false;
        }
    }
}
