/*
 * Searches stored time entries for a filter and, depending on the filter's flags, adds generated
 * rows for breaks, public holidays, missing workdays, weekends, weekdays and a data preview for
 * the rest of the current month. Stored rows are copied into one working list, and each user's
 * date range comes either from a stored range projection or from the filter bounds. Generated rows
 * are gathered into separate lists per kind, then appended only for user/day pairs not already
 * present, so the append order decides which kind wins on a shared day. The list is then sorted,
 * optionally given audit data, trimmed to the booking-date window when overnight entries are
 * merged, and its count is written back to filter.RowCount.
 */
#region Usings...

using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;

using TellaLin.Dao.Core;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

#endregion

namespace TellaLin.Business
{
    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {
        #region Interface ITimeEntryService

        /// <summary>
        /// Returns the working list, not the storage result, so generated rows and any trimming are
        /// reflected in what the caller gets.
        /// </summary>
        public List<ITimeEntry> SearchTimeEntries(ITellaLinConnection connection, ITimeEntryFilter filter)
        {
            LogService.LogMethodInvocation(GetType(), "SearchTimeEntries", filter);
            var timeEntries = TimeEntryStorage.SearchTimeEntries(connection, filter);
            // A separate list keeps timeEntries as the stored result only, so later checks on
            // timeEntries.Count still see how many rows storage returned after breaks and other
            // rows are added here.
            var futureTimeEntriesToCheck = new List<ITimeEntry>();

            futureTimeEntriesToCheck.AddRange(timeEntries);

            // Loaded once and shared by the overnight merge and the break calculation, so both use
            // the same day-separation period.
            var periodForSeparatingDays = ConfigurationProvider.LoadCalculationInternals(connection).PeriodForSeparatingDays;

            if (filter.MergeOvernightEntries)
            {
                MergeOvernightEntries(filter.LogonTime.Date, filter.LogoffTime.Date, futureTimeEntriesToCheck, periodForSeparatingDays);
            }

            // The preview needs three things at once: working time is shown, the filter does not
            // block it, and the calculation settings enable it.
            var showDataPreview = filter.ShowWorkingTime && !filter.PreventDataPreview && ConfigurationProvider.LoadCalculationInternals(connection).IsDataPreview;
            if (filter.ShowWeekends || filter.ShowPublicHolidays || filter.ShowBreaks || filter.ShowWeekdays || filter.ShowMissingdays || showDataPreview)
            {
                // With the Normal timeframe and no stored rows nothing is generated, because the
                // users and their ranges are taken from those rows.
                if (timeEntries.Count > 0 || filter.TimeFrame != TimeFrameFiltering.Normal)
                {
                    // Range projections are queried only when stored rows exist and a bound is
                    // missing or the timeframe is Normal; otherwise the list stays empty and every
                    // user falls back to the filter bounds further down.
                    var projections = timeEntries.Count > 0 && (TypeHelper.IsEmpty(filter.LogoffTime) || TypeHelper.IsEmpty(filter.LogonTime) || filter.TimeFrame == TimeFrameFiltering.Normal) ?
                        TimeEntryStorage.GetTimeEntryRange(connection, filter) :
                        new List<ITimeEntryRangeProjection>();

                    // Users are chosen in this order: the explicit user list, then the single
                    // UserId, then the distinct users of the stored rows, which is empty when
                    // there are no rows.
                    List<Guid> userIds;
                    //wenn gefiltert wird für einen oder mehrere benutzer
                    if (filter.FilterUsers && filter.FilteredUsers != null && filter.FilteredUsers.Any())
                    {
                        userIds = filter.FilteredUsers.Select(u => u.Id).ToList();
                    }
                    else if (filter.UserId != Guid.Empty)
                    {
                        //wenn für einen benutzer gefiltert wird
                        userIds = new List<Guid>
                        {
                            filter.UserId
                        };
                    }
                    else
                    {
                        //wenn nicht gefiltert wird und ausschließlich tabellendaten vorliegen
                        userIds = futureTimeEntriesToCheck.Select(ve => ve.UserId).Distinct().ToList();
                    }


                    var additionalTimeEntries = new List<ITimeEntry>();
                    var missingdaysTimeEntries = new List<ITimeEntry>();
                    var weekendTimeEntries = new List<ITimeEntry>();
                    var dataPreviewTimeEntries = new List<ITimeEntry>();
                    var weekdaysTimeEntries = new List<ITimeEntry>();

                    // Loads the cache for all chosen users in one call before the per-user loop.
                    UserServiceCache.PrefillUserCache(connection, userIds);
                    //bekommt information über das land
                    var countryInformation = new Dictionary<Guid, UserCountryInformation>();
                    if (filter.ShowPublicHolidays)
                    {
                        // Country data is looked up with filter.LogonTime as the reference date; a
                        // user with no entry here gets no holiday rows.
                        countryInformation = SummaryService.GetCountryInformation(connection, userIds, filter.LogonTime).ToDictionary(info =>
                            info.UserId, info => info);
                    }

                    foreach (var userId in userIds)
                    {
                        // An empty id can come from stored rows in the fallback branch and has no
                        // user to generate rows for.
                        if (userId == Guid.Empty)
                        {
                            continue;
                        }

                        var projection = projections.Find(range => range.UserId == userId);
                        if (projection == null)
                        {
                            // Without a stored projection and without both filter bounds there is
                            // no range, so the user gets no generated rows at all, breaks
                            // included.
                            if (TypeHelper.IsEmpty(filter.LogoffTime) || TypeHelper.IsEmpty(filter.LogonTime))
                            {
                                continue;
                            }

                            projection = new TimeEntryRangeProjection
                            {
                                UserId = userId,
                                LogonTime = filter.LogonTime,
                                LogoffTime = filter.LogoffTime
                            };
                        }

                        if (filter.ShowBreaks)
                        {
                            // Breaks are added to the working list at once and are not checked for
                            // duplicates; the breaks of earlier users are in the list but are
                            // skipped by the user filter in CalculateBreaks.
                            var breaks = CalculateBreaks(userId, futureTimeEntriesToCheck, periodForSeparatingDays);
                            futureTimeEntriesToCheck.AddRange(breaks);
                        }

                        if (filter.ShowPublicHolidays && countryInformation.TryGetValue(userId, out var info))
                        {
                            var holidaySearch = new HolidaySearch(info.CountryId, info.DistrictId)
                            {
                                StartRange = projection.LogonTime,
                                EndRange = projection.LogoffTime,
                                UserId = userId
                            };

                            var holidays = HolidayService.SearchHolidays(connection, holidaySearch);
                            additionalTimeEntries.AddRange(holidays);
                        }

                        // Missing days are only looked for in the past: the end is clamped to
                        // yesterday, and a start after that end is moved onto it. For example, a
                        // start of yesterday at 10:00 is later than yesterday at midnight, so the
                        // range shrinks to yesterday alone.
                        if (filter.ShowMissingdays && projection.LogonTime < TimeHelper.Today)
                        {
                            var rangeEnd = projection.LogoffTime;
                            var rangeStart = projection.LogonTime;
                            if (rangeEnd >= TimeHelper.Today)
                            {
                                rangeEnd = TimeHelper.Today.AddDays(-1);
                            }
                            if (rangeStart > rangeEnd)
                            {
                                rangeStart = rangeEnd;
                            }

                            var missingdays = SearchMissingWorkdays(connection, userId, rangeStart, rangeEnd);
                            missingdaysTimeEntries.AddRange(missingdays);
                        }

                        if (filter.ShowWeekends)
                        {
                            var weekends = SearchWeekends(projection.LogonTime, projection.LogoffTime, userId);
                            weekendTimeEntries.AddRange(weekends);
                        }

                        // The preview applies only when the range starts in the current month and
                        // runs from tomorrow to the range end; with today as day 10 and an end on
                        // day 31, rows cover days 11 to 31.
                        if (showDataPreview && projection.LogonTime >= TimeHelper.FirstDateInMonth(TimeHelper.Today) &&
                            projection.LogonTime < TimeHelper.FirstDateInMonth(TimeHelper.Today).AddMonths(1))
                        {
                            var start = TimeHelper.Today.AddDays(1);
                            var end = projection.LogoffTime;

                            //für einen benutzer nachkommen einfügen für den rest des zeitraums
                            if (start <= end)
                            {
                                var dataPreviews = CreateDataPreview(connection, userId, start, end);
                                dataPreviewTimeEntries.AddRange(dataPreviews);
                            }
                        }

                        if (filter.ShowWeekdays)
                        {
                            var weekdays = SearchWeekdays(projection.LogonTime, projection.LogoffTime, userId);
                            weekdaysTimeEntries.AddRange(weekdays);
                        }
                    }

                    // Holiday rows are appended only for user/day pairs that have no row yet, and
                    // Except also drops repeated elements within the holiday list.
                    futureTimeEntriesToCheck.AddRange(additionalTimeEntries.Except(additionalTimeEntries.
                        Join(futureTimeEntriesToCheck, hd => new { hd.LogonDate, hd.UserId }, ve => new { ve.LogonDate, ve.UserId }, (hd, _) => hd)));

                    // This join also matches the holiday rows just appended, so every row on a
                    // holiday day, stored or generated, takes the holiday's text and background
                    // colours.
                    foreach (var teHe in futureTimeEntriesToCheck.Join(additionalTimeEntries, ve => new { ve.LogonDate, ve.UserId }, he => new { he.LogonDate, he.UserId }, (ve, he) => new { ve, he }))
                    {
                        teHe.ve.TextColor = teHe.he.TextColor;
                        teHe.ve.BackgroundColor = teHe.he.BackgroundColor;
                    }

                    // Each kind is checked against the list as it has grown, so a day that already
                    // has a holiday or missing-day row gets no weekend row.
                    futureTimeEntriesToCheck.AddRange(missingdaysTimeEntries.Except(missingdaysTimeEntries.Join(futureTimeEntriesToCheck, we => new { we.LogonDate, we.UserId }, ve => new { ve.LogonDate, ve.UserId }, (we, _) => we)));
                    futureTimeEntriesToCheck.AddRange(weekendTimeEntries.Except(weekendTimeEntries.Join(futureTimeEntriesToCheck, we => new { we.LogonDate, we.UserId }, ve => new { ve.LogonDate, ve.UserId }, (we, _) => we)));

                    // Where is deferred and runs during the next join; only rows that are not
                    // public holidays block preview rows, so a preview row can sit on the same day
                    // as a holiday.
                    var timeEntryPublicHolidays = futureTimeEntriesToCheck.Where(ve => !ve.IsPublicHoliday);
                    futureTimeEntriesToCheck.AddRange(dataPreviewTimeEntries.Except(dataPreviewTimeEntries.Join(timeEntryPublicHolidays, we => new { we.LogonDate, we.UserId }, ve => new { ve.LogonDate, ve.UserId }, (we, _) => we)));
                    futureTimeEntriesToCheck.AddRange(weekdaysTimeEntries.Except(weekdaysTimeEntries.Join(futureTimeEntriesToCheck, we => new { we.LogonDate, we.UserId }, ve => new { ve.LogonDate, ve.UserId }, (we, _) => we)));
                    // Sorting uses the entries' default comparison, putting stored and generated
                    // rows in one order.
                    futureTimeEntriesToCheck.Sort();
                }
            }

            if (filter.EnhanceWithAuditTrail)
            {
                LoadAuditData(connection, futureTimeEntriesToCheck);
            }

            // Keeps booking dates from the start date up to one day after the end date; a filter
            // over days 1 to 7 keeps booking dates 1 to 8.
            if (filter.MergeOvernightEntries && filter.LogonTime != DateTime.MinValue && filter.LogoffTime != DateTime.MinValue)
            {
                futureTimeEntriesToCheck.RemoveAll(te => te.BookingDate < filter.LogonTime.Date ||
                                            te.BookingDate > filter.LogoffTime.Date.AddDays(1));
            }

            // The row count goes back through the filter object, so the caller reads it there
            // after the call.
            filter.RowCount = futureTimeEntriesToCheck.Count;

            return futureTimeEntriesToCheck;
        }

        /// <summary>
        /// Walks the list in its current order, which here is storage order plus rows added
        /// earlier, and asks the helper whether a break fits between each of this user's rows and
        /// the one before it; for the first row the previous entry is null.
        /// </summary>
        private List<ITimeEntry> CalculateBreaks(Guid userId, List<ITimeEntry> entries, double periodForSeparatingDays)
        {
            var breaks = new List<ITimeEntry>();

            ITimeEntry lastVe = null;
            foreach (var he in entries)
            {
                if (he.UserId != userId)
                {
                    continue;
                }

                if (TimeEntryHelper.BreakBetweenIsNeeded(lastVe, he, periodForSeparatingDays))
                {
                    var breakEntry = CreateBreakTimeDummy(lastVe, he);

                    breaks.Add(breakEntry);
                }

                //für den nächsten schritt merken
                lastVe = he;
            }

            return breaks;
        }

        #endregion
    }
}
