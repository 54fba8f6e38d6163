/*
 * Reads and writes reporting data: it queries time entries with a midnight logon time, loads and
 * saves salary exports under an export history record, and searches those history records. Queries
 * go through a LinqProvider built per call on the given connection, and writes go through an
 * ObjectMapper inside a Transaction that is committed only after the save. The storage is bound
 * once as a singleton, and each method needs a non-null connection.
 */
namespace TellaLin.Business.DataAccess
{
  using PrilaVia.Data;
  using PrilaVia.Utils;
  using PrilaVia.Utils.IoC;
  using PrilaVia.Utils.Logging;
  using PrilaVia.Utils.Mapping;
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using TellaLin.Business.DatabaseHelper;
  using TellaLin.Common.DataAccess;
  using TellaLin.Dao.Reporting;
  using TellaLin.Dao.TimeEntries;
  using TellaLin.Enums.Reporting;
  using TellaLin.Module.Infrastructure.DatabaseProvider;

  [ExcludeFromCodeCoverage]
  public class ReportingStorage : TellaLinDataAccessBase, IReportingStorage
  {
    #region Constructor

    /// <summary>
    /// Mapper.TryRegister gates the binding, so a second call that gets false back leaves the
    /// existing singleton binding as it is.
    /// </summary>
    public static void InitBinding()
    {
      if (!Mapper.TryRegister(typeof(ReportingStorage).FullName))
        return;
      
      IoC.Kernel.Bind<IReportingStorage>().To<ReportingStorage>().InSingletonScope();
    }

    public ReportingStorage(ITechLogService logService)
      : base(logService)
    {
    }

    #endregion

    #region IReportingStorage Members

    /// <summary>
    /// Builds one query from optional filters and runs it once; every result has a LogonTime of
    /// exactly 00:00, whatever the date.
    /// </summary>
    public List<ITimeEntry> GetSurchargedCoreTimes(ITellaLinConnection connection, List<Guid> userIds, DateTime startTime, DateTime endTime)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");

      List<ITimeEntry> results = null;
      using (var linqProvider = new LinqProvider(connection))
      {
        var timeEntries = linqProvider.TimeEntries
          .Where(t => t.__specialKey == "" && t.LogonTime.Hour == 0 && t.LogonTime.Minute == 0);

        // An empty userIds list adds no user filter, so entries for all users are returned.
        if (userIds.Any())
        {
          timeEntries = timeEntries
            .Where(t => userIds.Contains(t.UserId));
        }
        // The date range is applied only when both bounds are set; if either is DateTime.MinValue,
        // no date filter is used.
        if (startTime != DateTime.MinValue && endTime != DateTime.MinValue)
        {
          // Moves the end bound one day later so that entries ending on the end date still count,
          // e.g. an end of day D at 00:00 becomes D+1 at 00:00.
          endTime = endTime.AddDays(1);
          timeEntries = timeEntries
            .Where(t => t.LogonTime >= startTime && t.LogoffTime <= endTime);
        }
        // The first ToList runs the query on the database, and OfType then exposes the entities
        // through the interface.
        results = timeEntries
          .ToList()
          .OfType<ITimeEntry>()
          .ToList();
      }

      return results;
    }

    /// <summary>
    /// Loads the history record by id and returns its exports, or null when no record has that id.
    /// </summary>
    public List<ISalaryExport> LoadSalaryExport(ITellaLinConnection connection, Guid salaryExportHistoryId)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");

      using (ObjectMapper mapper = CreateMapper(connection))
      {
        var historyEntity = mapper.Load(typeof(SalaryExportHistory), salaryExportHistoryId) as SalaryExportHistory;

        return historyEntity
          ?.SalaryExport
          .Cast<ISalaryExport>()
          .ToList();
      }
    }

    public void SaveSalaryExport(ITellaLinConnection connection, ISalaryExportHistory salaryExportHistory, List<ISalaryExport> salaryExports)
    {
      if (connection == null) throw new ArgumentNullException("connection");
      if (salaryExportHistory == null) throw new ArgumentNullException("salaryExportHistory");
      if (salaryExports == null) throw new ArgumentNullException("salaryExports");
      // An empty export list or an Undefined export type returns without writing anything.
      if (salaryExports.Count == 0) return;
      if (salaryExportHistory.ExportType == SalaryExportHistoryType.Undefined) return;

      using (ObjectMapper mapper = CreateMapper(connection))
      using (var transaction = new Transaction(mapper))
      {
        // Clones the caller's history into a fresh entity marked IsNew, so the save inserts a new
        // record and leaves the caller's object unchanged.
        var historyEntity = ObjectHelper.Clone<SalaryExportHistory, ISalaryExportHistory>(salaryExportHistory);

        historyEntity.IsNew = true;
        // The history takes the reported date of the first export in the list.
        historyEntity.ReportedDate = salaryExports.First().ReportedDate;
        historyEntity.SalaryExport = new List<SalaryExport>();

        foreach (ISalaryExport exportEntity in salaryExports)
        {
          var doi = ObjectHelper.Clone<SalaryExport, ISalaryExport>(exportEntity);

          // Each cloned export is tied to the new history's Id and added to its collection, so one
          // Save on the history writes the whole graph.
          doi.ExportHistoryId = historyEntity.Id;
          historyEntity.SalaryExport.Add(doi);
        }

        mapper.Save(historyEntity);

        transaction.Commit();
      }
    }

    /// <summary>
    /// Each criterion set away from its default adds an AND filter; a search object with all
    /// defaults returns every history.
    /// </summary>
    public List<ISalaryExportHistory> SearchSalaryExportHistory(ITellaLinConnection connection, ISalaryExportHistory historySearch)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");
      if (historySearch == null)
        throw new ArgumentNullException("historySearch");

      using (var linqProvider = new LinqProvider(connection))
      {
        IQueryable < SalaryExportHistory > searchQuery = linqProvider.SalaryExportHistories;

        if (historySearch.ExportType != SalaryExportHistoryType.Undefined)
        {
          // Enum values are compared as ints on both sides.
          searchQuery = searchQuery.Where(
            s => (int) s.ExportType == (int) historySearch.ExportType);
        }
        if (historySearch.ReportedDate != DateTime.MinValue)
        {
          searchQuery = searchQuery.Where(
            s => s.ReportedDate == historySearch.ReportedDate);
        }
        if (historySearch.GroupId != Guid.Empty)
        {
          searchQuery = searchQuery.Where(
            s => s.GroupId == historySearch.GroupId);
        }
        if (!String.IsNullOrEmpty(historySearch.GroupName))
        {
          searchQuery = searchQuery.Where(
            s => s.GroupName == historySearch.GroupName);
        }
        if (historySearch.GroupType != Enums.Groups.GroupType.Undefined)
        {
          searchQuery = searchQuery.Where(
            s => (int) s.GroupType == (int) historySearch.GroupType);
        }
        return searchQuery.ToList().Cast<ISalaryExportHistory>().ToList();
      }
    }

    #endregion
  }
}
