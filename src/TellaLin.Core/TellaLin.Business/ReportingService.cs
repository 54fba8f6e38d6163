/*
 * Serves reporting requests by passing them to reporting, user-group and device storage objects,
 * taken from the constructor or, when null is given, from the IoC kernel. Most methods forward
 * their arguments and return the storage result unchanged. Saving a salary export first builds a
 * history record from the export type and the loaded group, then hands the record and the exports
 * to storage together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Reporting;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Reporting;
using TellaLin.Interfaces.ReportingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business {
  /// <inheritdoc cref="IReportingService" />
  public class ReportingService : BusinessServiceBase, IReportingService {
    /// <summary>
    /// Creates a new instance of the <see cref="ReportingService"/> class.
    /// </summary>
    /// <param name="reportingStorage">Access to reporting storage.</param>
    /// <param name="userGroupStorage">Access to user groups storage.</param>
    /// <param name="datafoxStorage">Access to the datafox storage.</param>
    /// <param name="techLogService">Access to the techlog service.</param>
    public ReportingService(IReportingStorage reportingStorage, IUserGroupStorage userGroupStorage, IDatafoxStorage datafoxStorage, ITechLogService techLogService) : base(techLogService, null) {
      // Any null argument is resolved from the IoC kernel instead, so callers may pass null for a
      // storage and get the registered implementation.
      ReportingStorage = reportingStorage ?? IoC.Kernel.Get<IReportingStorage>();
      UserGroupStorage = userGroupStorage ?? IoC.Kernel.Get<IUserGroupStorage>();
      DatafoxStorage = datafoxStorage ?? IoC.Kernel.Get<IDatafoxStorage>();
    }

    private IReportingStorage ReportingStorage { get; }

    private IUserGroupStorage UserGroupStorage { get; }

    private IDatafoxStorage DatafoxStorage { get; }

    /// <inheritdoc cref="IReportingService.GetSurchargedCoreDates"/>
    public HashSet<Tuple<Guid, DateTime>> GetSurchargedCoreDates(ITellaLinConnection connection, ITimeEntryFilter timeEntryFilter) {
      // Both filter bounds are cut to their dates, so a filter from 08:30 to 17:00 on one day
      // queries just that day. The set keeps one entry per user and logon date, even if storage
      // returns several surcharged times for that pair.
      return new HashSet<Tuple<Guid, DateTime>>(ReportingStorage.GetSurchargedCoreTimes(connection, timeEntryFilter.FilteredUsers
        .Select(t => t.UserId).ToList(), timeEntryFilter.LogonTime.Date, timeEntryFilter.LogoffTime.Date).Select(t => new Tuple<Guid, DateTime>(t.UserId, t.LogonDate)));
    }

    /// <inheritdoc cref="IReportingService.LoadSalaryExport"/>
    public List<ISalaryExport> LoadSalaryExport(ITellaLinConnection connection, Guid salaryExportHistoryId) {
      return ReportingStorage.LoadSalaryExport(connection, salaryExportHistoryId);
    }

    /// <inheritdoc cref="IReportingService.SaveSalaryExport"/>
    public Guid SaveSalaryExport(ITellaLinConnection connection, SalaryExportHistoryType exportHistoryType, Guid groupId, List<ISalaryExport> salaryExports) {
      var salaryExportHistory = new SalaryExportHistory();
      var group = UserGroupStorage.LoadUserGroup(connection, groupId);
      salaryExportHistory.ExportType = exportHistoryType;
      // When no group is found, the record keeps only its export type and its group fields stay at
      // their defaults; the save still goes ahead.
      if(group != null) {
        salaryExportHistory.GroupId   = group.Id;
        salaryExportHistory.GroupName = group.GroupName;
        salaryExportHistory.GroupType = group.GroupType;
      }

      ReportingStorage.SaveSalaryExport(connection,salaryExportHistory, salaryExports);
      // The Id is read after storage has saved the record, so any value set during saving is what
      // the caller receives.
      return salaryExportHistory.Id;
    }

    /// <inheritdoc cref="IReportingService.DevicesAreInSync"/>
    public bool DevicesAreInSync(ITellaLinConnection connection) {
      return DatafoxStorage.DevicesAreInSync(connection);
    }

    /// <inheritdoc cref="IReportingService.SearchSalaryExportHistory"/>
    public List<ISalaryExportHistory> SearchSalaryExportHistory(ITellaLinConnection connection, ISalaryExportHistory historySearch) {
      return ReportingStorage.SearchSalaryExportHistory(connection, historySearch);
    }
  }
}
