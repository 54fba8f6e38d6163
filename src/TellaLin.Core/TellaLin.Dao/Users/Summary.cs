namespace TellaLin.Dao.Users
{
	using System;
	using PrilaVia.Data;
	using TellaLin.Common.DataAccess;
	using TellaLin.Enums.Users;
	using System.ComponentModel;
	using TellaLin.Module.Infrastructure.DatabaseProvider;
	using PrilaVia.Model.PublicHolidays;

	/// <summary>
	/// Members marked IgnoreAttribute are derived or transient and are not written to TP_SUMMARY.
	/// Everything else maps to the column named in its PropertyName.
	/// </summary>
	[Serializable]
	[TableAttribute("TP_SUMMARY")]
	public class Summary : Entity, ISummary, IEntity, IYearlySummaryMonthMapping
	{
		#region Constants

		/// <summary>
		/// UserId, Month and Year all carry this key, which makes them one combined unique
		/// constraint. That allows at most one summary per user, month and year.
		/// </summary>
		private const int UNIQUE_KEY = 10;

		#endregion

		/// <summary>
		/// Fields start at their CLR defaults, so Month and Year are 0 here. The DefaultValue
		/// attributes describe column defaults and do not assign the properties.
		/// </summary>
		public Summary()
		{
		}		

		#region Properties

		#region DB Properties

		/// <summary>
		/// Link to the User which this line of the summary belongs to.
		/// </summary>
		[IgnoreAttribute]
		public User User
		{
			// This property is write-only and not mapped. Only UserId is stored, and a null User
			// stores Guid.Empty.
			set { UserId = value == null ? Guid.Empty : value.Id; }
		}

		private Guid userId;

		/// <summary>
		/// Id of the User which this line of the summary belongs to.
		/// </summary>
		[PropertyName("USER")]
		[ForeignKey(typeof(User), "Id", DeleteCascade.CascadeOne)]
		[Unique(UNIQUE_KEY)]
		public Guid UserId
		{
			get { return userId; }
			set { userId = value; }
		}

		private int month;
		/// <summary>
		/// The contained month
		/// </summary>
		[PropertyName("CUR_MONTH")]
		[Required]
		[DefaultValue(1)]
		[Unique(UNIQUE_KEY)]
		public int Month
		{
			get { return month; }
			set { month = value; }
		}

		private int year;
		/// <summary>
		/// The contained year
		/// </summary>
		[PropertyName("CUR_YEAR")]
		[Required]
		[DefaultValue(0)]
		[Unique(UNIQUE_KEY)]
		public int Year
		{
			get { return year; }
			set { year = value; }
		}
		 
		/// <summary>
		/// Monthly contract working time in minutes
		/// </summary>
		private double estimatedWorktime;
        [PropertyName("ESTIMATED_WORKTIME")]
        [Required]
		[DefaultValue(0d)]
		public double EstimatedWorktime
		{
			get { return estimatedWorktime; }
			set { estimatedWorktime = value; }
		}

		/// <summary>
		/// Monthly contract working time in minutes which have to be paid
		/// </summary>
		[PropertyName("ESTIMATED_PAIDTIME")]
		[Required]
		[DefaultValue(0d)]
		public double EstimatedPaidtime { get; set; }

		private double overtime;

		/// <summary>
		/// Overtime in minutes
		/// </summary>
		[PropertyName("OVERTIME")]
		[Required]
		[DefaultValue(0d)]
		public double Overtime
		{
			get { return overtime; }
			set { overtime = value; }
		}

		/// <summary>
		/// the overtime calculated by the program, calculated at the monthly calculation
		/// </summary>
		[PropertyName("CALC_OVERTIME")]
		[Required]
		[DefaultValue(0d)]
		public double CalculatedOvertime  { get; set; }

		private double breaktime;

		/// <summary>
		/// Break time in minutes
		/// </summary>
		[PropertyName("BREAKTIME")]
		[Required]
		[DefaultValue(0d)]
		public double Breaktime
		{
			get { return breaktime; }
			set { breaktime = value; }
		}

		private double drivetime;
		/// <summary>
		/// Driving time in minutes
		/// </summary>
		[PropertyName("DRIVETIME")]
		[Required]
		[DefaultValue(0d)]
		public double Drivetime
		{
			get { return drivetime; }
			set { drivetime = value; }
		}

		private double sparetime;
		/// <summary>
		/// Waittime in minutes
		/// </summary>
		[PropertyName("SPARETIME")]
		[Required]
		[DefaultValue(0d)]
		public double Sparetime
		{
			get { return sparetime; }
			set { sparetime = value; }
		}

		private double worktime;
		/// <summary>
		/// Normal work time in minutes
		/// </summary>
		[PropertyName("WORKTIME")]
		[Required]
		[DefaultValue(0d)]
		public double Worktime
		{
			get { return worktime; }
			set { worktime = value; }
		}

		/// <summary>
		/// The type of work contract of this month
		/// </summary>
		[PropertyName("WORKCONTRACT")]
		[Required]
		public WorkContract WorkContract { get; set; }

		/// <summary>
		/// Number of workdays in this month according to the work contract in hours
		/// </summary>
		[PropertyName("PAID_TIME")]
		public double? PaidTime { get; set; }

		/// <summary>
		/// Maximum number of workdays in this month according to the work contract in hours
		/// </summary>
		[PropertyName("MAX_PAID_TIME")]
		public double? MaxPaidTime { get; set; }

		/// <summary>
		/// The type of periodic salary payment.
		/// </summary>
		[PropertyName("WAGE_PAYMENT")]
		[DefaultValue(WagePayment.Monthly)]
		public WagePayment WagePayment { get; set; }

		/// <summary>
		/// The decreasing limit to the overtime.
		/// </summary>
		[PropertyName("LOWER_OVERTIME")]
		public double LowerOvertimeLimit{ get; set; }

		/// <summary>
		/// Number of worked days in this month which are not paid (e.g. due to absence)
		/// </summary>
		[PropertyName("UNPAID_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double UnpaidTime { get; set; }

		/// <summary>
		/// Negative overtime which has been taken this month
		/// </summary>
		[PropertyName("TAKEN_OVERTIME")]
		[Required]
		[DefaultValue(0d)]
		public double TakenOvertime { get; set; }

		/// <summary>
		/// Number of paid leave hours for this month
		/// </summary>
		[PropertyName("PAID_LEAVE")]
		[Required]
		[DefaultValue(0d)]
		public double PaidLeave { get; set; }

		/// <summary>
		/// Number of leave hours taken this month
		/// </summary>
		[PropertyName("TAKEN_LEAVE")]
		[Required]
		[DefaultValue(0d)]
		public double Leave{ get; set; }

		/// <summary>
		/// Number of leave days takem this month
		/// </summary>
		[PropertyName("TAKEN_LEAVE_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double LeaveAsDays { get; set; }

		/// <summary>
		/// Number of leave hours left from last month
		/// </summary>
		[PropertyName("REMAIN_LEAVE")]
		public double? PreviousRemainingLeave { get; set; }

		/// <summary>
		/// Number of leave days left from last month
		/// </summary>
		[PropertyName("REMAIN_LEAVE_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double PreviousRemainingLeaveAsDays { get; set; }

		/// <summary>
		/// Number of sick hours which are deducted from the maximum allowed paid sick hours from last months
		/// </summary>
		[PropertyName("AGGREGATED_SICK")]
		[Required]
		[DefaultValue(0d)]
		public double PreviousAggregatedSick { get; set; }

		/// <summary>
		/// Number of sick days which are deducted from the maximum allowed paid sick days from last months
		/// </summary>
		[PropertyName("AGGREGATED_SICK_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double PreviousAggregatedSickAsDays { get; set; }

		/// <summary>
		/// Number of sick hours which are not paid and deducted from the maximum allowed paid sick hours from last months
		/// </summary>
		[PropertyName("AGGREGATED_SICK_NOTPAID")]
		[Required]
		[DefaultValue(0d)]
		public double PreviousAggregatedSickNotPaid { get; set; }

		/// <summary>
		/// Number of sick days which are not paid and deducted from the maximum allowed paid sick days from last months
		/// </summary>
		[PropertyName("AGGREGATED_SICK_NOTPAID_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double PreviousAggregatedSickNotPaidAsDays { get; set; }

		/// <summary>
		/// Number of special leave hours in this month
		/// </summary>
		[PropertyName("SPECIAL_LEAVE")]
		[Required]
		[DefaultValue(0d)]
		public double SpecialLeave { get; set; }

		/// <summary>
		/// Number of special leave days in this month
		/// </summary>
		[PropertyName("SPECIAL_LEAVE_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double SpecialLeaveAsDays { get; set; }

		/// <summary>
		/// Number of complete sick hours in this month
		/// </summary>
		[IgnoreAttribute]
		public double SickComplete
		{
			// This totals paid and unpaid sick time. PaidSick is not part of the sum. Example:
			// Sick 16 + SickNotPaid 8 = 24.
			get { return Sick + SickNotPaid; }
		}

		/// <summary>
		/// Number of complete sick days in this month
		/// </summary>
		[IgnoreAttribute]
		public double SickCompleteAsDays
		{
			// This is the day-based counterpart of SickComplete. Example: SickAsDays 2 +
			// SickNotPaidAsDays 1 = 3.
			get { return SickAsDays + SickNotPaidAsDays; }
		}

		/// <summary>
		/// Number of paid sick hours in this month
		/// </summary>
		[PropertyName("SICK")]
		[Required]
		[DefaultValue(0d)]
		public double Sick { get; set; }
		/// <summary>
		/// Number of really paid sick hours in this month
		/// </summary>
		[PropertyName("PAID_SICK")]
		[Required]
		[DefaultValue(0d)]
		public double PaidSick { get; set; }

		/// <summary>
		/// Number of paid sick days in this month
		/// </summary>
		[PropertyName("SICK_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double SickAsDays { get; set; }

		/// <summary>
		/// Number of not paid sick hours in this month
		/// </summary>
		[PropertyName("SICK_NOTPAID")]
		[Required]
		[DefaultValue(0d)]
		public double SickNotPaid { get; set; }

		/// <summary>
		/// Number of not paid sick days in this month
		/// </summary>
		[PropertyName("SICK_NOTPAID_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double SickNotPaidAsDays { get; set; }		

		/// <summary>
		/// Overtime after all limits have been applied
		/// </summary>
		[PropertyName("TOTAL_OVERTIME")]
		[Required]
		[DefaultValue(0d)]
		public double TotalOvertime  { get; set; }	


		private bool locked;
		/// <summary>
		/// Whether this monthly summary has been calculateld and locked
		/// </summary>
		[PropertyName("LOCKED")]
		public bool Locked
		{
			get { return locked; }
			set
			{
				// The first value ever assigned to Locked also becomes the baseline in OrgLocked.
				// Later assignments leave that baseline alone, so LockingChanged can report a
				// change until ResetLockingChange runs or OrgLocked is set directly.
				locked = value;
				if (!OrgLocked.HasValue)
				{
					this.OrgLocked = locked;
				}
			}
		}

		/// <summary>
		/// The first day of the month of this summary
		/// </summary>
		[IgnoreAttribute]
		public DateTime Date
		{
			// new DateTime throws ArgumentOutOfRangeException unless Month is 1 to 12 and Year is
			// 1 to 9999. A Year still at 0 or a Month still at 0 therefore makes this getter
			// throw.
			get { return new DateTime(Year, Month, 1); }
		}

		private OvertimeCutMode overtimeCutMode;
		
		/// <summary>
		/// The type of overtime deduction.
		/// </summary>
		[PropertyName("CUTMODE")]
		[DefaultValue(OvertimeCutMode.Normal)]
		public OvertimeCutMode OvertimeCutMode
		{
			get { return overtimeCutMode; }
			set { overtimeCutMode = value; }
		}

		private bool isPaidOvertimeCalculated;

		/// <summary>
		/// Whether this monthly summary has been calculated at the end of the month yet.
		/// </summary>
		[PropertyName("IS_OVERTIME_PAID")]
		[Required]
		[DefaultValue(false)]
		public bool IsPaidOvertimeCalculated
		{
			get { return isPaidOvertimeCalculated; }
			set { isPaidOvertimeCalculated = value; }
		}

		/// <summary>
		/// Whether the overtime of this month is limited to MaximumOvertime.
		/// </summary>
		[PropertyName("IS_OVERTIME_CUT")]
		[Required]
		[DefaultValue(false)]
		public bool IsOvertimeCut { get; set; }

		/// <summary>
		/// Number of paid overtime hours in this month
		/// </summary>
		[IgnoreAttribute]
		public double PaidOvertime
		{
			// PaidOvertime and DecreasePaidTime are two views of the single stored
			// OvertimePayment. A positive sign means paid overtime and a negative sign means a
			// reduction. Example: OvertimePayment = -90 gives PaidOvertime 0 and DecreasePaidTime
			// 90.
			get { return Math.Max(OvertimePayment, 0); }
			set
			{
				// Negative values are ignored here, so a reduction can only be written through
				// DecreasePaidTime. Assigning 0 clears any existing reduction, because
				// OvertimePayment becomes 0.
				if (value >= 0)
				{
					this.OvertimePayment = value;
				}
			}
		}

		/// <summary>
		/// Number of paid overtime hours in this month
		/// </summary>
		[PropertyName("PAID_OVERTIME")]
		[Required]
		[DefaultValue(0d)]
		public double OvertimePayment { get; set; }

		/// <summary>
		/// Number of paid overtime hours after overtime cut modes
		/// </summary>
		[PropertyName("WITHIN_PAID_OVERTIME")]
		public double? WithinCalcPaidOvertime { get; set; }

		/// <summary>
		/// Number of paid overtime hours at all
		/// </summary>
		[PropertyName("END_PAID_OVERTIME")]
		public double? EndCalcPaidOvertime { get; set; }

		/// <summary>
		/// Indicates whether this summary has an in-month-limit.
		/// </summary>
		[PropertyName("INMONTHOVERTIMELIMIT")]
		[DefaultValue(false)]
		public bool HasInMonthOvertimeLimit { get; set; }

		/// <summary>
		/// Number of preiviously accumulated hours of overtime which have been taken compensated this month
		/// </summary>
		[PropertyName("COMPENSATION_HOURS")]
		[Required]
		[DefaultValue(0d)]
		public double MissingHourCompensation { get; set; }

		/// <summary>
		/// Number of paid overtime hours which are reduced.
		/// </summary>
		[IgnoreAttribute]
		public double DecreasePaidTime
		{
			// Mirrors PaidOvertime. Example: OvertimePayment = 120 gives DecreasePaidTime 0, and
			// OvertimePayment = -30 gives 30.
			get { return -Math.Min(OvertimePayment, 0); }
			set
			{
				// Zero and negative values are ignored, so assigning 0 here does not clear an
				// earlier reduction or payment. Whichever of the two setters runs last decides
				// OvertimePayment.
				if (value > 0)
				{
					OvertimePayment = -value;
				}
			}
		}

		/// <summary>
		/// Whether the locking of this monthly summary has been changed.
		/// </summary>
		[IgnoreAttribute]
		public bool LockingChanged
		{
			// This compares a bool with a bool?. While OrgLocked is still null, the lifted
			// comparison yields true whatever Locked holds. After the first Locked assignment it
			// is false until Locked moves away from the baseline.
			get { return Locked != this.OrgLocked; }
		}

		/// <summary>
		/// Id of the District which this summary belongs to.
		/// </summary>
		[PropertyName("DISTRICT")]
		[ForeignKey(typeof(District), "Id", DeleteCascade.CascadeOne)]
		public Guid DistrictId
		{
			get { return districtId; }
			set { districtId = value; }
		}
		
		/// <summary>
		/// Id of the Country which this summary belongs to.
		/// </summary>
		[PropertyName("COUNTRY")]
		[ForeignKey(typeof(Country), "Id", DeleteCascade.CascadeOne)]
		public Guid CountryId
		{
			get { return countryId; }
			set { countryId = value; }
		}

		private Guid countryId;
		private Guid districtId;
		private double maximumOvertime;

		/// <summary>
		/// Maximum number of overtime hours which are allowed per month
		/// </summary>
		[PropertyName("MAX_OVERTIME")]
		[Required]
		[DefaultValue(0d)]
		public double MaximumOvertime
		{
			get { return maximumOvertime; }
			set { maximumOvertime = value; }
		}

		/// <summary>
		/// The number of overtime hours before overtime really starts.
		/// </summary>
		[PropertyName("OVERTIME_STARTS")]
		[Required]
		[DefaultValue(0d)]
		public double OvertimeStartsAt { get; set; }

		/// <summary>
		/// Indicates whether a previously calculated saldo 
		/// which is below zero, gets ignored.
		/// </summary>
		[PropertyName("OVERTIME_STARTS_EXCEPTION")]
		public bool ExceptionForMinusWorkingTimeAccount { get; set; }

		/// <summary>
		/// The total working time on public holidays.
		/// </summary>
		[PropertyName("BANKHOLIDAY")]
		[Required]
		[DefaultValue(0d)]
		public double BankHoliday { get; set; }

		/// <summary>
		/// The total working time on public holidays in days.
		/// </summary>
		[PropertyName("BANKHOLIDAY_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double BankHolidayAsDays { get; set; }

		/// <summary>
		/// Paid working time on public holidays.
		/// </summary>
		[PropertyName("PAID_BANKHOLIDAY")]
		[Required]
		[DefaultValue(0d)]
		public double PaidBankHoliday { get; set; }

		/// <summary>
		/// Permit to reduce the weekly maximum hours this month.
		/// </summary>
		[PropertyName("SHORT_TIME")]
		[DefaultValue(0d)]
		[Required]
		public double ShortTimeWork { get; set; }

		/// <summary>
		/// The last time this summary has been calculated.
		/// </summary>
		[PropertyName("CALCULATED")]
		[Required]
		public DateTime LastCalculationTime { get; set; }
		
		/// <summary>
		/// The total working time on weekend days which has been considered for overtime.
		/// </summary>
		[PropertyName("OVT_SUR_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double SurchargedOvertime { get; set; }

		/// <summary>
		/// The total working time on weekend days for the whole month.
		/// </summary>
		[PropertyName("OVT_SUR_MONTH")]
		[Required]
		[DefaultValue(0d)]
		public double SurchargedCompleteOvertime { get; set; }

		/// <summary>
		/// The time which has been offset this month.
		/// </summary>
		[PropertyName("WT_OFFSET")]
		[Required]
		[DefaultValue(0d)]
		public double WorktimeOffset { get; set; }

		/// <summary>
		/// The total working time on midnight hours without the night time result only.
		/// </summary>
		[PropertyName("NIGHT_CORE")]
		[Required]
		[DefaultValue(0d)]
		public double NightSurchargeCoreTime { get; set; }

		/// <summary>
		/// The total working time on midnight hours.
		/// </summary>
		[PropertyName("NIGHT_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double NightSurchargeTime { get; set; }

		/// <summary>
		/// The total working time on midnight hours.
		/// </summary>
		[IgnoreAttribute]
		public double NightSurchargeTimeComplete
		{
			// This is derived on every read and never stored. Example: NightSurchargeCoreTime 120
			// + NightSurchargeTime 60 = 180.
			get { return NightSurchargeCoreTime + NightSurchargeTime; }
		}

		/// <summary>
		/// The total working time on saturday before lunch time.
		/// </summary>
		[PropertyName("SATURDAY_AM_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double SaturdayWorkTimeAm { get; set; }

		/// <summary>
		/// The total working time on saturday after lunch time.
		/// </summary>
		[PropertyName("SATURDAY_PM_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double SaturdayWorkTimePm { get; set; }

		/// <summary>
		/// The total working time on saturday.
		/// </summary>
		[IgnoreAttribute]
		public double SaturdayWorkTime
		{
			// This is derived from the two stored halves. Example: SaturdayWorkTimeAm 240 +
			// SaturdayWorkTimePm 180 = 420.
			get { return SaturdayWorkTimeAm + SaturdayWorkTimePm; }
		}

		/// <summary>
		/// The total working time on sunday.
		/// </summary>
		[PropertyName("SUNDAY_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double SundayWorkTime { get; set; }

		/// <summary>
		/// The total working time on public holidays which were on a saturday or sunday
		/// and where not paid by the company.
		/// </summary>
		[PropertyName("PUB_HOLIDAY_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double PublicHolidayWorkTime { get; set; }

		/// <summary>
		/// The total working time which has been cut bevor calculation.
		/// </summary>
		[PropertyName("CUT_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double CutTime { get; set; }

		/// <summary>
		/// The total remote working time.
		/// </summary>
		[PropertyName("MOBILE_WORK")]
		[Required]
		[DefaultValue(0d)]
		public double RemoteWork { get; set; }

		/// <summary>
		/// The total remote working time in days.
		/// </summary>
		[PropertyName("MOBILE_WORK_AS_DAYS")]
		[Required]
		[DefaultValue(0d)]
		public double RemoteWorkAsDays { get; set; }

		/// <summary>
		/// The total working time on evening hours.
		/// </summary>
		[PropertyName("EVENING_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double EveningSurchargeTime { get; set; }

		/// <summary>
		/// The total working time on morning hours.
		/// </summary>
		[PropertyName("MORNING_TIME")]
		[Required]
		[DefaultValue(0d)]
		public double MorningSurchargeTime { get; set; }

		/// <summary>
		/// The lower limit of this monthly summary
		/// </summary>
		[IgnoreAttribute]
		public double? OvertimeLimit { get; set; }

		/// <summary>
		/// The paid overtime limit
		/// </summary>
		[IgnoreAttribute]
		public double? PaidOvertimeLimit { get; set; }

		/// <summary>
		/// The converted annual leave in hours.
		/// </summary>
		[PropertyName("CONVERTED_ANNUAL_LEAVE")]
		public double? ConvertedAnnualLeave { get; set; }

		/// <summary>
		/// The converted annual leave in days.
		/// </summary>
		[PropertyName("CONVERTED_ANNUAL_LEAVE_AS_DAYS")]
		public double? ConvertedAnnualLeaveAsDays { get; set; }

		/// <summary>
		/// Null means no baseline has been taken yet. The Locked setter and ResetLockingChange are
		/// the places in this class that fill it.
		/// </summary>
		private bool? orgLocked;
		/// <summary>
		/// The locking state of this monthly summary, which has been assigned at the last calculation.
		/// </summary>
		[IgnoreAttribute]
		public bool? OrgLocked
		{
			get { return orgLocked; }
			set { orgLocked = value; }
		}

		/// <summary>
		/// Makes the current Locked value the new baseline, so LockingChanged reads false until
		/// Locked is assigned a different value.
		/// </summary>
		public void ResetLockingChange()
		{
			this.OrgLocked = Locked;
		}

		/// <summary>
		/// These explicit interface members are not mapped, so their values are lost when the
		/// entity is reloaded. They are reachable only through an ISummary reference.
		/// </summary>
		[IgnoreAttribute]
		double ISummary.PreviousMonthOvertime { get; set; }

		/// <summary>
		/// Monthly estimated number of workdays
		/// </summary>
		[IgnoreAttribute]
		double ISummary.EstimatedWorkdays { get; set; }
		#endregion

		#endregion

		#region Overridden Methods

		/// <summary>
		/// Returns a blank Summary with CLR defaults. No state is copied from this instance.
		/// </summary>
		public override IValueObject CreateNewObject()
		{
			return new Summary();
		}

		#endregion
	}
}
