/*
 * Persists one user's leave and sickness totals for a year in TP_YEARLYSUMMARY, linked to a
 * YearlySummaryStatics row through StaticsId. Each leave amount exists both as days and as a
 * second, nullable figure, and LeaveHelper converts between them using a calculation mode and a
 * per-day value. Annual leave uses LeaveCalculation and LeavePerDay, while additional leave uses
 * the Previous pair. Remaining leave, the summary start and the expiration date are recomputed by
 * YearlySummaryStub on every read.
 */
using PrilaVia;
using PrilaVia.Data;
using System;
using System.ComponentModel;
using TellaLin.Common;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users {
	[Serializable, Table( "TP_YEARLYSUMMARY" )]
	public class YearlySummary : Entity, IYearlySummary, IYearlySummaryDbFields, IYearlySummarySave {
		/// <summary>
		/// Passed to Unique on both UserId and Year, which places the two columns in the same
		/// unique group.
		/// </summary>
		private const int UNIQUE_KEY = 10;
		
		/// <summary>
		/// Backing values that the leave properties hand to LeaveHelper together with a calculation
		/// mode and a per-day value; no other member touches them.
		/// </summary>
		private double storedAdditionalLeaveAsDays;
		private double? storedAdditionalLeave;

		private double? storedAnnualLeave;
		private double storedAnnualLeaveAsDays;
		
		[PropertyName( "USER" ), Unique( UNIQUE_KEY), ForeignKey(typeof(User), "Id", DeleteCascade.Yes)]
		public Guid UserId { get; set; }
		[PropertyName( "CUR_YEAR" ), Required, DefaultValue( 0 ), Unique( UNIQUE_KEY )]
		public int Year { get; set; }
		/// <summary>
		/// Marked Unique on its own, apart from the UserId and Year group.
		/// </summary>
		[Required, PropertyName( "STATICS_ID" ), ForeignKey( typeof( YearlySummaryStatics ), "Id", DeleteCascade.Yes ), Unique]
		public Guid StaticsId { get; set; }
		[Required, PropertyName( "LEAVE_CARRYFORWARD" ), DefaultValue( LeaveCarryForward.Complete )]
		public LeaveCarryForward LeaveCarryForward { get; set; }
		[Required, PropertyName( "LEAVE_EXPIRATION" ), DefaultValue( LeaveExpiration.YearEnd )]
		public LeaveExpiration LeaveExpiration { get; set; }
		[Required, PropertyName( "ADDITIONAL_LEAVE_AS_DAYS" ), DefaultValue( 0.0 )]
		public double AdditionalLeaveAsDays {
			// Converts using PreviousLeaveCalculation and PreviousLeavePerDay as they are at the
			// moment of the call. Those two must therefore be set before this value is assigned,
			// and any later change to them is passed into the next read as well.
			get { return LeaveHelper.GetLeaveAsDays( PreviousLeaveCalculation, storedAdditionalLeaveAsDays, storedAdditionalLeave, PreviousLeavePerDay ); }
			set { LeaveHelper.SetLeaveAsDays( PreviousLeaveCalculation, out storedAdditionalLeaveAsDays, ref storedAdditionalLeave, PreviousLeavePerDay, value ); }
		}
		
		[PropertyName( "ADDITIONAL_LEAVE" ), DefaultValue( 0.0 )]
		public double? AdditionalLeave {
			// When LeaveHelper.GetLeave yields null, this falls back to days times the current
			// LeavePerDay, not PreviousLeavePerDay. For example, 2 days with LeavePerDay 8 give
			// 16.
			get { return LeaveHelper.GetLeave( PreviousLeaveCalculation, storedAdditionalLeave ) ?? AdditionalLeaveAsDays * LeavePerDay; }
			set { LeaveHelper.SetLeave( PreviousLeaveCalculation, out storedAdditionalLeave, value ); }
		}
		
		[PropertyName( "ANNUAL_LEAVE_AS_DAYS" ), Required, DefaultValue( 0.0 )]
		public double AnnualLeaveAsDays {
			// Uses the current LeaveCalculation and LeavePerDay, so those must be set before this
			// value is assigned for it to be stored under the intended mode.
			get { return LeaveHelper.GetLeaveAsDays( LeaveCalculation, storedAnnualLeaveAsDays, storedAnnualLeave, LeavePerDay ); }
			set { LeaveHelper.SetLeaveAsDays( LeaveCalculation, out storedAnnualLeaveAsDays, ref storedAnnualLeave, LeavePerDay, value ); }
		}

		[PropertyName( "ANNUAL_LEAVE" )]
		public double? AnnualLeave {
			// Unlike AdditionalLeave, there is no fallback here, so this returns null whenever
			// LeaveHelper.GetLeave does.
			get { return LeaveHelper.GetLeave( LeaveCalculation, storedAnnualLeave ); }
			set { LeaveHelper.SetLeave( LeaveCalculation, out storedAnnualLeave, value ); }
		}
		
		[PropertyName( "CONVERTED_ANNUAL_LEAVE" )]
		public double? ConvertedLeave { get; set; }
		
		[PropertyName( "CONVERTED_ANNUAL_LEAVE_AS_DAYS" )]
		public double? ConvertedLeaveAsDays { get; set; }

		[PropertyName( "DEFAULT_ANNUAL_LEAVE_AS_DAYS" ), Required, DefaultValue( 0.0 )]
		public double DefaultAnnualLeaveAsDays { get; set; }
		
		[PropertyName( "DEFAULT_ANNUAL_LEAVE" )]
		public double? DefaultAnnualLeave { get; set; }
		
		[PropertyName( "CONVERTED_REDUCED_LEAVE_AS_DAYS" )]
		public double ConvertedReducedLeaveAsDaysUntilExpiration { get; set; }

		[PropertyName( "CONVERTED_REDUCED_ANNUAL_LEAVE" )]
		public double? ConvertedReducedLeaveUntilExpiration { get; set; }
		
		[PropertyName( "LEAVE_CALCULATION" ), Required, DefaultValue( LeaveCalculation.Hours )]
		public LeaveCalculation LeaveCalculation { get; set; }
		
		[PropertyName( "LEAVE_PER_DAY" ), Required, DefaultValue( 8 )]
		public double LeavePerDay { get; set; }
		
		[PropertyName( "LEAVE_AS_DAYS_UNTILEXPIRES" ), Required, DefaultValue( 0.0 )]
		public double LeaveAsDaysInYearUntilExpiration { get; set; }
		
		[PropertyName( "LEAVE_AS_DAYS"), Required, DefaultValue( 0.0 )]
		public double LeaveAsDaysInYearNewPeriod { get; set; }
		
		[PropertyName( "LEAVE_UNTILEXPIRES" ), Required, DefaultValue( 0.0 )]
		public double LeaveInYearUntilExpiration { get; set; }
		
		[PropertyName( "LEAVE" ), Required, DefaultValue( 0.0 )]
		public double LeaveInYearNewPeriod { get; set; }
		
		[Ignore]
		public double SickCompleteAsDaysInYear { get { return SickAsDaysInYear + SickNotPaidAsDaysInYear; } }

		[PropertyName( "SICK_AS_DAYS" ), Required, DefaultValue( 0.0 )]
		public double SickAsDaysInYear { get; set; }
		
		[PropertyName( "SICK_NOTPAID_AS_DAYS" ), Required, DefaultValue( 0.0 )]
		public double SickNotPaidAsDaysInYear { get; set; }

		[PropertyName( "PREV_LEAVE_CALCULATION" ), Required, DefaultValue( LeaveCalculation.Hours )]
		public LeaveCalculation PreviousLeaveCalculation { get; set; }

		[PropertyName( "PREV_LEAVE_PER_DAY" ), Required, DefaultValue( 8 )]
		public double PreviousLeavePerDay { get; set; }

		[Ignore]
		public double RemainingLeaveAsDaysUntilExpiration { get { return YearlySummaryStub.CalculateRemainingLeaveAsDaysUntilExpiration(this); } }

		[Ignore]
		public double RemainingLeaveAsDaysNewPeriod { get { return YearlySummaryStub.CalculateRemainingLeaveAsDaysNewPeriod(this); } }

		[Ignore]
		public double? RemainingLeaveUntilExpiration { get { return YearlySummaryStub.CalculateRemainingLeaveUntilExpiration(this); } }

		[Ignore]
		public double? RemainingLeaveNewPeriod { get { return YearlySummaryStub.CalculateRemainingLeaveNewPeriod(this); } }

		[Ignore]
		public DateTime StartOfYearlySummary { get { return YearlySummaryStub.CalculateStartOfYearlySummary(this); } }

		[Ignore]
		public DateTime EndOfYearlySummary { get; set; }

		[Ignore]
		public DateTime LeaveExpirationDate { get { return YearlySummaryStub.CalculateLeaveExpirationDate(this); } }

		/// <summary>
		/// Returns a blank summary. DefaultValue attributes do not assign values, so LeavePerDay
		/// and PreviousLeavePerDay are 0 here until they are set.
		/// </summary>
		public override IValueObject CreateNewObject() {
			return new YearlySummary();
		}
	}
}
