/*
 * Stores the per-user, per-year leave settings in TP_YEARLYSUMMARY_STATICS, which a YearlySummary
 * points to through StaticsId, along with an audit label. Annual leave is held in the same pair of
 * stored fields as in YearlySummary. It is converted by LeaveHelper with this row's
 * LeaveCalculation and LeavePerDay, so those two must be set before leave is assigned or read.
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
	[Serializable, Table( "TP_YEARLYSUMMARY_STATICS" )]
	public class YearlySummaryStatics : AuditEntity, IYearlySummaryStatics, IYearlySummarySave, IAuditDisplay {
		private const int UNIQUE_KEY = 10;
		private double? storedAnnualLeave;
		private double storedAnnualLeaveAsDays;

		public override IValueObject CreateNewObject() {
			return new YearlySummaryStatics();
		}
		
		[PropertyName( "USER" ), Unique( UNIQUE_KEY ), ForeignKey( typeof( User ), "Id", DeleteCascade.Yes )]
		public Guid UserId { get; set; }
		
		/// <summary>
		/// Not assigned by any code here; it is declared as a VirtualLink to User.UserName through
		/// UserId.
		/// </summary>
		[VirtualLink(typeof(User), "UserName", "Id", "UserId")]
		public string UserName { get; set; }
		
		[PropertyName( "CUR_YEAR" ), Required, DefaultValue( 0 ), Unique( UNIQUE_KEY )]
		public int Year { get; set; }
		
		[PropertyName( "LEAVE_CARRYFORWARD" ), Required, DefaultValue( LeaveCarryForward.Complete )]
		public LeaveCarryForward LeaveCarryForward { get; set; }
		
		[PropertyName( "LEAVE_EXPIRATION" ), Required, DefaultValue( LeaveExpiration.YearEnd )]
		public LeaveExpiration LeaveExpiration { get; set; }
		
		[PropertyName( "ANNUAL_LEAVE_AS_DAYS" ), Required, DefaultValue( 0.0 )]
		public double AnnualLeaveAsDays {
			get { return LeaveHelper.GetLeaveAsDays( LeaveCalculation, storedAnnualLeaveAsDays, storedAnnualLeave, LeavePerDay ); }
			set { LeaveHelper.SetLeaveAsDays( LeaveCalculation, out storedAnnualLeaveAsDays, ref storedAnnualLeave, LeavePerDay, value ); }
		}

		[PropertyName( "ANNUAL_LEAVE" )]
		public double? AnnualLeave {
			get { return LeaveHelper.GetLeave( LeaveCalculation, storedAnnualLeave ); }
			set { LeaveHelper.SetLeave( LeaveCalculation, out storedAnnualLeave, value ); }
		}
		
		[PropertyName( "LEAVE_CALCULATION" ), Required, DefaultValue( LeaveCalculation.Hours )]
		public LeaveCalculation LeaveCalculation { get; set; }
		
		[PropertyName( "LEAVE_PER_DAY" ), Required, DefaultValue( 8 )]
		public double LeavePerDay { get; set; }

		/// <summary>
		/// Formats the user name and year separated by a space. A null UserName prints as empty, so
		/// year 0 gives " 0".
		/// </summary>
		public string ToAuditString() {
			return string.Format( "{0} {1}", UserName, Year );
		}
	}
}
