/*
 * Builds a Microsoft LocalReport for one configured report type from time entries, monthly and
 * daily summaries, work models, holidays, users and projects, and can render the result to an
 * Excel file. InitializeReport drives the process. It first narrows the caller's filter to the
 * users or projects the current principal may see, then loads time entries, users and
 * type-specific data. It then converts them into report row objects, loads the report definition
 * and binds parameters and named data sources. The caller's ITimeEntryFilter is changed in place
 * along the way. Several helpers share lists and dictionaries passed by ref or out, so the order
 * of calls inside InitializeReport matters.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Linq;
using System.Threading;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils;
using MoreLinq;

using Microsoft.Reporting.WinForms;
using TellaLin.Dao.Core;
using TellaLin.UIDataModel.Reports;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Dao;
using TellaLin.Reports;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Groups;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;



namespace TellaLin.Xtras.ReportService
{

    #region ReportingService

    /// <summary>
    /// Service exposing methods for creating and filling a report.
    /// <see cref="IReportService"/>
    /// </summary>
    public class ReportService : TellaLin.Business.Client.ClientServiceBase, IReportService
    {

        /// <summary>
        /// Creates the report.
        /// </summary>
        /// <returns></returns>
        public LocalReport CreateReport()
        {
            // A new LocalReport on each call, so no data sources or parameters carry over from an
            // earlier report.
            LocalReport report = new LocalReport();
            // Gives the report's sandbox app domain the unrestricted permission set before any
            // definition is loaded.
            report.SetBasePermissionsForSandboxAppDomain(new System.Security.PermissionSet(System.Security.Permissions.PermissionState.Unrestricted));
            return report;
        }

        /// <summary>
        /// Initializes the report.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <param name="reportElement">The report element.</param>
        /// <param name="filterCriteria">The filter criteria.</param>
        /// <param name="report">The report.</param>
        public void InitializeReport(ITellaLinConnection connection, ReportElement reportElement, LocalReport report, ITimeEntryFilter filterCriteria)
        {
            // The steps below must run in this order. Entry loading widens userIds and the filter
            // range, GetUsers creates the range projections that holidays are built from, and
            // summary data must exist before the report rows are built.
            using (new ProfileRegion("InitializeReport"))
            {
                List<ISummary> summaries = new List<ISummary>();
                List<IDailyBasedSummary> dailyBasedSummaries  = new List<IDailyBasedSummary>();
                // Shared work-model cache keyed by (user id, summary date). GetSummaryData fills
                // it, AnonymizeSummaryData may replace it, and GetReportSummaries and
                // GetReportDailySummaries read it.
                Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels = new Dictionary<Tuple<Guid, DateTime>, IWorkModel>();
                var holidayService = Business.Factory.HolidayService;
                // Read here only for the night shift parameters set further down.
                var calculationInternals = Business.Factory.ConfigurationProvider.LoadCalculationInternals(connection);

                List<Guid> userIds = new List<Guid>();
                List<IProject> projects  = new List<IProject>();
                // Decides which user ids and projects the report may cover. Any report type not
                // listed throws ArgumentOutOfRangeException.
                switch (reportElement.Type)
                {
                    // Show all time entries in this report
                    case ReportType.DetailedTime:
                    // Show all summaries in this report 
                    case ReportType.SummaryTime:
                    case ReportType.SummaryTimeFlow:
                        // As this report allows to export all time entries and summaries from the currently logged on user only, adjust the filter
                        userIds = this.AdjustFilterForUserBasedReports(connection, filterCriteria, anonymized: false);
                        break;
                    case ReportType.SummaryTimeFlowAnonymized:
                        // As this report allows to export all summaries in an anonymized mode
                        userIds = this.AdjustFilterForUserBasedReports(connection, filterCriteria, anonymized: true);
                        break;
                    case ReportType.ProjectTime:
                        // When no authorized project is found, userIds stays the empty list
                        // created above.
                        projects = AdjustFilterForProjectBasedReports(connection, filterCriteria, ref userIds);
                        break;
                    case ReportType.ProjectData:
                        projects = AdjustFilterForProjectBasedReports(connection, filterCriteria, ref userIds);
                        // Join keeps only project users who are also in the filter's user list, in
                        // the order of userIds. For example, project users {A, B, C} with filtered
                        // users {C, A} give [A, C].
                        if (filterCriteria.FilterUsers)
                        {
                            userIds = userIds.Join(filterCriteria.FilteredUsers, u => u, fu => fu.UserId, (u, fu) => u).ToList();
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                Dictionary<Guid, UserData> userDatas;
                List<ReportProject> reportProjects = null;
                List<ReportDailyProjectTime> reportProjectTimes = null;
                List<IUser> users;
                List<ITask> commonTasks = null;

                // Changes filterCriteria, replaces projects with the authorized search result plus
                // any project referenced by an entry, and appends entry user ids to userIds.
                // rangeProjections comes back empty unless the range was open or the time frame is
                // All.
                List<ITimeEntry> timeEntries = this.GetTimeEntries(connection, filterCriteria, ref userIds, ref projects, ref commonTasks, out List<ITimeEntryRangeProjection> rangeProjections);
                // For an unbounded time frame, the filter range is narrowed to the span the
                // entries actually cover. This must happen before GetUsers and GetSummaryData,
                // which both read LogonTime and LogoffTime.
                if (timeEntries != null && timeEntries.Any() && filterCriteria.TimeFrame == TellaLin.Enums.TimeEntries.TimeEntrySearchTimeFrame.All)
                {
                    filterCriteria.LogonTime = timeEntries.Min(te => te.LogonDate);
                    filterCriteria.LogoffTime = timeEntries.Max(te => te.LogoffDate);
                }

                // Fills rangeProjections with a filter-range entry for every user without one, so
                // each user in userDatas gets a holiday list below.
                GetUsers(connection, userIds, filterCriteria, ref rangeProjections, out users, out userDatas);

                // Only project and summary report types load extra data. DetailedTime relies only
                // on the time entries.
                switch (reportElement.Type)
                {
                    case ReportType.ProjectTime:
                    case ReportType.ProjectData:
                        GetProjectSpecificData(connection, filterCriteria, projects, users, out reportProjects, out reportProjectTimes);
                        break;
                    case ReportType.SummaryTime:
                    case ReportType.SummaryTimeFlow:
                        // Daily summaries are loaded only for SummaryTimeFlow. For SummaryTime,
                        // dailyBasedSummaries comes back null.
                        GetSummaryData(connection, filterCriteria, userIds, workModels, reportElement.Type == ReportType.SummaryTimeFlow, out summaries, out dailyBasedSummaries);
                        break;
                    case ReportType.SummaryTimeFlowAnonymized:
                        GetSummaryData(connection, filterCriteria, userIds, workModels, getDailyBasedSummary: true, out summaries, out dailyBasedSummaries);
                        // Must run after GetSummaryData and before the report rows are built, so
                        // no exact hour value reaches a data source.
                        AnonymizeSummaryData(ref summaries, ref dailyBasedSummaries, ref workModels);
                        break;
                    case ReportType.DetailedTime:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(reportElement));
                }

                Dictionary<Guid, ICustomer> timeEntryCustomers = GetReportCustomers(connection, timeEntries);

                // One bank-holiday list per range projection, covering that user's logon-to-logoff
                // span. ToDictionary throws if two projections share a user id.
                Dictionary<Guid, List<ITimeEntry>> holidays = rangeProjections.ToDictionary(rangeProjection => rangeProjection.UserId
                    , rangeProjection => holidayService.GetBankHolidays(connection, rangeProjection.UserId, rangeProjection.LogonTime, rangeProjection.LogoffTime));
                IEnumerable<ReportTimeEntry> reportTimeEntries = GetReportTimeEntries(timeEntries, timeEntryCustomers, userDatas, projects, commonTasks, holidays);

                List<ReportSummary> reportSummaries = new List<ReportSummary>();
                // Only a non-null summaries list gets here. For DetailedTime and the project types
                // it is still the empty list created above, which yields no report summaries.
                if (summaries != null)
                {
                    reportSummaries = GetReportSummaries(connection, userDatas, summaries, workModels, holidays);
                    if (reportElement.Type == ReportType.SummaryTimeFlowAnonymized)
                    {
                        // The anonymized running total starts without the stored carry-over.
                        reportSummaries.ForEach(rs => rs.PreviousMonthOvertime = 0);
                    }
                }
                List<ReportUser> reportUsers = users.Select(user => new ReportUser(user)).ToList();
                // Copies team, department and branch names onto the report users after they are
                // built.
                this.UpdateGroupAssignments(connection, reportUsers);

                // Returns an empty list when dailyBasedSummaries is null, so the DailySummaries
                // source below is always added.
                IEnumerable<ReportDailySummary> reportDailySummaries = GetReportDailySummaries(dailyBasedSummaries, reportSummaries, workModels);

                // The definition is loaded before the parameters are set, because GetParameters
                // reads the parameters the loaded definition declares.
                report.LoadReportDefinition(ReportsFactory.GetReport(reportElement));
                foreach (KeyValuePair<string, TextReader> subreport in ReportsFactory.GetSubReports(reportElement))
                {
                    report.LoadSubreportDefinition(subreport.Key, subreport.Value);
                }

                var regSettingsView = Business.Client.ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
                // Each parameter below is set only when the loaded definition declares it, so one
                // code path serves report definitions with different parameter sets.
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ViewingSystem") != null)
                {
                    report.SetParameters(new ReportParameter("ViewingSystem", regSettingsView.ViewingSystem.ToString()));
                }

                // DateTime.MinValue marks an open end and becomes an empty string in the
                // ReportingStart and ReportingEnd parameters.
                DateTime? reportingStart = filterCriteria.LogonTime != DateTime.MinValue ? filterCriteria.LogonTime.Date : (DateTime?)null;
                DateTime? reportingEnd = filterCriteria.LogoffTime != DateTime.MinValue ? filterCriteria.LogoffTime.Date : (DateTime?)null;

                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportingStart") != null)
                {
                    report.SetParameters(new ReportParameter("ReportingStart", reportingStart.HasValue ? reportingStart.Value.ToShortDateString() : string.Empty));
                }
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportingEnd") != null)
                {
                    report.SetParameters(new ReportParameter("ReportingEnd", reportingEnd.HasValue ? reportingEnd.Value.ToShortDateString() : string.Empty));
                }
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "NightShiftStart") != null)
                {
                    // The night-shift time of day is added to today's date so it can be formatted
                    // with the current UI culture.
                    report.SetParameters(new ReportParameter("NightShiftStart", (DateTime.Today.Add(calculationInternals.NightShiftStartTime)).ToString(Thread.CurrentThread.CurrentUICulture)));
                }
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "NightShiftEnd1") != null)
                {
                    report.SetParameters(new ReportParameter("NightShiftEnd1", (DateTime.Today.Add(calculationInternals.NightShiftEndTime1)).ToString(Thread.CurrentThread.CurrentUICulture)));
                }
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "NightShiftEnd2") != null)
                {
                    report.SetParameters(new ReportParameter("NightShiftEnd2", (DateTime.Today.Add(calculationInternals.NightShiftEndTime2)).ToString(Thread.CurrentThread.CurrentUICulture)));
                }

                var regSettings = Business.Client.ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
                if (report.GetParameters().FirstOrDefault(rp => rp.Name == "ReportFooter") != null)
                {
                    // The footer is set only when settings were loaded.
                    if (regSettings != null)
                    {
                        report.SetParameters(new ReportParameter("ReportFooter", regSettings.ReportFooter));
                    }
                }

                // Sources are cleared before adding, so only the sources for this call stay bound.
                // Each source name must match a dataset name in the report definition.
                report.DataSources.Clear();
                // Every report type except the anonymized one gets each data source that was
                // built. Project sources are null, and so skipped, unless a project report type
                // filled them.
                if (reportElement.Type != ReportType.SummaryTimeFlowAnonymized)
                {
                    if (reportTimeEntries != null)
                    {
                        report.DataSources.Add(new ReportDataSource("TimeEntries", reportTimeEntries));
                    }

                    report.DataSources.Add(new ReportDataSource("Users", reportUsers));

                    if (reportProjects != null)
                    {
                        report.DataSources.Add(new ReportDataSource("Projects", reportProjects));
                    }

                    if (reportSummaries != null)
                    {
                        report.DataSources.Add(new ReportDataSource("Summaries", reportSummaries));
                    }

                    if (reportDailySummaries != null)
                    {
                        report.DataSources.Add(new ReportDataSource("DailySummaries", reportDailySummaries));
                    }

                    if (reportProjectTimes != null)
                    {
                        report.DataSources.Add(new ReportDataSource("ProjectTimes", reportProjectTimes));
                    }
                }
                else
                {
                    // The anonymized report gets only the daily summaries, which hold 0, 0.5 or 1
                    // values instead of hours.
                    if (reportDailySummaries != null)
                    {
                        report.DataSources.Add(new ReportDataSource("DailySummaries", reportDailySummaries));
                    }
                }
            }
        }

        /// <summary>
        /// Writes team, department and branch names onto each report user, one group type at a
        /// time.
        /// </summary>
        private void UpdateGroupAssignments(ITellaLinConnection connection, List<ReportUser> reportUsers)
        {
            var groupService = Business.Factory.UserGroupService;
            // Steps the enum by its numeric value, so every GroupType value from Team through
            // Branch gets one membership query.
            for (GroupType groupType = GroupType.Team; groupType <= GroupType.Branch; groupType++)
            {
                // DistinctBy keeps the first membership per user. For a user in two teams, only
                // the first group's name is used.
                var groups = groupService.LoadUserGroupMembers(connection, groupType, reportUsers.Select(r => r.UserId)).DistinctBy(d => d.UserId).ToDictionary(k => k.UserId, v => v);
                foreach (var item in reportUsers)
                {
                    if (groups.TryGetValue(item.UserId, out var group))
                    {
                        // The group type that was returned, not the loop value, decides which
                        // field is set. A type outside the listed cases throws.
                        switch (group.GroupType)
                        {
                            case GroupType.None:
                                break;
                            case GroupType.Team:
                                item.Team = group.GroupName;
                                break;
                            case GroupType.Department:
                                item.Department = group.GroupName;
                                break;
                            case GroupType.Branch:
                                item.Branch = group.GroupName;
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all three collections with stub copies that keep identity fields but drop exact
        /// hours. Each daily amount becomes 0, 0.5 or 1, measured against half the estimated
        /// worktime.
        /// </summary>
        private void AnonymizeSummaryData(ref List<ISummary> summaries, ref List<IDailyBasedSummary> dailyBasedSummaries, ref Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels)
        {
            // Monthly summaries keep only user, month, year, district and country, so every hour
            // total on them is left at its default.
            summaries = summaries.Select(s => (TellaLin.Dao.Users.ISummary)new SummaryStub { UserId = s.UserId, Month = s.Month, Year = s.Year, DistrictId = s.DistrictId, CountryId = s.CountryId }).ToList();
            // Each day value is 0 when either it or the estimated worktime is 0, 1 when it is more
            // than half the estimate, and 0.5 otherwise. For example, with 8 estimated hours, 6
            // worked gives 1 and 3 worked gives 0.5. Breaktime also counts as 1 at exactly half,
            // so 4 of 8 gives 1 there but 0.5 for the other values.
            dailyBasedSummaries = dailyBasedSummaries.Select(s => (IDailyBasedSummary)new DailyBasedSummaryStub
            {
                UserId = s.UserId
                ,
                Date = s.Date
                ,
                EstimatedWorktime = s.EstimatedWorktime > 0 ? 1 : 0
                ,
                EstimatedPaidtime = s.EstimatedPaidtime > 0 ? 1 : 0
                ,
                Worktime = s.EstimatedWorktime == 0 || s.Worktime == 0 ? 0 : (s.Worktime > s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                Overtime = s.EstimatedWorktime == 0 || s.Overtime == 0 ? 0 : (s.Overtime > s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                Sick = s.EstimatedWorktime == 0 || s.Sick == 0 ? 0 : (s.Sick > s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                TakenOvertime = s.EstimatedWorktime == 0 || s.TakenOvertime == 0 ? 0 : (s.TakenOvertime > s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                PaidLeave = s.EstimatedWorktime == 0 || s.PaidLeave == 0 ? 0 : (s.PaidLeave > s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                Leave = s.EstimatedWorktime == 0 || s.Leave == 0 ? 0 : (s.Leave > s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                Breaktime = s.EstimatedWorktime == 0 || s.Breaktime == 0 ? 0 : (s.Breaktime >= s.EstimatedWorktime / 2 ? 1 : 0.5)
                ,
                Usage = s.Usage
            }).ToList();
            // Each work model keeps its validity date and workday flags, with every workday's
            // worktime set to 1 if work is due and 0 otherwise. The keys stay the same, so the
            // later lookups by (user, date) still find these models.
            workModels = workModels.Select(wm => new
                                                 {
                                                     key = wm.Key,
                                                     value = (IWorkModel)new WorkModelStub
                                                     {
                                                         ValidSince = wm.Value.ValidSince,
                                                         WorkdaysPerWeek = wm.Value.WorkdaysPerWeek,
                                                         HoursPerWeek = wm.Value.WorkdaysPerWeek,
                                                         Monday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Monday.HasToWork,
                                                             WorkTime = wm.Value.Monday.HasToWork ? 1 : 0
                                                         },
                                                         Tuesday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Tuesday.HasToWork,
                                                             WorkTime = wm.Value.Tuesday.HasToWork ? 1 : 0
                                                         },
                                                         Wednesday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Wednesday.HasToWork,
                                                             WorkTime = wm.Value.Wednesday.HasToWork ? 1 : 0
                                                         },
                                                         Thursday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Thursday.HasToWork,
                                                             WorkTime = wm.Value.Thursday.HasToWork ? 1 : 0
                                                         },
                                                         Friday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Friday.HasToWork,
                                                             WorkTime = wm.Value.Friday.HasToWork ? 1 : 0
                                                         },
                                                         Saturday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Saturday.HasToWork,
                                                             WorkTime = wm.Value.Saturday.HasToWork ? 1 : 0
                                                         },
                                                         Sunday = new WorkdayStub
                                                         {
                                                             HasToWork = wm.Value.Sunday.HasToWork,
                                                             WorkTime = wm.Value.Sunday.HasToWork ? 1 : 0
                                                         }
                                                     }
                                                 })
                                   .ToDictionary(wm => wm.key, wm => wm.value);
        }

        /// <summary>
        /// Builds one report row per daily summary that has a monthly report summary for the same
        /// user, month and year, with a running overtime total per user and month.
        /// </summary>
        private static IEnumerable<ReportDailySummary> GetReportDailySummaries(IEnumerable<IDailyBasedSummary> dailyBasedSummaries, List<ReportSummary> reportSummaries, IDictionary<Tuple<Guid, DateTime>, IWorkModel> workModels)
        {
            List<ReportDailySummary> result = new List<ReportDailySummary>();
            
            // Running overtime per user and month, keyed as "userId_month_year".
            Dictionary<String, Double> monthOvertimeCache = new Dictionary<String, Double>();
            // A null input yields an empty list instead of null.
            if(dailyBasedSummaries == null) return result;
            
            foreach (var summary in dailyBasedSummaries)
            {
                // Linear search per day. Days of a user or month without a report summary are
                // skipped entirely.
                var rSummary = reportSummaries.Find(match =>
                {
                    if (match.UserId == summary.UserId)
                    {
                        if (match.Month == summary.Date.Month)
                        {
                            return match.Year == summary.Date.Year;
                        }
                    }
                    return false;
                });
                
                if (rSummary != null)
                {
                    IWorkModel tmpWorkModel;
                    // TryGetValue leaves tmpWorkModel null when no model was cached for that user
                    // and summary date.
                    workModels.TryGetValue(new Tuple<Guid, DateTime>(rSummary.UserId,rSummary.Date),out tmpWorkModel);
                    
                    ReportDailySummary rdSummary = new ReportDailySummary(rSummary, summary, tmpWorkModel);
                    // The first day of a month seeds the total with the monthly
                    // PreviousMonthOvertime. Each day then adds its own overtime. For example, a
                    // seed of 3 with days of 1.5 and 0.5 gives CurrentOvertime values of 4.5 and
                    // then 5.
                    var key = rSummary.UserId + "_" + summary.Date.Month + "_" + summary.Date.Year;
                    if (!monthOvertimeCache.ContainsKey(key))
                    {
                        monthOvertimeCache.Add(key,rSummary.PreviousMonthOvertime);
                    }
                    
                    monthOvertimeCache[key] += summary.Overtime; 
                    rdSummary.CurrentOvertime = monthOvertimeCache[key];
                    result.Add(rdSummary);
                }
            }

            return result;
        }
        
        /// <summary>
        /// Turns time entries into report rows, resolving customer, user, project, task, workday
        /// model and a bank-holiday flag for each entry.
        /// </summary>
        private static IEnumerable<ReportTimeEntry> GetReportTimeEntries(IEnumerable<ITimeEntry> timeEntries, IDictionary<Guid, ICustomer> timeEntryCustomers, IDictionary<Guid, UserData> userDatas, List<IProject> projects, List<ITask> commonTasks, IDictionary<Guid, List<ITimeEntry>> holidays)
        {
            // Loaded once and passed to every row, together with its ViewingSystem value.
            var regSettings = Business.Client.ClientFactory.TelviLiaProvider.LoadRegTpClientSettings();
            List<ReportTimeEntry> reportTimeEntries = new List<ReportTimeEntry>();

            foreach (ITimeEntry entry in timeEntries)
            {
                if (entry.LogonDate.IsEmpty())
                {
                    // Skip on pseudo entries that are only used for holiday display
                    continue;
                }

                // Find the customer if any was specified
                ICustomer customer = null;
                // An empty customer id means no customer. An id missing from the dictionary also
                // leaves customer null.
                if (entry.CustomerId != Guid.Empty)
                {
                    timeEntryCustomers.TryGetValue(entry.CustomerId, out customer);
                }

                // Null when the entry's user was not loaded by GetUsers. Its user and workday
                // model are then passed as null.
                UserData userData = userDatas.ContainsKey(entry.UserId) ? userDatas[entry.UserId] : null;

                // Find the project and task
                IProject project = projects.FirstOrDefault(p => p.Id == entry.ProjectId);
                // The task is looked up in the project's own task list first and in the common
                // tasks next. Without a matching project, the task stays null.
                ITask task = project != null
                                 ? project.TaskList.FirstOrDefault(t => t.Id == entry.TaskId) 
                                   ?? commonTasks.FirstOrDefault(t => t.Id == entry.TaskId)
                                 : null;

                // The workday dictionary is indexed by the exact logon date, so a loaded user
                // needs an entry for that date or the indexer throws KeyNotFoundException. The
                // holiday flag is true when the user's holiday list has an entry with the same
                // logon date.
                ReportTimeEntry reportTimeEntry = new ReportTimeEntry(regSettings, entry, userData?.User
                    , project, task, userData?.Workmodels[entry.LogonDate], customer, regSettings.ViewingSystem, holidays.ContainsKey(entry.UserId) && holidays[entry.UserId].Any(holiday => holiday.LogonDate == entry.LogonDate));
                reportTimeEntries.Add(reportTimeEntry);
            }

            return reportTimeEntries;
        }

        /// <summary>
        /// Loads, in one search, the customers referenced by the entries. Returns an empty
        /// dictionary for null or empty input.
        /// </summary>
        private static Dictionary<Guid, ICustomer> GetReportCustomers(ITellaLinConnection connection, List<ITimeEntry> timeEntries)
        {
            Dictionary<Guid, ICustomer> customers = new Dictionary<Guid, ICustomer>();
            if (timeEntries != null && timeEntries.Any())
            {
                // Ids are collected from every entry with a customer, so one customer can be
                // listed more than once.
                CustomerSearchStub customerSearch = new CustomerSearchStub
                {
                    CustomerIds = timeEntries.Where(te => te.CustomerId != Guid.Empty).Select(te => te.CustomerId).ToList()
                };
                customers = Business.Factory.CustomerService.SearchCustomers(connection, customerSearch).ToDictionary(key => key.CustomerId, value => value);
            }
            return customers;
        }

        /// <summary>
        /// Loads monthly summaries for whole months covering the filter range, computes any that
        /// are missing, caches work models, and optionally loads daily summaries. Both out lists
        /// are assigned on every path.
        /// </summary>
        private void GetSummaryData(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, List<Guid> userIds, Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels, bool getDailyBasedSummary, out List<ISummary> summaries, out List<IDailyBasedSummary> dailyBasedSummaries)
        {
            // The search uses the filter's own user id and each filtered user's Id. With no
            // filtered users, the search covers all users.
            SummarySearch summarySearch = new SummarySearch
            {
                FilterUsers = new List<Guid>(),
                UserId = filterCriteria.UserId
            };
            foreach (var user in filterCriteria.FilteredUsers)
            {
                summarySearch.FilterUsers.Add(user.Id);
            }
            summarySearch.UserFiltering = summarySearch.FilterUsers.Count == 0 ? UserFiltering.All : UserFiltering.Filtered;
            // The range is widened to whole months. For example, a range from the 10th of one
            // month to the 5th of the next covers the first of the first month through the last
            // day of the second.
            summarySearch.StartReporting = filterCriteria.LogonTime.FirstDateInMonth();
            summarySearch.EndReporting = filterCriteria.LogoffTime.LastDateInMonth();
            // The enum is converted by member name, so Enum.Parse throws ArgumentException for a
            // time frame with no member of the same name in TimeFrameFiltering.
            summarySearch.TimeFrameFiltering = (TellaLin.Enums.Users.TimeFrameFiltering)Enum.Parse(typeof(TellaLin.Enums.Users.TimeFrameFiltering), filterCriteria.TimeFrame.ToString());

            summaries = Business.Factory.SummaryService.SearchSummaries(connection, summarySearch);

            // Enumerated once into a list, because it is iterated here and again for the daily
            // summaries.
            var users = GetFilteredUsers(connection, summarySearch).ToList();
            var addSummaries = new List<ISummary>();

            foreach (var user in users)
            {
                // Starting from the first of the month and adding one month visits each month in
                // the range once. For every user and month without a stored summary, one is
                // calculated, and null results are dropped.
                for (var date = summarySearch.StartReporting; date <= summarySearch.EndReporting; date = date.AddMonths(1))
                {
                    if (!summaries.Any(s => s.Month == date.Month && s.Year == date.Year && s.UserId == user.Id))
                    {
                        var newSummary = Business.Factory.SummaryService.CalculateSummary(connection, user.Id, date.Month, date.Year);
                        if (newSummary != null)
                        {
                            addSummaries.Add(newSummary);
                        }
                    }
                }
            }
            summaries.AddRange(addSummaries);
            // Sorting by user, then year, then month is what GetReportSummaries relies on to chain
            // each month to the one before it for the same user.
            summaries = summaries.OrderBy(s => s.UserId).ThenBy(s => s.Year).ThenBy(s => s.Month).ToList();

            foreach (TellaLin.Dao.Users.ISummary summary in summaries)
            {
                // Adds summary users to the caller's userIds list in place. GetUsers has already
                // run by then, so these users get no UserData, and GetReportSummaries skips their
                // summaries.
                if (!summary.UserId.IsEmpty() && !userIds.Contains(summary.UserId))
                {
                    userIds.Add(summary.UserId);
                }

                // The work model is fetched for every summary, but only the first one per (user,
                // date) key is stored.
                var workModel = Business.Factory.WorkModelService.GetWorkModel(connection, summary.UserId, summary.Date);
                var tuple = new Tuple<Guid, DateTime>(summary.UserId, summary.Date);
                if (!workModels.ContainsKey(tuple))
                {
                    workModels.Add(tuple, workModel);
                }
            }

            // For each user with at least one summary, daily summaries are loaded from that user's
            // earliest summary date to the end of the month of the latest one.
            if (getDailyBasedSummary)
            {
                dailyBasedSummaries = new List<IDailyBasedSummary>();
                if (summaries.Count > 0)
                {
                    foreach (var uId in users.Select(u => u.Id))
                    {
                        if (!summaries.All(s => s.UserId != uId))
                        {
                            var startReportTime = summaries.Where(s => s.UserId == uId).Min(s => s.Date);
                            var endReportTime = summaries.Where(s => s.UserId == uId).Max(s => s.Date).LastDateInMonth();
                            dailyBasedSummaries.AddRange(Business.Factory.SummaryService.LoadDailySummary(connection, uId,
                                                         startReportTime, endReportTime));
                        }
                    }
                }
            }
            else
            {
                dailyBasedSummaries = null;
            }
        }

        /// <summary>
        /// Returns the ids of users the current principal may report on, narrowed by the filter.
        /// The current user's id is added when the filter includes them.
        /// </summary>
        private List<Guid> AdjustFilterForUserBasedReports(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, bool anonymized)
        {
            var currentUserId = connection.CurrentUserId;
            // Administrators and anonymized reports search all users. Anyone else only gets users
            // whose group leader or assistant is the current user.
            var userSearch = Thread.CurrentPrincipal.IsInRole("core@administrate") | anonymized
                                 ? new UserSearchStub()
                                 : new UserSearchStub { GroupLeaderOrAssistantId = currentUserId };
            // The filter mode is chosen in order: a user list first, then a single user id, and
            // otherwise all users.
            if (filterCriteria.FilterUsers)
            {
                userSearch.UserFiltering = UserFiltering.Filtered;
                userSearch.FilteredUserIds = filterCriteria.FilteredUsers.Select(u => u.UserId).ToArray();
            }
            else if (filterCriteria.UserId != Guid.Empty)
            {
                userSearch.UserFiltering = UserFiltering.Single;
                userSearch.UserId = filterCriteria.UserId;
            }
            else
            {
                userSearch.UserFiltering = UserFiltering.All;
                userSearch.UserId = Guid.Empty;
            }
            var users = Business.Factory.UserService.SearchAuthorizedUsers(connection, userSearch);
            var userIds = users.Select(u => u.UserId).ToList();
            // The current user is added when the authorized search left them out and the filter
            // asks for them, either by id, in the user list, or through no user filter at all.
            if (users.All(u => u.Id != currentUserId) && (filterCriteria.UserId == currentUserId || 
                                                          (filterCriteria.FilterUsers && filterCriteria.FilteredUsers.Any(u => u.UserId == currentUserId)) ||
                                                          (filterCriteria.UserId == Guid.Empty && !filterCriteria.FilterUsers)))
            {
                userIds.Add(currentUserId);
            }

            return userIds;
        }

        /// <summary>
        /// Returns the projects the principal may report on, active or inactive and with tasks,
        /// limited to the filter's projects when that filter is on. Replaces userIds with those
        /// projects' users when any project remains.
        /// </summary>
        private static List<IProject> AdjustFilterForProjectBasedReports(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, ref List<Guid> userIds)
        {
            List<IProject> projects = new List<IProject>();

            // Without this role the project list stays empty and userIds is left unchanged.
            if (Thread.CurrentPrincipal.IsInRole("projects@report"))
            {
                projects = Business.Factory.ProjectService.SearchAuthorizedProjects(connection, new ProjectSearch
                                                                                                {
                                                                                                    ProjectIds = filterCriteria.FilterProjects ? filterCriteria.FilteredProjects.Select(p => p.Id).ToList() : null
                                                                                                    , EnrichWithTasks = true
                                                                                                    , ProjectLifeCycle = TellaLin.Enums.Projects.ProjectLifeCycle.Active | TellaLin.Enums.Projects.ProjectLifeCycle.Inactive
                                                                                                });
                // Projects whose name is exactly "NN" are removed from the result.
                projects.RemoveAll(project => project.ProjectName == "NN");
            }

            if (projects.Any())
            {
                var projectUsers = Business.Factory.ProjectService.GetProjectUsers(connection, projects.Select(p=>p.Id));
                // Distinct ids, so a user assigned to several projects appears once.
                userIds = projectUsers.Select(u=>u.UserId).Distinct().ToList();
            }

            return projects;
        }

        /// <summary>
        /// Loads each user and their workday models for that user's time range, and makes sure
        /// every user has a range projection.
        /// </summary>
        private static void GetUsers(ITellaLinConnection connection, IEnumerable<Guid> userIds, ITimeEntryFilter filterCriteria, ref List<ITimeEntryRangeProjection> rangeProjections, out List<IUser> users, out Dictionary<Guid, UserData> userDatas)
        {
            userDatas = new Dictionary<Guid, UserData>();
            users = new List<IUser>();
            // A null list is replaced, so the caller's ref variable always ends up holding a list
            // that includes every user processed here.
            rangeProjections = rangeProjections ?? new List<ITimeEntryRangeProjection>();

            foreach (Guid userId in userIds)
            {
                Guid searchItem = userId;
                ITimeEntryRangeProjection rangeProjection = rangeProjections?.Find(projection => projection.UserId == searchItem);
                // A user without entries in the fetched range falls back to the filter's own
                // logon-to-logoff range.
                if (rangeProjection == null)
                {
                    rangeProjection = new TimeEntryRangeProjection
                                      {
                                          UserId = userId,
                                          LogonTime = filterCriteria.LogonTime
                                          , LogoffTime = filterCriteria.LogoffTime
                                      };
                    rangeProjections.Add(rangeProjection);
                }
                var userData = new UserData
                               {
                                   User = Business.Factory.UserService.LoadUser(connection, userId),
                                   Workmodels = Business.Factory.WorkModelService.GetWorkDayModels(connection, userId, rangeProjection.LogonTime, rangeProjection.LogoffTime)
                               };
                // A duplicate id in userIds makes Add throw ArgumentException.
                userDatas.Add(userId, userData);
                users.Add(userData.User);
            }
        }

        /// <summary>
        /// Turns monthly summaries into report rows with country, district, work model, yearly
        /// summary, coverage flag, estimated workdays and the overtime carried over from the month
        /// before.
        /// </summary>
        private static List<ReportSummary> GetReportSummaries(ITellaLinConnection connection, Dictionary<Guid, UserData> userDatas, IEnumerable<ISummary> summaries, Dictionary<Tuple<Guid, DateTime>, IWorkModel> workModels, Dictionary<Guid, List<ITimeEntry>> holidays)
        {
            List<ReportSummary> reportSummaries = new List<ReportSummary>();
            // Tracks the last processed summary of the same user. This depends on summaries being
            // sorted by user, year and month, as GetSummaryData leaves them.
            ISummary previousSummary = null;

            var holidayService = Business.Factory.HolidayService;
            List<ICountry> countries = holidayService.GetCountryCollection(connection);
            List<IDistrict> districts = holidayService.GetDistrictCollection(connection, Guid.Empty);
            var coveredUsers = Business.Factory.UserService.SearchCoveredUsers(connection, new UserSearch
                                                                       {
                                                                           CoverageUserId = connection.CurrentUserId
                                                                       });
            // Marks the users who are in coverage for the current user.
            var coveredUsersHash = new HashSet<Guid>(coveredUsers.Select(u => u.UserId));

            foreach (ISummary summary in summaries)
            {
                DateTime summaryDate = new DateTime(summary.Year, summary.Month, 1);

                // At the first summary of each user, the carry-over is loaded from the store for
                // the preceding month.
                if (previousSummary != null && summary.UserId != previousSummary.UserId)
                {
                    previousSummary = null;
                }

                Guid countryId = summary.CountryId;
                Guid districtId = summary.DistrictId;

                // Only users loaded by GetUsers get a row. Their holiday list is then sure to
                // exist, because each of them has a range projection.
                if (userDatas.TryGetValue(summary.UserId, out var userData))
                {
                    ICountry country = countries.Find(match => match.Id == countryId);
                    IDistrict district = districts.Find(match => match.Id == districtId);

                    workModels.TryGetValue(new Tuple<Guid, DateTime>(summary.UserId, summary.Date), out var workModel);

                    DateTime lastMonth = summaryDate.AddMonths(-1);

                    if (previousSummary == null)
                    {
                        previousSummary = Business.Factory.SummaryService.LoadSummary(connection, summary.UserId, lastMonth.Month, lastMonth.Year);
                    }

                    // The stored yearly summary is used when there is one. Otherwise it is
                    // calculated.
                    IYearlySummary yearlySummary = Business.Factory.SummaryService.LoadYearlySummary(connection, summary.UserId, summaryDate.Month, summaryDate.Year);
                    if (yearlySummary == null)
                    {
                        yearlySummary = Business.Factory.SummaryService.CalculateYearlySummary(connection, summary.UserId, summaryDate.Month, summaryDate.Year);
                    }

                    // The carry-over is the previous summary's TotalOvertime. If there is none, it
                    // is the user's PreviousOvertime. For example, with no stored summary for the
                    // month before and PreviousOvertime 12, the first month starts at 12, and the
                    // next month then takes the first month's TotalOvertime.
                    double previousMonthOvertime = previousSummary != null ? previousSummary.TotalOvertime : userData != null ? userData.User.PreviousOvertime : 0;

                    ReportSummary reportSummary = new ReportSummary(yearlySummary, summary, userData?.User, country, district, workModel);
                    reportSummary.IsUserInCoverage = coveredUsersHash.Contains(summary.UserId);
                    int estimatedWorkdays = 0;
                    // Counts each day of the month that is not a bank holiday and on which the
                    // workday model requires work. For example, 22 required weekdays with one
                    // holiday among them give 21.
                    for (DateTime date = summary.Date.FirstDateInMonth(); date <= summary.Date.LastDateInMonth(); date = date.AddDays(1))
                    {
                        if( holidays[summary.UserId].Exists((t) => t.LogonDate == date) == true )
                            continue;
                        
                        if( Business.Factory.WorkModelService.GetWorkDayModel(connection, summary.UserId, date).HasToWork == true )
                        {
                            estimatedWorkdays++;
                        }
                    }

                    reportSummary.EstimatedWorkdays = estimatedWorkdays;

                    reportSummary.PreviousMonthOvertime = previousMonthOvertime;
                    reportSummaries.Add(reportSummary);
                    // The next summary of the same user treats this one as its preceding month.
                    previousSummary = summary;
                }
            }

            return reportSummaries;
        }

        /// <summary>
        /// Builds project rows and per-user project time rows up to the logoff date. Both out lists
        /// are empty when there are no projects.
        /// </summary>
        private static void GetProjectSpecificData(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, List<IProject> projects, List<IUser> users, out List<ReportProject> reportProjects, out List<ReportDailyProjectTime> reportProjectTimes)
        {
            if (projects == null || !projects.Any())
            {
                reportProjects = new List<ReportProject>();
                reportProjectTimes = new List<ReportDailyProjectTime>();
                return;
            }

            // A MinValue logoff means no end date, which is passed on as null.
            DateTime? logoff = filterCriteria.LogoffTime != DateTime.MinValue ? filterCriteria.LogoffTime.Date : (DateTime?)null;
            var projectUsers = TellaLin.Business.Factory.ProjectService.GetProjectUsers(connection, projects.Select(p => p.Id));
            // Project times are limited to the users already loaded for the report.
            var projectTimes = TellaLin.Business.Factory.ProjectService.GetProjectTimes(connection, projects.Select(p => p.Id), users.Select(u => u.Id), logoff);
            List<IProjectTimeOverview> projectOverviews = TellaLin.Business.Factory.ProjectService.GetProjecTimeOverview(connection, projects.Select(p => p.Id), logoff);

            CustomerSearchStub customerSearch = new CustomerSearchStub
            {
                CustomerIds = projects.Where(p => p.CustomerId != Guid.Empty).Select(p => p.CustomerId).ToList()
            };
            Dictionary<Guid, ICustomer> customers = TellaLin.Business.Factory.CustomerService.SearchCustomers(connection, customerSearch).ToDictionary(key => key.CustomerId, value => value);

            reportProjects = new List<ReportProject>();
            foreach (IProject project in projects)
            {
                ICustomer customer = null;
                if (project.CustomerId != Guid.Empty)
                {
                    customers.TryGetValue(project.CustomerId, out customer);
                }

                // A project without an overview gets a stub that carries only its id.
                var projectOverview = projectOverviews.FirstOrDefault(o => o.ProjectId == project.Id);

                if (projectOverview == null)
                {
                    projectOverview = new ProjectTimeOverviewStub
                    {
                        ProjectId = project.Id
                    };
                }

                reportProjects.Add(new ReportProject(project, customer, projectOverview, logoff));
            }

            // One row per booked project time. Projects and users missing from the loaded lists
            // are loaded one at a time.
            reportProjectTimes = projectTimes.Select(pt => new ReportDailyProjectTime(projects.FirstOrDefault(p => p.Id == pt.ProjectId) ?? TellaLin.Business.Factory.ProjectService.LoadProject(connection, pt.ProjectId, false), pt, users.FirstOrDefault(u => u.Id == pt.UserId) ?? TellaLin.Business.Factory.UserService.LoadUser(connection, pt.UserId))).ToList();
            // Adds a row for each user assigned to a project who has no booked time on it, so
            // assigned users without bookings still appear.
            reportProjectTimes.AddRange(projectUsers.Where(epu => !projectTimes.Any(pt => pt.ProjectId == epu.ProjectId && pt.UserId == epu.UserId)).Select(epu => new ReportDailyProjectTime(projects.FirstOrDefault(p => p.Id == epu.ProjectId) ?? TellaLin.Business.Factory.ProjectService.LoadProject(connection, epu.ProjectId, false), epu, users.FirstOrDefault(u => u.Id == epu.UserId) ?? TellaLin.Business.Factory.UserService.LoadUser(connection, epu.UserId))));
        }

        /// <summary>
        /// Searches the authorized users with the user filter mode and user ids of a summary
        /// search.
        /// </summary>
        private IEnumerable<IUser> GetFilteredUsers(ITellaLinConnection connection, ISummarySearch searchCriteria)
        {
            IUserSearch userSearch = new UserSearch
                                     {
                                         UserFiltering = searchCriteria.UserFiltering
                                         , FilteredUserIds = searchCriteria.FilterUsers != null ? searchCriteria.FilterUsers.ToArray() : null
                                     };

            var users = TellaLin.Business.Factory.UserService.SearchAuthorizedUsers(connection, userSearch);
            return users;
        }

        private List<ITimeEntry> GetTimeEntries(ITellaLinConnection connection, ITimeEntryFilter filterCriteria, ref List<Guid> userIds, ref List<IProject> projects, ref List<ITask> commonTasks, out List<ITimeEntryRangeProjection> rangeProjections)
        {
            //So it can actually filtered - enabled SpecificProject should activate the setting usually done by a property changeEvent
            filterCriteria.FilterProjects = filterCriteria.FilterProjects || (projects != null && projects.Any());
            // The filter's project list is replaced only when a non-empty project list was passed.
            if (filterCriteria.FilterProjects && projects != null && projects.Any())
            {
                filterCriteria.FilteredProjects = projects;
            }

            //So it can actually filtered - enabled SpecificUser should activate the setting usually done by a property changeEvent
            filterCriteria.FilterUsers = filterCriteria.FilterUsers || (userIds != null && userIds.Any());
            // Each user id is wrapped in a stub carrying only its Id, so later readers of
            // FilteredUsers get ids and no other user data.
            if (filterCriteria.FilterUsers && userIds != null && userIds.Any())
            {
                filterCriteria.FilteredUsers = userIds.Select(id => (ICoreUser)new CoreUserStub { Id = id }).ToList();
            }

            // A null project list gives null ProjectIds in the search.
            var projectSearch = new ProjectSearchStub()
                                {
                                    EnrichWithTasks = true
                                    , EnrichWithUserRelations = true
                                    , ProjectLifeCycle = TellaLin.Enums.Projects.ProjectLifeCycle.None
                                    , ProjectIds = projects?.Select(p => p.Id).ToList()
                                };

            // Replaces the caller's project list with the authorized search result. Projects
            // referenced by entries but missing here are added below.
            projects = TellaLin.Business.Factory.ProjectService.SearchAuthorizedProjects(connection, projectSearch);
            commonTasks = TellaLin.Business.Factory.ProjectService.GetAllCommonTasks(connection);

            List<ITimeEntry> timeEntries = TellaLin.Business.Factory.TimeEntryService.SearchTimeEntries(connection, filterCriteria);

            // Per-user ranges are fetched only when there are entries and the range is open or
            // unbounded. Otherwise GetUsers falls back to the filter range.
            if (timeEntries.Count > 0 && (filterCriteria.LogoffTime.IsEmpty() || filterCriteria.LogonTime.IsEmpty() || filterCriteria.TimeFrame == TellaLin.Enums.TimeEntries.TimeEntrySearchTimeFrame.All))
            {
                rangeProjections = TellaLin.Business.Factory.TimeEntryService.GetTimeEntryRange(connection,filterCriteria);
            }
            else
            {
                rangeProjections = new List<ITimeEntryRangeProjection>();
            }
            
            foreach (ITimeEntry te in timeEntries)
            {
                // A project referenced by an entry but not in the authorized list is loaded
                // individually and added to the caller's list.
                if (!te.ProjectId.IsEmpty() && projects.All(p => p.Id != te.ProjectId))
                {
                    IProject project = TellaLin.Business.Factory.ProjectService.LoadProject(connection, te.ProjectId, false);
                    projects.Add(project);
                }

                // A null userIds list is left null and gets no ids from the entries.
                if (userIds != null && !te.UserId.IsEmpty() && !userIds.Contains(te.UserId))
                {
                    userIds.Add(te.UserId);
                }
            }
            return timeEntries;
        }

        public void ExportToExcel(string excelFile, LocalReport report)
        {
            Warning[] warnings;
            string[] streams;
            string mimeType, encoding, extension;
            // Renders the whole report in the Excel format. The warnings and stream names returned
            // are not read.
            byte[] bytes = report.Render("Excel", null, out mimeType, out encoding, out extension, out streams, out warnings);
            // FileMode.Create overwrites an existing file at that path.
            using (FileStream fs = new FileStream(excelFile, FileMode.Create))
            {
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();
            }
        }

        /// <summary>
        /// Delegates to ReportsFactory for the report's display name.
        /// </summary>
        public string GetReportName(ReportElement reportElement) => ReportsFactory.GetReportName(reportElement);

        /// <summary>The reports of the "uipReports" section that the current principal holds a role for.</summary>
        public List<ReportElement> SearchReports() =>
            ((ReportsSection)System.Configuration.ConfigurationManager.GetSection("uipReports")).Reports.Cast<ReportElement>()
                .Where(report => report.RolesArray.Any(Thread.CurrentPrincipal.IsInRole)).ToList();

        #region Nested type: UserData

        /// <summary>
        /// The loaded user with their workday models keyed by date, covering that user's range
        /// projection.
        /// </summary>
        private class UserData
        {
            public IUser User;
            public Dictionary<DateTime, IWorkday> Workmodels;
        }

        #endregion
    }

    #endregion
}
