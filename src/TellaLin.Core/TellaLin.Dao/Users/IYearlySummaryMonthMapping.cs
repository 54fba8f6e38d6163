/*
 * Entity contract for one user's figures in one month and year. It covers estimated and actual
 * work, paid and unpaid time, overtime and its limits, leave, sickness, bank holidays, surcharge
 * times, remote work and locking. Most amounts come as a value plus an AsDays value, and several
 * are nullable, so an unset value is distinct from zero. ISummary builds on this contract.
 */
using System;
using PrilaVia.Data;
	using TellaLin.Common.DataAccess;
	using TellaLin.Enums.Users;
using System.ComponentModel;
	using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Model.PublicHolidays;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// Contract of Summary.
    /// </summary>
    public interface IYearlySummaryMonthMapping : IEntity
    {
        Guid UserId { get; set; }
        int Month { get; set; }
        int Year { get; set; }
        double EstimatedWorktime { get; set; }
        double EstimatedPaidtime { get; set; }
        double Overtime { get; set; }
        double CalculatedOvertime { get; set; }
        double Breaktime { get; set; }
        double Drivetime { get; set; }
        double Sparetime { get; set; }
        double Worktime { get; set; }
        WorkContract WorkContract { get; set; }
        /// <summary>
        /// Nullable, like MaxPaidTime, WithinCalcPaidOvertime, EndCalcPaidOvertime, the overtime
        /// limits and the converted annual leave, so null has to be handled apart from 0.
        /// </summary>
        double? PaidTime { get; set; }
        double? MaxPaidTime { get; set; }
        WagePayment WagePayment { get; set; }
        double LowerOvertimeLimit { get; set; }
        double UnpaidTime { get; set; }
        double TakenOvertime { get; set; }
        double PaidLeave { get; set; }
        double Leave { get; set; }
        double LeaveAsDays { get; set; }
        double? PreviousRemainingLeave { get; set; }
        double PreviousRemainingLeaveAsDays { get; set; }
        double PreviousAggregatedSick { get; set; }
        double PreviousAggregatedSickAsDays { get; set; }
        double PreviousAggregatedSickNotPaid { get; set; }
        double PreviousAggregatedSickNotPaidAsDays { get; set; }
        double SpecialLeave { get; set; }
        double SpecialLeaveAsDays { get; set; }
        /// <summary>
        /// SickComplete and SickCompleteAsDays have no setter, unlike Sick, PaidSick and
        /// SickNotPaid beside them, so they cannot be written directly.
        /// </summary>
        double SickComplete { get; }
        double SickCompleteAsDays { get; }
        double Sick { get; set; }
        double PaidSick { get; set; }
        double SickAsDays { get; set; }
        double SickNotPaid { get; set; }
        double SickNotPaidAsDays { get; set; }
        double TotalOvertime { get; set; }
        bool Locked { get; set; }
        /// <summary>
        /// Get-only, even though Month and Year next to it are settable.
        /// </summary>
        DateTime Date { get; }
        OvertimeCutMode OvertimeCutMode { get; set; }
        bool IsPaidOvertimeCalculated { get; set; }
        double PaidOvertime { get; set; }
        double? WithinCalcPaidOvertime { get; set; }
        double? EndCalcPaidOvertime { get; set; }
        bool HasInMonthOvertimeLimit { get; set; }
        double MissingHourCompensation { get; set; }
        double DecreasePaidTime { get; set; }
        /// <summary>
        /// Read-only, and paired by name with ResetLockingChange, the only method in this contract.
        /// </summary>
        bool LockingChanged { get; }
        Guid DistrictId { get; set; }
        Guid CountryId { get; set; }
        double MaximumOvertime { get; set; }
        double OvertimeStartsAt { get; set; }
        bool ExceptionForMinusWorkingTimeAccount { get; set; }
        double BankHoliday { get; set; }
        double BankHolidayAsDays { get; set; }
        double PaidBankHoliday { get; set; }
        double ShortTimeWork { get; set; }
        DateTime LastCalculationTime { get; set; }
        double SurchargedOvertime { get; set; }
        double SurchargedCompleteOvertime { get; set; }
        double WorktimeOffset { get; set; }
        double NightSurchargeCoreTime { get; set; }
        double NightSurchargeTime { get; set; }
        /// <summary>
        /// NightSurchargeTimeComplete and SaturdayWorkTime are get-only, while the neighbouring
        /// night and Saturday values are settable.
        /// </summary>
        double NightSurchargeTimeComplete { get; }
        double SaturdayWorkTimeAm { get; set; }
        double SaturdayWorkTimePm { get; set; }
        double SaturdayWorkTime { get; }
        double SundayWorkTime { get; set; }
        double PublicHolidayWorkTime { get; set; }
        double CutTime { get; set; }
        double RemoteWork { get; set; }
        double RemoteWorkAsDays { get; set; }
        double EveningSurchargeTime { get; set; }
        double MorningSurchargeTime { get; set; }
        double? OvertimeLimit { get; set; }
        double? PaidOvertimeLimit { get; set; }
        double? ConvertedAnnualLeave { get; set; }
        double? ConvertedAnnualLeaveAsDays { get; set; }
        /// <summary>
        /// A nullable bool kept apart from the plain Locked flag, so it can be left unset.
        /// </summary>
        bool? OrgLocked { get; set; }
        void ResetLockingChange();
    }
}
