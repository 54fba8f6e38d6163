using System;

namespace TellaLin.Enums.TimeEntries
{
    /// <summary>
    /// Kind of a time entry; the values are positional, so inserting one shifts all later ones.
    /// 0-7 are the stored values, 8-13 follow the sync service; the further names are the callers' spellings.
    /// </summary>
    [Serializable()]
    public enum TimeEntryType
    {
        WorkTime,
        DrivingTime,
        Leave,
        Sickness,
        TakeOvertime,
        BankHoliday, 
		OfficialBankHoliday,
        Weekend,
        Weekday,
        MissingWorkday,
        SicknessNotPaid,
        Absence,
        CutTime,
        OnCallService,
        SpecialLeave,
        RemoteWork,
        None,
        Warranty,
        Expulsion,
        CompensatoryDay,
        Released,
        AdditionalPayment,
        AttendanceTime,
        BonusDay,
        Overtime,
        Undertime,
        TimeComp,
        OffInLieu,
        MonitoringTime,
        PlanedIllness,
        IllnessWithCertificate,
        IllnessWithoutCertificate,
        WorkTransfer,
        FullDay,
        BreakEntry,
        ProductiveActivity,
        DaysBalance,
        PaidHoliday1,
        ServiceTimeReduction,
        UnpaidHoliday,
        YearlyOvertimeReduction,
        ConvertAnnualLeaveCredit,
        ConvertAnnualLeaveDebit,
        NonWorktime,
        OvertimeLimit,
        PaidOvertimeLimit,
        SpecialLeaveBooked,
        VacationBooked,

        Work = WorkTime, Worktime = WorkTime, WorkingTime = WorkTime, TimeEntry = WorkTime, Project = WorkTime,
        ProjectTime = WorkTime, ProjectTimes = WorkTime, ProjectTimeSlow = WorkTime, Regular = WorkTime, Effective = WorkTime,
        Driving = DrivingTime, Travel = DrivingTime,
        Vacation = Leave,
        Sick = Sickness, Illness = Sickness,
        CompensatoryLeave = TakeOvertime, TakenOvertime = TakeOvertime, OvertimeCompensation = TakeOvertime,
        Holiday = BankHoliday, NonWorktimeBankHoliday = BankHoliday,
        PublicHoliday = OfficialBankHoliday,
        NonWorktimeWeekend = Weekend,
        MissingWork = MissingWorkday, MissingWorktime = MissingWorkday,
        SickNotPaid = SicknessNotPaid, IllnessNotPaid = SicknessNotPaid,
        StandbyService = OnCallService,
        Unknown = None, Unspecified = None
    }
}
