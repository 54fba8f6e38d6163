using System;
using TellaLin.Enums.Reporting;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Reporting
{
  /// <summary>
  /// Interface for an exported salary entry
  /// </summary>
  public interface ISalaryExport : IEntity
  {
    /// <summary>
    /// Userid
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// Export history entry
    /// </summary>
    Guid ExportHistoryId { get; set; }

    /// <summary>
    /// Reported date
    /// </summary>
    DateTime ReportedDate { get; set; }

    /// <summary>
    /// Salary type
    /// </summary>
    SalaryType SalaryType { get; set; }

    /// <summary>
    /// Hourly wage
    /// </summary>
    double? HourlyWage { get; set; }

    /// <summary>
    /// CostCenter
    /// </summary>
    String CostCenter { get; set; }

    /// <summary>
    /// Personnel number
    /// </summary>
    String PersonnelNumber { get; set; }

    /// <summary>
    /// BookingAccount
    /// </summary>
    String BookingAccount { get; set; }

    /// <summary>
    /// Time exported
    /// </summary>
    double Time { get; set; }
  }
}
