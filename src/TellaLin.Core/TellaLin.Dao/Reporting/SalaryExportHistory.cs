/*
 * Maps one salary export run in TP_SALARY_EXPORT_HISTORY: its reported date, export type and the
 * group it covered. It inherits from AuditEntity.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Reporting
{
    using Enums = TellaLin.Enums;
	[Serializable, Table("TP_SALARY_EXPORT_HISTORY")]
	public class SalaryExportHistory : AuditEntity, ISalaryExportHistory, IAuditEntity, IEntity
	{
        public override PrilaVia.Data.IValueObject CreateNewObject()
        {
            return new SalaryExportHistory();
        }
        #region attributes

        [PropertyName("REPORTED_DATE"), Required]
        public DateTime ReportedDate { get; set; }
        [PropertyName("EXPORT_TYPE"), Required]
        public Enums.Reporting.SalaryExportHistoryType ExportType { get; set; }
		[PropertyName("GROUP_TYPE"), Required]
		public Enums.Groups.GroupType GroupType { get; set; }
		/// <summary>
		/// GroupId and GroupName are not marked Required, unlike GroupType, so a run may record
		/// only its group type.
		/// </summary>
		[PropertyName("GROUP_ID")]
		public Guid GroupId { get; set; }
        [PropertyName("GROUP_NAME")]
        public string GroupName { get; set; }
		/// <summary>
		/// Child lines are the SalaryExport rows whose ExportHistoryId equals this run's Id.
		/// </summary>
		[OneToMany(typeof(SalaryExport), "ExportHistoryId", PrilaVia.Data.Repository.EntityRelation.OrmType.Loop)]
        public List<SalaryExport> SalaryExport { get; set; }

        #endregion
    }
}
