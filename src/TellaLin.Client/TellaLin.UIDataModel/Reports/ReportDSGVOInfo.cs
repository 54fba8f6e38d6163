/*
 * Exposes a report row of per-user data by wrapping an IReportDSGVOInfo and forwarding every
 * property read to it. This lets the data sit in the ReportEntity hierarchy and carry custom
 * fields next to the wrapped values. Nothing is copied or converted: each getter reads the wrapped
 * object at call time, so later changes to it show through. The custom-field list comes from
 * ReportEntity and starts empty; the wrapped object does not fill it.
 */
using System;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.UIDataModel.Reports
{
    [Serializable]
    public class ReportDSGVOInfo : ReportEntity, IReportDSGVOInfo
    {
        /// <summary>
        /// The only source for every property, held by reference and never replaced after
        /// construction. Every getter dereferences it, so a null here surfaces as a
        /// NullReferenceException on the first property read, not in the constructor.
        /// </summary>
        private readonly IReportDSGVOInfo info;

        /// <summary>
        /// Accepts info without checking it. Each new wrapper gets its own empty custom-field list
        /// from ReportEntity, even if the same info object was wrapped before.
        /// </summary>
        public ReportDSGVOInfo(IReportDSGVOInfo info)
        {
            this.info = info;
        }

        /// <summary>
        /// Fills the abstract Id of ReportEntity, so identity follows the wrapped record. Two
        /// wrappers around the same info report the same Id while keeping separate custom-field
        /// lists.
        /// </summary>
        public override Guid Id => info.Id;
        /// <summary>
        /// Read from a different member of info than Id, and the code never ties the two together,
        /// so callers must not assume they are equal.
        /// </summary>
        public Guid UserId => info.UserId;
        public string LogonName => info.LogonName;
        public string UserName => info.UserName;
        public string PersonnelNumber => info.PersonnelNumber;
        public double DefaultOvertimeStartsAt => info.DefaultOvertimeStartsAt;
        public bool DefaultExceptionForMinusWorkingTimeAccount => info.DefaultExceptionForMinusWorkingTimeAccount;
        public LeaveCarryForward DefaultLeaveCarryForward => info.DefaultLeaveCarryForward;
        public LeaveExpiration DefaultLeaveExpiration => info.DefaultLeaveExpiration;
        public UserRights Rights => info.Rights;
        public OvertimeCutMode DefaultOvertimeCutMode => info.DefaultOvertimeCutMode;
        public bool DefaultIsPaidOvertimeCalculated => info.DefaultIsPaidOvertimeCalculated;
        public DateTime DefaultBeginOfWork => info.DefaultBeginOfWork;
        public double PreviousOvertime => info.PreviousOvertime;
        public double PreviousSickdays => info.PreviousSickdays;
        /// <summary>
        /// Forwarded as stored, unlike ReportLeadingUser, which builds its SaveAsName from the user
        /// name and logon name.
        /// </summary>
        public string SaveAsName => info.SaveAsName;

        public double DefaultChargingJourneyTime => info.DefaultChargingJourneyTime;
        public Guid DefaultRegionId => info.DefaultRegionId;
        public string DefaultRegion => info.DefaultRegion;
        public Guid DefaultCountryId => info.DefaultCountryId;
        public string DefaultCountry => info.DefaultCountry;
        public double DefaultAnnualLeaveAsDays => info.DefaultAnnualLeaveAsDays;
        /// <summary>
        /// Nullable values such as this one pass through as null; no fallback to the AsDays
        /// counterpart is applied here.
        /// </summary>
        public double? DefaultAnnualLeave => info.DefaultAnnualLeave;

        public LeaveCalculation DefaultLeaveCalculation => info.DefaultLeaveCalculation;
        public LeaveCalculation DefaultPreviousLeaveCalculation => info.DefaultPreviousLeaveCalculation;
        public double DefaultLeavePerDay => info.DefaultLeavePerDay;
        public double? DefaultPaidTime => info.DefaultPaidTime;

        public WagePayment DefaultWagePayment => info.DefaultWagePayment;
        public double DefaultLowerOvertimeLimit => info.DefaultLowerOvertimeLimit;
        public bool IsDefaultWagePaymentBasedOnWorkingTimeModel => info.IsDefaultWagePaymentBasedOnWorkingTimeModel;
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours => info.IsDefaultWagePaymentBasedOnFixedQuotaOfHours;
        public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours => info.IsDefaultWagePaymentBasedOnMaxQuotaOfHours;
        public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit => info.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit;
        public double DefaultMaximumOvertime => info.DefaultMaximumOvertime;

        public LeaveSettting LeaveSettting => info.LeaveSettting;
        public double DefaultRemainingLeaveAsDays => info.DefaultRemainingLeaveAsDays;
        public double DefaultAdditionalLeaveAsDays => info.DefaultAdditionalLeaveAsDays;

        public DateTime? LastSyncTime => info.LastSyncTime;

        public UserAccountType UserAccountType => info.UserAccountType;
        /// <summary>
        /// From here on the wrapper also exposes contact, personal, banking and pay values. They
        /// are returned exactly as the wrapped object holds them, with no masking or formatting at
        /// this layer.
        /// </summary>
        public string Email => info.Email;
        public bool IsUserInCoverage => info.IsUserInCoverage;
        public string TimeZone => info.TimeZone;
        public string BirthName => info.BirthName;
        public string PrivatePostalAddress => info.PrivatePostalAddress;
        public DateTime? Birthday => info.Birthday;
        public string Birthplace => info.Birthplace;
        public string Nationality => info.Nationality;
        public DateTime? DateOfJoining => info.DateOfJoining;
        public string InsurancePolicyNumber => info.InsurancePolicyNumber;
        public bool IsMainJob => info.IsMainJob;
        public bool HasOtherJobs => info.HasOtherJobs;
        public string JobDescription => info.JobDescription;
        public string BankingInstitut => info.BankingInstitut;
        public string InternationalBankAccountNumber => info.InternationalBankAccountNumber;
        public string BankIdentifierCode => info.BankIdentifierCode;
        public double HourlyWage => info.HourlyWage;
        public double Salary => info.Salary;

        /// <summary>
        /// The IsXxxByDefault flags below are read separately from DefaultWorkContract; this class
        /// neither derives one from the other nor checks that they agree.
        /// </summary>
        public WorkContract DefaultWorkContract => info.DefaultWorkContract;
        public bool IsEmployeeByDefault => info.IsEmployeeByDefault;
        public bool IsFreelancerByDefault => info.IsFreelancerByDefault;
        public bool IsWageworkerByDefault => info.IsWageworkerByDefault;
        public bool IsShiftworkerByDefault => info.IsShiftworkerByDefault;
        public double? DefaultAdditionalLeave => info.DefaultAdditionalLeave;
        public double? DefaultRemainingLeave => info.DefaultRemainingLeave;
        public double DefaultPreviousLeavePerDay => info.DefaultPreviousLeavePerDay;
        public DateTime? DateOfLeaving => info.DateOfLeaving;
        public string Team => info.Team;
        public string Department => info.Department;
        public string Branch => info.Branch;
        public string UserCode => info.UserCode;
        public Guid TeamId => info.TeamId;
        public Guid DepartmentId => info.DepartmentId;
        public Guid BranchId => info.BranchId;
        public string FurtherUserInformation => info.FurtherUserInformation;

        /// <summary>
        /// Nullable dates stay null when the wrapped object has none; no default date is
        /// substituted.
        /// </summary>
        public DateTime? FirstEntry => info.FirstEntry;
        public DateTime? LastEntry => info.LastEntry;
        public DateTime? LockedUpTo => info.LockedUpTo;

        /// <summary>
        /// These numbers are handed on without unit conversion or rounding, and the nullable
        /// night-shift and Saturday values keep their nulls.
        /// </summary>
        public double WorkdaysPerWeek => info.WorkdaysPerWeek;
        public double HoursPerWeek => info.HoursPerWeek;
        public double? NightShiftStartTime => info.NightShiftStartTime;
        public double? NightShiftEndTime1 => info.NightShiftEndTime1;
        public double? NightShiftEndTime2 => info.NightShiftEndTime2;
        public double? SaturdaySplitTime => info.SaturdaySplitTime;
        /// <summary>
        /// The TypeNo strings that follow are forwarded one to one. Nothing here validates or trims
        /// them, so empty or null strings reach the report unchanged.
        /// </summary>
        public string FixedSalaryTypeNo => info.FixedSalaryTypeNo;
        public string TemporaryHourlyWageTypeNo => info.TemporaryHourlyWageTypeNo;
        public string HourlyWageTypeNo => info.HourlyWageTypeNo;
        public string SicknessTypeNo => info.SicknessTypeNo;
        public string SicknessNotPaidTypeNo => info.SicknessNotPaidTypeNo;
        public string LeaveTypeNo => info.LeaveTypeNo;
        public string SpecialLeaveTypeNo => info.SpecialLeaveTypeNo;
        public string PaidOvertimeTypeNo => info.PaidOvertimeTypeNo;
        public string PaidOfficialBankHolidayTypeNo => info.PaidOfficialBankHolidayTypeNo;
        public string OfficialBankHolidayTypeNo => info.OfficialBankHolidayTypeNo;
        public string SaturdayWorkAmTypeNo => info.SaturdayWorkAmTypeNo;
        public string SaturdayWorkPmTypeNo => info.SaturdayWorkPmTypeNo;
        public string SundayWorkTypeNo => info.SundayWorkTypeNo;
        public string NightShiftTypeNo => info.NightShiftTypeNo;
        public string NightShiftCoreTypeNo => info.NightShiftCoreTypeNo;
        public string OvertimeTypeNo => info.OvertimeTypeNo;
        public string OnCallServiceTypeNo => info.OnCallServiceTypeNo;
        public string ShortTimeWorkTypeNo => info.ShortTimeWorkTypeNo;
        public string StatisticLeaveAsDaysTypeNo => info.StatisticLeaveAsDaysTypeNo;
        public string StatisticSickAsDaysTypeNo => info.StatisticSickAsDaysTypeNo;
        public string StatisticRemainingLeaveAsDaysTypeNo => info.StatisticRemainingLeaveAsDaysTypeNo;
        /// <summary>
        /// Because the class implements IReportDSGVOInfo directly, any member added to that
        /// interface needs a matching forwarding property here.
        /// </summary>
        public string StatisticWorkAccountTypeNo => info.StatisticWorkAccountTypeNo;
    }
}
