/*
 * Builds the query condition for searching summaries by appending optional filters to the paging
 * context's own condition: a user filter, summary ids, a recalculation cutoff and a month/year
 * reporting range. Reading Condition has a side effect: with a time frame selected, it can
 * overwrite StartReporting and EndReporting before AddRangeCondition reads them. The range filter
 * therefore always uses the values as they stand after that step. Filters whose inputs are empty
 * or at their default add nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaVia.Data;
using PrilaVia.Data.Queries;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;

namespace TellaLin.Dao.Users
{
    [ Serializable ]
    public class SummarySearch : PagingContext, ISummarySearch
    {
        public override IValueObject CreateNewObject() => new SummarySearch();

        /// <summary>
        /// Defaults to filtering by UserId, so a new search is limited to one user unless this is
        /// changed.
        /// </summary>
        public UserFiltering UserFiltering { get; set; } = UserFiltering.CurrentUser;
        public TimeFrameFiltering TimeFrameFiltering { get; set; }

        public List<Guid> FilterUsers { get; set; }
        public List<Guid> FilterSummaryIds { get; set; }
        public DateTime StartReporting { get; set; }
        public DateTime EndReporting { get; set; }
        public DateTime LastCalculationTime { get; set; }

        public Guid UserId { get; set; }

        /// <summary>
        /// When set, it takes precedence over FilterUsers in the SelectedUsers case.
        /// </summary>
        public ICondition FilterUserCondition { get; set; }

        public override ICondition Condition
        {
            get
            {
                ICondition result = new ConditionList();

                // The inherited condition is kept first so that paging or base filters still apply
                // alongside the ones added here.
                if (base.Condition != null)
                {
                    result.Add(base.Condition);
                }

                switch (UserFiltering)
                {
                    case UserFiltering.CurrentUser:
                        result.Add(new AndCondition(typeof(Summary), "UserId",
                            UserId));
                        break;
                    case UserFiltering.SelectedUsers:
                        // With SelectedUsers and neither a custom condition nor a non-empty
                        // FilterUsers list, no user restriction is added at all.
                        if (FilterUserCondition != null)
                        {
                            result.Add(FilterUserCondition);
                        }
                        else if (FilterUsers?.Any() == true)
                        {
                            result.Add(new InCondition(
                                typeof(Summary),
                                "UserId",
                                FilterUsers
                            ));
                        }
                        break;
                    case UserFiltering.ListOfUsers:
                        // no filter
                        break;
                    default:
                        // Any enum value not handled above fails here instead of silently
                        // returning an unfiltered query.
                        throw new ArgumentOutOfRangeException();
                }

                // An empty or null id list adds no condition rather than an IN over nothing.
                if (FilterSummaryIds != null && FilterSummaryIds.Any())
                {
                    result.Add(new InCondition(
                        typeof(Summary),
                        "Id",
                        FilterSummaryIds
                    ));
                }

                // DateTime.MinValue, the default, disables this filter; otherwise only summaries
                // calculated strictly after the given time match.
                if (LastCalculationTime > DateTime.MinValue)
                {
                    result.Add(new AndCondition(typeof(Summary),
                        "LastCalculationTime", QueryOperator.Greater,
                        LastCalculationTime));
                }

                if (TimeFrameFiltering != TimeFrameFiltering.Undefined)
                {
                    TimeFrameFilteringHelper.CalculateTimeFrame(
                        TimeFrameFiltering,
                        out DateTime? start,
                        out DateTime? end
                    );

                    // If the helper leaves either bound null, the previously assigned
                    // StartReporting and EndReporting stay in effect and are used for the range.
                    if (start != null && end != null)
                    {
                        StartReporting = start.Value;
                        EndReporting = end.Value;
                    }

                    AddRangeCondition(result);
                }

                return result;
            }
        }

        /// <summary>
        /// Compares only year and month, so days within StartReporting and EndReporting are
        /// ignored.
        /// </summary>
        private void AddRangeCondition(ICondition result)
        {
            ICondition yearRange;
            // Same year, start in March and end in June: Month >= 3, Month <= 6 and Year equal to
            // that year.
            if (StartReporting.Year == EndReporting.Year)
            {
                yearRange = new Parenthesize(
                    new AndCondition(typeof(Summary), "Month",
                        QueryOperator.GreaterOrEqual, StartReporting.Month),
                    new AndCondition(typeof(Summary), "Month",
                        QueryOperator.SmallerOrEqual, EndReporting.Month),
                    new AndCondition(typeof(Summary), "Year",
                        QueryOperator.Equal, StartReporting.Year)
                );
            }
            else
            {
                // Start in November of year Y, end in February of Y+2: any month of Y+1, or months
                // 11–12 of Y, or months 1–2 of Y+2, as the inner comments describe.
                yearRange =
                    new Parenthesize(
                        // any month of a year between start and end year
                        new Parenthesize(
                            new Parenthesize(
                                new AndCondition(typeof(Summary), "Year",
                                    QueryOperator.Greater, StartReporting.Year),
                                new AndCondition(typeof(Summary), "Year",
                                    QueryOperator.Smaller, EndReporting.Year)
                            )
                        ),

                        // or a month greater or equal the start month or
                        // smaller or equal end month
                        new Parenthesize(ConditionOperator.Or,
                            // if year equal start year, check for month
                            // greater or equal
                            new Parenthesize(
                                new AndCondition(typeof(Summary), "Month",
                                    QueryOperator.GreaterOrEqual,
                                    StartReporting.Month),
                                new AndCondition(typeof(Summary), "Year",
                                    QueryOperator.Equal,
                                    StartReporting.Year)
                            ),
                            // if year equal end year, check for month
                            // smaller or equal
                            new Parenthesize(ConditionOperator.Or,
                                new AndCondition(typeof(Summary),
                                    "Month", QueryOperator.SmallerOrEqual,
                                    EndReporting.Month),
                                new AndCondition(typeof(Summary), "Year",
                                    QueryOperator.Equal, EndReporting.Year))
                        )
                    );
            }

            // Appended as one parenthesized group so the OR branches stay isolated from the other
            // filters.
            result.Add(yearRange);
        }
    }
}
