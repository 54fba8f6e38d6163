/*
 * Builds per-day report rows for a set of users over a date range. The range is widened to whole
 * months, and country, district, yearly, workday, work-model and monthly summary data is loaded
 * into dictionaries keyed by user and month or by user and date. Each user's daily summaries are
 * then walked in month order to keep a running overtime balance, seeded from the previous month's
 * overtime. Daily summaries are read from a cache per user and month, and months missing from the
 * cache are loaded in parallel, one user per task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService
    {
        /// <summary>
        /// Throws ArgumentException unless both dictionaries hold the same number of entries. A row
        /// is produced only for a day that has a workday entry and whose month has a summary.
        /// </summary>
        private List<ReportDailySummaryDto> GetDailySummaries(DateTime startDate, DateTime endDate, Dictionary<Guid, IUserLogonView> userLogons,
           ITellaLinConnection connection, Dictionary<Guid, ReportUserDto> users)
        {
            if (userLogons.Count != users.Count)
            {
                throw new ArgumentException("GetDailySummaries: User Logon Count does not equal logon count");
            }
            // Widening to whole months lets the overtime balance start at the first of the month.
            // For example, 15 March to 10 April becomes 1 March to 30 April.
            var fudate = startDate.FirstDateInMonth();
            var ludate = endDate.LastDateInMonth();
            var countries = HolidayServiceBl.GetCountryCollection(connection).ToDictionary(c => c.Id);
            var districts = HolidayServiceBl.GetDistrictCollection(connection, Guid.Empty).ToDictionary(d => d.Id);
            ApplyCountryInformation(users.Values, countries, districts);
            // The summary lookup below reads this key as user id, month and year.
            var yearlies = GetYearlySummaries(connection, userLogons, fudate, ludate).ToDictionary(
                s =>
                {
                    ReportUserDto user;
                    if (!users.TryGetValue(s.Item3.UserId, out user))
                    {
                        return null;
                    }
                    return new Tuple<Guid, int, int>(s.Item3.UserId, s.Item1, s.Item2);
                },
                s =>
                {
                    ReportUserDto user;
                    if (!users.TryGetValue(s.Item3.UserId, out user))
                    {
                        return null;
                    }
                    return ReportServiceFactory.CreateReportYearlySummaryDto(s.Item3, user);
                });

            var uids = userLogons.Keys.ToList();
            // Workdays and work models are keyed by user id and exact date.
            var workdays = WorkModelServiceBl.GetWorkdays(connection, uids, fudate, ludate)
                .Select(m => new Tuple<ReportWorkdayDto, Tuple<Guid, DateTime>>(ReportServiceFactory.CreateReportWorkdayDto(m.Value), m.Key))
                .ToDictionary(m => m.Item2, m => m.Item1);
            var workModels = GetDailyWorkModels(connection, uids, fudate, ludate)
                .Select(m => new Tuple<ReportWorkModelDto, Tuple<Guid, DateTime>>(ReportServiceFactory.CreateReportWorkModelDto(m.Value), m.Key))
                .ToDictionary(m => m.Item2, m => m.Item1);
            // A monthly summary is dropped when its month has no yearly summary or its date has no
            // work model. The rest are keyed by user, month and year, so a repeated key makes
            // ToDictionary throw.
            var summaries = GetSummaryData(connection, userLogons, fudate, ludate).Select(
                m =>
                {
                    ICountry country;
                    countries.TryGetValue(m.CountryId, out country);
                    IDistrict district;
                    districts.TryGetValue(m.DistrictId, out district);
                    ReportYearlySummaryDto yDto;
                    var y = new Tuple<Guid, int, int>(m.UserId, m.Date.Month, m.Date.Year);
                    if (!yearlies.TryGetValue(y, out yDto))
                    {
                        return null;
                    }
                    ReportWorkModelDto wmDto;
                    var wmk = new Tuple<Guid, DateTime>(m.UserId, m.Date);
                    if (!workModels.TryGetValue(wmk, out wmDto))
                    {
                        return null;
                    }
                    return new Tuple<ReportSummaryDto, Tuple<Guid, int, int>>(ReportServiceFactory.CreateReportSummaryDto(m, country, district, yDto, wmDto), new Tuple<Guid, int, int>(m.UserId, m.Date.Month, m.Date.Year));
                }).Where(m => m != null).ToDictionary(m => m.Item2, m => m.Item1);

            // Runs on the finished monthly summaries and the workdays before the daily walk reads
            // them.
            UpdateEstimatedWorkdays(summaries, workdays);

            // Create report items
            // The hard part is the overtime calculation. 
            var byUser = GetDailySummaryData(connection, userLogons, fudate, ludate).GroupBy(t => t.Item1).ToDictionary(
                t => t.Key,
                t => t.Select(i => new Tuple<DateTime, List<IDailyBasedSummary>>(new DateTime(i.Item3, i.Item2, 1), i.Item4)).OrderBy(a => a.Item1).ToList());
            // Running overtime per user and month. It is seeded with PreviousMonthOvertime on the
            // first counted day, and each day's Overtime is added to it. With a previous balance
            // of 5 and days of +1 and -0.5, the rows show 6 and then 5.5.
            var srOvertimeLeft = new Dictionary<Tuple<Guid, int, int>, double>();
            var results = new List<ReportDailySummaryDto>();
            foreach (var m in byUser)
            {
                // Months are sorted ascending, but days within a month are taken in list order, so
                // the balance follows that order.
                foreach (var m2 in m.Value)
                {
                    var udate = m2.Item1;
                    var mk = new Tuple<Guid, int, int>(m.Key, udate.Month, udate.Year);
                    ReportSummaryDto overtimeInfo;
                    if (!summaries.TryGetValue(mk, out overtimeInfo))
                    {
                        continue;
                    }
                    foreach (var entry in m2.Item2)
                    {
                        var wwk = new Tuple<Guid, DateTime>(m.Key, entry.Date);
                        ReportWorkdayDto wwp;
                        // A day with no workday entry is skipped before it touches the balance.
                        if (!workdays.TryGetValue(wwk, out wwp))
                        {
                            continue;
                        }
                        if (!srOvertimeLeft.ContainsKey(mk))
                        {
                            srOvertimeLeft.Add(mk, overtimeInfo.PreviousMonthOvertime);
                        }
                        srOvertimeLeft[mk] += entry.Overtime;
                        // A day outside the requested range still adds to the balance but gets no
                        // row, so 1 to 14 March count toward a report that starts on 15 March.
                        if (entry.Date < startDate || entry.Date > endDate)
                        {
                            continue;
                        }
                        var vCurrentMonthOvertimeLeft = srOvertimeLeft[mk];
                        var ss = ReportServiceFactory.CreateReportDailySummaryDto(entry, wwp, vCurrentMonthOvertimeLeft, overtimeInfo);
                        results.Add(ss);
                    }
                }
            }
            return results;
        }

        /// <summary>
        /// Returns one tuple per user and month holding the user id, month, year and that month's
        /// daily summaries. A month with neither cached nor loaded data gets no tuple.
        /// </summary>
        protected internal List<Tuple<Guid, int, int, List<IDailyBasedSummary>>> GetDailySummaryData(
            ITellaLinConnection connection, Dictionary<Guid, IUserLogonView> userLogons, DateTime startDate, DateTime endDate)
        {
            // Each date from Range is reduced to the first of its month, and duplicates are
            // removed, giving one entry per month.
            var months = PrilaVia.Utils.LinqExtensions.Range(startDate, endDate).Select(d => new DateTime(d.Year, d.Month, 1)).Distinct().ToList();
            var missingSummaries = new List<Tuple<int, int, Guid>>();
            var results = new List<Tuple<Guid, int, int, List<IDailyBasedSummary>>>();
            foreach (var userLogon in userLogons)
            {
                foreach (var month in months)
                {
                    // A cache hit is used directly.
                    var cachedValues = SummaryServiceCacheBl.LoadDailySummariesFromCache(connection, userLogon.Key, month.Month, month.Year);
                    if (cachedValues != null)
                    {
                        results.Add(new Tuple<Guid, int, int, List<IDailyBasedSummary>>(userLogon.Key, month.Month, month.Year, cachedValues));
                    }
                    else if (userLogon.Value.FirstEntry.HasValue)
                    {
                        // A cache miss is queued only for users with a FirstEntry and only from
                        // the month of that entry onward. Users without a FirstEntry get nothing
                        // for missed months.
                        if (month >= userLogon.Value.FirstEntry.Value.FirstDateInMonth())
                        {
                            missingSummaries.Add(new Tuple<int, int, Guid>(month.Month, month.Year, userLogon.Key));
                        }
                    }
                }
            }
            if (missingSummaries.Any())
            {
                // Months are grouped per user, each group is loaded in month order, and groups run
                // in parallel. Loaded tuples are appended after the cached ones in no fixed order,
                // so the caller sorts by month.
                results.AddRange(missingSummaries.GroupBy(ms => ms.Item3).AsParallel().SelectMany(missingValues =>
                {
                    var dailySummaries = new List<Tuple<Guid, int, int, List<IDailyBasedSummary>>>();
                    foreach (var missingValue in missingValues.OrderBy(ms => new DateTime(ms.Item2, ms.Item1, 1)))
                    {
                        var monthlySums = SummaryServiceBl.LoadDailySummaries(connection, missingValue.Item3, missingValue.Item1, missingValue.Item2);
                        // A null load is skipped, leaving no tuple for that month.
                        if (monthlySums != null)
                        {
                            dailySummaries.Add(new Tuple<Guid, int, int, List<IDailyBasedSummary>>(missingValue.Item3, missingValue.Item1, missingValue.Item2, monthlySums));
                        }
                    }
                    return dailySummaries;
                }));
            }
            return results;
        }
    }
}
