using System;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
  /// <summary>
  /// Interface for entry from DailyBased
  /// </summary>
  public interface IDailyBasedSummary: IEntity
  {
    /// <summary>
    /// Userid
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// Date
    /// </summary>
    DateTime Date { get; set; }

    /// <summary>
    /// Logon Time
    /// </summary>
    DateTime? LogonTime { get; set; }

    /// <summary>
    /// Logoff Time
    /// </summary>
    DateTime? LogoffTime { get; set; }

    /// <summary>
    /// Logon Time uncut
    /// </summary>
    DateTime? LogonTimeUncut { get; set; }

    /// <summary>
    /// Logoff Time uncut
    /// </summary>
    DateTime? LogoffTimeUncut { get; set; }

    /// <summary>
    /// Description
    /// </summary>
    String Description { get; set; }

    /// <summary>
    /// Estimated paidtime (without breaktime)
    /// </summary>
    double EstimatedPaidtime { get; set; }

    /// <summary>
    /// Estimated worktime (with breaktime)
    /// </summary>
    double EstimatedWorktime { get; set; }

    /// <summary>
    /// Paidtime-Breaks
    /// </summary>
    double Worktime { get; set; }

    /// <summary>
    /// Regular overtime
    /// </summary>
    double CalculatedOvertime { get; set; }

    /// <summary>
    /// User manual overtime
    /// </summary>
    double Overtime { get; set; }

    /// <summary>
    /// Unpaid time
    /// </summary>
    double UnpaidTime { get; set; }

    /// <summary>
    /// Sick
    /// </summary>
    double Sick { get; set; }

    /// <summary>
    /// Sick converted to day
    /// </summary>
    double SickAsDays { get; set; }

    /// <summary>
    /// SickNotPaid
    /// </summary>
    double SickNotPaid { get; set; }

    /// <summary>
    /// Sick not paid converted to day
    /// </summary>
    double SickNotPaidAsDays { get; set; }

    /// <summary>
    /// Taken overtime
    /// </summary>
    double TakenOvertime { get; set; }

    /// <summary>
    /// Taken overtime converted to day
    /// </summary>
    double TakenOvertimeAsDays { get; set; }

    /// <summary>
    /// Paid holiday
    /// </summary>
    double PaidLeave { get; set; }

    /// <summary>
    /// Leave
    /// </summary>
    double Leave { get; set; }

    /// <summary>
    /// Leave converted to day
    /// </summary>
    double LeaveAsDays { get; set; }

    /// <summary>
    /// Breaktime
    /// </summary>
    double Breaktime { get; set; }

    /// <summary>
    /// BankHoliday
    /// </summary>
    double BankHoliday { get; set; }

    /// <summary>
    /// BankHoliday converted to day
    /// </summary>
    double BankHolidayAsDays { get; set; }

    /// <summary>
    /// SpecialLeave
    /// </summary>
    double SpecialLeave { get; set; }

    /// <summary>
    /// SpecialLeave converted to day
    /// </summary>
    double SpecialLeaveAsDays { get; set; }

    /// <summary>
    /// Absence
    /// </summary>
    double Absence { get; set; }

    /// <summary>
    /// Absence converted to day
    /// </summary>
    double AbsenceAsDays { get; set; }

    /// <summary>
    /// Usage of time entry
    /// </summary>
    TimeEntryType Usage { get; set; }

    /// <summary>
    /// NightSurchargeCoretime
    /// </summary>
    double NightSurchargeCoretime { get; set; }

    /// <summary>
    /// NightSurchargeTime
    /// </summary>
    double NightSurchargeTime { get; set; }

    /// <summary>
    /// SaturdayWorktime
    /// </summary>
    double SaturdayWorktime { get; set; }

    /// <summary>
    /// SundayWorktime
    /// </summary>
    double SundayWorktime { get; set; }

    /// <summary>
    /// PublicHolidayWorktime
    /// </summary>
    double PublicHolidayWorktime { get; set; }

    /// <summary>
    /// SaturdayWorktimeAm
    /// </summary>
    double SaturdayWorktimeAm { get; set; }

    /// <summary>
    /// SaturdayWorktimePm
    /// </summary>
    double SaturdayWorktimePm { get; set; }

    /// <summary>
    /// SurchargedOvertime
    /// </summary>
    double SurchargedOvertime { get; set; }

    /// <summary>
    /// Active waiting time
    /// </summary>
    double OnCallServicetime { get; set; }

    /// <summary>
    /// Active waiting time converted to day
    /// </summary>
    double OnCallServicetimeAsDays { get; set; }

    /// <summary>
    /// Paid bank holiday
    /// </summary>
    double PaidBankHoliday { get; set; }

    /// <summary>
    /// Paid sick
    /// </summary>
    double PaidSick { get; set; }

    /// <summary>
    /// Paid short time work
    /// </summary>
    double ShortTimeWork { get; set; }

    /// <summary>
    /// Worktime offset
    /// </summary>
    double WorktimeOffset { get; set; }

    /// <summary>
    /// Paid time
    /// </summary>
    double PaidTime { get; set; }

    /// <summary>
    /// Cut time
    /// </summary>
    double CutTime { get; set; }

    double? AggregatedLeave { get; set; }

    double AggregatedLeaveAsDays { get; set; }

    double AggregatedSick { get; set; }

    double AggregatedSickAsDays { get; set; }

    double AggregatedSickNotPaid { get; set; }

    double AggregatedSickNotPaidAsDays { get; set; }

    double? DailyConvertedLeave { get; set; }

    double? DailyConvertedLeaveAsDays { get; set; }

    int DailyDurationEntries { get; set; }

    int DailyTimeFrameEntries { get; set; }

    double DrivingTime { get; set; }

    double DurationAsDays { get; set; }

    double EveningSurchargeTime { get; set; }

    Guid? FirstDurationEntry { get; set; }

    Guid? FirstTimeFrameEntry { get; set; }

    double MorningSurchargeTime { get; set; }

    double? OvertimeLimit { get; set; }

    double? PaidOvertimeLimit { get; set; }

    string ProjectName { get; set; }

    double RemoteWork { get; set; }

    double RemoteWorkAsDays { get; set; }

    string TaskName { get; set; }

    double WorktimeAsDays { get; set; }
  }
}
