/*
 * Holds one user's figures for one day as a flat record of times, amounts, counts and names.
 * CreateNewObject returns an empty instance, and the class has no other logic. Nothing here
 * computes or checks any value, so whatever fills the record must keep related fields consistent.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.Users
{
	[System.Serializable]
	public class DailyBasedSummary : Entity, IDailyBasedSummary
	{
		public System.Guid UserId { get; set; }
		
		public System.DateTime Date { get; set; }
		
		/// <summary>
		/// These are nullable, so a missing logon or logoff time can be told apart from any real
		/// time.
		/// </summary>
		public System.DateTime? LogonTime { get; set; }

		public System.DateTime? LogoffTime { get; set; }
		/// <summary>
		/// The Uncut times are independent of LogonTime and LogoffTime; nothing in this class
		/// derives one pair from the other.
		/// </summary>
		public System.DateTime? LogonTimeUncut { get; set; }
		public System.DateTime? LogoffTimeUncut { get; set; }
		public string Description { get; set; }
		public double EstimatedPaidtime { get; set; }

		public double EstimatedWorktime { get; set; }

		public double Worktime { get; set; }

		public double Overtime { get; set; }

		public double UnpaidTime { get; set; }

		public double CalculatedOvertime { get; set; }

		/// <summary>
		/// Many amounts come paired with an AsDays value. The two are separate properties, and no
		/// conversion between them happens here.
		/// </summary>
		public double Sick { get; set; }
		public double SickAsDays { get; set; }

		public double SickNotPaid { get; set; }
		public double SickNotPaidAsDays { get; set; }

		public double TakenOvertime { get; set; }
		public double TakenOvertimeAsDays { get; set; }

		public double PaidLeave { get; set; }

		public double Leave { get; set; }
		public double LeaveAsDays { get; set; }

		public double Breaktime { get; set; }

		public double BankHoliday { get; set; }
		public double BankHolidayAsDays { get; set; }

		public double SpecialLeave { get; set; }
		public double SpecialLeaveAsDays { get; set; }

		public double Absence { get; set; }
		public double AbsenceAsDays { get; set; }

		/// <summary>
		/// Until it is set, Usage holds the default value of TimeEntryType.
		/// </summary>
		public TimeEntryType Usage { get; set; }

		public double NightSurchargeCoretime { get; set; }
		
		public double NightSurchargeTime { get; set; }
		public double SaturdayWorktime { get; set; }
		public double SundayWorktime { get; set; }
		public double PublicHolidayWorktime { get; set; }
		public double SaturdayWorktimeAm { get; set; }
		public double SaturdayWorktimePm { get; set; }
		public double SurchargedOvertime { get; set; }
		public double OnCallServicetime { get; set; }
		public double OnCallServicetimeAsDays { get; set; }
		public double PaidBankHoliday { get; set; }
		public double PaidSick { get; set; }
		public double ShortTimeWork { get; set; }
		public double WorktimeOffset { get; set; }
		public double PaidTime { get; set; }

		/// <summary>
		/// Die überzählte Zeit, wenn für einen Tag/Zeitbuchung die Arbeitszeit verkürzt wurde (z.B. durch Kappung)
		/// </summary>
		public double CutTime { get; set; }
		public double RemoteWork { get; set; }
		public double RemoteWorkAsDays { get; set; }

		/// <summary>
		/// Each entry count is paired with a nullable Id for a first entry of the same kind, and
		/// the two are set independently.
		/// </summary>
		public int DailyTimeFrameEntries { get; set; }
		public System.Guid? FirstTimeFrameEntry { get; set; }

		public int DailyDurationEntries { get; set; }
		public System.Guid? FirstDurationEntry { get; set; }

		public double EveningSurchargeTime { get; set; }

		public double MorningSurchargeTime { get; set; }
		
		/// <summary>
		/// AggregatedLeave is nullable, while its AsDays value and the aggregated sick values are
		/// not, so only this amount can stay unset.
		/// </summary>
		public double? AggregatedLeave { get; set; }
		public double AggregatedLeaveAsDays { get; set; }

		public double AggregatedSick { get; set; }
		public double AggregatedSickAsDays { get; set; }

		public double AggregatedSickNotPaid { get; set; }
		public double AggregatedSickNotPaidAsDays { get; set; }

		public string ProjectName { get; set; }

		public string TaskName { get; set; }

		public double WorktimeAsDays { get; set; }

		public double DurationAsDays { get; set; }

		public double DrivingTime { get; set; }

		/// <summary>
		/// These overtime values and limits are nullable, so an unset value can be told apart from
		/// zero.
		/// </summary>
		public double? WithinCalcPaidOvertime { get; set; }

		public double? EndCalcPaidOvertime { get; set; }

		public double? OvertimeLimit { get; set; }
		public double? PaidOvertimeLimit { get; set; }

		/// <summary>
		/// Converted leave is nullable in both forms, unlike most other AsDays pairs.
		/// </summary>
		public double? DailyConvertedLeaveAsDays { get; set; }
		public double? DailyConvertedLeave { get; set; }
		
		public override IValueObject CreateNewObject()
		{
			return new DailyBasedSummary();
		}
	}
}
