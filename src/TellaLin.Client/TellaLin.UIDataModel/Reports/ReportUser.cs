/*
 * Wraps one IReportUser for reporting by holding it in a single field and forwarding every
 * property read to it, while also implementing IReportUser itself so it can be used wherever that
 * interface is expected. Most properties carry a UIDescription attribute naming a resource class
 * and key, an access tag string, a Group string and, for some, IsDefault or a StringFormat. The
 * remaining properties forward without any attribute. Nothing is computed or cached except the
 * obsolete Employed flag, which combines three forwarded flags. Every getter reads the wrapped
 * object, so all data comes from the instance passed to the constructor.
 */
using System;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Resources;

namespace TellaLin.UIDataModel.Reports
{
  /// <summary>
  /// Marked serializable, so binary serialization also writes the wrapped user field, and that
  /// succeeds only if the object passed in is itself of a serializable type.
  /// </summary>
  [Serializable]
  public class ReportUser : ReportEntity, IReportUser, ICustomFields
  {
    /// <summary>
    /// The single source of every value exposed here. It is readonly, so it is fixed once a
    /// constructor finishes and cannot be replaced by another user later.
    /// </summary>
    private readonly IReportUser user;

    /// <summary>
    /// Leaves the wrapped user unset. Every getter dereferences that field, so reading any property
    /// requires an instance created through the other constructor.
    /// </summary>
    public ReportUser()
    {
    }

    /// <summary>
    /// Stores the given reference without a null check, so a null argument makes every later
    /// property read fail rather than this constructor.
    /// </summary>
    public ReportUser(IReportUser coveredUser)
    {
      user = coveredUser;
    }

    /// <summary>
    /// Overrides the base entity identifier by reading the wrapped user's Id. UserId below is
    /// forwarded separately and unchanged, so whether the two match depends only on the wrapped
    /// object.
    /// </summary>
    public override Guid Id
    {
      get { return user.Id; }
    }

    public Guid UserId
    {
      get { return user.UserId; }
    }

    #region Grp: BasicData

    /// <summary>
    /// Each UIDescription names the resource class and key for the column text, an access tag
    /// string and a Group. The Group value is a plain string in the attribute and is independent of
    /// the #region directives, which the compiler ignores.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "PersonnelNumber", "userProfiles@access", Group = "BasicData")]
    public string PersonnelNumber
    {
      get { return user.PersonnelNumber; }
    }

    [UIDescription(typeof(ReportUserRes), "UserName", "userProfiles@access", Group = "BasicData")]
    public string UserName
    {
      get { return user.UserName; }
    }

    /// <summary>
    /// IsDefault = true is set here and also on IsUserInCoverage, FirstEntry, LockedUpTo,
    /// LastEntry, Team, Department, Branch and Rights. UserName, Email and the other fields leave
    /// it unset.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "SaveAsName", "userProfiles@access", IsDefault = true, Group = "BasicData")]
    public string SaveAsName
    {
      get { return user.SaveAsName; }
    }

    [UIDescription(typeof(ReportUserRes), "Email", "userProfiles@access", Group = "BasicData")]
    public string Email
    {
      get { return user.Email; }
    }

    [UIDescription(typeof(ReportUserRes), "TimeZone", "userProfiles@access", Group = "BasicData")]
    public string TimeZone
    {
      get { return user.TimeZone; }
    }

    [UIDescription(typeof(ReportUserRes), "IsUserInCoverage", "userProfiles@access", IsDefault = true,
      Group = "BasicData")]
    public bool IsUserInCoverage
    {
      get { return user.IsUserInCoverage; }
    }

    /// <summary>
    /// Identifier properties like this one carry no UIDescription. The matching readable name
    /// property below carries the attribute instead.
    /// </summary>
    public Guid DefaultRegionId
    {
      get { return user.DefaultRegionId; }
    }

    /// <summary>
    /// Declared inside the BasicData region but tagged Group = "HolidayCalculation", as is
    /// DefaultCountry. The attribute string is what sets these two apart, not their placement in
    /// the file.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "DefaultRegion", "userProfiles@access", Group = "HolidayCalculation")]
    public string DefaultRegion
    {
      get { return user.DefaultRegion; }
    }

    public Guid DefaultCountryId
    {
      get { return user.DefaultCountryId; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultCountry", "userProfiles@access", Group = "HolidayCalculation")]
    public string DefaultCountry
    {
      get { return user.DefaultCountry; }
    }

    /// <summary>
    /// StringFormat "{0:d}" is a composite format using the current culture's short date pattern,
    /// so the time of day is not shown.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "FirstEntry", "summary@access", IsDefault = true, StringFormat = "{0:d}",
      Group = "RangeGroup")]
    public DateTime? FirstEntry
    {
      get { return user.FirstEntry; }
    }

    /// <summary>
    /// The C# literal becomes {0:MM\/yyyy}. The backslash makes the slash a literal character
    /// instead of the culture's date separator, so a value in March renders as "03/" followed by
    /// the four-digit year, with no day shown, whatever the culture.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "LockedUpTo", "summary@access", IsDefault = true, Group = "RangeGroup",
      StringFormat = "{0:MM\\/yyyy}")]
    public DateTime? LockedUpTo
    {
      get { return user.LockedUpTo; }
    }

    [UIDescription(typeof(ReportUserRes), "LastEntry", "summary@access", IsDefault = true, StringFormat = "{0:d}",
      Group = "RangeGroup")]
    public DateTime? LastEntry
    {
      get { return user.LastEntry; }
    }

    /// <summary>
    /// Uses the same argument twice, short date then short time separated by a space, so one
    /// DateTime yields both parts in the current culture's patterns.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "LastSyncTime", "userProfiles@access", StringFormat = "{0:d} {0:t}",
      Group = "RangeGroup")]
    public DateTime? LastSyncTime
    {
      get { return user.LastSyncTime; }
    }

    #endregion

    #region Grp: Corporate

    /// <summary>
    /// The corporate names use the userGroups@access tag rather than the profile tag. Their Guid
    /// counterparts further down carry no attribute.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "Team", "userGroups@access", IsDefault = true, Group = "CompanyGroup")]
    public string Team
    {
      get { return user.Team; }
    }

    [UIDescription(typeof(ReportUserRes), "Department", "userGroups@access", IsDefault = true,
      Group = "CompanyGroup")]
    public string Department
    {
      get { return user.Department; }
    }

    [UIDescription(typeof(ReportUserRes), "Branch", "userGroups@access", IsDefault = true, Group = "CompanyGroup")]
    public string Branch
    {
      get { return user.Branch; }
    }

    public Guid TeamId
    {
      get { return user.TeamId; }
    }

    public Guid DepartmentId
    {
      get { return user.DepartmentId; }
    }

    public Guid BranchId
    {
      get { return user.BranchId; }
    }

    /// <summary>
    /// Rights is the only property tagged permissions@access. It returns the UserRights value
    /// straight from the wrapped user.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "Rights", "permissions@access", IsDefault = true, Group = "PermissionGroup")]
    public UserRights Rights
    {
      get { return user.Rights; }
    }

    #endregion

    #region Grp: Technical

    /// <summary>
    /// Technical identifiers are forwarded unchanged like the rest, with no trimming or formatting
    /// applied here.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "LogonName", "userProfiles@access", Group = "TechGroup")]
    public string LogonName
    {
      get { return user.LogonName; }
    }

    [UIDescription(typeof(ReportUserRes), "UserCode", "userProfiles@access", Group = "TechGroup")]
    public string UserCode
    {
      get { return user.UserCode; }
    }

    #endregion

    #region Grp: Contract

    /// <summary>
    /// Numeric contract defaults are returned as raw double values, and no StringFormat is given
    /// for them in their attributes.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "DefaultChargingJourneyTime", "userProfiles@access", Group = "ContractGroup")]
    public double DefaultChargingJourneyTime
    {
      get { return user.DefaultChargingJourneyTime; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultWorkContract", "userProfiles@access", Group = "ContractGroup")]
    public WorkContract DefaultWorkContract
    {
      get { return user.DefaultWorkContract; }
    }

    /// <summary>
    /// The four ...ByDefault flags carry no attribute. The obsolete Employed and SelfEmployed
    /// properties near the end are built from them.
    /// </summary>
    public bool IsEmployeeByDefault
    {
      get { return user.IsEmployeeByDefault; }
    }

    public bool IsFreelancerByDefault
    {
      get { return user.IsFreelancerByDefault; }
    }

    public bool IsWageworkerByDefault
    {
      get { return user.IsWageworkerByDefault; }
    }

    public bool IsShiftworkerByDefault
    {
      get { return user.IsShiftworkerByDefault; }
    }

    #endregion

    #region Grp: Flexitime

    /// <summary>
    /// These flexitime figures are non-nullable doubles and a bool, so they always return a value,
    /// in contrast to the nullable figures such as DefaultAnnualLeave or DefaultPaidTime.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "DefaultOvertimeStartsAt", "userProfiles@access", Group = "FlexitimeGroup")]
    public double DefaultOvertimeStartsAt
    {
      get { return user.DefaultOvertimeStartsAt; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultExceptionForMinusWorkingTimeAccount", "userProfiles@access",
      Group = "FlexitimeGroup")]
    public bool DefaultExceptionForMinusWorkingTimeAccount
    {
      get { return user.DefaultExceptionForMinusWorkingTimeAccount; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultOvertimeCutMode", "userProfiles@access", Group = "FlexitimeGroup")]
    public OvertimeCutMode DefaultOvertimeCutMode
    {
      get { return user.DefaultOvertimeCutMode; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultMaximumOvertime", "userProfiles@access", Group = "FlexitimeGroup")]
    public double DefaultMaximumOvertime
    {
      get { return user.DefaultMaximumOvertime; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultIsPaidOvertimeCalculated", "userProfiles@access",
      Group = "FlexitimeGroup")]
    public bool DefaultIsPaidOvertimeCalculated
    {
      get { return user.DefaultIsPaidOvertimeCalculated; }
    }

    /// <summary>
    /// A non-nullable DateTime with no attribute, so it always returns a value and is offered with
    /// no format here.
    /// </summary>
    public DateTime DefaultBeginOfWork
    {
      get { return user.DefaultBeginOfWork; }
    }

    #endregion

    #region Grp: Holiday

    [UIDescription(typeof(ReportUserRes), "DefaultLeaveCalculation", "userProfiles@access", Group = "HolidayGroup")]
    public LeaveCalculation DefaultLeaveCalculation
    {
      get { return user.DefaultLeaveCalculation; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultLeaveCarryForward", "userProfiles@access", Group = "HolidayGroup")]
    public LeaveCarryForward DefaultLeaveCarryForward
    {
      get { return user.DefaultLeaveCarryForward; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultLeaveExpiration", "userProfiles@access", Group = "HolidayGroup")]
    public LeaveExpiration DefaultLeaveExpiration
    {
      get { return user.DefaultLeaveExpiration; }
    }

    /// <summary>
    /// Two annual leave figures sit side by side: this one is a non-nullable double, while
    /// DefaultAnnualLeave below is double? and may be null. Each forwards its own interface member,
    /// with no conversion between them.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "DefaultAnnualLeaveAsDays", "userProfiles@access", Group = "HolidayGroup")]
    public double DefaultAnnualLeaveAsDays
    {
      get { return user.DefaultAnnualLeaveAsDays; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultAnnualLeave", "userProfiles@access", Group = "HolidayGroup")]
    public double? DefaultAnnualLeave
    {
      get { return user.DefaultAnnualLeave; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultLeavePerDay", "userProfiles@access", Group = "HolidayGroup")]
    public double DefaultLeavePerDay
    {
      get { return user.DefaultLeavePerDay; }
    }

    #endregion

    #region Grp: Wage

    /// <summary>
    /// The four IsDefaultWagePaymentBasedOn... flags that follow have no attribute and are read
    /// straight from the wrapped user, independently of DefaultWagePayment. Nothing here keeps them
    /// consistent with it.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "DefaultWagePayment", "userProfiles@access", Group = "WageGroup")]
    public WagePayment DefaultWagePayment
    {
      get { return user.DefaultWagePayment; }
    }

    public bool IsDefaultWagePaymentBasedOnWorkingTimeModel
    {
      get { return user.IsDefaultWagePaymentBasedOnWorkingTimeModel; }
    }

    public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours
    {
      get { return user.IsDefaultWagePaymentBasedOnFixedQuotaOfHours; }
    }

    public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours
    {
      get { return user.IsDefaultWagePaymentBasedOnMaxQuotaOfHours; }
    }

    public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit
    {
      get { return user.IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultLowerOvertimeLimit", "userProfiles@access", Group = "WageGroup")]
    public double DefaultLowerOvertimeLimit
    {
      get { return user.DefaultLowerOvertimeLimit; }
    }

    /// <summary>
    /// HourlyWage, Salary and the banking, personal and job fields use the userSensitive@access
    /// tag, while DefaultLowerOvertimeLimit and DefaultPaidTime keep userProfiles@access. The tag
    /// string is the only difference in how they are declared.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "HourlyWage", "userSensitive@access", Group = "WageGroup")]
    public double HourlyWage
    {
      get { return user.HourlyWage; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultPaidTime", "userProfiles@access", Group = "WageGroup")]
    public double? DefaultPaidTime
    {
      get { return user.DefaultPaidTime; }
    }

    [UIDescription(typeof(ReportUserRes), "Salary", "userSensitive@access", Group = "WageGroup")]
    public double Salary
    {
      get { return user.Salary; }
    }

    #endregion

    #region Grp: Banking

    /// <summary>
    /// BankingInstitut is spelled as in the interface and the resource key. Renaming the property
    /// would stop it implementing the IReportUser member, and the key string would have to change
    /// separately.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "BankingInstitut", "userSensitive@access", Group = "BankingGroup")]
    public string BankingInstitut
    {
      get { return user.BankingInstitut; }
    }

    [UIDescription(typeof(ReportUserRes), "InternationalBankAccountNumber", "userSensitive@access",
      Group = "BankingGroup")]
    public string InternationalBankAccountNumber
    {
      get { return user.InternationalBankAccountNumber; }
    }

    [UIDescription(typeof(ReportUserRes), "BankIdentifierCode", "userSensitive@access", Group = "BankingGroup")]
    public string BankIdentifierCode
    {
      get { return user.BankIdentifierCode; }
    }

    #endregion

    #region Grp: Personal

    [UIDescription(typeof(ReportUserRes), "BirthName", "userSensitive@access", Group = "PersonalGroup")]
    public string BirthName
    {
      get { return user.BirthName; }
    }

    /// <summary>
    /// Uses the short date format like the other date-only columns, so the time part is not shown.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "Birthday", "userSensitive@access", StringFormat = "{0:d}",
      Group = "PersonalGroup")]
    public DateTime? Birthday
    {
      get { return user.Birthday; }
    }

    [UIDescription(typeof(ReportUserRes), "Birthplace", "userSensitive@access", Group = "PersonalGroup")]
    public string Birthplace
    {
      get { return user.Birthplace; }
    }

    [UIDescription(typeof(ReportUserRes), "Nationality", "userSensitive@access", Group = "PersonalGroup")]
    public string Nationality
    {
      get { return user.Nationality; }
    }

    [UIDescription(typeof(ReportUserRes), "InsurancePolicyNumber", "userSensitive@access", Group = "PersonalGroup")]
    public string InsurancePolicyNumber
    {
      get { return user.InsurancePolicyNumber; }
    }

    [UIDescription(typeof(ReportUserRes), "PrivatePostalAddress", "userSensitive@access", Group = "PersonalGroup")]
    public string PrivatePostalAddress
    {
      get { return user.PrivatePostalAddress; }
    }

    #endregion

    #region Grp: Job

    /// <summary>
    /// DateOfJoining and DateOfLeaving are nullable and formatted as short dates. Nothing here
    /// compares them, so whatever pair the wrapped user holds is passed through as is.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "DateOfJoining", "userSensitive@access", StringFormat = "{0:d}",
      Group = "JobGroup")]
    public DateTime? DateOfJoining
    {
      get { return user.DateOfJoining; }
    }

    [UIDescription(typeof(ReportUserRes), "DateOfLeaving", "userSensitive@access", StringFormat = "{0:d}",
      Group = "JobGroup")]
    public DateTime? DateOfLeaving
    {
      get { return user.DateOfLeaving; }
    }

    [UIDescription(typeof(ReportUserRes), "IsMainJob", "userSensitive@access", Group = "JobGroup")]
    public bool IsMainJob
    {
      get { return user.IsMainJob; }
    }

    [UIDescription(typeof(ReportUserRes), "HasOtherJobs", "userSensitive@access", Group = "JobGroup")]
    public bool HasOtherJobs
    {
      get { return user.HasOtherJobs; }
    }

    [UIDescription(typeof(ReportUserRes), "JobDescription", "userSensitive@access", Group = "JobGroup")]
    public string JobDescription
    {
      get { return user.JobDescription; }
    }

    [UIDescription(typeof(ReportUserRes), "FurtherUserInformation", "userSensitive@access", Group = "JobGroup")]
    public string FurtherUserInformation
    {
      get { return user.FurtherUserInformation; }
    }

    #endregion

    #region Grp: Previous

    /// <summary>
    /// Carried-over values use the PreviousGroup string. The LeaveSettting property below keeps the
    /// interface's three-t spelling, and the resource key repeats it.
    /// </summary>
    [UIDescription(typeof(ReportUserRes), "PreviousSickdays", "userProfiles@access", Group = "PreviousGroup")]
    public double PreviousSickdays
    {
      get { return user.PreviousSickdays; }
    }

    [UIDescription(typeof(ReportUserRes), "PreviousOvertime", "userProfiles@access", Group = "PreviousGroup")]
    public double PreviousOvertime
    {
      get { return user.PreviousOvertime; }
    }

    [UIDescription(typeof(ReportUserRes), "LeaveSettting", "userProfiles@access", Group = "PreviousGroup")]
    public LeaveSettting LeaveSettting
    {
      get { return user.LeaveSettting; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultPreviousLeaveCalculation", "userProfiles@access",
      Group = "PreviousGroup")]
    public LeaveCalculation DefaultPreviousLeaveCalculation
    {
      get { return user.DefaultPreviousLeaveCalculation; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultRemainingLeaveAsDays", "userProfiles@access", Group = "PreviousGroup")]
    public double DefaultRemainingLeaveAsDays
    {
      get { return user.DefaultRemainingLeaveAsDays; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultRemainingLeave", "userProfiles@access", Group = "PreviousGroup")]
    public double? DefaultRemainingLeave
    {
      get { return user.DefaultRemainingLeave; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultAdditionalLeaveAsDays", "userProfiles@access",
      Group = "PreviousGroup")]
    public double DefaultAdditionalLeaveAsDays
    {
      get { return user.DefaultAdditionalLeaveAsDays; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultAdditionalLeave", "userProfiles@access", Group = "PreviousGroup")]
    public double? DefaultAdditionalLeave
    {
      get { return user.DefaultAdditionalLeave; }
    }

    /// <summary>
    /// Sits inside the Previous region but has no attribute, and the region placement has no effect
    /// on it.
    /// </summary>
    public UserAccountType UserAccountType
    {
      get { return user.UserAccountType; }
    }

    [UIDescription(typeof(ReportUserRes), "DefaultPreviousLeavePerDay", "userProfiles@access", Group = "PreviousGroup")]
    public double DefaultPreviousLeavePerDay
    {
      get { return user.DefaultPreviousLeavePerDay; }
    }

    #endregion

    #region Grp: WageTypes

    /// <summary>
    /// From here through the statistic group, the attributes switch to ReportSalaryExportRes as the
    /// resource class and to the salaryExport@access tag. The TypeNo values are strings, so they
    /// are kept exactly as the wrapped user holds them.
    /// </summary>
    [UIDescription(typeof(ReportSalaryExportRes), "HourlyWageTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string HourlyWageTypeNo
    {
      get { return user.HourlyWageTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "TemporaryHourlyWageTypeNo", "salaryExport@access",
      Group = "WageTypeGroup")]
    public string TemporaryHourlyWageTypeNo
    {
      get { return user.TemporaryHourlyWageTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "FixedSalaryTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string FixedSalaryTypeNo
    {
      get { return user.FixedSalaryTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "SicknessTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string SicknessTypeNo
    {
      get { return user.SicknessTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "SicknessNotPaidTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string SicknessNotPaidTypeNo
    {
      get { return user.SicknessNotPaidTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "LeaveTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string LeaveTypeNo
    {
      get { return user.LeaveTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "SpecialLeaveTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string SpecialLeaveTypeNo
    {
      get { return user.SpecialLeaveTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "PaidOvertimeTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string PaidOvertimeTypeNo
    {
      get { return user.PaidOvertimeTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "PaidOfficialBankHolidayTypeNo", "salaryExport@access",
      Group = "WageTypeGroup")]
    public string PaidOfficialBankHolidayTypeNo
    {
      get { return user.PaidOfficialBankHolidayTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "OnCallServiceTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string OnCallServiceTypeNo
    {
      get { return user.OnCallServiceTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "ShortTimeWorkTypeNo", "salaryExport@access", Group = "WageTypeGroup")]
    public string ShortTimeWorkTypeNo
    {
      get { return user.ShortTimeWorkTypeNo; }
    }
    #endregion

    #region Grp: Surcharges

    [UIDescription(typeof(ReportSalaryExportRes), "NightShiftTypeNo", "salaryExport@access", Group = "SurchargeGroup")]
    public string NightShiftTypeNo
    {
      get { return user.NightShiftTypeNo; }
    }

    /// <summary>
    /// Night shift times are nullable doubles with no StringFormat. The two end times are forwarded
    /// separately, and nothing here orders them against the start time.
    /// </summary>
    [UIDescription(typeof(ReportSalaryExportRes), "NightShiftStartTime", "salaryExport@access", Group = "SurchargeGroup")]
    public double? NightShiftStartTime
    {
      get { return user.NightShiftStartTime; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "NightShiftEndTime1", "salaryExport@access", Group = "SurchargeGroup")]
    public double? NightShiftEndTime1
    {
      get { return user.NightShiftEndTime1; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "NightShiftEndTime2", "salaryExport@access", Group = "SurchargeGroup")]
    public double? NightShiftEndTime2
    {
      get { return user.NightShiftEndTime2; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "NightShiftCoreTypeNo", "salaryExport@access", Group = "SurchargeGroup")]
    public string NightShiftCoreTypeNo
    {
      get { return user.NightShiftCoreTypeNo; }
    }

    /// <summary>
    /// SaturdaySplitTime is likewise a nullable double. The AM and PM type numbers after it are
    /// independent strings, and no check here ties them to the split time.
    /// </summary>
    [UIDescription(typeof(ReportSalaryExportRes), "SaturdaySplitTime", "salaryExport@access", Group = "SurchargeGroup")]
    public double? SaturdaySplitTime
    {
      get { return user.SaturdaySplitTime; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "SaturdayWorkAmTypeNo", "salaryExport@access", Group = "SurchargeGroup")]
    public string SaturdayWorkAmTypeNo
    {
      get { return user.SaturdayWorkAmTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "SaturdayWorkPmTypeNo", "salaryExport@access", Group = "SurchargeGroup")]
    public string SaturdayWorkPmTypeNo
    {
      get { return user.SaturdayWorkPmTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "SundayWorkTypeNo", "salaryExport@access", Group = "SurchargeGroup")]
    public string SundayWorkTypeNo
    {
      get { return user.SundayWorkTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "OfficialBankHolidayTypeNo", "salaryExport@access",
      Group = "SurchargeGroup")]
    public string OfficialBankHolidayTypeNo
    {
      get { return user.OfficialBankHolidayTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "OvertimeTypeNo", "salaryExport@access", Group = "SurchargeGroup")]
    public string OvertimeTypeNo
    {
      get { return user.OvertimeTypeNo; }
    }

    #endregion

    #region Grp: Statistic

    /// <summary>
    /// The four statistic type numbers share the StatisticGroup string and forward unchanged.
    /// </summary>
    [UIDescription(typeof(ReportSalaryExportRes), "StatisticLeaveAsDaysTypeNo", "salaryExport@access",
      Group = "StatisticGroup")]
    public string StatisticLeaveAsDaysTypeNo
    {
      get { return user.StatisticLeaveAsDaysTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "StatisticSickAsDaysTypeNo", "salaryExport@access",
      Group = "StatisticGroup")]
    public string StatisticSickAsDaysTypeNo
    {
      get { return user.StatisticSickAsDaysTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "StatisticRemainingLeaveAsDaysTypeNo", "salaryExport@access",
      Group = "StatisticGroup")]
    public string StatisticRemainingLeaveAsDaysTypeNo
    {
      get { return user.StatisticRemainingLeaveAsDaysTypeNo; }
    }

    [UIDescription(typeof(ReportSalaryExportRes), "StatisticWorkAccountTypeNo", "salaryExport@access",
      Group = "StatisticGroup")]
    public string StatisticWorkAccountTypeNo
    {
      get { return user.StatisticWorkAccountTypeNo; }
    }

    #endregion

    #region Depricated

    /// <summary>
    /// The obsolete members are aliases or combinations of current ones. [Obsolete] with no message
    /// or error flag gives callers a compiler warning only. SelfEmployed returns
    /// IsFreelancerByDefault as is.
    /// </summary>
    [Obsolete]
    public bool SelfEmployed
    {
      get { return user.IsFreelancerByDefault; }
    }

    [Obsolete]
    public bool Employed
    {
      // True when any of the three flags is set, and it stops at the first true one. A user
      // flagged only as shiftworker gives Employed true and SelfEmployed false, while a freelancer
      // with none of the three flags gives Employed false.
      get { return user.IsEmployeeByDefault || user.IsWageworkerByDefault || user.IsShiftworkerByDefault; }
    }

    /// <summary>
    /// Same value as DefaultWorkContract under an older name.
    /// </summary>
    [Obsolete]
    public WorkContract WorkContract
    {
      get { return user.DefaultWorkContract; }
    }

    /// <summary>
    /// Returns DefaultRegionId. Despite the name, no separate district value is read.
    /// </summary>
    [Obsolete]
    public Guid DefaultDistrictId
    {
      get { return user.DefaultRegionId; }
    }

    /// <summary>
    /// Returns DefaultAnnualLeaveAsDays, the non-nullable day figure, not the nullable
    /// DefaultAnnualLeave.
    /// </summary>
    [Obsolete]
    public double DefaultAnnualVacation
    {
      get { return user.DefaultAnnualLeaveAsDays; }
    }

    #endregion

    /// <summary>
    /// These expression-bodied properties forward exactly like the block getters above but carry no
    /// UIDescription, so they expose health insurance and contact details without resource text,
    /// access tag or group.
    /// </summary>
    public string HealthInsuranceId => user.HealthInsuranceId;
    public string HealthInsuranceName => user.HealthInsuranceName;
    public string HealthInsurancePolicyNumber => user.HealthInsurancePolicyNumber;
    /// <summary>
    /// The enum type is written fully qualified even though TellaLin.Enums.Users is imported, which
    /// has no effect on the value returned.
    /// </summary>
    public TellaLin.Enums.Users.HealthInsuranceType HealthInsuranceType => user.HealthInsuranceType;
    public string RegisteredInCountry => user.RegisteredInCountry;
    public string UserAddressAddition => user.UserAddressAddition;
    public string UserCity => user.UserCity;
    public string UserCountry => user.UserCountry;
    public string UserFaxNumber => user.UserFaxNumber;
    public string UserFirstName => user.UserFirstName;
    public TellaLin.Enums.Users.Gender UserGender => user.UserGender;
    public string UserLastName => user.UserLastName;
    public string UserMobileNumber => user.UserMobileNumber;
    public string UserPhoneNumber => user.UserPhoneNumber;
    public string UserPostcode => user.UserPostcode;
    public string UserPrefix => user.UserPrefix;
    public string UserRoomNumber => user.UserRoomNumber;
    public string UserStreet => user.UserStreet;
    public string UserStreetNumber => user.UserStreetNumber;
    public string UserSuffix => user.UserSuffix;
    public string UserTitle => user.UserTitle;
  }
}
