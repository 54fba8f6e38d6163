/*
 * Holds one day of a time-tracking report. The row stores the day's measured figures as its own
 * serialized members. It also exposes many read-only monthly, yearly, work-model and personnel
 * values, which it reads through Summary, Workday, and the User and WorkModel that Summary holds.
 * The constructor creates empty Summary and Workday objects, so a row built in code can be read
 * before anything else is assigned; callers then fill the daily setters and populate or replace
 * those objects. Forwarded values keep no copy of their own, so every read returns what the
 * current Summary, Workday or User holds at that moment. With IsReference set, a row referenced
 * more than once in one graph is written once, and references may form cycles.
 */
namespace TellaLin.Core.Services.ReportingService.Dto
{
    using System;
    using System.Runtime.Serialization;
    using TellaLin.Core.Services.CustomFieldService;
    using TellaLin.Enums.TimeEntries;
    using TellaLin.Enums.Users;

    /// <summary>
    /// Daily report row that holds one day's figures directly and forwards every monthly,
    /// work-model and personnel value to Summary, Workday or User. Only the members marked
    /// DataMember travel over the wire. Everything marked IgnoreDataMember is computed on read, so
    /// a receiver sees those values only through the Summary and Workday objects that were
    /// serialized alongside.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class ReportDailySummaryDto : ReportAuditEntityDto, IReportDailySummary
    {
        /// <summary>
        /// Summary and Workday carry no Order, so the serializer writes them in the unordered group
        /// before every member that has an explicit Order. Every forwarding getter below depends on
        /// these two being non-null.
        /// </summary>
        [DataMember]
        public ReportSummaryDto Summary { get; set; }

        /// <summary>
        /// Holds the per-day work-model values that the workday getters below read. The object is
        /// serialized as a whole, so a receiver gets those values through this member and not
        /// through the getters.
        /// </summary>
        [DataMember]
        public ReportWorkdayDto Workday { get; set; }

        /// <summary>
        /// The constructor guarantees non-null Summary and Workday for objects built in code.
        /// DataContractSerializer creates instances without running constructors, so after
        /// deserialization these members hold whatever the stream contained. If a sender set them
        /// to null, every forwarding getter throws NullReferenceException.
        /// </summary>
        public ReportDailySummaryDto()
        {
            // Until a caller assigns another object, the Summary-backed getters read this empty
            // ReportSummaryDto. The getters that go through User or WorkModel also need that
            // object's own User or WorkModel to be set.
            this.Summary = new ReportSummaryDto();
            this.Workday = new ReportWorkdayDto();
        }

        // Delivered from Protocol:
        [DataMember]
        public DateTime Date { get; set; }
        /// <summary>
        /// Nullable, so a day without a logon can carry null instead of a default DateTime.
        /// LogoffTime follows the same rule.
        /// </summary>
        [DataMember]
        public DateTime? LogonTime { get; set; }
        [DataMember]
        public DateTime? LogoffTime { get; set; }
        [DataMember]
        public string Description { get; set; }
        [DataMember]
        public double AbsDailyOvertime { get; set; }
        [DataMember]
        public double AbsDailyMinustime { get; set; }
        /// <summary>
        /// The estimated daily figures are stored on the row itself. The EstimatedWorkTime and
        /// EstimatedPaidTime getters further down read Workday instead, so the two pairs can hold
        /// different numbers for the same day.
        /// </summary>
        [DataMember]
        public double DailyEstimatedWorktime { get; set; }
        [DataMember]
        public double DailyEstimatedPaidtime { get; set; }
        [DataMember]
        public double DailyOvertime { get; set; }
        [DataMember]
        public double DailyWorktime { get; set; }
        [DataMember]
        public double DailyBankHoliday { get; set; }
        /// <summary>
        /// Durations that have an AsDays twin are stored twice, once as a time amount and once as a
        /// day count. Nothing in this class derives one from the other, so whoever fills the row
        /// must set both consistently.
        /// </summary>
        [DataMember]
        public double DailyBankHolidayAsDays { get; set; }
        [DataMember]
        public double DailySpecialLeave { get; set; }
        [DataMember]
        public double DailySpecialLeaveAsDays { get; set; }
        [DataMember]
        public double DailyAbsence { get; set; }
        [DataMember]
        public double DailyAbsenceAsDays { get; set; }
        /// <summary>
        /// CurrentOvertime is set on each row. Overtime, TotalOvertime and PreviousOvertime further
        /// down read the shared Summary and return the same value for every row that references
        /// that Summary.
        /// </summary>
        [DataMember]
        public double CurrentOvertime { get; set; }
        [DataMember]
        public double DailySickComplete { get; set; }
        [DataMember]
        public double DailySickCompleteAsDays { get; set; }
        [DataMember]
        public double DailySickNotPaid { get; set; }
        [DataMember]
        public double DailySickNotPaidAsDays { get; set; }
        /// <summary>
        /// Sick time is split into DailySickComplete, DailySickNotPaid and DailySick, each with a
        /// day count. The row stores all of them independently and does no sum or check between
        /// them.
        /// </summary>
        [DataMember]
        public double DailySick { get; set; }
        [DataMember]
        public double DailySickAsDays { get; set; }
        /// <summary>
        /// Stored per day. The TakenOvertime getter reads the period value from Summary, not this
        /// member.
        /// </summary>
        [DataMember]
        public double DailyTakenOvertime { get; set; }
        [DataMember]
        public double DailyTakenOvertimeAsDays { get; set; }
        [DataMember]
        public double DailyLeave { get; set; }
        /// <summary>
        /// Unlike DailyLeave directly above it, DailyPaidLeave has no AsDays twin.
        /// </summary>
        [DataMember]
        public double DailyPaidLeave { get; set; }
        [DataMember]
        public double DailyLeaveAsDays { get; set; }
        [DataMember]
        public double DailySpareTime { get; set; }
        [DataMember]
        public double DailySpareTimeAsDays { get; set; }
        /// <summary>
        /// Has no AsDays twin. WorkmodelDefinedBreakTime, read from Workday, is a separate value,
        /// and nothing here compares the two.
        /// </summary>
        [DataMember]
        public double DailyBreaktime { get; set; }
        /// <summary>
        /// A single TimeEntryType for the whole day. DataContractSerializer writes enum values by
        /// member name unless the enum defines its own EnumMember values, so renaming a member
        /// changes the wire data.
        /// </summary>
        [DataMember]
        public TimeEntryType DailyUsage { get; set; }
        /// <summary>
        /// The Uncut pair sits beside LogonTime and LogoffTime as separate stored members, so both
        /// versions of the day's bounds travel with the row. Neither pair is computed from the
        /// other here.
        /// </summary>
        [DataMember]
        public DateTime? LogonTimeUncut { get; set; }
        [DataMember]
        public DateTime? LogoffTimeUncut { get; set; }
        [DataMember]
        public double DailyNightSurchargeCoretime { get; set; }
        [DataMember]
        public double DailyNightSurchargeTime { get; set; }
        /// <summary>
        /// DailySaturdayWorktime is unordered, while its AM and PM parts further down have Order
        /// 340. The stream therefore writes the total before both parts, whatever the declaration
        /// order.
        /// </summary>
        [DataMember]
        public double DailySaturdayWorktime { get; set; }
        [DataMember]
        public double DailySundayWorktime { get; set; }
        [DataMember]
        public double DailyPublicHolidayWorktime { get; set; }
        /// <summary>
        /// Members without Order are written first in alphabetical order. Ordered members follow in
        /// ascending Order, and ties such as the three at 340 are written alphabetically. Give a
        /// new member a higher Order than the existing ones so the position of every current member
        /// in the wire layout stays unchanged.
        /// </summary>
        [DataMember(Order = 340)]
        public double DailySaturdayWorktimeAm { get; set; }
        /// <summary>
        /// The AM and PM parts are stored separately and are not summed into DailySaturdayWorktime
        /// by this class. Keep the three consistent when filling the row.
        /// </summary>
        [DataMember(Order = 340)]
        public double DailySaturdayWorktimePm { get; set; }
        [DataMember(Order = 340)]
        public double DailySurchargedOvertime { get; set; }
        /// <summary>
        /// The names within Order 350 sort alphabetically. The stream therefore holds
        /// DailyOnCallServicetime, DailyOnCallServicetimeAsDays, DailyPaidBankHoliday and then
        /// DailyPaidSick, even though DailyPaidSick is declared before DailyPaidBankHoliday.
        /// </summary>
        [DataMember(Order = 350)]
        public double DailyOnCallServicetime { get; set; }
        [DataMember(Order = 350)]
        public double DailyOnCallServicetimeAsDays { get; set; }
        /// <summary>
        /// Stored next to DailySick and DailySickComplete without any derivation. The PaidSick
        /// getter further down reads the period value from Summary, not this member.
        /// </summary>
        [DataMember(Order = 350)]
        public double DailyPaidSick { get; set; }
        [DataMember(Order = 350)]
        public double DailyPaidBankHoliday { get; set; }
        /// <summary>
        /// Order 390 places this member after the 350 group and before DailyWorktimeOffset at 430.
        /// </summary>
        [DataMember(Order = 390)]
        public double DailyShortTimeWork { get; set; }
        /// <summary>
        /// Order 430 places this member after DailyShortTimeWork at 390 and before the core-time
        /// bounds at 460, even though those bounds are declared much further down.
        /// </summary>
        [DataMember(Order = 430)]
        public double DailyWorktimeOffset { get; set; }
        /// <summary>
        /// The four members at Order 520 are written last, alphabetically among themselves.
        /// </summary>
        [DataMember(Order = 520)]
        public double DailyEstimatedTotalTime { get; set; }
        /// <summary>
        /// Sorted alphabetically, the 520 group is written as DailyCutTime,
        /// DailyEstimatedTotalTime, DailyPaidTime and then DailyTotalTime, which differs from the
        /// declaration order.
        /// </summary>
        [DataMember(Order = 520)]
        public double DailyTotalTime { get; set; }
        /// <summary>
        /// Unlike the other daily figures this one is nullable, so "no paid time given" stays
        /// distinguishable from a paid time of zero. Treat null separately rather than as 0 when
        /// summing.
        /// </summary>
        [DataMember(Order = 520)]
        public double? DailyPaidTime { get; set; }
        [DataMember(Order = 520)]
        public double DailyCutTime { get; set; }
        /// <summary>
        /// Not serialized; it is recomputed from the two serialized parts on every read. Example: a
        /// core night surcharge of 1.5 and a regular night surcharge of 0.5 give 2.0. A change to
        /// either part therefore shows up here without a separate update.
        /// </summary>
        [IgnoreDataMember]
        public double DailyNightSurchargeTimeComplete { get { return DailyNightSurchargeCoretime + DailyNightSurchargeTime; } }
        /// <summary>
        /// From here on each workday value is read live from Workday, so replacing the Workday
        /// instance changes all of them at once.
        /// </summary>
        [IgnoreDataMember]
        public bool HasToWork { get { return Workday.HasToWork; } }
        /// <summary>
        /// Compare with DailyWorktime, which is the day's stored figure. This getter reads the
        /// work-model definition from Workday, so the two can differ for the same day.
        /// </summary>
        [IgnoreDataMember]
        public double WorkmodelDefinedWorkTime { get { return Workday.WorkmodelDefinedWorkTime; } }
        [IgnoreDataMember]
        public double WorkmodelDefinedPaidTime { get { return Workday.WorkmodelDefinedPaidTime; } }
        /// <summary>
        /// BeginOfWork and EndOfWork are non-nullable, unlike the core-time bounds further down.
        /// These getters cannot report a missing value; they return whatever DateTime Workday
        /// holds.
        /// </summary>
        [IgnoreDataMember]
        public DateTime BeginOfWork { get { return Workday.BeginOfWork; } }
        [IgnoreDataMember]
        public DateTime EndOfWork { get { return Workday.EndOfWork; } }
        [IgnoreDataMember]
        public double WorkmodelDefinedBreakTime { get { return Workday.WorkmodelDefinedBreakTime; } }
        [IgnoreDataMember]
        public double EstimatedPaidTime { get { return Workday.EstimatedPaidTime; } }
        [IgnoreDataMember]
        public double EstimatedWorkTime { get { return Workday.EstimatedWorkTime; } }
        /// <summary>
        /// FractionOfDay and EstimatedFractionOfDay are passed through unchanged; this class does
        /// no scaling or rounding on them.
        /// </summary>
        [IgnoreDataMember]
        public double FractionOfDay { get { return Workday.FractionOfDay; } }
        [IgnoreDataMember]
        public double EstimatedFractionOfDay { get { return Workday.EstimatedFractionOfDay; } }
        [IgnoreDataMember]
        public bool DynamicWorktime { get { return Workday.DynamicWorktime; } }
        /// <summary>
        /// Core-time bounds share Order 460 and are nullable, so a day without core time carries
        /// null rather than a default DateTime.
        /// </summary>
        [DataMember(Order = 460)]
        public DateTime? BeginOfCoreTime { get; set; }
        /// <summary>
        /// Unlike the forwarded Workday values around them, the core-time bounds are stored members
        /// with setters. They must be set on the row itself, and they do travel over the wire.
        /// </summary>
        [DataMember(Order = 460)]
        public DateTime? EndOfCoreTime { get; set; }

        // Delivered from Summary:
        [IgnoreDataMember]
        public ReportYearlySummaryDto YearlySummary { get { return Summary.YearlySummary; } }
        /// <summary>
        /// The explicit interface member returns the same concrete object as the public property,
        /// so code using the interface and code using the DTO see one instance.
        /// </summary>
        [IgnoreDataMember]
        ReportYearlySummaryDto IReportSummary.YearlySummary { get { return YearlySummary; } }
        /// <summary>
        /// Returns Summary.WorkModel unchanged. WorkdaysPerWeekRegular and HoursPerWeekRegular read
        /// through this getter, so they depend on it being non-null.
        /// </summary>
        [IgnoreDataMember]
        public ReportWorkModelDto WorkModel { get { return Summary.WorkModel; } }
        /// <summary>
        /// Like YearlySummary, this satisfies the interface with the concrete WorkModel taken from
        /// Summary.
        /// </summary>
        [IgnoreDataMember]
        ReportWorkModelDto IReportSummary.WorkModel { get { return WorkModel; } }
        /// <summary>
        /// Month is read live from Summary. Changing Summary.Month or assigning a different Summary
        /// changes Month for every row that references that object.
        /// </summary>
        [IgnoreDataMember]
        public int Month { get { return Summary.Month; } }
        /// <summary>
        /// The monthly estimates are period totals and are the same for every row that shares a
        /// Summary. For example, 20 rows sharing a Summary with EstimatedWorktimePerMonth 160 would
        /// add up to 3200 if summed across rows, so take these values once per Summary.
        /// </summary>
        [IgnoreDataMember]
        public double EstimatedWorkdaysPerMonth { get { return Summary.EstimatedWorkdaysPerMonth; } }
        [IgnoreDataMember]
        public double EstimatedWorktimePerMonth { get { return Summary.EstimatedWorktimePerMonth; } }
        [IgnoreDataMember]
        public double EstimatedTotalTimePerMonth { get { return Summary.EstimatedTotalTimePerMonth; } }
        [IgnoreDataMember]
        public double EstimatedPaidtimePerMonth { get { return Summary.EstimatedPaidtimePerMonth; } }
        [IgnoreDataMember]
        public double EstimatedWorktimePerMonthRegular { get { return Summary.EstimatedWorktimePerMonthRegular; } }
        /// <summary>
        /// Overtime, CalculatedOvertime, TotalOvertime and PreviousOvertime are period values from
        /// Summary. The day's own figures are DailyOvertime and CurrentOvertime, which are stored
        /// on the row.
        /// </summary>
        [IgnoreDataMember]
        public double Overtime { get { return Summary.Overtime; } }
        [IgnoreDataMember]
        public double CalculatedOvertime { get { return Summary.CalculatedOvertime; } }
        [IgnoreDataMember]
        public double Breaktime { get { return Summary.Breaktime; } }
        [IgnoreDataMember]
        public double Drivetime { get { return Summary.Drivetime; } }
        [IgnoreDataMember]
        public double Sparetime { get { return Summary.Sparetime; } }
        [IgnoreDataMember]
        public double Worktime { get { return Summary.Worktime; } }
        [IgnoreDataMember]
        public double TakenOvertime { get { return Summary.TakenOvertime; } }
        [IgnoreDataMember]
        public double TotalTime { get { return Summary.TotalTime; } }
        [IgnoreDataMember]
        public double NightSurchargeCoreTime { get { return Summary.NightSurchargeCoreTime; } }
        [IgnoreDataMember]
        public double NightSurchargeTime { get { return Summary.NightSurchargeTime; } }
        /// <summary>
        /// This complete night surcharge is taken from Summary as it stands.
        /// DailyNightSurchargeTimeComplete, by contrast, is summed in this class from two stored
        /// parts.
        /// </summary>
        [IgnoreDataMember]
        public double NightSurchargeTimeComplete { get { return Summary.NightSurchargeTimeComplete; } }
        [IgnoreDataMember]
        public double SaturdayWorkTime { get { return Summary.SaturdayWorkTime; } }
        [IgnoreDataMember]
        public double SundayWorkTime { get { return Summary.SundayWorkTime; } }
        [IgnoreDataMember]
        public double PublicHolidayWorkTime { get { return Summary.PublicHolidayWorkTime; } }
        [IgnoreDataMember]
        public double SaturdayWorkTimeAm { get { return Summary.SaturdayWorkTimeAm; } }
        [IgnoreDataMember]
        public double SaturdayWorkTimePm { get { return Summary.SaturdayWorkTimePm; } }
        /// <summary>
        /// Returns the period cut time from Summary. This day's value is the stored DailyCutTime at
        /// Order 520.
        /// </summary>
        [IgnoreDataMember]
        public double CutTime { get { return Summary.CutTime; } }
        [IgnoreDataMember]
        public double Leave { get { return Summary.Leave; } }
        [IgnoreDataMember]
        public double PaidLeave { get { return Summary.PaidLeave; } }
        [IgnoreDataMember]
        public double LeaveAsDays { get { return Summary.LeaveAsDays; } }
        [IgnoreDataMember]
        public double SickComplete { get { return Summary.SickComplete; } }
        [IgnoreDataMember]
        public double SickCompleteAsDays { get { return Summary.SickCompleteAsDays; } }
        [IgnoreDataMember]
        public double Sick { get { return Summary.Sick; } }
        [IgnoreDataMember]
        public double PaidSick { get { return Summary.PaidSick; } }
        [IgnoreDataMember]
        public double SickAsDays { get { return Summary.SickAsDays; } }
        [IgnoreDataMember]
        public double SickNotPaid { get { return Summary.SickNotPaid; } }
        [IgnoreDataMember]
        public double SickNotPaidAsDays { get { return Summary.SickNotPaidAsDays; } }
        [IgnoreDataMember]
        public double TotalOvertime { get { return Summary.TotalOvertime; } }
        /// <summary>
        /// Read from Summary, so it is the same for all rows sharing that Summary. LockedUpTo
        /// further down comes from User instead.
        /// </summary>
        [IgnoreDataMember]
        public bool Locked { get { return Summary.Locked; } }
        [IgnoreDataMember]
        public OvertimeCutMode OvertimeCutMode { get { return Summary.OvertimeCutMode; } }
        [IgnoreDataMember]
        public bool IsPaidOvertimeCalculated { get { return Summary.IsPaidOvertimeCalculated; } }
        [IgnoreDataMember]
        public double PaidOvertime { get { return Summary.PaidOvertime; } }
        [IgnoreDataMember]
        public double DecreasePaidTime { get { return Summary.DecreasePaidTime; } }
        [IgnoreDataMember]
        public double MissingHourCompensation { get { return Summary.MissingHourCompensation; } }
        /// <summary>
        /// RegionId and CountryId come from Summary, while DefaultRegionId and DefaultCountryId
        /// come from User. The period's region and the user's default region are therefore two
        /// separate sources.
        /// </summary>
        [IgnoreDataMember]
        public Guid RegionId { get { return Summary.RegionId; } }
        [IgnoreDataMember]
        public Guid CountryId { get { return Summary.CountryId; } }
        [IgnoreDataMember]
        public double MaximumOvertime { get { return Summary.MaximumOvertime; } }
        [IgnoreDataMember]
        public double OvertimeStartsAt { get { return Summary.OvertimeStartsAt; } }
        [IgnoreDataMember]
        public bool ExceptionForMinusWorkingTimeAccount { get { return Summary.ExceptionForMinusWorkingTimeAccount; } }
        /// <summary>
        /// This reads the same Summary.WorkContract as the WorkContract property, so both always
        /// return the same value.
        /// </summary>
        [IgnoreDataMember]
        public WorkContract DefaultWorkContract { get { return Summary.WorkContract; } }
        [IgnoreDataMember]
        public bool IsShiftworker { get { return Summary.IsShiftworker; } }
        /// <summary>
        /// Nullable, matching Summary.PaidTime; null means no paid time is set, not zero.
        /// </summary>
        [IgnoreDataMember]
        public double? PaidTime { get { return Summary.PaidTime; } }
        [IgnoreDataMember]
        public bool IsPaidTimeCalculated { get { return Summary.IsPaidTimeCalculated; } }
        /// <summary>
        /// Nullable like PaidTime. Null is passed through as it is and is not replaced by zero
        /// here.
        /// </summary>
        [IgnoreDataMember]
        public double? MaxPaidTime { get { return Summary.MaxPaidTime; } }
        [IgnoreDataMember]
        public double UnpaidTime { get { return Summary.UnpaidTime; } }
        /// <summary>
        /// The three IsWagePaymentBasedOn flags below are read from Summary separately from
        /// WagePayment. This class does not derive them from the enum.
        /// </summary>
        [IgnoreDataMember]
        public WagePayment WagePayment { get { return Summary.WagePayment; } }
        [IgnoreDataMember]
        public bool IsWagePaymentBasedOnWorkingTimeModel { get { return Summary.IsWagePaymentBasedOnWorkingTimeModel; } }
        [IgnoreDataMember]
        public bool IsWagePaymentBasedOnFixedQuotaOfHours { get { return Summary.IsWagePaymentBasedOnFixedQuotaOfHours; } }
        [IgnoreDataMember]
        public bool IsWagePaymentBasedOnMaxQuotaOfHours { get { return Summary.IsWagePaymentBasedOnMaxQuotaOfHours; } }
        [IgnoreDataMember]
        public double LowerOvertimeLimit { get { return Summary.LowerOvertimeLimit; } }
        [IgnoreDataMember]
        public double BankHoliday { get { return Summary.BankHoliday; } }
        [IgnoreDataMember]
        public double BankHolidayAsDays { get { return Summary.BankHolidayAsDays; } }
        [IgnoreDataMember]
        public double PaidBankHoliday { get { return Summary.PaidBankHoliday; } }
        /// <summary>
        /// The names are forwarded unchanged. Nothing here falls back to CountryId or RegionId when
        /// a name is null.
        /// </summary>
        [IgnoreDataMember]
        public string CountryName { get { return Summary.CountryName; } }
        [IgnoreDataMember]
        public string RegionName { get { return Summary.RegionName; } }
        [IgnoreDataMember]
        public double PreviousMonthOvertime { get { return Summary.PreviousMonthOvertime; } }
        [IgnoreDataMember]
        public double SpecialLeave { get { return Summary.SpecialLeave; } }
        [IgnoreDataMember]
        public double SpecialLeaveAsDays { get { return Summary.SpecialLeaveAsDays; } }
        [IgnoreDataMember]
        public double ShortTimeWork { get { return Summary.ShortTimeWork; } }
        [IgnoreDataMember]
        public double WorktimeOffset { get { return Summary.WorktimeOffset; } }
        /// <summary>
        /// Every row sharing a Summary returns the same SummaryId, so it tells which period object
        /// a row reads its monthly values from.
        /// </summary>
        [IgnoreDataMember]
        public Guid SummaryId { get { return Summary.SummaryId; } }
        /// <summary>
        /// Read from Summary rather than from User, so it stays readable when Summary.User is null,
        /// while the User-backed getters throw in that case.
        /// </summary>
        [IgnoreDataMember]
        public Guid UserId { get { return Summary.UserId; } }
        [IgnoreDataMember]
        public string LogonName { get { return Summary.LogonName; } }
        [IgnoreDataMember]
        public string UserName { get { return Summary.UserName; } }
        [IgnoreDataMember]
        public string PersonnelNumber { get { return Summary.PersonnelNumber; } }
        [IgnoreDataMember]
        public double DefaultOvertimeStartsAt { get { return Summary.DefaultOvertimeStartsAt; } }
        [IgnoreDataMember]
        public LeaveCarryForward DefaultLeaveCarryForward { get { return Summary.DefaultLeaveCarryForward; } }
        [IgnoreDataMember]
        public LeaveExpiration DefaultLeaveExpiration { get { return Summary.DefaultLeaveExpiration; } }
        [IgnoreDataMember]
        public UserRights Rights { get { return Summary.Rights; } }
        [IgnoreDataMember]
        public OvertimeCutMode DefaultOvertimeCutMode { get { return Summary.DefaultOvertimeCutMode; } }
        [IgnoreDataMember]
        public bool DefaultIsPaidOvertimeCalculated { get { return Summary.DefaultIsPaidOvertimeCalculated; } }
        [IgnoreDataMember]
        public DateTime DefaultBeginOfWork { get { return Summary.DefaultBeginOfWork; } }
        [IgnoreDataMember]
        public double PreviousOvertime { get { return Summary.PreviousOvertime; } }
        [IgnoreDataMember]
        public double PreviousSickdays { get { return Summary.PreviousSickdays; } }
        [IgnoreDataMember]
        public string SaveAsName { get { return Summary.SaveAsName; } }
        [IgnoreDataMember]
        public double DefaultChargingJourneyTime { get { return Summary.DefaultChargingJourneyTime; } }
        /// <summary>
        /// This group reads through User rather than Summary directly. User is itself Summary.User,
        /// so both Summary and its User must be non-null for these getters to work.
        /// </summary>
        [IgnoreDataMember]
        public Guid DefaultRegionId { get { return User.DefaultRegionId; } }
        [IgnoreDataMember]
        public string DefaultRegion { get { return User.DefaultRegion; } }
        [IgnoreDataMember]
        public Guid DefaultCountryId { get { return User.DefaultCountryId; } }
        [IgnoreDataMember]
        public string DefaultCountry { get { return User.DefaultCountry; } }

        /// <summary>
        /// After the User-backed default region and country, the default leave settings read
        /// Summary again. They keep working when only Summary.User is null.
        /// </summary>
        [IgnoreDataMember]
        public double DefaultAnnualLeaveAsDays { get { return Summary.DefaultAnnualLeaveAsDays; } }
        /// <summary>
        /// Nullable&lt;double&gt; is the same type as double?. Null means Summary holds no default
        /// annual leave value, which differs from zero.
        /// </summary>
        [IgnoreDataMember]
        public Nullable<double> DefaultAnnualLeave { get { return Summary.DefaultAnnualLeave; } }
        [IgnoreDataMember]
        public LeaveCalculation DefaultLeaveCalculation { get { return Summary.DefaultLeaveCalculation; } }
        [IgnoreDataMember]
        public double DefaultLeavePerDay { get { return Summary.DefaultLeavePerDay; } }
        [IgnoreDataMember]
        public double DefaultMaximumOvertime { get { return Summary.DefaultMaximumOvertime; } }
        [IgnoreDataMember]
        public LeaveSettting LeaveSettting { get { return Summary.LeaveSettting; } }
        [IgnoreDataMember]
        public double DefaultRemainingLeaveAsDays { get { return Summary.DefaultRemainingLeaveAsDays; } }
        [IgnoreDataMember]
        public double DefaultAdditionalLeaveAsDays { get { return Summary.DefaultAdditionalLeaveAsDays; } }
        [IgnoreDataMember]
        public DateTime? LastSyncTime { get { return Summary.LastSyncTime; } }
        [IgnoreDataMember]
        public UserAccountType UserAccountType { get { return Summary.UserAccountType; } }
        [IgnoreDataMember]
        public string Email { get { return Summary.Email; } }
        [IgnoreDataMember]
        public bool IsUserInCoverage { get { return Summary.IsUserInCoverage; } }
        [IgnoreDataMember]
        public string TimeZone { get { return Summary.TimeZone; } }
        /// <summary>
        /// Personal data such as BirthName, PrivatePostalAddress, Birthday and the bank details
        /// below come from Summary. None of them is a data member of this row, so they leave this
        /// object only inside a serialized Summary.
        /// </summary>
        [IgnoreDataMember]
        public string BirthName { get { return Summary.BirthName; } }
        [IgnoreDataMember]
        public string PrivatePostalAddress { get { return Summary.PrivatePostalAddress; } }
        [IgnoreDataMember]
        public DateTime? Birthday { get { return Summary.Birthday; } }
        [IgnoreDataMember]
        public string Birthplace { get { return Summary.Birthplace; } }
        [IgnoreDataMember]
        public string Nationality { get { return Summary.Nationality; } }
        [IgnoreDataMember]
        public DateTime? DateOfJoining { get { return Summary.DateOfJoining; } }
        [IgnoreDataMember]
        public string InsurancePolicyNumber { get { return Summary.InsurancePolicyNumber; } }
        [IgnoreDataMember]
        public bool IsMainJob { get { return Summary.IsMainJob; } }
        [IgnoreDataMember]
        public bool HasOtherJobs { get { return Summary.HasOtherJobs; } }
        [IgnoreDataMember]
        public string JobDescription { get { return Summary.JobDescription; } }
        [IgnoreDataMember]
        public string BankingInstitut { get { return Summary.BankingInstitut; } }
        [IgnoreDataMember]
        public string InternationalBankAccountNumber { get { return Summary.InternationalBankAccountNumber; } }
        [IgnoreDataMember]
        public string BankIdentifierCode { get { return Summary.BankIdentifierCode; } }
        [IgnoreDataMember]
        public double HourlyWage { get { return Summary.HourlyWage; } }
        [IgnoreDataMember]
        public double Salary { get { return Summary.Salary; } }
        /// <summary>
        /// Exposed only as the IReportUser interface. All User-backed properties here call through
        /// it on every read, so a null user makes each of them throw NullReferenceException.
        /// </summary>
        [IgnoreDataMember]
        public ReportUserDto User { get { return Summary.User; } }
        /// <summary>
        /// DisplayName comes from Summary, while the name parts UserFirstName, UserLastName and the
        /// others come from User. This class does not build DisplayName from those parts.
        /// </summary>
        [IgnoreDataMember]
        public string DisplayName { get { return Summary.DisplayName; } }
        [IgnoreDataMember]
        public DateTime ValidSince { get { return Summary.ValidSince; } }
        /// <summary>
        /// WorkdaysPerWeek and HoursPerWeek come from Summary, while their Regular counterparts
        /// come from WorkModel, so the two pairs can hold different values for the same row.
        /// </summary>
        [IgnoreDataMember]
        public double WorkdaysPerWeek { get { return Summary.WorkdaysPerWeek; } }
        [IgnoreDataMember]
        public double HoursPerWeek { get { return Summary.HoursPerWeek; } }
        [IgnoreDataMember]
        public bool SundayHasToWork { get { return Summary.SundayHasToWork; } }
        /// <summary>
        /// This class does not select the weekday pair that matches Date.DayOfWeek. HasToWork, read
        /// from Workday, is a separate value and is not checked against these weekday values.
        /// </summary>
        [IgnoreDataMember]
        public double SundayEstimatedWorkTime { get { return Summary.SundayEstimatedWorkTime; } }
        [IgnoreDataMember]
        public bool MondayHasToWork { get { return Summary.MondayHasToWork; } }
        [IgnoreDataMember]
        public double MondayEstimatedWorkTime { get { return Summary.MondayEstimatedWorkTime; } }
        [IgnoreDataMember]
        public bool TuesdayHasToWork { get { return Summary.TuesdayHasToWork; } }
        [IgnoreDataMember]
        public double TuesdayEstimatedWorkTime { get { return Summary.TuesdayEstimatedWorkTime; } }
        [IgnoreDataMember]
        public bool WednesdayHasToWork { get { return Summary.WednesdayHasToWork; } }
        [IgnoreDataMember]
        public double WednesdayEstimatedWorkTime { get { return Summary.WednesdayEstimatedWorkTime; } }
        [IgnoreDataMember]
        public bool ThursdayHasToWork { get { return Summary.ThursdayHasToWork; } }
        [IgnoreDataMember]
        public double ThursdayEstimatedWorkTime { get { return Summary.ThursdayEstimatedWorkTime; } }
        [IgnoreDataMember]
        public bool FridayHasToWork { get { return Summary.FridayHasToWork; } }
        [IgnoreDataMember]
        public double FridayEstimatedWorkTime { get { return Summary.FridayEstimatedWorkTime; } }
        [IgnoreDataMember]
        public bool SaturdayHasToWork { get { return Summary.SaturdayHasToWork; } }
        [IgnoreDataMember]
        public double SaturdayEstimatedWorkTime { get { return Summary.SaturdayEstimatedWorkTime; } }
        /// <summary>
        /// IsShortTimeWork comes from Summary, while IsShortTimeWorkToday further down comes from
        /// Workday, so the period flag and the day flag are separate values.
        /// </summary>
        [IgnoreDataMember]
        public bool IsShortTimeWork { get { return Summary.IsShortTimeWork; } }
        /// <summary>
        /// WorkModel is Summary.WorkModel, so this requires Summary and its WorkModel to be
        /// non-null.
        /// </summary>
        [IgnoreDataMember]
        public double WorkdaysPerWeekRegular { get { return WorkModel.WorkdaysPerWeekRegular; } }
        [IgnoreDataMember]
        public double HoursPerWeekRegular { get { return WorkModel.HoursPerWeekRegular; } }
        /// <summary>
        /// The "Regular" workday values come from Workday, while the "Regular" weekly values just
        /// above come from WorkModel. The two groups can be supplied by different objects.
        /// </summary>
        [IgnoreDataMember]
        public bool IsShortTimeWorkToday { get { return Workday.IsShortTimeWorkToday; } }
        /// <summary>
        /// Each Regular workday value has a non-Regular counterpart read from the same Workday.
        /// This class forwards both and does not choose between them.
        /// </summary>
        [IgnoreDataMember]
        public bool HasToWorkRegular { get { return Workday.HasToWorkRegular; } }
        [IgnoreDataMember]
        public double WorkmodelDefinedWorkTimeRegular { get { return Workday.WorkmodelDefinedWorkTimeRegular; } }
        /// <summary>
        /// This getter returns Workday.WorkmodelDefinedPaidTimeRegular, which can differ from
        /// WorkmodelDefinedWorkTimeRegular.
        /// </summary>
        [IgnoreDataMember]
        public double WorkmodelDefinedPaidTimeRegular { get { return Workday.WorkmodelDefinedPaidTimeRegular; } }
        [IgnoreDataMember]
        public double WorkmodelDefinedBreakTimeRegular { get { return Workday.WorkmodelDefinedBreakTimeRegular; } }
        [IgnoreDataMember]
        public DateTime BeginOfWorkRegular { get { return Workday.BeginOfWorkRegular; } }
        [IgnoreDataMember]
        public DateTime EndOfWorkRegular { get { return Workday.EndOfWorkRegular; } }
        [IgnoreDataMember]
        public bool IsBreakDefinedRegular { get { return Workday.IsBreakDefinedRegular; } }
        [IgnoreDataMember]
        public double ForceBreakAboveRegular { get { return Workday.ForceBreakAboveRegular; } }
        [IgnoreDataMember]
        public double EstimatedDurationRegular { get { return Workday.EstimatedDurationRegular; } }
        [IgnoreDataMember]
        public double EstimatedWorkTimeRegular { get { return Workday.EstimatedWorkTimeRegular; } }
        [IgnoreDataMember]
        public double EstimatedPaidTimeRegular { get { return Workday.EstimatedPaidTimeRegular; } }
        [IgnoreDataMember]
        public double EstimatedBreakTimeRegular { get { return Workday.EstimatedBreakTimeRegular; } }
        [IgnoreDataMember]
        public double FractionOfDayRegular { get { return Workday.FractionOfDayRegular; } }
        [IgnoreDataMember]
        public double EstimatedFractionOfDayRegular { get { return Workday.EstimatedFractionOfDayRegular; } }
        /// <summary>
        /// Year and Month both come from the same Summary, so a single daily row cannot mix
        /// periods.
        /// </summary>
        [IgnoreDataMember]
        public int Year { get { return Summary.Year; } }
        /// <summary>
        /// LeaveCarryForward and LeaveExpiration are period settings. Their Default versions
        /// earlier also read Summary, so both pairs depend only on Summary and not on User.
        /// </summary>
        [IgnoreDataMember]
        public LeaveCarryForward LeaveCarryForward { get { return Summary.LeaveCarryForward; } }
        [IgnoreDataMember]
        public LeaveExpiration LeaveExpiration { get { return Summary.LeaveExpiration; } }
        [IgnoreDataMember]
        public DateTime StartOfYearlySummary { get { return Summary.StartOfYearlySummary; } }
        [IgnoreDataMember]
        public DateTime EndOfYearlySummary { get { return Summary.EndOfYearlySummary; } }
        /// <summary>
        /// Non-nullable DateTime, so unlike DateOfLeaving or LockedUpTo it cannot express a missing
        /// value.
        /// </summary>
        [IgnoreDataMember]
        public DateTime LeaveExpirationDate { get { return Summary.LeaveExpirationDate; } }
        [IgnoreDataMember]
        public double AdditionalLeaveAsDays { get { return Summary.AdditionalLeaveAsDays; } }
        [IgnoreDataMember]
        public double? AdditionalLeave { get { return Summary.AdditionalLeave; } }
        [IgnoreDataMember]
        public double LeavePerDay { get { return Summary.LeavePerDay; } }
        [IgnoreDataMember]
        public LeaveCalculation LeaveCalculation { get { return Summary.LeaveCalculation; } }
        /// <summary>
        /// AnnualLeave is nullable while AnnualLeaveAsDays is not. Only the time-based value can
        /// report null; the AsDays value is always a number.
        /// </summary>
        [IgnoreDataMember]
        public double? AnnualLeave { get { return Summary.AnnualLeave; } }
        [IgnoreDataMember]
        public double AnnualLeaveAsDays { get { return Summary.AnnualLeaveAsDays; } }
        /// <summary>
        /// The yearly leave and sickness totals from here on are period figures. Like the monthly
        /// values, they are the same for every row sharing a Summary and are not daily amounts.
        /// </summary>
        [IgnoreDataMember]
        public double LeaveInYear { get { return Summary.LeaveInYear; } }
        [IgnoreDataMember]
        public double LeaveInYearUntilExpiration { get { return Summary.LeaveInYearUntilExpiration; } }
        [IgnoreDataMember]
        public double LeaveInYearNewPeriod { get { return Summary.LeaveInYearNewPeriod; } }
        [IgnoreDataMember]
        public double LeaveAsDaysInYear { get { return Summary.LeaveAsDaysInYear; } }
        [IgnoreDataMember]
        public double LeaveAsDaysInYearUntilExpiration { get { return Summary.LeaveAsDaysInYearUntilExpiration; } }
        [IgnoreDataMember]
        public double LeaveAsDaysInYearNewPeriod { get { return Summary.LeaveAsDaysInYearNewPeriod; } }
        [IgnoreDataMember]
        public double SickAsDaysInYear { get { return Summary.SickAsDaysInYear; } }
        [IgnoreDataMember]
        public double RemainingLeaveAsDaysUntilExpiration { get { return Summary.RemainingLeaveAsDaysUntilExpiration; } }
        [IgnoreDataMember]
        public double RemainingLeaveAsDaysNewPeriod { get { return Summary.RemainingLeaveAsDaysNewPeriod; } }
        [IgnoreDataMember]
        public double? RemainingLeaveNewPeriod { get { return Summary.RemainingLeaveNewPeriod; } }
        [IgnoreDataMember]
        public double SickCompleteAsDaysInYear { get { return Summary.SickCompleteAsDaysInYear; } }
        [IgnoreDataMember]
        public double SickNotPaidAsDaysInYear { get { return Summary.SickNotPaidAsDaysInYear; } }
        [IgnoreDataMember]
        public double? RemainingLeaveUntilExpiration { get { return Summary.RemainingLeaveUntilExpiration; } }
        /// <summary>
        /// Reads the period value from Summary. The per-day figure is the stored
        /// DailySurchargedOvertime at Order 340.
        /// </summary>
        [IgnoreDataMember]
        public double SurchargedOvertime { get { return Summary.SurchargedOvertime; } }
        [IgnoreDataMember]
        public double SurchargedCompleteOvertime { get { return Summary.SurchargedCompleteOvertime; } }
        /// <summary>
        /// From here the default settings switch back to User. Unlike DefaultLeaveCalculation,
        /// which reads Summary, this getter throws NullReferenceException when Summary.User is
        /// null.
        /// </summary>
        [IgnoreDataMember]
        public LeaveCalculation DefaultPreviousLeaveCalculation { get { return User.DefaultPreviousLeaveCalculation; } }
        /// <summary>
        /// Nullable like PaidTime but read from User instead of Summary, so the default paid time
        /// and the period paid time come from different objects.
        /// </summary>
        [IgnoreDataMember]
        public double? DefaultPaidTime { get { return User.DefaultPaidTime; } }
        [IgnoreDataMember]
        public WagePayment DefaultWagePayment { get { return User.DefaultWagePayment; } }
        [IgnoreDataMember]
        public double DefaultLowerOvertimeLimit { get { return User.DefaultLowerOvertimeLimit; } }
        [IgnoreDataMember]
        public bool IsDefaultWagePaymentBasedOnWorkingTimeModel { get { return User.IsDefaultWagePaymentBasedOnWorkingTimeModel; } }
        [IgnoreDataMember]
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours { get { return User.IsDefaultWagePaymentBasedOnFixedQuotaOfHours; } }
        [IgnoreDataMember]
        public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours { get { return User.IsDefaultWagePaymentBasedOnMaxQuotaOfHours; } }
        /// <summary>
        /// This fourth default wage flag has no period counterpart; the period IsWagePaymentBasedOn
        /// getters above number only three.
        /// </summary>
        [IgnoreDataMember]
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit { get { return User.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit; } }
        /// <summary>
        /// This returns the same value as DefaultWorkContract because both read
        /// Summary.WorkContract.
        /// </summary>
        [IgnoreDataMember]
        public WorkContract WorkContract { get { return Summary.WorkContract; } }
        /// <summary>
        /// IsWageworker, IsEmployee and IsFreelancer are three separate flags. Nothing here
        /// enforces that exactly one is set, and WorkContract is read independently of them.
        /// </summary>
        [IgnoreDataMember]
        public bool IsWageworker { get { return Summary.IsWageworker; } }
        [IgnoreDataMember]
        public bool IsEmployee { get { return Summary.IsEmployee; } }
        [IgnoreDataMember]
        public bool IsFreelancer { get { return Summary.IsFreelancer; } }
        /// <summary>
        /// The ByDefault flags come from User, while IsEmployee, IsFreelancer and IsWageworker just
        /// above come from Summary. The two sets can therefore differ for the same row.
        /// </summary>
        [IgnoreDataMember]
        public bool IsEmployeeByDefault { get { return User.IsEmployeeByDefault; } }
        [IgnoreDataMember]
        public bool IsFreelancerByDefault { get { return User.IsFreelancerByDefault; } }
        [IgnoreDataMember]
        public bool IsWageworkerByDefault { get { return User.IsWageworkerByDefault; } }
        /// <summary>
        /// IsShiftworker earlier reads Summary, while this default reads User.
        /// </summary>
        [IgnoreDataMember]
        public bool IsShiftworkerByDefault { get { return User.IsShiftworkerByDefault; } }
        [IgnoreDataMember]
        public double? DefaultAdditionalLeave { get { return User.DefaultAdditionalLeave; } }
        [IgnoreDataMember]
        public double? DefaultRemainingLeave { get { return User.DefaultRemainingLeave; } }
        [IgnoreDataMember]
        public double DefaultPreviousLeavePerDay { get { return User.DefaultPreviousLeavePerDay; } }
        /// <summary>
        /// Nullable. This class does not compare it with Date, so rows dated after the leaving date
        /// are not filtered here.
        /// </summary>
        [IgnoreDataMember]
        public DateTime? DateOfLeaving { get { return User.DateOfLeaving; } }
        [IgnoreDataMember]
        public string Team { get { return User.Team; } }
        [IgnoreDataMember]
        public string Department { get { return User.Department; } }
        [IgnoreDataMember]
        public string Branch { get { return User.Branch; } }
        [IgnoreDataMember]
        public string UserCode { get { return User.UserCode; } }
        /// <summary>
        /// TeamId, DepartmentId and BranchId are read from the same User object as the Team,
        /// Department and Branch strings above.
        /// </summary>
        [IgnoreDataMember]
        public Guid TeamId { get { return User.TeamId; } }
        [IgnoreDataMember]
        public Guid DepartmentId { get { return User.DepartmentId; } }
        [IgnoreDataMember]
        public Guid BranchId { get { return User.BranchId; } }
        [IgnoreDataMember]
        public string FurtherUserInformation { get { return User.FurtherUserInformation; } }
        /// <summary>
        /// Nullable time-of-day settings come from User; null means the setting is not configured,
        /// so do not read it as zero.
        /// </summary>
        [IgnoreDataMember]
        public double? NightShiftStartTime { get { return User.NightShiftStartTime; } }
        /// <summary>
        /// Two night-shift end times are exposed. This class only forwards them; it does not apply
        /// them to DailyNightSurchargeTime or DailyNightSurchargeCoretime, which are stored values.
        /// </summary>
        [IgnoreDataMember]
        public double? NightShiftEndTime1 { get { return User.NightShiftEndTime1; } }
        [IgnoreDataMember]
        public double? NightShiftEndTime2 { get { return User.NightShiftEndTime2; } }
        /// <summary>
        /// This class does not use SaturdaySplitTime to split DailySaturdayWorktime into its AM and
        /// PM parts. Those parts are stored members set by whoever fills the row.
        /// </summary>
        [IgnoreDataMember]
        public double? SaturdaySplitTime { get { return User.SaturdaySplitTime; } }
        /// <summary>
        /// The type-number strings below are export codes read from User for salary export. They
        /// can be null or empty when no code is set.
        /// </summary>
        [IgnoreDataMember]
        public string FixedSalaryTypeNo { get { return User.FixedSalaryTypeNo; } }
        [IgnoreDataMember]
        public string TemporaryHourlyWageTypeNo { get { return User.TemporaryHourlyWageTypeNo; } }
        [IgnoreDataMember]
        public string HourlyWageTypeNo { get { return User.HourlyWageTypeNo; } }
        [IgnoreDataMember]
        public string SicknessTypeNo { get { return User.SicknessTypeNo; } }
        [IgnoreDataMember]
        public string SicknessNotPaidTypeNo { get { return User.SicknessNotPaidTypeNo; } }
        [IgnoreDataMember]
        public string LeaveTypeNo { get { return User.LeaveTypeNo; } }
        [IgnoreDataMember]
        public string SpecialLeaveTypeNo { get { return User.SpecialLeaveTypeNo; } }
        [IgnoreDataMember]
        public string PaidOvertimeTypeNo { get { return User.PaidOvertimeTypeNo; } }
        [IgnoreDataMember]
        public string PaidOfficialBankHolidayTypeNo { get { return User.PaidOfficialBankHolidayTypeNo; } }
        [IgnoreDataMember]
        public string OfficialBankHolidayTypeNo { get { return User.OfficialBankHolidayTypeNo; } }
        [IgnoreDataMember]
        public string SaturdayWorkAmTypeNo { get { return User.SaturdayWorkAmTypeNo; } }
        [IgnoreDataMember]
        public string SaturdayWorkPmTypeNo { get { return User.SaturdayWorkPmTypeNo; } }
        [IgnoreDataMember]
        public string SundayWorkTypeNo { get { return User.SundayWorkTypeNo; } }
        [IgnoreDataMember]
        public string NightShiftTypeNo { get { return User.NightShiftTypeNo; } }
        [IgnoreDataMember]
        public string NightShiftCoreTypeNo { get { return User.NightShiftCoreTypeNo; } }
        [IgnoreDataMember]
        public string OvertimeTypeNo { get { return User.OvertimeTypeNo; } }
        [IgnoreDataMember]
        public string OnCallServiceTypeNo { get { return User.OnCallServiceTypeNo; } }
        [IgnoreDataMember]
        public string ShortTimeWorkTypeNo { get { return User.ShortTimeWorkTypeNo; } }
        [IgnoreDataMember]
        public string StatisticLeaveAsDaysTypeNo { get { return User.StatisticLeaveAsDaysTypeNo; } }
        [IgnoreDataMember]
        public string StatisticSickAsDaysTypeNo { get { return User.StatisticSickAsDaysTypeNo; } }
        [IgnoreDataMember]
        public string StatisticRemainingLeaveAsDaysTypeNo { get { return User.StatisticRemainingLeaveAsDaysTypeNo; } }
        [IgnoreDataMember]
        public string StatisticWorkAccountTypeNo { get { return User.StatisticWorkAccountTypeNo; } }
        /// <summary>
        /// FirstEntry and LastEntry are nullable dates from User. They are separate from
        /// FirstDurationEntry and FirstTimeFrameEntry at the end of the class, which are Guid
        /// values stored per row.
        /// </summary>
        [IgnoreDataMember]
        public DateTime? FirstEntry { get { return User.FirstEntry; } }
        [IgnoreDataMember]
        public DateTime? LastEntry { get { return User.LastEntry; } }
        /// <summary>
        /// LockedUpTo comes from User and Locked from Summary. This class neither derives one from
        /// the other nor compares either with Date.
        /// </summary>
        [IgnoreDataMember]
        public DateTime? LockedUpTo { get { return User.LockedUpTo; } }
        /// <summary>
        /// The period flag ExceptionForMinusWorkingTimeAccount reads Summary; this default version
        /// reads User.
        /// </summary>
        [IgnoreDataMember]
        public bool DefaultExceptionForMinusWorkingTimeAccount { get { return User.DefaultExceptionForMinusWorkingTimeAccount; } }

        /// <summary>
        /// Explicit interface implementations hand out the concrete Summary and Workday, so
        /// interface consumers share the same instances the serializer writes.
        /// </summary>
        [IgnoreDataMember]
        ReportSummaryDto IReportDailySummary.Summary { get { return Summary; } }
        [IgnoreDataMember]
        ReportWorkdayDto IReportDailySummary.Workday { get { return Workday; } }

        /// <summary>
        /// Personal contact and insurance fields are read through User as well, so they are never
        /// serialized as part of this row itself.
        /// </summary>
        [IgnoreDataMember]
        public Gender UserGender { get { return User.UserGender; } }
        [IgnoreDataMember]
        public string UserFirstName { get { return User.UserFirstName; } }
        [IgnoreDataMember]
        public string UserPrefix { get { return User.UserPrefix; } }
        [IgnoreDataMember]
        public string UserLastName { get { return User.UserLastName; } }
        [IgnoreDataMember]
        public string UserSuffix { get { return User.UserSuffix; } }
        [IgnoreDataMember]
        public string UserTitle { get { return User.UserTitle; } }
        [IgnoreDataMember]
        public string UserPhoneNumber { get { return User.UserPhoneNumber; } }
        [IgnoreDataMember]
        public string UserFaxNumber { get { return User.UserFaxNumber; } }
        [IgnoreDataMember]
        public string UserMobileNumber { get { return User.UserMobileNumber; } }
        [IgnoreDataMember]
        public string UserPostcode { get { return User.UserPostcode; } }
        [IgnoreDataMember]
        public string UserCity { get { return User.UserCity; } }
        [IgnoreDataMember]
        public string UserCountry { get { return User.UserCountry; } }
        [IgnoreDataMember]
        public string UserStreet { get { return User.UserStreet; } }
        [IgnoreDataMember]
        public string UserStreetNumber { get { return User.UserStreetNumber; } }
        [IgnoreDataMember]
        public string UserAddressAddition { get { return User.UserAddressAddition; } }
        [IgnoreDataMember]
        public string UserRoomNumber { get { return User.UserRoomNumber; } }
        [IgnoreDataMember]
        public HealthInsuranceType HealthInsuranceType { get { return User.HealthInsuranceType; } }
        [IgnoreDataMember]
        public string HealthInsuranceId { get { return User.HealthInsuranceId; } }
        [IgnoreDataMember]
        public string HealthInsuranceName { get { return User.HealthInsuranceName; } }
        [IgnoreDataMember]
        public string HealthInsurancePolicyNumber { get { return User.HealthInsurancePolicyNumber; } }
        /// <summary>
        /// A string from User, separate from CountryName and CountryId, which come from Summary,
        /// and from DefaultCountry, which comes from User.
        /// </summary>
        [IgnoreDataMember]
        public string RegisteredInCountry { get { return User.RegisteredInCountry; } }
        /// <summary>
        /// From here the members are stored data members again, without Order. Although they are
        /// declared last, they are written in the unordered group at the front of the stream,
        /// sorted alphabetically with Summary, Workday and the other unordered members. For
        /// example, DailyAggregatedSick sorts before DailyBankHoliday, and DailyWorktimeAsDays
        /// sorts after DailyWorktime.
        /// </summary>
        [DataMember]
        public double DailyAggregatedSick { get; set; }

        [DataMember]
        public double DailyAggregatedSickAsDays { get; set; }

        /// <summary>
        /// The aggregated sick figures stand beside DailySick and DailySickNotPaid. Nothing in this
        /// class links or compares them.
        /// </summary>
        [DataMember]
        public double DailyAggregatedSickNotPaid { get; set; }

        [DataMember]
        public double DailyAggregatedSickNotPaidAsDays { get; set; }

        [DataMember]
        public double DailyConvertedLeave { get; set; }

        [DataMember]
        public double DailyConvertedLeaveAsDays { get; set; }

        /// <summary>
        /// Stored per day, while the Drivetime getter reads the period value from Summary.
        /// </summary>
        [DataMember]
        public double DailyDrivingTime { get; set; }

        [DataMember]
        public double DailyDurationAsDays { get; set; }

        /// <summary>
        /// An integer count, so it needs no rounding when summed over days. It sits beside
        /// FirstDurationEntry, a nullable id, and nothing here checks the two against each other.
        /// </summary>
        [DataMember]
        public int DailyDurationEntries { get; set; }

        [DataMember]
        public double DailyEveningSurchargeTime { get; set; }

        [DataMember]
        public double DailyMorningSurchargeTime { get; set; }

        /// <summary>
        /// Nullable, so null means no daily limit is given. Reading null as zero would turn "no
        /// limit" into a limit of zero.
        /// </summary>
        [DataMember]
        public double? DailyOvertimeLimit { get; set; }

        [DataMember]
        public double? DailyPaidOvertimeLimit { get; set; }

        /// <summary>
        /// A single string per day, so a row carries at most one project name and, through
        /// DailyTaskName, one task name.
        /// </summary>
        [DataMember]
        public string DailyProjectName { get; set; }

        /// <summary>
        /// Nullable while DailyRemainingLeaveAsDays is not, the same split as AnnualLeave and
        /// AnnualLeaveAsDays.
        /// </summary>
        [DataMember]
        public double? DailyRemainingLeave { get; set; }

        [DataMember]
        public double DailyRemainingLeaveAsDays { get; set; }

        [DataMember]
        public double DailyRemoteWork { get; set; }

        [DataMember]
        public double DailyRemoteWorkAsDays { get; set; }

        [DataMember]
        public string DailyTaskName { get; set; }

        /// <summary>
        /// Counts time-frame entries separately from DailyDurationEntries. The two counts are not
        /// added together anywhere in this class.
        /// </summary>
        [DataMember]
        public int DailyTimeFrameEntries { get; set; }

        [DataMember]
        public double DailyWorktimeAsDays { get; set; }

        /// <summary>
        /// Nullable, so a day without duration entries can carry no id at all.
        /// </summary>
        [DataMember]
        public Guid? FirstDurationEntry { get; set; }

        /// <summary>
        /// Nullable for the same reason as FirstDurationEntry. Although declared last, it is
        /// unordered and is written early in the stream, not last.
        /// </summary>
        [DataMember]
        public Guid? FirstTimeFrameEntry { get; set; }
    }
}
