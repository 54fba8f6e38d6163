using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.TimeEntries
{
  /// <summary>
  /// Interface für einen Zeitenqueryfilter
  /// </summary>
  public interface ITimeEntryFilter : IEntity, IPagingContext, ISearchCriteria
  {
    /// <summary>
    /// the last time to search for time entries
    /// </summary>
    DateTime LogoffTime { get; set; }

    /// <summary>
    /// the first time to search for time entries
    /// </summary>
    DateTime LogonTime { get; set; }

    /// <summary>
    ///  first datetime of modification
    /// </summary>
    DateTime FirstModificationTime { get; set; }

    /// <summary>
    ///  last datetime of modification
    /// </summary>
    DateTime LastModificationTime { get; set; }

    /// <summary>
    /// Method to filter by confidentiality
    /// </summary>
    Confidentiality Confidentiality { get; set; }

    /// <summary>
    /// Title of searh, used for reporting
    /// </summary>
    string ReportTitle { get; set; }

    /// <summary>
    /// Filter paid, unpaid or both of entries
    /// </summary>
    TimeEntrySearchPayment Payment { get; set; }

    /// <summary>
    /// time frame, last week, last month etc.
    /// </summary>
    TimeFrameFiltering TimeFrame { get; set; }

    /// <summary>
    /// Gefilterte Projekte
    /// </summary>
    List<IProject> FilteredProjects { get; set; }

    /// <summary>
    /// Gefilterte Tasks
    /// </summary>
    List<ITask> FilteredTasks { get; set; }

    /// <summary>
    /// Gefilterte User
    /// </summary>
    List<ICoreUser> FilteredUsers { get; set; }

    /// <summary>
    /// Gefilterte Kunden
    /// </summary>
    List<ICustomer> FilteredCustomers { get; set; }

    /// <summary>
    /// Display entry types
    /// </summary>
    TimeEntryType[] TimeEntryTypes { get; set; }

    /// <summary>
    /// ob nach Kunden gefiltert werden soll
    /// </summary>
    Boolean FilterCustomers { get; set;}

    /// <summary>
    /// ob mach Projekten gefiltert werden soll
    /// </summary>
    Boolean FilterProjects { get; set;}

    /// <summary>
    /// ob nach Tasks gefiltert werden soll
    /// </summary>
    Boolean FilterTasks { get; set;}

    /// <summary>
    /// ob nach Usern gefiltert werden soll
    /// </summary>
    Boolean FilterUsers { get; set;}

    /// <summary>
    /// Display/Hide public holidays
    /// </summary>
    Boolean ShowPublicHolidays { get; set; }

    /// <summary>
    /// Display/Hide weekends
    /// </summary>
    Boolean ShowWeekends { get; set; }

    /// <summary>
    /// Display/Hide working days
    /// </summary>
    Boolean ShowWeekdays { get; set; }

    /// <summary>
    /// Display/Hide working time
    /// </summary>
    Boolean ShowWorkingTime { get; set; }

    /// <summary>
    /// Display/Hide breaks
    /// </summary>
    Boolean ShowBreaks { get; set; }

    /// <summary>
    /// Display/Hide missing days
    /// </summary>
    Boolean ShowMissingdays { get; set; }

    /// <summary>
    /// die Id des Users, nachdem gesucht werden soll
    /// </summary>
    Guid UserId { get; set; }

    /// <summary>
    /// die Id des Projects, nachdem gesucht werden soll
    /// </summary>
    Guid ProjectId { get; set; }

    /// <summary>
    /// die Id des Tasks, nachdem gesucht werden soll
    /// </summary>
    Guid TaskId { get; set; }

    /// <summary>
    /// Filter for important entries
    /// </summary>
    Boolean? IsImportant { get; set; }

    /// <summary>
    /// Filter for entries that have been documented on site
    /// </summary>
    Boolean? IsOnSite { get; set; }

    /// <summary>
    /// Filter for entries that do not have been invoiced
    /// </summary>
    Boolean? IsNotInvoiced { get; set; }

    /// <summary>
    /// Filter which should query with included audit trail informations
    /// </summary>
    Boolean EnhanceWithAuditTrail { get; set; }

    /// <summary>
    /// Filter which should merge overnight entries into one, if searching returns overnight entries as not merged entities
    /// </summary>
    Boolean MergeOvernightEntries { get; set; }

    /// <summary>
    /// Filter which should check if which project was attached at a given time
    /// </summary>
    DateTime? EntryAtTime { get; set; }

    /// <summary>
    /// Filter which should ignore data preview entries
    /// </summary>
    Boolean PreventDataPreview { get; set; }

    /// <summary>
    /// Search by generic search i.e. project description or time entry user
    /// </summary>
    String GenericSearch { get; set; }

    /// <summary>
    /// search by creator id
    /// </summary>
    Guid CreatedBy { get; set; }
    bool? DescriptionFilter { get; set; }
    ProjectLifeCycle ProjectLifeCycle { get; set; }
    TimesApprovalFilter TimesApprovalFilter { get; set; }
  }
}
