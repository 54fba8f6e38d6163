/*
 * Maps one line of the TP_SALARY_EXPORT table: the time, optional days and hourly wage booked for
 * a user under a salary type, booking account and cost center on a reported date. Each line points
 * to its user and, through ExportHistoryId, to the SalaryExportHistory run it belongs to. That run
 * loads these lines as its child list.
 */
using System;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Reporting
{
    using Enums = TellaLin.Enums;
	[Serializable, Table("TP_SALARY_EXPORT")]
	public class SalaryExport : Entity, ISalaryExport, IEntity
	{
        public override PrilaVia.Data.IValueObject CreateNewObject()
        {
            return new SalaryExport();
        }
        #region attributes

        [PropertyName("USER_ID"), Required, ForeignKey(typeof(User) , "Id")]
        public Guid UserId { get; set; }
		[PropertyName("HISTORY_ID"), Required, ForeignKey(typeof(SalaryExportHistory), "Id")]
		public Guid ExportHistoryId { get; set; }
        [PropertyName("REPORTED_DATE"), Required]
        public DateTime ReportedDate { get; set; }
		[PropertyName("SALARY_TYPE"), Required]
        public Enums.Reporting.SalaryType SalaryType { get; set; }
        [PropertyName("HOURLY_WAGE")]
        public double? HourlyWage { get; set; }
        [PropertyName("COST_CENTER")]
        public string CostCenter { get; set; }
        [PropertyName("PERSONNEL_NUMBER"), Required]
        public string PersonnelNumber { get; set; }
        [PropertyName("BOOKING_ACCOUNT"), Required]
        public string BookingAccount { get; set; }
        [PropertyName("TIME"), Required]
        public double Time { get; set; }
        /// <summary>
        /// Days and HourlyWage are nullable, so a missing value stays distinct from zero.
        /// </summary>
        [PropertyName("DAYS")]
        public double? Days { get; set; }

        #endregion
    }
}
