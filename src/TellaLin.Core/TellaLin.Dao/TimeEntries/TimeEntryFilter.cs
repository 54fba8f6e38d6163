/*
 * Holds a saved, pageable search filter for time entries and turns it into a query condition.
 * Properties mapped to columns hold the stored criteria, while the [Ignore] properties carry
 * options set for a single query. The Condition getter starts from the scope's condition and then
 * appends conditions in a fixed order: time range, description, approval, execution instant,
 * modification range, project, task, user, customer, entry type, working time, payment, flags and
 * global approvals. For each entity, an explicit ICondition takes precedence over the enabled
 * list, which takes precedence over a single id. Reading Condition changes state, because it
 * either re-runs the TimeFrame setter or resets LogonTime and LogoffTime.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using TellaLin.Dao.Core;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

using Customer = TellaLin.Dao.Customers.Customer;
using ICustomer = TellaLin.Dao.Customers.ICustomer;
using Project = TellaLin.Dao.Projects.Project;
using IProject = TellaLin.Dao.Projects.IProject;
using Task = TellaLin.Dao.Projects.Task;
using ITask = TellaLin.Dao.Projects.ITask;
using User = TellaLin.Dao.Users.User;

namespace TellaLin.Dao.TimeEntries
{
    /// <summary>
    /// DAO für TimeEntryFilter
    /// </summary>
    [Serializable]
    [Table("TP_ENTRYFILTER")]
    public class TimeEntryFilter : PagingContext, ITimeEntryFilter
    {
        /// <summary>
        /// Group number given to the Unique attribute on both Confidentiality and ReportTitle,
        /// which places the two columns in the same unique group.
        /// </summary>
        private const int UNIQUE_NAME = 1;
        /// <summary>
        /// Backing field for TimeFrame; it only receives the value that
        /// TimeEntryFilterHelper.SetTimeFrame returns.
        /// </summary>
        private TimeFrameFiltering timeFrame;

        /// <summary>
        /// Default constructor
        /// </summary>
        public TimeEntryFilter()
        {
            // The lists start empty so that the Count checks in Condition find a list; SetDefault
            // runs last, so any value it assigns overrides the ones set here.
            FilteredProjects = new List<Project>();
            FilteredTasks = new List<Task>();
            FilteredUsers = new List<User>();
            OrderBy = OrderByDate;
            TimeEntryFilterHelper.SetDefault(this);
        }

        /// <summary>
        /// Same setup as the default constructor, except that the caller supplies the ordering
        /// instead of OrderByDate.
        /// </summary>
        public TimeEntryFilter(OrderBy orderByParam)
        {
            FilteredProjects = new List<Project>();
            FilteredTasks = new List<Task>();
            FilteredUsers = new List<User>();
            OrderBy = orderByParam;
            TimeEntryFilterHelper.SetDefault(this);
        }

        /// <summary>
        /// Stored as a nullable byte: null means the flag is not filtered, 0 means false and any
        /// other value means true.
        /// </summary>
        [PropertyName("IMPORTANT")]
        public byte? IsImportant { get; set; }

        [PropertyName("ONSITE")]
        public byte? IsOnSite { get; set; }

        [PropertyName("NOT_INVOICED")]
        public byte? IsNotInvoiced { get; set; }

        [Ignore]
        public bool EnhanceWithAuditTrail { get; set; }

        [Ignore]
        public bool MergeOvernightEntries { get; set; }

        #region Implementing ITimeEntryFilter

        [Ignore]
        public DateTime? EntryAtTime { get; set; }

        /// <summary>
        /// Maps the stored byte to a bool?: null stays null, 0 becomes false and any non-zero byte
        /// becomes true; setting true stores 1, false stores 0 and null stores null.
        /// </summary>
        bool? ITimeEntryFilter.IsImportant
        {
            get => IsImportant != null ? IsImportant == 0 ? false : true : (bool?)null;
            set => IsImportant = value == null ? null : (byte?)(value == true ? 1 : 0);
        }

        bool? ITimeEntryFilter.IsOnSite
        {
            get => IsOnSite != null ? IsOnSite == 0 ? false : true : (bool?)null;
            set => IsOnSite = value == null ? null : (byte?)(value == true ? 1 : 0);
        }

        bool? ITimeEntryFilter.IsNotInvoiced
        {
            get => IsNotInvoiced != null ? IsNotInvoiced == 0 ? false : true : (bool?)null;
            set => IsNotInvoiced = value == null ? null : (byte?)(value == true ? 1 : 0);
        }

        /// <summary>
        /// Rebuilt on every read from the current property values, so changes made after one read
        /// appear in the next.
        /// </summary>
        [Ignore]
        public override ICondition Condition
        {
            get
            {
                // Uses the scope's condition as the base when a scope is set, otherwise an empty
                // list. A non-zero TimeFrame is passed through its setter again; a zero TimeFrame
                // resets both bounds to DateTime.MinValue, which discards any bounds assigned
                // directly.
                ICondition n = Scope != null ? Scope.Condition : new ConditionList();

                // TimeFrame
                if (TimeFrame != 0)
                    UpdateTimeFrame();
                else
                    LogonTime = LogoffTime = DateTime.MinValue;

                if (!TypeHelper.IsEmpty(LogonTime))
                {
                    // Only the date part is used, so a bound of day D at 14:30 becomes D at 00:00;
                    // with MergeOvernightEntries the bound moves back one day so entries that
                    // started the evening before are also fetched.
                    if (!MergeOvernightEntries)
                        n.Add(new AndCondition(typeof(TimeEntry), "LogonTime", QueryOperator.GreaterOrEqual, LogonTime.Date));
                    else
                        n.Add(new AndCondition(typeof(TimeEntry), "LogonTime", QueryOperator.GreaterOrEqual, LogonTime.Date.AddDays(-1)));
                }
                // The upper bound is exclusive and also tests LogonTime: a logoff on day D gives
                // LogonTime < D+1 at 00:00, so the whole last day is included; with merging it
                // becomes D+2.
                if (!TypeHelper.IsEmpty(LogoffTime))
                {
                    if (!MergeOvernightEntries)
                        n.Add(new AndCondition(typeof(TimeEntry), "LogonTime", QueryOperator.Less, LogoffTime.Date.AddDays(1)));
                    else
                        n.Add(new AndCondition(typeof(TimeEntry), "LogonTime", QueryOperator.Less, LogoffTime.Date.AddDays(2)));
                }

                // Description
                if (DescriptionFilter != null)
                {
                    // true keeps only entries that have a description, meaning not null and not
                    // empty; false keeps entries whose description is null or empty.
                    if (DescriptionFilter == true)
                    {
                        n.Add(new AndCondition(typeof(TimeEntry), "Description", QueryOperator.IsNotNull, null));
                        n.Add(new AndCondition(typeof(TimeEntry), "Description", QueryOperator.NotEqual, ""));
                    }
                    else
                    {
                        // The two OR tests are wrapped in a Parenthesize group, so the "null or
                        // empty" alternative stays separate from the surrounding AND conditions.
                        var orConditions = new Parenthesize(ConditionOperator.And,
                            new OrCondition(typeof(TimeEntry), "Description", QueryOperator.IsNull, null),
                            new OrCondition(typeof(TimeEntry), "Description", QueryOperator.Equal, ""));
                        n.Add(orConditions);
                    }
                }
                else if (!String.IsNullOrEmpty(GenericSearch))
                {
                    // GenericSearch is only applied when DescriptionFilter is null; it is wrapped
                    // in % wildcards, so "abc" matches any description that contains abc.
                    var formattedText = "%" + GenericSearch + "%";
                    var descriptionIsNullCondition = new AndCondition(typeof(TimeEntry), "Description", QueryOperator.Like, formattedText);
                    n.Add(descriptionIsNullCondition);
                }

                // Approval

                switch (TimesApprovalFilter)
                {
                    // Each case compares one approval column with one TimesApproval value;
                    // TimesApprovalFilter.All, and any value not listed, adds nothing here. Only
                    // the Approved, Pending and NonApproved values also receive the join added
                    // further below.
                    case TimesApprovalFilter.ApprovedProjects:
                    case TimesApprovalFilter.UnapprovedProjects:
                        n.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.ProjectTimesApproval), QueryOperator.Equal,
                            TimesApproval.Approved));
                        break;

                    case TimesApprovalFilter.PendingProjects:
                        n.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.ProjectTimesApproval), QueryOperator.Equal,
                            TimesApproval.Pending));
                        break;

                    case TimesApprovalFilter.NonApprovedProjects:
                        n.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.ProjectTimesApproval), QueryOperator.Equal,
                            TimesApproval.NotApproved));
                        break;

                    case TimesApprovalFilter.ApprovedAttendances:
                    case TimesApprovalFilter.UnapprovedAttendances:
                        n.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.AttendanceTimesApproval), QueryOperator.Equal,
                            TimesApproval.Approved));
                        break;

                    case TimesApprovalFilter.PendingAttendances:
                        n.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.AttendanceTimesApproval), QueryOperator.Equal,
                            TimesApproval.Pending));
                        break;

                    case TimesApprovalFilter.NonApprovedAttendances:
                        n.Add(new AndCondition(typeof(TimeEntry), nameof(TimeEntry.AttendanceTimesApproval), QueryOperator.Equal,
                            TimesApproval.NotApproved));
                        break;
                }

                // Execution time
                if (EntryAtTime.HasValue)
                {
                    // Keeps entries that are running at EntryAtTime; both comparisons are strict,
                    // so an entry that starts or ends exactly at that instant is excluded.
                    n.Add(new AndCondition(typeof(TimeEntry), "LogonTime", QueryOperator.Less, EntryAtTime));
                    n.Add(new AndCondition(typeof(TimeEntry), "LogoffTime", QueryOperator.Greater, EntryAtTime));
                }

                // Modification
                if (!TypeHelper.IsEmpty(FirstModificationTime))
                {
                    // Modification bounds use the full timestamp with no date truncation: the
                    // lower bound is inclusive and the upper bound exclusive.
                    n.Add(new AndCondition(typeof(TimeEntry), "LastUpdate", QueryOperator.GreaterOrEqual, FirstModificationTime));
                }
                if (!TypeHelper.IsEmpty(LastModificationTime))
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "LastUpdate", QueryOperator.Less, LastModificationTime));
                }

                // Project
                if (FilterProjectsCondition != null)
                {
                    // An explicit condition wins. Otherwise the list is used only when
                    // FilterProjects is true and the list is non-empty, and otherwise a ProjectId
                    // other than Guid.Empty adds an equality test; tasks and users below follow
                    // the same order.
                    n.Add(FilterProjectsCondition);
                }
                else if (FilterProjects == true && this.FilteredProjects.Count > 0)
                {
                    n.Add(new InCondition(typeof(TimeEntry), "ProjectId", FilteredProjects));
                }
                else if (ProjectId != Guid.Empty)
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "ProjectId", ProjectId));
                }

                // Task
                if (FilterTasksCondition != null)
                {
                    n.Add(FilterTasksCondition);
                }
                else if (FilterTasks == true && this.FilteredTasks.Count > 0)
                {
                    n.Add(new InCondition(typeof(TimeEntry), "TaskId", FilteredTasks));
                }
                else if (TaskId != Guid.Empty)
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "TaskId", TaskId));
                }

                // User
                if (FilterUsersCondition != null)
                {
                    n.Add(FilterUsersCondition);
                }
                else if (FilterUsers == true && this.FilteredUsers.Count > 0)
                {
                    // FilteredUsers must not be null whenever FilterUsers is true, because Count
                    // is read before the list is used.
                    n.Add(new InCondition(typeof(TimeEntry), "UserId", FilteredUsers));
                }
                else if (UserId != Guid.Empty)
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "UserId", UserId));
                }

                // Customer
                if (FilterCustomersCondition != null)
                {
                    n.Add(FilterCustomersCondition);
                }
                else if (FilterCustomers == true)
                {
                    // Customers have no single-id fallback. Two or more customers give an IN
                    // condition and exactly one gives an equality test on First(); an empty list
                    // adds nothing even when FilterCustomers is true.
                    if (filteredCustomers.Count > 1)
                    {
                        n.Add(new InCondition(typeof(TimeEntry), "CustomerId", filteredCustomers));
                    }
                    else if (filteredCustomers.Count == 1)
                    {
                        n.Add(new AndCondition(typeof(TimeEntry), "CustomerId", filteredCustomers.First()));
                    }
                }

                // TimeEntryType
                if (!TimeEntryTypes.IsNullOrEmpty())
                {
                    // Each TimeEntryType is converted with TimeEntryHelper.ToTimeEntryUsage and
                    // matched against the "__specialKey" column: several types give an IN
                    // condition and one type gives an equality test. A null or empty array applies
                    // no type restriction.
                    if (TimeEntryTypes.Length > 1)
                    {
                        object[] keys = TimeEntryTypes.Select(t => TimeEntryHelper.ToTimeEntryUsage(t)).ToArray();
                        n.Add(new InCondition(typeof(TimeEntry), "__specialKey", keys));
                    }
                    else
                    {
                        n.Add(new AndCondition(typeof(TimeEntry), "__specialKey",
                            TimeEntryHelper.ToTimeEntryUsage(TimeEntryTypes[0])));
                    }
                }

                // Working time hidden
                if (!this.ShowWorkingTime)
                {
                    // When ShowWorkingTime is false, entries whose "__specialKey" equals the empty
                    // string are excluded.
                    n.Add(new AndCondition(typeof(TimeEntry), "__specialKey", QueryOperator.NotEqual, String.Empty));
                }

                // Paid
                switch (Payment)
                {
                    // Yes and No filter on IsPaid and All adds nothing; any other value throws
                    // ArgumentOutOfRangeException, so reading Condition fails for a Payment value
                    // that is not one of these three.
                    case TimeEntrySearchPayment.Yes:
                        n.Add(new AndCondition(typeof(TimeEntry), "IsPaid", true));
                        break;

                    case TimeEntrySearchPayment.No:
                        n.Add(new AndCondition(typeof(TimeEntry), "IsPaid", false));
                        break;

                    case TimeEntrySearchPayment.All:
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }

                // Any non-zero stored byte filters for true, so a stored 2 behaves like 1.
                if (IsImportant != null)
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "IsImportant", IsImportant != 0));
                }
                if (IsOnSite != null)
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "IsOnSite", IsOnSite != 0));
                }
                if (IsNotInvoiced != null)
                {
                    n.Add(new AndCondition(typeof(TimeEntry), "IsNotInvoiced", IsNotInvoiced != 0));
                }
                // global approvals
                if (TimesApprovalFilter == TimesApprovalFilter.ApprovedProjects
                    || TimesApprovalFilter == TimesApprovalFilter.PendingProjects
                    || TimesApprovalFilter == TimesApprovalFilter.NonApprovedProjects)
                {
                    // Reached only for ApprovedProjects, PendingProjects and NonApprovedProjects.
                    // With global project approval, the query joins Project and adds two
                    // parenthesised OR groups: the project is order-based or has a MaxWorkingTime,
                    // and HasProjectTimesApproval is not false or is null. A null flag therefore
                    // counts as enabled.
                    if (HasGlobalProjectApproval)
                    {
                        n.Add(new ConditionList(
                            ConditionOperator.And,
                            new Join(typeof(TimeEntry), "ProjectId", typeof(Project), "Id"),
                            new ConditionList(
                                new Parenthesize(
                                    ConditionOperator.And,
                                    new OrCondition(typeof(Project), "IsOrderBased", QueryOperator.Equal, true),
                                    new OrCondition(typeof(Project), "MaxWorkingTime", QueryOperator.IsNotNull, null)
                                ),
                                new Parenthesize(
                                    ConditionOperator.And,
                                    new OrCondition(typeof(Project), "HasProjectTimesApproval", QueryOperator.NotEqual, false),
                                    new OrCondition(typeof(Project), "HasProjectTimesApproval", QueryOperator.IsNull, null)
                                )
                            )));
                    }
                    else
                    {
                        // Without global approval, the project's HasProjectTimesApproval must be
                        // exactly true, so a null flag excludes the entry here, unlike in the
                        // global branch.
                        n.Add(new ConditionList(
                            ConditionOperator.And,
                            new Join(typeof(TimeEntry), "ProjectId", typeof(Project), "Id"),
                            new AndCondition(typeof(Project), "HasProjectTimesApproval", QueryOperator.Equal, true)));
                    }
                }

                if (TimesApprovalFilter == TimesApprovalFilter.ApprovedAttendances
                    || TimesApprovalFilter == TimesApprovalFilter.PendingAttendances
                    || TimesApprovalFilter == TimesApprovalFilter.NonApprovedAttendances)
                {
                    // With global attendance approval, the query joins User, leaves out users
                    // whose Rights equal Administrator, and keeps users whose
                    // HasAttendanceTimesApproval is not false or is null; without it the flag must
                    // be exactly true.
                    if (HasGlobalAttendanceApproval)
                    {
                        n.Add(new ConditionList(
                            ConditionOperator.And,
                            new Join(typeof(TimeEntry), "UserId", typeof(User), "Id"),
                            new AndCondition(typeof(User), "Rights", QueryOperator.NotEqual, UserRights.Administrator),
                            new Parenthesize(
                                ConditionOperator.And,
                                new OrCondition(typeof(User), "HasAttendanceTimesApproval", QueryOperator.NotEqual, false),
                                new OrCondition(typeof(User), "HasAttendanceTimesApproval", QueryOperator.IsNull, null)
                            )));
                    }
                    else
                    {
                        n.Add(new ConditionList(
                            ConditionOperator.And,
                            new Join(typeof(TimeEntry), "UserId", typeof(User), "Id"),
                            new AndCondition(typeof(User), "HasAttendanceTimesApproval", QueryOperator.Equal, true)));
                    }
                }

                return n;
            }
        }

        /// <summary>
        /// Assigns TimeFrame to itself to run the setter again, so
        /// TimeEntryFilterHelper.SetTimeFrame receives this filter and the current value, and its
        /// return value becomes the stored frame.
        /// </summary>
        private void UpdateTimeFrame()
        {
            TimeFrame = TimeFrame;
        }

        #endregion Implementing ITimeEntryFilter

        /// <summary>
        /// Condition uses only the date part of both bounds, and when TimeFrame is 0 it overwrites
        /// them with DateTime.MinValue.
        /// </summary>
        [PropertyName("LOGOFF")]
        public DateTime LogoffTime { get; set; }

        [PropertyName("LOGON")]
        public DateTime LogonTime { get; set; }

        /// <summary>
        /// Not persisted; compared against LastUpdate as an inclusive lower bound, and
        /// LastModificationTime as an exclusive upper bound.
        /// </summary>
        [Ignore]
        public DateTime FirstModificationTime { get; set; }

        [Ignore]
        public DateTime LastModificationTime { get; set; }

        [PropertyName("CONFIDENTIALITY"), Unique(UNIQUE_NAME)]
        public Confidentiality Confidentiality { get; set; }

        [PropertyLength(255), PropertyName("REPORTTITLE"), Unique(UNIQUE_NAME)]
        public string ReportTitle { get; set; }

        /// <summary>
        /// So the search only finds paid or unpaid time entries
        /// </summary>
        [PropertyName("PAYMENT")]
        public TimeEntrySearchPayment Payment { get; set; }

        /// <summary>
        /// The setter passes this filter and the requested value to the helper and stores the
        /// helper's return value, not the argument.
        /// </summary>
        [PropertyName("TIMEFRAME")]
        public TimeFrameFiltering TimeFrame
        {
            get { return timeFrame; }
            set { timeFrame = TimeEntryFilterHelper.SetTimeFrame(this, value); }
        }

        /// <summary>
        /// Used by Condition only when FilterProjects is true and FilterProjectsCondition is null.
        /// </summary>
        [PropertyName("PROJECTS")]
        public List<Project> FilteredProjects { get; set; }

        [PropertyName("TASKS")]
        public List<Task> FilteredTasks { get; set; }

        [PropertyName("USERS")]
        public List<User> FilteredUsers { get; set; }

        [Ignore]
        public ICondition FilterProjectsCondition { get; set; }

        [Ignore]
        List<IProject> ITimeEntryFilter.FilteredProjects
        {
            // The getter copies the adapted items into a new List on every call, so adding to the
            // returned list does not change FilteredProjects; the setter replaces the stored list
            // with the result of CloneCollection.
            get => new List<IProject>(new ListAdapter<IProject>(FilteredProjects));
            set => FilteredProjects = value.CloneCollection<Project, IProject>();
        }

        [Ignore]
        public ICondition FilterTasksCondition { get; set; }

        [Ignore]
        List<ITask> ITimeEntryFilter.FilteredTasks
        {
            // Same behaviour as the project list: the getter returns a new list on every call and
            // the setter replaces FilteredTasks.
            get => new List<ITask>(new ListAdapter<ITask>(FilteredTasks));
            set => FilteredTasks = value.CloneCollection<Task, ITask>();
        }

        [Ignore]
        public ICondition FilterUsersCondition { get; set; }

        [Ignore]
        List<ICoreUser> ITimeEntryFilter.FilteredUsers
        {
            // Same behaviour for users: the getter returns a new list on every call and the setter
            // replaces FilteredUsers.
            get => new List<ICoreUser>(new ListAdapter<ICoreUser>(FilteredUsers));
            set => FilteredUsers = value.CloneCollection<User, ICoreUser>();
        }

        /// <summary>
        /// These persisted switches decide whether the matching list is used; when a switch is true
        /// but its list is empty, the single-id fallback is used for projects, tasks and users, and
        /// nothing is added for customers.
        /// </summary>
        [PropertyName("FILTER_CUSTOMERS")]
        public bool FilterCustomers { get; set; }

        [PropertyName("FILTER_PROJECTS")]
        public bool FilterProjects { get; set; }

        [PropertyName("FILTER_TASKS")]
        public bool FilterTasks { get; set; }

        [PropertyName("FILTER_USERS")]
        public bool FilterUsers { get; set; }

        /// <summary>
        /// null adds no description test and lets GenericSearch apply; true or false require a
        /// filled or an empty description.
        /// </summary>
        [PropertyName("DESC_FILTER"), DefaultValue(null)]
        public bool? DescriptionFilter { get; set; }

        /// <summary>
        /// All adds no approval condition and no approval join.
        /// </summary>
        [PropertyName("TIMES_APPROVAL_FILTER"), DefaultValue(TimesApprovalFilter.All)]
        public TimesApprovalFilter TimesApprovalFilter { get; set; }

        /// <summary>
        /// Benutzer von dem das Filterobjekt erstellt wurde
        /// </summary>
        [PropertyName("CREATED_BY"), ForeignKey(typeof(User), "Id"), Required]
        public Guid CreatedBy { get; set; }

        /// <summary>
        /// Not persisted and not read by Condition.
        /// </summary>
        [Ignore]
        public ProjectLifeCycle ProjectLifeCycle
        {
            get;
            set;
        }

        /// <summary>
        /// Of the Show and Prevent flags here, Condition reads only ShowWorkingTime.
        /// </summary>
        [Ignore]
        public bool ShowPublicHolidays { get; set; }

        [Ignore]
        public bool ShowWeekends { get; set; }

        [Ignore]
        public bool ShowWeekdays { get; set; }

        [Ignore]
        public bool ShowWorkingTime { get; set; }

        [Ignore]
        public bool ShowBreaks { get; set; }

        [Ignore]
        public bool ShowMissingdays { get; set; }

        [Ignore]
        public bool PreventDataPreview { get; set; }

        /// <summary>
        /// Persisted free text; ignored by Condition whenever DescriptionFilter has a value.
        /// </summary>
        [PropertyName("GENERIC_SEARCH")]
        public string GenericSearch { get; set; }

        /// <summary>
        /// Guid.Empty means not set; these single ids are only the last fallback after the explicit
        /// condition and the enabled list.
        /// </summary>
        [Ignore]
        public Guid UserId { get; set; }

        [Ignore]
        public Guid ProjectId { get; set; }

        [Ignore]
        public Guid TaskId { get; set; }

        /// <summary>
        /// When set, it replaces the customer-list logic entirely, whatever FilterCustomers says.
        /// </summary>
        [Ignore]
        public ICondition FilterCustomersCondition { get; set; }

        /// <summary>
        /// Orders by LogonTime ascending; assigned by the parameterless constructor.
        /// </summary>
        public static readonly OrderBy OrderByDate = new OrderBy(typeof(TimeEntry), nameof(TimeEntry.LogonTime), Ordering.Asc);

        /// <summary>
        /// Initialised inline so Count can be read before any assignment; the property setter
        /// accepts whatever list it is given.
        /// </summary>
        private List<Customer> filteredCustomers = new List<Customer>();

        [PropertyName("CUSTOMERS")]
        public List<Customer> FilteredCustomers
        {
            get => filteredCustomers;
            set => filteredCustomers = value;
        }

        [Ignore]
        List<ICustomer> ITimeEntryFilter.FilteredCustomers
        {
            // The getter returns a new list filled from filteredCustomers on every call; the
            // setter replaces the backing field.
            get => new List<ICustomer>(new ListAdapter<ICustomer>(filteredCustomers));
            set => filteredCustomers = value.CloneCollection<Customer, ICustomer>();
        }

        [Ignore]
        public TimeEntryType[] TimeEntryTypes { get; set; }

        /// <summary>
        /// Read only for the project approval values, where it chooses between the broader project
        /// test and the strict HasProjectTimesApproval == true test.
        /// </summary>
        [Ignore]
        public bool HasGlobalProjectApproval { get; set; }

        /// <summary>
        /// Read only for the attendance approval values; when true, administrators are excluded and
        /// a null HasAttendanceTimesApproval counts as enabled.
        /// </summary>
        [Ignore]
        public bool HasGlobalAttendanceApproval { get; set; }

        /// <summary>
        /// Returns a new filter built by the parameterless constructor, so it gets default ordering
        /// and defaults rather than this instance's values.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new TimeEntryFilter();
        }
    }
}
