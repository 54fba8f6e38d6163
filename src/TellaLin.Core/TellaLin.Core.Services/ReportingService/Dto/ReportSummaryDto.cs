/*
 * Holds one user's monthly summary for reporting. Values computed for the month are stored as
 * DataMember properties. The rest are read-only pass-throughs to three objects: YearlySummary, its
 * User (a ReportUserDto), and WorkModel. Pass-throughs are marked IgnoreDataMember and have no
 * backing field, so no serializer writes them, and after deserialization they return whatever
 * YearlySummary and WorkModel carry. A pass-through works only when the object it reads from is
 * set; if YearlySummary or WorkModel is null, the getter throws a NullReferenceException.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportSummaryDto : ReportAuditEntityDto, IReportSummary
    {
        /// <summary>
        /// Yearly leave entitlement is read from YearlySummary, not from User. The hour value can
        /// be null, while the AsDays value is a plain double and always has a number.
        /// </summary>
        [IgnoreDataMember]
        public double? AdditionalLeave { get { return YearlySummary.AdditionalLeave; } }

        [IgnoreDataMember]
        public double AdditionalLeaveAsDays { get { return YearlySummary.AdditionalLeaveAsDays; } }

        [IgnoreDataMember]
        public double? AnnualLeave { get { return YearlySummary.AnnualLeave; } }

        [IgnoreDataMember]
        public double AnnualLeaveAsDays { get { return YearlySummary.AnnualLeaveAsDays; } }

        /// <summary>
        /// Bank holiday time is stored for the month both in hours and as days; this class does no
        /// conversion between the two.
        /// </summary>
        [DataMember]
        public double BankHoliday { get; set; }

        [DataMember]
        public double BankHolidayAsDays { get; set; }

        /// <summary>
        /// The bank, birth and identity fields all read through User, which is itself
        /// YearlySummary.User, so each access walks two references and needs both to be set.
        /// </summary>
        [IgnoreDataMember]
        public string BankIdentifierCode { get { return User.BankIdentifierCode; } }

        [IgnoreDataMember]
        public string BankingInstitut { get { return User.BankingInstitut; } }

        [IgnoreDataMember]
        public string BirthName { get { return User.BirthName; } }

        [IgnoreDataMember]
        public DateTime? Birthday { get { return User.Birthday; } }

        [IgnoreDataMember]
        public string Birthplace { get { return User.Birthplace; } }

        [IgnoreDataMember]
        public Guid BranchId { get { return User.BranchId; } }

        /// <summary>
        /// Breaktime, CalculatedOvertime and the other stored monthly totals are set by whoever
        /// builds the summary; this class derives none of them.
        /// </summary>
        [DataMember]
        public double Breaktime { get; set; }

        [DataMember]
        public double CalculatedOvertime { get; set; }

        /// <summary>
        /// Converted leave is stored twice, as nullable hours and as non-nullable days.
        /// </summary>
        [DataMember]
        public double ConvertedLeaveAsDaysMonthly { get; set; }

        [DataMember]
        public double? ConvertedLeaveMonthly { get; set; }

        /// <summary>
        /// Country and region are stored on the summary as an id plus a name. They are independent
        /// of the user's DefaultCountryId and DefaultRegionId, which this class does not read.
        /// </summary>
        [DataMember]
        public Guid CountryId { get; set; }

        [DataMember]
        public string CountryName { get; set; }

        [DataMember]
        public double CutTime { get; set; }

        /// <summary>
        /// Date, Month and Year are three independent stored values; nothing here keeps Month and
        /// Year in step with Date.
        /// </summary>
        [DataMember]
        public DateTime Date { get; set; }

        [IgnoreDataMember]
        public DateTime? DateOfJoining { get { return User.DateOfJoining; } }

        [DataMember]
        public double DecreasePaidTime { get; set; }

        /// <summary>
        /// Most Default* pass-throughs read User, so they show the user's defaults rather than the
        /// month's settings.
        /// </summary>
        [IgnoreDataMember]
        public double DefaultAdditionalLeaveAsDays { get { return User.DefaultAdditionalLeaveAsDays; } }

        /// <summary>
        /// Unlike the neighbouring Default* values, these two read YearlySummary, not User,
        /// although ReportUserDto has members with the same names.
        /// </summary>
        [IgnoreDataMember]
        public double? DefaultAnnualLeave { get { return YearlySummary.DefaultAnnualLeave; } }

        [IgnoreDataMember]
        public double DefaultAnnualLeaveAsDays { get { return YearlySummary.DefaultAnnualLeaveAsDays; } }

        [IgnoreDataMember]
        public DateTime DefaultBeginOfWork { get { return User.DefaultBeginOfWork; } }

        [IgnoreDataMember]
        public double DefaultChargingJourneyTime { get { return User.DefaultChargingJourneyTime; } }

        /// <summary>
        /// This is the user's default. IsPaidOvertimeCalculated further down is stored on the
        /// summary itself, so the two can differ.
        /// </summary>
        [IgnoreDataMember]
        public bool DefaultIsPaidOvertimeCalculated { get { return User.DefaultIsPaidOvertimeCalculated; } }

        [IgnoreDataMember]
        public LeaveCalculation DefaultLeaveCalculation { get { return User.DefaultLeaveCalculation; } }

        [IgnoreDataMember]
        public LeaveCarryForward DefaultLeaveCarryForward { get { return User.DefaultLeaveCarryForward; } }

        [IgnoreDataMember]
        public LeaveExpiration DefaultLeaveExpiration { get { return User.DefaultLeaveExpiration; } }

        [IgnoreDataMember]
        public double DefaultLeavePerDay { get { return User.DefaultLeavePerDay; } }

        /// <summary>
        /// Overtime settings follow the same split: DefaultMaximumOvertime, DefaultOvertimeCutMode
        /// and DefaultOvertimeStartsAt come from User, while MaximumOvertime, OvertimeCutMode and
        /// OvertimeStartsAt are stored on the summary.
        /// </summary>
        [IgnoreDataMember]
        public double DefaultMaximumOvertime { get { return User.DefaultMaximumOvertime; } }

        [IgnoreDataMember]
        public OvertimeCutMode DefaultOvertimeCutMode { get { return User.DefaultOvertimeCutMode; } }

        [IgnoreDataMember]
        public double DefaultOvertimeStartsAt { get { return User.DefaultOvertimeStartsAt; } }

        [IgnoreDataMember]
        public double DefaultRemainingLeaveAsDays { get { return User.DefaultRemainingLeaveAsDays; } }

        [IgnoreDataMember]
        public Guid DepartmentId { get { return User.DepartmentId; } }

        /// <summary>
        /// DisplayName is the work model's name, not the user's; the user names come through
        /// UserName, LogonName and SaveAsName.
        /// </summary>
        [IgnoreDataMember]
        public string DisplayName { get { return WorkModel.DisplayName; } }

        [DataMember]
        public double Drivetime { get; set; }

        [IgnoreDataMember]
        public string Email { get { return User.Email; } }

        /// <summary>
        /// EndCalcPaidOvertime and WithinCalcPaidOvertime are nullable, so for these stored results
        /// null is distinct from 0.
        /// </summary>
        [DataMember]
        public double? EndCalcPaidOvertime { get; set; }

        [IgnoreDataMember]
        public DateTime EndOfYearlySummary { get { return YearlySummary.EndOfYearlySummary; } }

        /// <summary>
        /// The monthly estimates are stored values. The weekly pattern exposed from WorkModel
        /// (HoursPerWeek, the weekday estimates) is not used to compute them anywhere in this
        /// class.
        /// </summary>
        [DataMember]
        public double EstimatedPaidtimePerMonth { get; set; }

        [DataMember]
        public double EstimatedTotalTimePerMonth { get; set; }

        [DataMember]
        public double EstimatedWorkdaysPerMonth { get; set; }

        [DataMember]
        public double EstimatedWorktimePerMonth { get; set; }

        [DataMember]
        public double EstimatedWorktimePerMonthRegular { get; set; }

        [DataMember]
        public double EveningSurchargeTime { get; set; }

        /// <summary>
        /// Stored for the summary; the user's DefaultExceptionForMinusWorkingTimeAccount is not
        /// exposed here.
        /// </summary>
        [DataMember]
        public bool ExceptionForMinusWorkingTimeAccount { get; set; }

        /// <summary>
        /// FixedSalaryTypeNo, HourlyWageTypeNo and the other TypeNo pass-throughs read User, which
        /// inherits them from ReportSalaryExportDto.
        /// </summary>
        [IgnoreDataMember]
        public string FixedSalaryTypeNo { get { return User.FixedSalaryTypeNo; } }

        /// <summary>
        /// Each weekday has an estimated work time and a has-to-work flag, and both are read from
        /// WorkModel.
        /// </summary>
        [IgnoreDataMember]
        public double FridayEstimatedWorkTime { get { return WorkModel.FridayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool FridayHasToWork { get { return WorkModel.FridayHasToWork; } }

        [DataMember]
        public bool HasInMonthOvertimeLimit { get; set; }

        [IgnoreDataMember]
        public bool HasOtherJobs { get { return User.HasOtherJobs; } }

        /// <summary>
        /// Always a number here because it reads the non-nullable ReportUserDto.HourlyWage;
        /// ReportSalaryTimeDto keeps its own nullable HourlyWage on each line.
        /// </summary>
        [IgnoreDataMember]
        public double HourlyWage { get { return User.HourlyWage; } }

        [IgnoreDataMember]
        public string HourlyWageTypeNo { get { return User.HourlyWageTypeNo; } }

        /// <summary>
        /// Weekly hours and workdays come in plain and Regular variants from WorkModel, matching
        /// the stored EstimatedWorktimePerMonth and EstimatedWorktimePerMonthRegular pair.
        /// </summary>
        [IgnoreDataMember]
        public double HoursPerWeek { get { return WorkModel.HoursPerWeek; } }

        [IgnoreDataMember]
        public double HoursPerWeekRegular { get { return WorkModel.HoursPerWeekRegular; } }

        [IgnoreDataMember]
        public string InsurancePolicyNumber { get { return User.InsurancePolicyNumber; } }

        [IgnoreDataMember]
        public string InternationalBankAccountNumber { get { return User.InternationalBankAccountNumber; } }

        /// <summary>
        /// The role flags IsEmployee, IsFreelancer, IsShiftworker and IsWageworker are stored on
        /// the summary, while the matching ByDefault variants read User.
        /// </summary>
        [DataMember]
        public bool IsEmployee { get; set; }

        [DataMember]
        public bool IsFreelancer { get; set; }

        [IgnoreDataMember]
        public bool IsMainJob { get { return User.IsMainJob; } }

        [DataMember]
        public bool IsPaidOvertimeCalculated { get; set; }

        [DataMember]
        public bool IsPaidTimeCalculated { get; set; }

        [DataMember]
        public bool IsShiftworker { get; set; }

        [IgnoreDataMember]
        public bool IsShiftworkerByDefault { get { return User.IsShiftworkerByDefault; } }

        [IgnoreDataMember]
        public bool IsShortTimeWork { get { return WorkModel.IsShortTimeWork; } }

        [IgnoreDataMember]
        public bool IsUserInCoverage { get { return User.IsUserInCoverage; } }

        /// <summary>
        /// The three wage payment basis flags are stored next to WagePayment, and within this class
        /// they are independent of it.
        /// </summary>
        [DataMember]
        public bool IsWagePaymentBasedOnFixedQuotaOfHours { get; set; }

        [DataMember]
        public bool IsWagePaymentBasedOnMaxQuotaOfHours { get; set; }

        [DataMember]
        public bool IsWagePaymentBasedOnWorkingTimeModel { get; set; }

        [DataMember]
        public bool IsWageworker { get; set; }

        [IgnoreDataMember]
        public bool IsWageworkerByDefault { get { return User.IsWageworkerByDefault; } }

        [IgnoreDataMember]
        public string JobDescription { get { return User.JobDescription; } }

        [IgnoreDataMember]
        public DateTime? LastSyncTime { get { return User.LastSyncTime; } }

        /// <summary>
        /// Leave for the month is stored in hours and days; the yearly leave figures below come
        /// from YearlySummary.
        /// </summary>
        [DataMember]
        public double Leave { get; set; }

        [DataMember]
        public double LeaveAsDays { get; set; }

        /// <summary>
        /// YearlySummary splits the yearly leave figures by period (InYear, NewPeriod,
        /// UntilExpiration), and this class passes each one through unchanged.
        /// </summary>
        [IgnoreDataMember]
        public double LeaveAsDaysInYear { get { return YearlySummary.LeaveAsDaysInYear; } }

        [IgnoreDataMember]
        public double LeaveAsDaysInYearNewPeriod { get { return YearlySummary.LeaveAsDaysInYearNewPeriod; } }

        [IgnoreDataMember]
        public double LeaveAsDaysInYearUntilExpiration { get { return YearlySummary.LeaveAsDaysInYearUntilExpiration; } }

        [IgnoreDataMember]
        public LeaveCalculation LeaveCalculation { get { return YearlySummary.LeaveCalculation; } }

        [IgnoreDataMember]
        public LeaveCarryForward LeaveCarryForward { get { return YearlySummary.LeaveCarryForward; } }

        [IgnoreDataMember]
        public LeaveExpiration LeaveExpiration { get { return YearlySummary.LeaveExpiration; } }

        [IgnoreDataMember]
        public DateTime LeaveExpirationDate { get { return YearlySummary.LeaveExpirationDate; } }

        [IgnoreDataMember]
        public double LeaveInYear { get { return YearlySummary.LeaveInYear; } }

        [IgnoreDataMember]
        public double LeaveInYearNewPeriod { get { return YearlySummary.LeaveInYearNewPeriod; } }

        [IgnoreDataMember]
        public double LeaveInYearUntilExpiration { get { return YearlySummary.LeaveInYearUntilExpiration; } }

        [IgnoreDataMember]
        public double LeavePerDay { get { return YearlySummary.LeavePerDay; } }

        /// <summary>
        /// LeaveSettting comes from User, whereas LeaveCalculation, LeaveCarryForward and
        /// LeaveExpiration come from YearlySummary.
        /// </summary>
        [IgnoreDataMember]
        public LeaveSettting LeaveSettting { get { return User.LeaveSettting; } }

        [IgnoreDataMember]
        public string LeaveTypeNo { get { return User.LeaveTypeNo; } }

        /// <summary>
        /// Stored on the summary; ReportUserDto separately has LockedUpTo, which is not read here.
        /// </summary>
        [DataMember]
        public bool Locked { get; set; }

        [IgnoreDataMember]
        public string LogonName { get { return User.LogonName; } }

        /// <summary>
        /// Stored for the summary; the user's DefaultLowerOvertimeLimit is not exposed here.
        /// </summary>
        [DataMember]
        public double LowerOvertimeLimit { get; set; }

        /// <summary>
        /// MaxPaidTime and PaidTime are nullable stored values, so null means no value rather than
        /// zero hours.
        /// </summary>
        [DataMember]
        public double? MaxPaidTime { get; set; }

        [DataMember]
        public double MaximumOvertime { get; set; }

        [DataMember]
        public double MissingHourCompensation { get; set; }

        [IgnoreDataMember]
        public double MondayEstimatedWorkTime { get { return WorkModel.MondayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool MondayHasToWork { get { return WorkModel.MondayHasToWork; } }

        [DataMember]
        public int Month { get; set; }

        [DataMember]
        public double MorningSurchargeTime { get; set; }

        [IgnoreDataMember]
        public string Nationality { get { return User.Nationality; } }

        /// <summary>
        /// Night surcharge is held in three forms (core time, time, and complete), each stored
        /// separately and none derived from the others here.
        /// </summary>
        [DataMember]
        public double NightSurchargeCoreTime { get; set; }

        [DataMember]
        public double NightSurchargeTime { get; set; }

        [DataMember]
        public double NightSurchargeTimeComplete { get; set; }

        /// <summary>
        /// Overtime, PreviousMonthOvertime, TakenOvertime, TotalOvertime and the surcharged
        /// variants are all stored, whereas PreviousOvertime reads User.
        /// </summary>
        [DataMember]
        public double Overtime { get; set; }

        [DataMember]
        public OvertimeCutMode OvertimeCutMode { get; set; }

        [DataMember]
        public double OvertimeStartsAt { get; set; }

        [IgnoreDataMember]
        public string OvertimeTypeNo { get { return User.OvertimeTypeNo; } }

        [DataMember]
        public double PaidBankHoliday { get; set; }

        [DataMember]
        public double PaidLeave { get; set; }

        [IgnoreDataMember]
        public string PaidOfficialBankHolidayTypeNo { get { return User.PaidOfficialBankHolidayTypeNo; } }

        [DataMember]
        public double PaidOvertime { get; set; }

        [IgnoreDataMember]
        public string PaidOvertimeTypeNo { get { return User.PaidOvertimeTypeNo; } }

        [DataMember]
        public double PaidSick { get; set; }

        [DataMember]
        public double? PaidTime { get; set; }

        [IgnoreDataMember]
        public string PersonnelNumber { get { return User.PersonnelNumber; } }

        /// <summary>
        /// Previous aggregated sickness comes in four stored values: hours and days, each for paid
        /// and not paid.
        /// </summary>
        [DataMember]
        public double PreviousAggregatedSick { get; set; }

        [DataMember]
        public double PreviousAggregatedSickAsDays { get; set; }

        [DataMember]
        public double PreviousAggregatedSickNotPaid { get; set; }

        [DataMember]
        public double PreviousAggregatedSickNotPaidAsDays { get; set; }

        [DataMember]
        public double PreviousMonthOvertime { get; set; }

        /// <summary>
        /// Reads User, unlike PreviousMonthOvertime, which is stored on the summary.
        /// </summary>
        [IgnoreDataMember]
        public double PreviousOvertime { get { return User.PreviousOvertime; } }

        [DataMember]
        public double? PreviousRemainingLeave { get; set; }

        [DataMember]
        public double PreviousRemainingLeaveAsDays { get; set; }

        [IgnoreDataMember]
        public double PreviousSickdays { get { return User.PreviousSickdays; } }

        [IgnoreDataMember]
        public string PrivatePostalAddress { get { return User.PrivatePostalAddress; } }

        [DataMember]
        public double PublicHolidayWorkTime { get; set; }

        [DataMember]
        public Guid RegionId { get; set; }

        [DataMember]
        public string RegionName { get; set; }

        /// <summary>
        /// Remaining leave for the new period and until expiration reads YearlySummary, with
        /// nullable hour values and non-nullable day values. PreviousRemainingLeave is the stored
        /// counterpart on the summary.
        /// </summary>
        [IgnoreDataMember]
        public double RemainingLeaveAsDaysNewPeriod { get { return YearlySummary.RemainingLeaveAsDaysNewPeriod; } }

        [IgnoreDataMember]
        public double RemainingLeaveAsDaysUntilExpiration { get { return YearlySummary.RemainingLeaveAsDaysUntilExpiration; } }

        [IgnoreDataMember]
        public double? RemainingLeaveNewPeriod { get { return YearlySummary.RemainingLeaveNewPeriod; } }

        [IgnoreDataMember]
        public double? RemainingLeaveUntilExpiration { get { return YearlySummary.RemainingLeaveUntilExpiration; } }

        [DataMember]
        public double RemoteWork { get; set; }

        [DataMember]
        public double RemoteWorkAsDays { get; set; }

        /// <summary>
        /// The summary holds no rights of its own; this returns User.Rights.
        /// </summary>
        [IgnoreDataMember]
        public UserRights Rights { get { return User.Rights; } }

        [IgnoreDataMember]
        public double Salary { get { return User.Salary; } }

        [IgnoreDataMember]
        public double SaturdayEstimatedWorkTime { get { return WorkModel.SaturdayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool SaturdayHasToWork { get { return WorkModel.SaturdayHasToWork; } }

        /// <summary>
        /// Saturday work is stored as a total plus separate AM and PM parts, and this class does
        /// not check that the parts add up to the total.
        /// </summary>
        [DataMember]
        public double SaturdayWorkTime { get; set; }

        [DataMember]
        public double SaturdayWorkTimeAm { get; set; }

        [DataMember]
        public double SaturdayWorkTimePm { get; set; }

        [IgnoreDataMember]
        public string SaveAsName { get { return User.SaveAsName; } }

        [DataMember]
        public double ShortTimeWork { get; set; }

        [IgnoreDataMember]
        public string ShortTimeWorkTypeNo { get { return User.ShortTimeWorkTypeNo; } }

        /// <summary>
        /// Sickness is kept as Sick, SickNotPaid and SickComplete, each with an AsDays partner; the
        /// yearly day totals read YearlySummary.
        /// </summary>
        [DataMember]
        public double Sick { get; set; }

        [DataMember]
        public double SickAsDays { get; set; }

        [IgnoreDataMember]
        public double SickAsDaysInYear { get { return YearlySummary.SickAsDaysInYear; } }

        [DataMember]
        public double SickComplete { get; set; }

        [DataMember]
        public double SickCompleteAsDays { get; set; }

        [IgnoreDataMember]
        public double SickCompleteAsDaysInYear { get { return YearlySummary.SickCompleteAsDaysInYear; } }

        [DataMember]
        public double SickNotPaid { get; set; }

        [DataMember]
        public double SickNotPaidAsDays { get; set; }

        [IgnoreDataMember]
        public double SickNotPaidAsDaysInYear { get { return YearlySummary.SickNotPaidAsDaysInYear; } }

        [IgnoreDataMember]
        public string SicknessTypeNo { get { return User.SicknessTypeNo; } }

        [DataMember]
        public double Sparetime { get; set; }

        [DataMember]
        public double SpecialLeave { get; set; }

        [DataMember]
        public double SpecialLeaveAsDays { get; set; }

        [IgnoreDataMember]
        public string SpecialLeaveTypeNo { get { return User.SpecialLeaveTypeNo; } }

        [IgnoreDataMember]
        public DateTime StartOfYearlySummary { get { return YearlySummary.StartOfYearlySummary; } }

        [IgnoreDataMember]
        public string StatisticLeaveAsDaysTypeNo { get { return User.StatisticLeaveAsDaysTypeNo; } }

        [IgnoreDataMember]
        public string StatisticRemainingLeaveAsDaysTypeNo { get { return User.StatisticRemainingLeaveAsDaysTypeNo; } }

        [IgnoreDataMember]
        public string StatisticSickAsDaysTypeNo { get { return User.StatisticSickAsDaysTypeNo; } }

        [IgnoreDataMember]
        public string StatisticWorkAccountTypeNo { get { return User.StatisticWorkAccountTypeNo; } }

        /// <summary>
        /// SummaryId is a stored Guid separate from UserId, which is read through User.
        /// </summary>
        [DataMember]
        public Guid SummaryId { get; set; }

        [IgnoreDataMember]
        public double SundayEstimatedWorkTime { get { return WorkModel.SundayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool SundayHasToWork { get { return WorkModel.SundayHasToWork; } }

        [DataMember]
        public double SundayWorkTime { get; set; }

        [DataMember]
        public double SurchargedCompleteOvertime { get; set; }

        [DataMember]
        public double SurchargedOvertime { get; set; }

        [DataMember]
        public double TakenOvertime { get; set; }

        [IgnoreDataMember]
        public Guid TeamId { get { return User.TeamId; } }

        [IgnoreDataMember]
        public string TemporaryHourlyWageTypeNo { get { return User.TemporaryHourlyWageTypeNo; } }

        [IgnoreDataMember]
        public double ThursdayEstimatedWorkTime { get { return WorkModel.ThursdayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool ThursdayHasToWork { get { return WorkModel.ThursdayHasToWork; } }

        [IgnoreDataMember]
        public string TimeZone { get { return User.TimeZone; } }

        [DataMember]
        public double TotalOvertime { get; set; }

        [DataMember]
        public double TotalTime { get; set; }

        [IgnoreDataMember]
        public double TuesdayEstimatedWorkTime { get { return WorkModel.TuesdayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool TuesdayHasToWork { get { return WorkModel.TuesdayHasToWork; } }

        [DataMember]
        public double UnpaidTime { get; set; }

        /// <summary>
        /// User is not serialized on its own: it is always YearlySummary.User. If YearlySummary is
        /// null, there is no user and every user pass-through throws.
        /// </summary>
        [IgnoreDataMember]
        public ReportUserDto User { get { return YearlySummary.User; } }

        [IgnoreDataMember]
        public UserAccountType UserAccountType { get { return User.UserAccountType; } }

        [IgnoreDataMember]
        public string UserCode { get { return User.UserCode; } }

        [IgnoreDataMember]
        public Guid UserId { get { return User.UserId; } }

        [IgnoreDataMember]
        public string UserName { get { return User.UserName; } }

        /// <summary>
        /// Reads WorkModel, as do the weekday and weekly values around it.
        /// </summary>
        [IgnoreDataMember]
        public DateTime ValidSince { get { return WorkModel.ValidSince; } }

        [DataMember]
        public WagePayment WagePayment { get; set; }

        [IgnoreDataMember]
        public double WednesdayEstimatedWorkTime { get { return WorkModel.WednesdayEstimatedWorkTime; } }

        [IgnoreDataMember]
        public bool WednesdayHasToWork { get { return WorkModel.WednesdayHasToWork; } }

        [DataMember]
        public double? WithinCalcPaidOvertime { get; set; }

        /// <summary>
        /// WorkContract and WagePayment are stored enum values, separate from the user's
        /// DefaultWorkContract and DefaultWagePayment.
        /// </summary>
        [DataMember]
        public WorkContract WorkContract { get; set; }

        /// <summary>
        /// WorkModel is serialized directly and backs DisplayName, ValidSince and all weekday and
        /// weekly values, so it must be set before any of them is read.
        /// </summary>
        [DataMember]
        public ReportWorkModelDto WorkModel { get; set; }

        [IgnoreDataMember]
        public double WorkdaysPerWeek { get { return WorkModel.WorkdaysPerWeek; } }

        [IgnoreDataMember]
        public double WorkdaysPerWeekRegular { get { return WorkModel.WorkdaysPerWeekRegular; } }

        /// <summary>
        /// Worktime and WorktimeOffset are stored as given; the offset is not applied to Worktime
        /// anywhere in this class.
        /// </summary>
        [DataMember]
        public double Worktime { get; set; }

        [DataMember]
        public double WorktimeOffset { get; set; }

        [DataMember]
        public int Year { get; set; }

        /// <summary>
        /// YearlySummary is serialized directly and carries the user, so it must be set before any
        /// user or yearly pass-through is read.
        /// </summary>
        [DataMember]
        public ReportYearlySummaryDto YearlySummary { get; set; }
    }
}
