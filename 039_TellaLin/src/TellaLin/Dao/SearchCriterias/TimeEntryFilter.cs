using System;
using System.Collections.Generic;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.Helper;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;

namespace TellaLin.Dao.SearchCriterias
{
    /// <summary>
    /// Defines the search criteria for a <see cref="TimeEntry"/>.
    /// These criteria are used, for example, in the <see cref="XmlReporting"/> class 
    /// and will store server-related information. 
    /// </summary>
    [
        Serializable,
        Table("TP_ENTRYFILTER")
    ]
    public class TimeEntryFilter : PagingContext
    {
        #region Object Data

        // Do not use strings constants here, because of optimization
        private const int UNIQUE_NAME = 1;

        /// <summary>
        /// Holds the default ordering of the filter results by logon time.
        /// </summary>
        public static readonly OrderBy OrderByDate = new OrderBy(typeof (TimeEntry), "LogonTime", Ordering.Ascending);

        private Confidentiality confidentiality;
        private List<Project> filteredProjects = new List<Project>();
        private List<User> filteredUsers = new List<User>();
        private bool filterProjects;
        private bool filterUsers;
        private string reportTitle;
        private DateTime logoffTime;
        private DateTime logonTime;
        private TimeEntrySearchPayment payment;
        private TimeEntrySearchTimeFrame timeFrame;
        private bool showPublicHolidays;
        private bool showWeekends;

        #endregion

        #region Construction

        /// <summary>
        /// Initializes the filter.
        /// </summary>
        public TimeEntryFilter()
        {
            // Both bounds start at DateTime.MinValue, the same value the AllEntries preset writes.
            LogoffTime = DateTime.MinValue;
            LogonTime = DateTime.MinValue;
            OrderBy = OrderByDate;
            Payment = TimeEntrySearchPayment.SearchAllEntries;
            // UserDefined leaves the MinValue bounds untouched, so a new filter starts without a
            // date range.
            TimeFrame = TimeEntrySearchTimeFrame.UserDefined;
            Confidentiality = Confidentiality.Private;
        }

        /// <summary>
        /// Initializes a <see cref="TimeEntryFilter"/> than contains a order by clause.
        /// </summary>
        /// <param name="orderByParam">The order by clause.</param>
        public TimeEntryFilter(OrderBy orderByParam)
        {
            LogoffTime = DateTime.MinValue;
            LogonTime = DateTime.MinValue;
            OrderBy = orderByParam;
            Payment = TimeEntrySearchPayment.SearchAllEntries;
            TimeFrame = TimeEntrySearchTimeFrame.UserDefined;
        }

        /// <summary>
        /// Initializes a <see cref="TellaLin.Dao.SearchCriterias.TimeEntryFilter" />
        /// </summary>
        /// <param name="copyFrom">The filter to copy the values from.</param>
        public TimeEntryFilter(TimeEntryFilter copyFrom)
        {
            CopyFrom(copyFrom);
        }

        #endregion Construction

        #region Public Methods

        /// <summary>
        /// Copies the values from another filter.
        /// </summary>
        /// <param name="from">This filter contains the values to copy.</param>
        public void CopyFrom(TimeEntryFilter from)
        {
            confidentiality = from.confidentiality;
            reportTitle = from.reportTitle;
            logoffTime = from.logoffTime;
            logonTime = from.logonTime;
            payment = from.payment;
            timeFrame = from.timeFrame;
            filterProjects = from.filterProjects;
            filteredProjects = from.FilteredProjects;
            filterUsers = from.filterUsers;
            filteredUsers = from.FilteredUsers;
        }

        #endregion Public Methods

        #region Public Properties

        /// <summary>
        /// Defines an additional condition that is combined with AND with other conditions <br />
        /// created by the filter. Use this property to bind the condition of the <see cref="Scope" />
        /// to the condition of the filter.
        /// </summary>
        [Ignore]
        public override ICondition Condition
        {
            get
            {
                // When a Scope is set, the filter adds its conditions to the object returned by
                // Scope.Condition; otherwise it starts from an empty ConditionList.
                ICondition condition = Scope != null ? Scope.Condition : new ConditionList();
                // Only preset periods are recalculated; with UserDefined the dates LogonTime and
                // LogoffTime hold are used as they are.
                if (TimeFrame != TimeEntrySearchTimeFrame.UserDefined)
                    // Re-runs the preset against today's date, so a filter saved with CurrentMonth
                    // queries the month in which the condition is built, not the one it was saved
                    // in.
                    UpdateTimeFrame();
                // PostgreSQL does not support timestamps that are lower than 1.01.4713 BC
                // and ADO.NET does not uses BC/AC format. 
                if (!TypeHelper.IsEmpty(LogonTime))
                    condition.Add(
                        new AndCondition(typeof (TimeEntry), "LogonTime", QueryOperator.MoreOrEqual,
                                         LogonTime.Date));
                // The upper bound is the day after LogoffTime at midnight, so entries ending
                // any time on the last day still match. A LogoffTime on the 31st at 15:00
                // becomes the 1st of the next month at 00:00.
                if (!TypeHelper.IsEmpty(LogoffTime))
                    condition.Add(
                        new AndCondition(typeof (TimeEntry), "LogoffTime", QueryOperator.LessOrEqual,
                                         LogoffTime.Date.AddDays(1)));
                // A set flag with an empty list adds no condition, so every project matches rather
                // than none.
                if (filterProjects && FilteredProjects.Count > 0)
                    condition.Add(new InCondition(typeof (TimeEntry), "ProjectId", FilteredProjects));
                // Same rule as for projects: an empty user list leaves users unfiltered.
                if (filterUsers && FilteredUsers.Count > 0)
                    condition.Add(new InCondition(typeof(TimeEntry), "UserId", FilteredUsers));
                switch (Payment)
                {
                    case TimeEntrySearchPayment.PaidEntries:
                        condition.Add(new AndCondition(typeof (TimeEntry), "IsPaid", true));
                        break;
                    case TimeEntrySearchPayment.NonPaidEntries:
                        condition.Add(new AndCondition(typeof (TimeEntry), "IsPaid", false));
                        break;
                    case TimeEntrySearchPayment.SearchAllEntries:
                        break;
                    // Reached only by a value outside the enum, such as an integer cast to
                    // TimeEntrySearchPayment.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
                return condition;
            }
        }

        /// <summary>
        /// Assigning the property to itself re-runs the setter's switch and recomputes both bounds
        /// from DateTime.Today; reading the fields alone would keep the bounds from whenever the
        /// preset was last set.
        /// </summary>
        private void UpdateTimeFrame()
        {
            // Copies the values of the time frame property in order to update the
            // logon and logoff time if the current time frame policy is not user defined
            TimeFrame = TimeFrame;
        }

        /// <summary>
        /// Defines the upper range for a period: A <see cref="TimeEntry.LogoffTime"/> <b>should not be</b> 
        /// higher than this value.
        /// </summary>
        [PropertyName("LOGOFF")]
        public DateTime LogoffTime
        {
            get { return logoffTime; }
            set { logoffTime = value; }
        }

        /// <summary>
        /// Defines the lower range for a period: A <see cref="TimeEntry.LogonTime"/> <b>should not be</b> 
        /// less than this value.
        /// </summary>
        [PropertyName("LOGON")]
        public DateTime LogonTime
        {
            get { return logonTime; }
            set { logonTime = value; }
        }

        /// <summary>
        /// Gets or sets the confidentiality level.
        /// </summary>
        /// <value>The confidentiality.</value>
        [PropertyName("CONFIDENTIALITY"), Unique(UNIQUE_NAME)]
        public Confidentiality Confidentiality
        {
            get { return confidentiality; }
            set { confidentiality = value; }
        }

        /// <summary>
        /// Defines the title of the report for XML serialization.
        /// </summary>
        [
            PropertyLength(255),
            PropertyName("REPORTTITLE"),
            Unique(UNIQUE_NAME)
        ]
        public string ReportTitle
        {
            get { return reportTitle; }
            set { reportTitle = value; }
        }

        /// <summary>
        /// Defines whether paid entries should be included in search results.
        /// </summary>
        [PropertyName("PAYMENT")]
        public TimeEntrySearchPayment Payment
        {
            get { return payment; }
            set { payment = value; }
        }

        /// <summary>
        /// Defines whether the search time should be defined by a predefined period
        /// or whether the user defines this range by its own.
        /// </summary>
        [PropertyName("TIMEFRAME")]
        public TimeEntrySearchTimeFrame TimeFrame
        {
            get { return timeFrame; }
            set
            {
                // The switch writes the backing fields directly. Every preset overwrites both
                // bounds, while UserDefined keeps whatever bounds were there, including ones
                // computed by an earlier preset.
                timeFrame = value;
                var today = DateTime.Today;
                switch (timeFrame)
                {
                    case TimeEntrySearchTimeFrame.AllEntries: // Override all settings at this point
                        logonTime = logoffTime = DateTime.MinValue;
                        break;
                    case TimeEntrySearchTimeFrame.CurrentWeek:
                        logonTime = TimeHelper.PreviousWeekday(DayOfWeek.Monday, today.Date);
                        // The Sunday is looked up from the computed Monday, not from today, so
                        // both bounds fall in the same week.
                        logoffTime = TimeHelper.NextWeekday(DayOfWeek.Sunday, logonTime);
                        break;
                    case TimeEntrySearchTimeFrame.CurrentMonth:
                        logonTime = new DateTime(today.Year, today.Month, 1);
                        // The first of next month minus one day gives the last day of this month,
                        // e.g. a February start yields the 28th or 29th.
                        logoffTime = logonTime.AddMonths(1).AddDays(-1);
                        break;
                    case TimeEntrySearchTimeFrame.CurrentYear:
                        logonTime = new DateTime(today.Year, 1, 1);
                        logoffTime = logonTime.AddYears(1).AddDays(-1);
                        break;
                    case TimeEntrySearchTimeFrame.PreviousWeek:
                        today = today.AddDays(-7); // Because we select the last week!
                        // The same Monday-to-Sunday lookup as CurrentWeek, applied to the date
                        // seven days back.
                        logonTime = TimeHelper.PreviousWeekday(DayOfWeek.Monday, today.Date);
                        logoffTime = TimeHelper.NextWeekday(DayOfWeek.Sunday, logonTime);
                        break;
                    case TimeEntrySearchTimeFrame.PreviousMonth:
                        // Built from the 1st before subtracting, so no day clamping occurs and a
                        // January date yields the 1st of December of the year before.
                        logonTime = new DateTime(today.Year, today.Month, 1).AddMonths(-1);
                        logoffTime = logonTime.AddMonths(1).AddDays(-1);
                        break;
                    case TimeEntrySearchTimeFrame.PreviousYear:
                        logonTime = new DateTime(today.Year, 1, 1).AddYears(-1);
                        logoffTime = logonTime.AddYears(1).AddDays(-1);
                        break;
                    case TimeEntrySearchTimeFrame.Last30Days:
                        // Both bounds are midnight of their day; with the extra day added in
                        // Condition, the range spans 31 calendar days including today.
                        logonTime = today.AddDays(-30);
                        logoffTime = today;
                        break;
                    case TimeEntrySearchTimeFrame.Last3Month:
                        // AddMonths clamps to the target month's length, e.g. from the 31st of May
                        // it lands on the last day of February.
                        logonTime = today.AddMonths(-3);
                        logoffTime = today;
                        break;
                    case TimeEntrySearchTimeFrame.Last6Month:
                        logonTime = today.AddMonths(-6);
                        logoffTime = today;
                        break;
                    case TimeEntrySearchTimeFrame.UserDefined:
                        // Nothing to do here. Date and times must be defined manually
                        break;
                    default:
                        // Thrown after timeFrame was already assigned, so the invalid value stays
                        // stored while the bounds remain unchanged.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Get/Sets a list of projects that should be included in search results.
        /// </summary>
        /// <value>The filtered projects.</value>
        [PropertyName("PROJECTS")]
        public List<Project> FilteredProjects
        {
            get { return filteredProjects; }
            set { filteredProjects = value; }
        }
        
        /// <summary>
        /// Get/Sets a list of users that should be included in search results.
        /// </summary>
        /// <value>The filtered users.</value>
        [PropertyName("USERS")]
        public List<User> FilteredUsers
        {
            get { return filteredUsers; }
            set { filteredUsers = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TimeEntryFilter"/> filters <see cref="Project"/>s.
        /// </summary>
        /// <value><c>true</c> if [filter projects]; otherwise, <c>false</c>.</value>
        [PropertyName("FILTER_PROJECTS")]
        public bool FilterProjects
        {
            get { return filterProjects; }
            set { filterProjects = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="TimeEntryFilter"/> filters <see cref="User"/>s.
        /// </summary>
        /// <value><c>true</c> if [filter users]; otherwise, <c>false</c>.</value>
        [PropertyName("FILTER_USERS")]
        public bool FilterUsers
        {
            get { return filterUsers; }
            set { filterUsers = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output should contain
        /// dates that have a public vaction.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the output should contain public vacation dates; otherwise, <c>false</c>.
        /// </value>
        [Ignore]
        public bool ShowPublicHolidays
        {
            get { return showPublicHolidays; }
            set { showPublicHolidays = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output should contain
        /// dates that are weekend dates.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the output should contain public output should contain weekend dates; otherwise, <c>false</c>.
        /// </value>
        [Ignore]
        public bool ShowWeekends
        {
            get { return showWeekends; }
            set { showWeekends = value; }
        }

        #endregion Public Properties

        #region Overridden Methods

        /// <summary>
        /// Creates a new <see cref="TimeEntryFilter"/> instance.
        /// </summary>
        /// <returns>A new <see cref="TimeEntryFilter"/> instance.</returns>
        public override IValueObject CreateNewObject()
        {
            // Returns a filter with the parameterless constructor's defaults: ordered by LogonTime
            // ascending, all payments, Private.
            return new TimeEntryFilter();
        }
        #endregion
    }
}
