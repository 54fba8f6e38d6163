using System;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Reporting;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Reporting
{
  /// <summary>
  /// Interface for a salary export history entry
  /// </summary>
  public interface ISalaryExportHistory : IAuditEntity, IEntity
  {
    /// <summary>
    /// Export type
    /// </summary>
    SalaryExportHistoryType ExportType { get; set; }

    /// <summary>
    /// Reported date
    /// </summary>
    DateTime ReportedDate { get; set; }

    /// <summary>
    /// Group type
    /// </summary>
    GroupType GroupType { get; set; }

    /// <summary>
    /// UserGroupId
    /// </summary>
    Guid GroupId { get; set; }

    /// <summary>
    /// UsergroupName
    /// </summary>
    String GroupName { get; set; }
  }
}
