using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportSummaryDto : ReportAuditEntityDto, IReportSummary
    {
        [DataMember]
        public double? AdditionalLeave { get; set; }

        [DataMember]
        public double AdditionalLeaveAsDays { get; set; }

        [DataMember]
        public double? AnnualLeave { get; set; }

        [DataMember]
        public double AnnualLeaveAsDays { get; set; }

        [DataMember]
        public double BankHoliday { get; set; }

        [DataMember]
        public double BankHolidayAsDays { get; set; }

        [DataMember]
        public string BankIdentifierCode { get; set; }

        [DataMember]
        public string BankingInstitut { get; set; }

        [DataMember]
        public string BirthName { get; set; }

        [DataMember]
        public DateTime? Birthday { get; set; }

        [DataMember]
        public string Birthplace { get; set; }

        [DataMember]
        public Guid BranchId { get; set; }

        [DataMember]
        public double Breaktime { get; set; }

        [DataMember]
        public double CalculatedOvertime { get; set; }

        [DataMember]
        public double ConvertedLeaveAsDaysMonthly { get; set; }

        [DataMember]
        public double? ConvertedLeaveMonthly { get; set; }

        [DataMember]
        public Guid CountryId { get; set; }

        [DataMember]
        public string CountryName { get; set; }

        [DataMember]
        public double CutTime { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public DateTime? DateOfJoining { get; set; }

        [DataMember]
        public double DecreasePaidTime { get; set; }

        [DataMember]
        public double DefaultAdditionalLeaveAsDays { get; set; }

        [DataMember]
        public double? DefaultAnnualLeave { get; set; }

        [DataMember]
        public double DefaultAnnualLeaveAsDays { get; set; }

        [DataMember]
        public DateTime DefaultBeginOfWork { get; set; }

        [DataMember]
        public double DefaultChargingJourneyTime { get; set; }

        [DataMember]
        public bool DefaultIsPaidOvertimeCalculated { get; set; }

        [DataMember]
        public LeaveCalculation DefaultLeaveCalculation { get; set; }

        [DataMember]
        public LeaveCarryForward DefaultLeaveCarryForward { get; set; }

        [DataMember]
        public LeaveExpiration DefaultLeaveExpiration { get; set; }

        [DataMember]
        public double DefaultLeavePerDay { get; set; }

        [DataMember]
        public double DefaultMaximumOvertime { get; set; }

        [DataMember]
        public OvertimeCutMode DefaultOvertimeCutMode { get; set; }

        [DataMember]
        public double DefaultOvertimeStartsAt { get; set; }

        [DataMember]
        public double DefaultRemainingLeaveAsDays { get; set; }

        [DataMember]
        public Guid DepartmentId { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public double Drivetime { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public double? EndCalcPaidOvertime { get; set; }

        [DataMember]
        public DateTime EndOfYearlySummary { get; set; }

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

        [DataMember]
        public bool ExceptionForMinusWorkingTimeAccount { get; set; }

        [DataMember]
        public string FixedSalaryTypeNo { get; set; }

        [DataMember]
        public double FridayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool FridayHasToWork { get; set; }

        [DataMember]
        public bool HasInMonthOvertimeLimit { get; set; }

        [DataMember]
        public bool HasOtherJobs { get; set; }

        [DataMember]
        public double HourlyWage { get; set; }

        [DataMember]
        public string HourlyWageTypeNo { get; set; }

        [DataMember]
        public double HoursPerWeek { get; set; }

        [DataMember]
        public double HoursPerWeekRegular { get; set; }

        [DataMember]
        public string InsurancePolicyNumber { get; set; }

        [DataMember]
        public string InternationalBankAccountNumber { get; set; }

        [DataMember]
        public bool IsEmployee { get; set; }

        [DataMember]
        public bool IsFreelancer { get; set; }

        [DataMember]
        public bool IsMainJob { get; set; }

        [DataMember]
        public bool IsPaidOvertimeCalculated { get; set; }

        [DataMember]
        public bool IsPaidTimeCalculated { get; set; }

        [DataMember]
        public bool IsShiftworker { get; set; }

        [DataMember]
        public bool IsShiftworkerByDefault { get; set; }

        [DataMember]
        public bool IsShortTimeWork { get; set; }

        [DataMember]
        public bool IsUserInCoverage { get; set; }

        [DataMember]
        public bool IsWagePaymentBasedOnFixedQuotaOfHours { get; set; }

        [DataMember]
        public bool IsWagePaymentBasedOnMaxQuotaOfHours { get; set; }

        [DataMember]
        public bool IsWagePaymentBasedOnWorkingTimeModel { get; set; }

        [DataMember]
        public bool IsWageworker { get; set; }

        [DataMember]
        public bool IsWageworkerByDefault { get; set; }

        [DataMember]
        public string JobDescription { get; set; }

        [DataMember]
        public DateTime? LastSyncTime { get; set; }

        [DataMember]
        public double Leave { get; set; }

        [DataMember]
        public double LeaveAsDays { get; set; }

        [DataMember]
        public double LeaveAsDaysInYear { get; set; }

        [DataMember]
        public double LeaveAsDaysInYearNewPeriod { get; set; }

        [DataMember]
        public double LeaveAsDaysInYearUntilExpiration { get; set; }

        [DataMember]
        public LeaveCalculation LeaveCalculation { get; set; }

        [DataMember]
        public LeaveCarryForward LeaveCarryForward { get; set; }

        [DataMember]
        public LeaveExpiration LeaveExpiration { get; set; }

        [DataMember]
        public DateTime LeaveExpirationDate { get; set; }

        [DataMember]
        public double LeaveInYear { get; set; }

        [DataMember]
        public double LeaveInYearNewPeriod { get; set; }

        [DataMember]
        public double LeaveInYearUntilExpiration { get; set; }

        [DataMember]
        public double LeavePerDay { get; set; }

        [DataMember]
        public LeaveSettting LeaveSettting { get; set; }

        [DataMember]
        public string LeaveTypeNo { get; set; }

        [DataMember]
        public bool Locked { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public double LowerOvertimeLimit { get; set; }

        [DataMember]
        public double? MaxPaidTime { get; set; }

        [DataMember]
        public double MaximumOvertime { get; set; }

        [DataMember]
        public double MissingHourCompensation { get; set; }

        [DataMember]
        public double MondayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool MondayHasToWork { get; set; }

        [DataMember]
        public int Month { get; set; }

        [DataMember]
        public double MorningSurchargeTime { get; set; }

        [DataMember]
        public string Nationality { get; set; }

        [DataMember]
        public double NightSurchargeCoreTime { get; set; }

        [DataMember]
        public double NightSurchargeTime { get; set; }

        [DataMember]
        public double NightSurchargeTimeComplete { get; set; }

        [DataMember]
        public double Overtime { get; set; }

        [DataMember]
        public OvertimeCutMode OvertimeCutMode { get; set; }

        [DataMember]
        public double OvertimeStartsAt { get; set; }

        [DataMember]
        public string OvertimeTypeNo { get; set; }

        [DataMember]
        public double PaidBankHoliday { get; set; }

        [DataMember]
        public double PaidLeave { get; set; }

        [DataMember]
        public string PaidOfficialBankHolidayTypeNo { get; set; }

        [DataMember]
        public double PaidOvertime { get; set; }

        [DataMember]
        public string PaidOvertimeTypeNo { get; set; }

        [DataMember]
        public double PaidSick { get; set; }

        [DataMember]
        public double? PaidTime { get; set; }

        [DataMember]
        public string PersonnelNumber { get; set; }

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

        [DataMember]
        public double PreviousOvertime { get; set; }

        [DataMember]
        public double? PreviousRemainingLeave { get; set; }

        [DataMember]
        public double PreviousRemainingLeaveAsDays { get; set; }

        [DataMember]
        public double PreviousSickdays { get; set; }

        [DataMember]
        public string PrivatePostalAddress { get; set; }

        [DataMember]
        public double PublicHolidayWorkTime { get; set; }

        [DataMember]
        public Guid RegionId { get; set; }

        [DataMember]
        public string RegionName { get; set; }

        [DataMember]
        public double RemainingLeaveAsDaysNewPeriod { get; set; }

        [DataMember]
        public double RemainingLeaveAsDaysUntilExpiration { get; set; }

        [DataMember]
        public double? RemainingLeaveNewPeriod { get; set; }

        [DataMember]
        public double? RemainingLeaveUntilExpiration { get; set; }

        [DataMember]
        public double RemoteWork { get; set; }

        [DataMember]
        public double RemoteWorkAsDays { get; set; }

        [DataMember]
        public UserRights Rights { get; set; }

        [DataMember]
        public double Salary { get; set; }

        [DataMember]
        public double SaturdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool SaturdayHasToWork { get; set; }

        [DataMember]
        public double SaturdayWorkTime { get; set; }

        [DataMember]
        public double SaturdayWorkTimeAm { get; set; }

        [DataMember]
        public double SaturdayWorkTimePm { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public double ShortTimeWork { get; set; }

        [DataMember]
        public string ShortTimeWorkTypeNo { get; set; }

        [DataMember]
        public double Sick { get; set; }

        [DataMember]
        public double SickAsDays { get; set; }

        [DataMember]
        public double SickAsDaysInYear { get; set; }

        [DataMember]
        public double SickComplete { get; set; }

        [DataMember]
        public double SickCompleteAsDays { get; set; }

        [DataMember]
        public double SickCompleteAsDaysInYear { get; set; }

        [DataMember]
        public double SickNotPaid { get; set; }

        [DataMember]
        public double SickNotPaidAsDays { get; set; }

        [DataMember]
        public double SickNotPaidAsDaysInYear { get; set; }

        [DataMember]
        public string SicknessTypeNo { get; set; }

        [DataMember]
        public double Sparetime { get; set; }

        [DataMember]
        public double SpecialLeave { get; set; }

        [DataMember]
        public double SpecialLeaveAsDays { get; set; }

        [DataMember]
        public string SpecialLeaveTypeNo { get; set; }

        [DataMember]
        public DateTime StartOfYearlySummary { get; set; }

        [DataMember]
        public string StatisticLeaveAsDaysTypeNo { get; set; }

        [DataMember]
        public string StatisticRemainingLeaveAsDaysTypeNo { get; set; }

        [DataMember]
        public string StatisticSickAsDaysTypeNo { get; set; }

        [DataMember]
        public string StatisticWorkAccountTypeNo { get; set; }

        [DataMember]
        public Guid SummaryId { get; set; }

        [DataMember]
        public double SundayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool SundayHasToWork { get; set; }

        [DataMember]
        public double SundayWorkTime { get; set; }

        [DataMember]
        public double SurchargedCompleteOvertime { get; set; }

        [DataMember]
        public double SurchargedOvertime { get; set; }

        [DataMember]
        public double TakenOvertime { get; set; }

        [DataMember]
        public Guid TeamId { get; set; }

        [DataMember]
        public string TemporaryHourlyWageTypeNo { get; set; }

        [DataMember]
        public double ThursdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool ThursdayHasToWork { get; set; }

        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public double TotalOvertime { get; set; }

        [DataMember]
        public double TotalTime { get; set; }

        [DataMember]
        public double TuesdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool TuesdayHasToWork { get; set; }

        [DataMember]
        public double UnpaidTime { get; set; }

        [DataMember]
        public ReportUserDto User { get; set; }

        [DataMember]
        public UserAccountType UserAccountType { get; set; }

        [DataMember]
        public string UserCode { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public DateTime ValidSince { get; set; }

        [DataMember]
        public WagePayment WagePayment { get; set; }

        [DataMember]
        public double WednesdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool WednesdayHasToWork { get; set; }

        [DataMember]
        public double? WithinCalcPaidOvertime { get; set; }

        [DataMember]
        public WorkContract WorkContract { get; set; }

        [DataMember]
        public ReportWorkModelDto WorkModel { get; set; }

        [DataMember]
        public double WorkdaysPerWeek { get; set; }

        [DataMember]
        public double WorkdaysPerWeekRegular { get; set; }

        [DataMember]
        public double Worktime { get; set; }

        [DataMember]
        public double WorktimeOffset { get; set; }

        [DataMember]
        public int Year { get; set; }

        [DataMember]
        public ReportYearlySummaryDto YearlySummary { get; set; }
    }
}
