/*
 * Presents one report summary to the UI data model by wrapping an existing IReportSummary and
 * forwarding nearly every property to it. The same object is also exposed as IReportYearlySummary.
 * Through casts, it also reads values meant for IReportUser, IReportEntity and
 * IReportSalaryExport, so one instance can serve code that expects any of those views. Only a few
 * members compute anything: PaidTime falls back to the monthly estimate, UnpaidTime is derived for
 * wage and shift workers, and the obsolete members map old names onto current ones. Nothing is
 * cached, so every read goes to the wrapped object at that moment.
 */
using System;
using TellaLin.Dao.Users;
using TellaLin.Enums.Users;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.CustomFieldService;

namespace TellaLin.UIDataModel.Reports
{
	/// <summary>
	/// The only instance state declared here is the private summary field, so serializing an
	/// instance also serializes the object it wraps.
	/// </summary>
	[Serializable]
	public class ReportSummary : ReportEntity , IReportSummary, IReportYearlySummary
        {
                /// <summary>
                /// Leaves the summary field null. Every property declared in this class reads
                /// through that field, directly or through another property. An instance built this
                /// way can be created and passed around, but any property read on it throws a
                /// NullReferenceException.
                /// </summary>
                public ReportSummary() { }

                /// <summary>
                /// Stores the given summary by reference, with no copy and no null check. Later
                /// changes to that object show through this wrapper, and a null argument only fails
                /// when a property is first read.
                /// </summary>
                public ReportSummary(IReportSummary summary)
                {
                        this.summary = summary;
                } 

                /// <summary>
                /// The single source of every value this class returns. It is readonly, so it is
                /// set once at construction and the wrapper can never be pointed at a different
                /// summary afterwards.
                /// </summary>
                private readonly IReportSummary summary;

        #region IReportUser

      	/// <summary>
      	/// The first user members read through the field's own IReportSummary type and need no
      	/// cast.
      	/// </summary>
      	public bool IsUserInCoverage { get { return summary.IsUserInCoverage; } }
      	/// <summary>
      	/// Overrides the base ReportEntity Id with the wrapped object's Id, read through
      	/// IReportEntity so the cast selects that interface's member. If the wrapped object does
      	/// not implement IReportEntity, the cast throws InvalidCastException at the read.
      	/// </summary>
      	public override Guid Id { get { return ((IReportEntity)summary).Id; } }
                public Guid UserId { get { return summary.UserId; } }
		public string LogonName { get { return summary.LogonName; } }
		public UserRights Rights { get { return summary.Rights; } }
		public DateTime DefaultBeginOfWork { get { return summary.DefaultBeginOfWork; } }
		public bool ExceptionForMinusWorkingTimeAccount { get { return summary.ExceptionForMinusWorkingTimeAccount; } }
		/// <summary>
		/// WorkContract is also what UnpaidTime below tests to decide whether it computes anything.
		/// </summary>
		public WorkContract WorkContract { get { return summary.WorkContract; } }
		public bool IsEmployee { get { return summary.IsEmployee; } }
		public bool IsFreelancer { get { return summary.IsFreelancer; } }
		public bool IsWageworker { get { return summary.IsWageworker; } }
		public bool IsShiftworker { get { return summary.IsShiftworker; } }
		/// <summary>
		/// Returns the wrapped PaidTime when it has a value, otherwise the month's estimated paid
		/// time. For example, a null PaidTime with EstimatedPaidtimePerMonth 160 gives 160, while a
		/// PaidTime of 150 gives 150 whatever the estimate. Although typed double?, the fallback is
		/// a non-nullable double, so the result is never null.
		/// </summary>
		public double? PaidTime { get { return summary.PaidTime ?? summary.EstimatedPaidtimePerMonth; } }
                /// <summary>
                /// Derived only for the Wageworker and Shiftworker contracts; every other contract
                /// gives 0. For those two, a null PaidTime on the wrapped object gives 0; this
                /// checks the wrapped value directly, not the fallback above. Otherwise the result
                /// is the wrapped UnpaidTime minus Overtime. Example: a shift worker with PaidTime
                /// 120, UnpaidTime 10 and Overtime 4 gets 6. With Overtime 12 the result is -2,
                /// since the difference is not clamped at zero.
                /// </summary>
                public double UnpaidTime { get { return WorkContract == WorkContract.Wageworker || WorkContract == WorkContract.Shiftworker ? (summary.PaidTime == null ? 0 : summary.UnpaidTime - summary.Overtime) : 0; } }
                public double? MaxPaidTime { get { return summary.MaxPaidTime; } }
		public WagePayment WagePayment { get { return summary.WagePayment; } }
		public bool IsWagePaymentBasedOnWorkingTimeModel { get { return summary.IsWagePaymentBasedOnWorkingTimeModel; } }
		public bool IsWagePaymentBasedOnFixedQuotaOfHours { get { return summary.IsWagePaymentBasedOnFixedQuotaOfHours; } }
		public bool IsWagePaymentBasedOnMaxQuotaOfHours { get { return summary.IsWagePaymentBasedOnMaxQuotaOfHours; } }
		public double LowerOvertimeLimit { get { return summary.LowerOvertimeLimit; } }
                /// <summary>
                /// Most remaining user members cast the wrapped summary to IReportUser before
                /// reading. The cast selects that interface's member and throws
                /// InvalidCastException if the wrapped object does not implement IReportUser.
                /// Default-prefixed members and their unprefixed counterparts, such as
                /// DefaultPaidTime and PaidTime, are separate members of the wrapped object, and no
                /// fallback between them is applied here.
                /// </summary>
                public double? DefaultPaidTime { get { return ((IReportUser)summary).DefaultPaidTime; } }
		public double DefaultLowerOvertimeLimit { get { return ((IReportUser)summary).DefaultLowerOvertimeLimit; } }        
		public bool IsDefaultWagePaymentBasedOnWorkingTimeModel { get { return ((IReportUser)summary).IsDefaultWagePaymentBasedOnWorkingTimeModel; } }
		public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHours { get { return ((IReportUser)summary).IsDefaultWagePaymentBasedOnFixedQuotaOfHours; } }
		public bool IsDefaultWagePaymentBasedOnMaxQuotaOfHours { get { return ((IReportUser)summary).IsDefaultWagePaymentBasedOnMaxQuotaOfHours; } }
		public bool IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit { get { return ((IReportUser)summary).IsDefaultWagePaymentBasedOnFixedQuotaOfHoursUntilLimit; } }
		public WagePayment DefaultWagePayment { get { return ((IReportUser)summary).DefaultWagePayment; } }
		public double PreviousOvertime { get { return ((IReportUser)summary).PreviousOvertime; } }
		public double PreviousSickdays { get { return ((IReportUser)summary).PreviousSickdays; } }
                public string UserName { get { return ((IReportUser)summary).UserName; } }
		public string SaveAsName { get { return ((IReportUser)summary).SaveAsName; } }
		public double DefaultChargingJourneyTime { get { return ((IReportUser)summary).DefaultChargingJourneyTime; } }
                public Guid DefaultRegionId { get { return ((IReportUser)summary).DefaultRegionId; } }
		public string DefaultRegion { get { return ((IReportUser)summary).DefaultRegion; } }
		public Guid DefaultCountryId { get { return ((IReportUser)summary).DefaultCountryId; } }
		public string DefaultCountry { get { return ((IReportUser)summary).DefaultCountry; } }
		public double DefaultAnnualLeaveAsDays { get { return ((IReportUser)summary).DefaultAnnualLeaveAsDays; } }
		public double? DefaultAnnualLeave { get { return ((IReportUser)summary).DefaultAnnualLeave; } }
		public LeaveCalculation DefaultLeaveCalculation { get { return ((IReportUser)summary).DefaultLeaveCalculation; } }
		public double DefaultLeavePerDay { get { return ((IReportUser)summary).DefaultLeavePerDay; } }
		public double DefaultMaximumOvertime { get { return ((IReportUser)summary).DefaultMaximumOvertime; } }
		public LeaveSettting LeaveSettting { get { return ((IReportUser)summary).LeaveSettting; } }
		public LeaveCalculation DefaultPreviousLeaveCalculation { get { return ((IReportUser)summary).DefaultPreviousLeaveCalculation; } }
		public double DefaultPreviousLeavePerDay { get { return ((IReportUser)summary).DefaultPreviousLeavePerDay; } }
		public double DefaultRemainingLeaveAsDays { get { return ((IReportUser)summary).DefaultRemainingLeaveAsDays; } }
		public double? DefaultRemainingLeave { get { return ((IReportUser)summary).DefaultRemainingLeave; } }
		public double DefaultAdditionalLeaveAsDays { get { return ((IReportUser)summary).DefaultAdditionalLeaveAsDays; } }
		/// <summary>
		/// Unlike its neighbours, this is read straight from the IReportSummary-typed field without
		/// a cast, as are UserAccountType and Email below.
		/// </summary>
		public bool IsWageworkerByDefault => summary.IsWageworkerByDefault;
		public bool IsShiftworkerByDefault => summary.IsShiftworkerByDefault;
		public double? DefaultAdditionalLeave { get { return ((IReportUser)summary).DefaultAdditionalLeave; } }
		public string Team { get { return ((IReportUser)summary).Team; } }
		public string Department { get { return ((IReportUser)summary).Department; } }
		public string Branch { get { return ((IReportUser)summary).Branch; } }
		public string FurtherUserInformation { get { return ((IReportUser)summary).FurtherUserInformation; } }
		public DateTime? LastSyncTime { get { return ((IReportUser)summary).LastSyncTime; } }
		public DateTime? FirstEntry { get { return ((IReportUser)summary).FirstEntry; } }
		public DateTime? LastEntry { get { return ((IReportUser)summary).LastEntry; } }
		public DateTime? LockedUpTo { get { return ((IReportUser)summary).LockedUpTo; } }
		public UserAccountType UserAccountType => summary.UserAccountType;
		public string Email => summary.Email;
		public string PersonnelNumber => ((IReportUser)summary).PersonnelNumber;
		public double DefaultOvertimeStartsAt { get { return ((IReportUser)summary).DefaultOvertimeStartsAt; } }
		public bool DefaultExceptionForMinusWorkingTimeAccount { get { return ((IReportUser)summary).DefaultExceptionForMinusWorkingTimeAccount; } }
		public LeaveCarryForward DefaultLeaveCarryForward { get { return ((IReportUser)summary).DefaultLeaveCarryForward; } }
		public LeaveExpiration DefaultLeaveExpiration { get { return ((IReportUser)summary).DefaultLeaveExpiration; } }
		public string TimeZone { get { return ((IReportUser)summary).TimeZone; } }
		public string BirthName { get { return ((IReportUser)summary).BirthName; } }
		public string PrivatePostalAddress { get { return ((IReportUser)summary).PrivatePostalAddress; } }
		public DateTime? Birthday { get { return ((IReportUser)summary).Birthday; } }
		public string Birthplace { get { return ((IReportUser)summary).Birthplace; } }
		public string Nationality { get { return ((IReportUser)summary).Nationality; } }
		public DateTime? DateOfJoining { get { return ((IReportUser)summary).DateOfJoining; } }
		public DateTime? DateOfLeaving { get { return ((IReportUser)summary).DateOfLeaving; } }
		public string InsurancePolicyNumber { get { return ((IReportUser)summary).InsurancePolicyNumber; } }
		public bool IsMainJob { get { return ((IReportUser)summary).IsMainJob; } }
		public bool HasOtherJobs { get { return ((IReportUser)summary).HasOtherJobs; } }
		public string JobDescription { get { return ((IReportUser)summary).JobDescription; } }
		public string BankingInstitut { get { return ((IReportUser)summary).BankingInstitut; } }
		public string InternationalBankAccountNumber { get { return ((IReportUser)summary).InternationalBankAccountNumber; } }
		public string BankIdentifierCode { get { return ((IReportUser)summary).BankIdentifierCode; } }
		public double HourlyWage { get { return ((IReportUser)summary).HourlyWage; } }
		public double Salary { get { return ((IReportUser)summary).Salary; } }
                public WorkContract DefaultWorkContract { get { return ((IReportUser)summary).DefaultWorkContract; } }
		public bool IsEmployeeByDefault { get { return ((IReportUser)summary).IsEmployeeByDefault; } }
		public bool IsFreelancerByDefault { get { return ((IReportUser)summary).IsFreelancerByDefault; } }
                #endregion

                #region IReportSummary

                /// <summary>
                /// Explicit interface implementation, so User is reachable only through an
                /// IReportSummary reference, not on a ReportSummary variable.
                /// </summary>
                ReportUserDto IReportSummary.User => summary.User;
		/// <summary>
		/// Month is read straight from the wrapped summary; this class never derives it from Date.
		/// </summary>
		public int Month => summary.Month;
		public double EstimatedWorkdaysPerMonth => summary.EstimatedWorkdaysPerMonth;
		public double EstimatedWorktimePerMonth => summary.EstimatedWorktimePerMonth;
		/// <summary>
		/// Also used by PaidTime as its fallback and by the obsolete EstimatedPaidtime.
		/// </summary>
		public double EstimatedPaidtimePerMonth => summary.EstimatedPaidtimePerMonth;
		public double EstimatedWorktimePerMonthRegular => summary.EstimatedWorktimePerMonthRegular;
		/// <summary>
		/// YearlySummary and WorkModel are explicit as well and return the wrapped object's DTOs as
		/// they are, with no wrapper of their own.
		/// </summary>
		ReportYearlySummaryDto IReportSummary.YearlySummary => summary.YearlySummary;
		ReportWorkModelDto IReportSummary.WorkModel => summary.WorkModel;

                #endregion

                #region IReportYearlySummary

                /// <summary>
                /// IReportYearlySummary's User is also explicit and reads the same summary.User
                /// member as IReportSummary's, so both views of one instance report one user.
                /// </summary>
                ReportUserDto IReportYearlySummary.User => summary.User;
		/// <summary>
		/// The yearly members read through a cast to IReportYearlySummary, which throws
		/// InvalidCastException if the wrapped object does not implement it.
		/// </summary>
		public int Year => ((IReportYearlySummary)summary).Year;
		public LeaveCarryForward LeaveCarryForward => ((IReportYearlySummary)summary).LeaveCarryForward;
		public LeaveExpiration LeaveExpiration => ((IReportYearlySummary)summary).LeaveExpiration;
		public DateTime StartOfYearlySummary => ((IReportYearlySummary)summary).StartOfYearlySummary;
		public DateTime EndOfYearlySummary => ((IReportYearlySummary)summary).EndOfYearlySummary;
		public DateTime LeaveExpirationDate => ((IReportYearlySummary)summary).LeaveExpirationDate;
		public double AdditionalLeaveAsDays => ((IReportYearlySummary)summary).AdditionalLeaveAsDays;
		public double? AdditionalLeave => ((IReportYearlySummary)summary).AdditionalLeave;
		public double AnnualLeaveAsDays => ((IReportYearlySummary)summary).AnnualLeaveAsDays;
		public double? AnnualLeave => ((IReportYearlySummary)summary).AnnualLeave;
		public double LeavePerDay => ((IReportYearlySummary)summary).LeavePerDay;
		public LeaveCalculation LeaveCalculation => ((IReportYearlySummary)summary).LeaveCalculation;
		public double LeaveAsDaysInYear => ((IReportYearlySummary)summary).LeaveAsDaysInYear;
		public double LeaveInYear => ((IReportYearlySummary)summary).LeaveInYear;
		public double LeaveAsDaysInYearUntilExpiration => ((IReportYearlySummary)summary).LeaveAsDaysInYearUntilExpiration;
		public double LeaveAsDaysInYearNewPeriod => ((IReportYearlySummary)summary).LeaveAsDaysInYearNewPeriod;
		public double LeaveInYearUntilExpiration => ((IReportYearlySummary)summary).LeaveInYearUntilExpiration;
		public double LeaveInYearNewPeriod => ((IReportYearlySummary)summary).LeaveInYearNewPeriod;
		public double? RemainingLeaveNewPeriod => ((IReportYearlySummary)summary).RemainingLeaveNewPeriod;
		public double SickCompleteAsDaysInYear => ((IReportYearlySummary)summary).SickCompleteAsDaysInYear;
		public double SickAsDaysInYear => ((IReportYearlySummary)summary).SickAsDaysInYear;
		public double SickNotPaidAsDaysInYear => ((IReportYearlySummary)summary).SickNotPaidAsDaysInYear;
		public double RemainingLeaveAsDaysUntilExpiration => ((IReportYearlySummary)summary).RemainingLeaveAsDaysUntilExpiration;
		public double RemainingLeaveAsDaysNewPeriod => ((IReportYearlySummary)summary).RemainingLeaveAsDaysNewPeriod;
		public double? RemainingLeaveUntilExpiration => ((IReportYearlySummary)summary).RemainingLeaveUntilExpiration;
                #endregion

		/// <summary>
		/// Overtime is read straight from the wrapped summary; UnpaidTime above subtracts this same
		/// value.
		/// </summary>
		public double Overtime => summary.Overtime;
		public double CalculatedOvertime => summary.CalculatedOvertime;
		public double Breaktime => summary.Breaktime;
		public double Drivetime => summary.Drivetime;
		public double Sparetime => summary.Sparetime;
		public double Worktime => summary.Worktime;
		public double TakenOvertime => summary.TakenOvertime;
		public double PaidLeave => summary.PaidLeave;
		public double Leave => summary.Leave;
		public double LeaveAsDays => summary.LeaveAsDays;
		public double SpecialLeave => summary.SpecialLeave;
		public double SpecialLeaveAsDays => summary.SpecialLeaveAsDays;
		public double ShortTimeWork => summary.ShortTimeWork;
		public double WorktimeOffset => summary.WorktimeOffset;
		public Guid SummaryId => summary.SummaryId;
		public double Sick => summary.Sick;
		public double PaidSick => summary.PaidSick;
		public double SickComplete => summary.SickComplete;
		public double SickCompleteAsDays => summary.SickCompleteAsDays;
		public double SickAsDays => summary.SickAsDays;
		public double SickNotPaid => summary.SickNotPaid;
		public double SickNotPaidAsDays => summary.SickNotPaidAsDays;
		public double TotalOvertime => summary.TotalOvertime;
		public bool Locked => summary.Locked;
		public DateTime Date => summary.Date;
		public OvertimeCutMode OvertimeCutMode => summary.OvertimeCutMode;
		public bool IsPaidOvertimeCalculated => summary.IsPaidOvertimeCalculated;
		/// <summary>
		/// These two Default members sit among the monthly values but read through IReportUser like
		/// the earlier Default members, so they share that cast and its failure mode.
		/// </summary>
		public OvertimeCutMode DefaultOvertimeCutMode => ((IReportUser)summary).DefaultOvertimeCutMode;
		public bool DefaultIsPaidOvertimeCalculated => ((IReportUser)summary).DefaultIsPaidOvertimeCalculated;
		public double PaidOvertime => summary.PaidOvertime;
		public double DecreasePaidTime => summary.DecreasePaidTime;
		public double MissingHourCompensation => summary.MissingHourCompensation;
		/// <summary>
		/// RegionId and RegionName also back the obsolete DistrictId and DistrictName.
		/// </summary>
		public Guid RegionId => summary.RegionId;
		public Guid CountryId => summary.CountryId;
		public double MaximumOvertime => summary.MaximumOvertime;
		public double OvertimeStartsAt => summary.OvertimeStartsAt;
		public double BankHoliday => summary.BankHoliday;
		public double PaidBankHoliday => summary.PaidBankHoliday;
		public double BankHolidayAsDays => summary.BankHolidayAsDays;
		public string CountryName => summary.CountryName;
		public string RegionName => summary.RegionName;
		public double PreviousMonthOvertime => summary.PreviousMonthOvertime;
		public string DisplayName => summary.DisplayName;
		public DateTime ValidSince => summary.ValidSince;
		public double WorkdaysPerWeek => summary.WorkdaysPerWeek;
		public double HoursPerWeek => summary.HoursPerWeek;
		public bool SundayHasToWork => summary.SundayHasToWork;
		public double SundayEstimatedWorkTime => summary.SundayEstimatedWorkTime;
		public bool MondayHasToWork => summary.MondayHasToWork;
		public double MondayEstimatedWorkTime => summary.MondayEstimatedWorkTime;
		public bool TuesdayHasToWork => summary.TuesdayHasToWork;
		public double TuesdayEstimatedWorkTime => summary.TuesdayEstimatedWorkTime;
		public bool WednesdayHasToWork => summary.WednesdayHasToWork;
		public double WednesdayEstimatedWorkTime => summary.WednesdayEstimatedWorkTime;
		public bool ThursdayHasToWork => summary.ThursdayHasToWork;
		public double ThursdayEstimatedWorkTime => summary.ThursdayEstimatedWorkTime;
		public bool FridayHasToWork => summary.FridayHasToWork;
		public double FridayEstimatedWorkTime => summary.FridayEstimatedWorkTime;
		public bool SaturdayHasToWork => summary.SaturdayHasToWork;
		public double SaturdayEstimatedWorkTime => summary.SaturdayEstimatedWorkTime;
		public bool IsShortTimeWork => summary.IsShortTimeWork;
		public double WorkdaysPerWeekRegular => summary.WorkdaysPerWeekRegular;
		public double HoursPerWeekRegular => summary.HoursPerWeekRegular;
		public string UserCode => summary.UserCode;
		public Guid TeamId => summary.TeamId;
		public Guid DepartmentId => summary.DepartmentId;
		public Guid BranchId => summary.BranchId;
		public double SurchargedOvertime => summary.SurchargedOvertime;
		public double SurchargedCompleteOvertime => summary.SurchargedCompleteOvertime;

		// -------------------------- DEPRECATED ------------------------------------------
		#region --- DEPRECATED ---
		[Obsolete]
		public bool SelfEmployed { get { return summary.IsFreelancer; } }

		/// <summary>
		/// True for employees and wageworkers alike. A shift worker or freelancer gives false
		/// unless the wrapped summary also reports them as an employee or a wageworker.
		/// </summary>
		[Obsolete]
		public bool Employed { get { return summary.IsEmployee || summary.IsWageworker; } }

		[Obsolete]
		public bool Wageworker { get { return summary.IsWageworker; } }

		[Obsolete]
		public bool FixedSalary { get { return summary.IsEmployee; } }

		/// <summary>
		/// Obsolete aliases like this one forward to the current property, not to the field, so
		/// they return whatever that property returns.
		/// </summary>
		[Obsolete]
		public Guid DefaultDistrictId { get { return DefaultRegionId; } }

		[Obsolete]
		public double DefaultAnnualVacation { get { return DefaultAnnualLeaveAsDays; } }

		/// <summary>
		/// Converts the TimeZone string through UserStub.GetTimeZoneInfo on every read, with no
		/// caching, so repeated reads repeat the lookup.
		/// </summary>
		[Obsolete]
		public TimeZoneInfo TimeZoneInfo => UserStub.GetTimeZoneInfo(TimeZone);

		/// <summary>
		/// Maps to the Default-prefixed member, not to a yearly value such as LeaveCalculation.
		/// </summary>
		[Obsolete]
		public LeaveCalculation PreviousLeaveCalculation => DefaultPreviousLeaveCalculation;

		[Obsolete]
		public double PreviousLeavePerDay => DefaultPreviousLeavePerDay;

		/// <summary>
		/// Forwards to the per-month estimate; only the name differs from
		/// EstimatedWorkdaysPerMonth.
		/// </summary>
		[Obsolete]
		public double EstimatedWorkdays => summary.EstimatedWorkdaysPerMonth;

		[Obsolete]
		public double EstimatedWorktime => summary.EstimatedWorktimePerMonth;

		/// <summary>
		/// Returns the raw monthly estimate rather than PaidTime's fallback, so it differs from
		/// PaidTime whenever the wrapped PaidTime has a value.
		/// </summary>
		[Obsolete]
		public double EstimatedPaidtime => summary.EstimatedPaidtimePerMonth;

        [Obsolete]
		public Guid DistrictId { get { return RegionId; } }

        [Obsolete]
		public string DistrictName { get { return RegionName; } }

		/// <summary>
		/// Returns TuesdayEstimatedWorkTime under the name TuesdayEstimatedWorkTim.
		/// </summary>
		[Obsolete]
		public double TuesdayEstimatedWorkTim => summary.TuesdayEstimatedWorkTime;
		#endregion

		#region --- REPORT SALARY EXPORT ---

		/// <summary>
		/// Salary export members cast the wrapped summary to IReportSalaryExport, an interface
		/// ReportSummary itself does not declare. The cast throws InvalidCastException if the
		/// wrapped object does not implement it. The night shift and Saturday split values are
		/// nullable and passed on unchanged, null included.
		/// </summary>
		public double? NightShiftStartTime { get { return ((IReportSalaryExport)summary).NightShiftStartTime; } }
		public double? NightShiftEndTime1 { get { return ((IReportSalaryExport)summary).NightShiftEndTime1; } }
		public double? NightShiftEndTime2 { get { return ((IReportSalaryExport)summary).NightShiftEndTime2; } }
		public double? SaturdaySplitTime { get { return ((IReportSalaryExport)summary).SaturdaySplitTime; } }

		/// <summary>
		/// The type numbers are returned as strings exactly as the wrapped object holds them;
		/// nothing is parsed or defaulted here.
		/// </summary>
		public string FixedSalaryTypeNo { get { return ((IReportSalaryExport)summary).FixedSalaryTypeNo; } }
		public string TemporaryHourlyWageTypeNo { get { return ((IReportSalaryExport)summary).TemporaryHourlyWageTypeNo; } }
		public string HourlyWageTypeNo { get { return ((IReportSalaryExport)summary).HourlyWageTypeNo; } }
		public string SicknessTypeNo { get { return ((IReportSalaryExport)summary).SicknessTypeNo; } }
		public string SicknessNotPaidTypeNo { get { return ((IReportSalaryExport)summary).SicknessNotPaidTypeNo; } }
		public string LeaveTypeNo { get { return ((IReportSalaryExport)summary).LeaveTypeNo; } }
		public string SpecialLeaveTypeNo { get { return ((IReportSalaryExport)summary).SpecialLeaveTypeNo; } }
		public string PaidOvertimeTypeNo { get { return ((IReportSalaryExport)summary).PaidOvertimeTypeNo; } }
		public string PaidOfficialBankHolidayTypeNo { get { return ((IReportSalaryExport)summary).PaidOfficialBankHolidayTypeNo; } }
		public string OfficialBankHolidayTypeNo { get { return ((IReportSalaryExport)summary).OfficialBankHolidayTypeNo; } }
		public string SaturdayWorkAmTypeNo { get { return ((IReportSalaryExport)summary).SaturdayWorkAmTypeNo; } }
		public string SaturdayWorkPmTypeNo { get { return ((IReportSalaryExport)summary).SaturdayWorkPmTypeNo; } }
		public string SundayWorkTypeNo { get { return ((IReportSalaryExport)summary).SundayWorkTypeNo; } }
		public string NightShiftTypeNo { get { return ((IReportSalaryExport)summary).NightShiftTypeNo; } }
		public string NightShiftCoreTypeNo { get { return ((IReportSalaryExport)summary).NightShiftCoreTypeNo; } }
		public string OvertimeTypeNo { get { return ((IReportSalaryExport)summary).OvertimeTypeNo; } }
		public string OnCallServiceTypeNo { get { return ((IReportSalaryExport)summary).OnCallServiceTypeNo; } }
		public string ShortTimeWorkTypeNo { get { return ((IReportSalaryExport)summary).ShortTimeWorkTypeNo; } }
		public string StatisticLeaveAsDaysTypeNo { get { return ((IReportSalaryExport)summary).StatisticLeaveAsDaysTypeNo; } }
		public string StatisticSickAsDaysTypeNo { get { return ((IReportSalaryExport)summary).StatisticSickAsDaysTypeNo; } }
		public string StatisticRemainingLeaveAsDaysTypeNo { get { return ((IReportSalaryExport)summary).StatisticRemainingLeaveAsDaysTypeNo; } }
		public string StatisticWorkAccountTypeNo { get { return ((IReportSalaryExport)summary).StatisticWorkAccountTypeNo; } }

		#endregion

        /// <summary>
        /// Read directly from the wrapped summary, outside every region above.
        /// </summary>
        public bool IsPaidTimeCalculated => summary.IsPaidTimeCalculated;
    }
}
