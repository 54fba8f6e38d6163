/*
 * Builds reporting DTOs for three reports: the running time entries of a set of users, customers
 * that match a search, and one data-protection info record per user. The two public methods first
 * check the caller's authentication against a named permission string and return null, with the
 * fault set, when that check fails. Their main loading work runs inside
 * ServiceHelper.ExecuteSafeCall, which logs exceptions through TechLogService and returns the
 * fault. PrivateGetReportActiveTimeEntries receives an open connection and prepared user DTOs from
 * its caller, loads the related workday, customer, project, task, salary-export and holiday data,
 * and joins it to each entry.
 */
namespace TellaLin.Core.Services {
    #region Using

    using System.ServiceModel;
    using PrilaVia;
    using PrilaVia.Utils;
    using PrilaVia.Model.PublicHolidays;

    using System;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Collections.Generic;
    using System.Security.Principal;
    using System.Collections.Concurrent;
    using System.Runtime.InteropServices;

    using MoreLinq;

    using TellaLin.Interfaces;
    using TellaLin.Dao.Groups;
    using TellaLin.Dao.Users;
    using TellaLin.Dao.Customers;
    using TellaLin.Dao.Settings;
    using TellaLin.Dao.AuditTrail;

    using TellaLin.Dao.TimeEntries;

    using TellaLin.Core.Services;
    using TellaLin.Core.Services.Core;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.AuthenticationService.Mappings;
    using TellaLin.Core.Services.CustomerService.Dto;
    using TellaLin.Core.Services.CustomerService.Mappings;
    using TellaLin.Core.Services.ReportingService;
    using TellaLin.Core.Services.ReportingService.Dto;
    using TellaLin.Core.Services.ReportingService.Events;

    using TellaLin.Module.Infrastructure;
    using TellaLin.Module.Infrastructure.Core;
    using TellaLin.Module.Infrastructure.Events;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    using TellaLin.Enums.Users;

    #endregion

    public partial class ReportingServiceImpl:
        #region Base

        BaseServiceImpl,

        #endregion

        #region Interfaces

        IReportingService,
        IDisposable,

            #region Listeners for Backend Event Queue

            TellaLin.Module.Infrastructure.Events.IHandleBackendMessage<TellaLin.Dao.AuditTrail.AuditObjectModificationEvent>,
            TellaLin.Module.Infrastructure.Events.IHandleBackendMessage<System.Collections.Generic.List<TellaLin.Dao.AuditTrail.AuditObjectModificationEvent>>,
            TellaLin.Module.Infrastructure.Events.IHandleBackendMessage<SetUserAttendanceEvent>,
            TellaLin.Module.Infrastructure.Events.IHandleBackendMessage<TellaLin.Dao.Users.Events.RemoveUserFromCache>

        #endregion

        #endregion

    {
        #region Properties

        #endregion

        #region Methods

        /// <summary>
        /// Returns one DTO per active time entry of coreUsers, ordered by user id and then logon
        /// time, and drops any entry whose related data cannot be resolved. The users dictionary
        /// must be keyed by user id, because entries are matched against it by t.UserId.
        /// </summary>
        private List<ReportActiveTimeEntryDto> PrivateGetReportActiveTimeEntries(
            ITellaLinConnection connection,
            List<IUser> coreUsers,
            Dictionary<Guid, ReportUserDto> users)
        {
            using (new ProfileRegion("GetReportActiveTimeEntries"))
            {
                // The filter limits the active-entry search to the given core users.
                IActiveTimeEntryFilter activeTimeEntryFilter = new ActiveTimeEntryFilterStub
                {
                    FilteredUsers = coreUsers
                };

                List<IActiveTimeEntry> coreEntries = TimeEntryLoggingServiceBl.SearchActiveTimeEntries(connection,
                    activeTimeEntryFilter);

                // Distinct ids of users who actually have active entries; both the extra DTO
                // loading and the holiday lookup are limited to these users.
                List<Guid> userIds = coreEntries.Select(te => te.UserId).Distinct().ToList();

                // Gather other Dtos.
                Dictionary<Tuple<Guid, DateTime>, ReportWorkdayDto> workdayDtos;
                Dictionary<Guid, ReportCustomerDto> customerDtos;
                Dictionary<Guid, ReportProjectDto> projectDtos;
                Dictionary<Guid, ReportTaskDto> taskDtos;
                Dictionary<Guid, IMergedSalaryExport> calculationInternals;

                // Fills the lookups used below; workdays are keyed by the pair of user id and
                // logon date.
                GetAdditionalTimeEntryDtos(connection, coreEntries, userIds, out workdayDtos, out customerDtos,
                    out projectDtos, out taskDtos, out calculationInternals);

                // Bank holidays are requested only for today and today plus one day, so an entry
                // whose LogonDate is another day finds no holiday and no next-day holiday.
                var today = TimeHelper.Today;
                var holidayDtos = userIds.ToDictionary(userId => userId,
                    userId => HolidayServiceBl.GetBankHolidays(connection, userId, today, today.AddDays(1)));

                // Collects the entries already processed for each user and day. Because of the
                // sort, an entry's DTO is built while this list holds only that user's earlier
                // entries on the same day: for entries at 08:00 and 10:00, the 08:00 entry gets an
                // empty list and the 10:00 entry gets the list containing the 08:00 entry.
                Dictionary<Tuple<Guid, DateTime>, List<ITimeEntryBase>>
                    entriesPerUserAndDay =
                        new Dictionary<Tuple<Guid, DateTime>, List<ITimeEntryBase>>();
                // aggregate everything up into dtos
                List<ReportActiveTimeEntryDto> reportTimeEntries = coreEntries.OrderBy(t => t.UserId).ThenBy(t => t.LogonTime)
                    .Select(t =>
                    {
                        // Returning null skips the entry; the Where below removes these nulls.
                        if (!users.TryGetValue(t.UserId, out var userDto))
                        {
                            return null;
                        }

                        ReportProjectDto projectDto = null;
                        // Guid.Empty means the entry has no project, so projectDto stays null. A
                        // non-empty id that is missing from the lookup drops the entry. Tasks,
                        // customers and workdays below follow the same rule.
                        if (t.ProjectId != Guid.Empty && !projectDtos.TryGetValue(t.ProjectId, out projectDto))
                        {
                            return null;
                        }

                        ReportTaskDto taskDto = null;
                        if (t.TaskId != Guid.Empty && !taskDtos.TryGetValue(t.TaskId, out taskDto))
                        {
                            return null;
                        }

                        ReportCustomerDto customerDto = null;
                        if (t.CustomerId != Guid.Empty && !customerDtos.TryGetValue(t.CustomerId, out customerDto))
                        {
                            return null;
                        }

                        ReportWorkdayDto workdayDto = null;
                        if (t.UserId != Guid.Empty && !workdayDtos.TryGetValue(new Tuple<Guid, DateTime>(t.UserId, t.LogonDate), out workdayDto))
                        {
                            return null;
                        }

                        ITimeEntry holiday = null;
                        ITimeEntry lastHoliday = null;
                        // holiday is the bank holiday on the entry's own logon date, and
                        // lastHoliday is the one on the following day.
                        if (holidayDtos.TryGetValue(t.UserId, out var currentLast))
                        {
                            holiday = currentLast.FirstOrDefault(h => h.LogonDate == t.LogonDate);

                            DateTime tomorrow = t.LogonDate.AddDays(1);
                            lastHoliday = currentLast.FirstOrDefault(h => h.LogonDate == tomorrow);
                        }

                        Tuple<Guid, DateTime> key = new Tuple<Guid, DateTime>(t.UserId, t.LogonDate);
                        // For the first entry of a day a fresh empty list is passed in and is not
                        // stored; the stored list is created after the DTO is built.
                        if (!entriesPerUserAndDay.TryGetValue(key, out var entriesOnDay))
                        {
                            entriesOnDay = new List<ITimeEntryBase>();
                        }

                        // The calculationInternals indexer throws KeyNotFoundException if there is
                        // no salary-export entry for the user's id, unlike the lookups above,
                        // which skip the entry.
                        var dto = ReportServiceFactory.CreateReportActiveTimeEntryDto(t, userDto, projectDto, taskDto,
                            customerDto,
                            workdayDto,
                            holiday, calculationInternals[userDto.UserId], lastHoliday,
                            entriesOnDay);

                        // The current entry is recorded only after its DTO is built, so it is
                        // never part of its own entriesOnDay list.
                        if (entriesPerUserAndDay.ContainsKey(key))
                        {
                            entriesOnDay = entriesPerUserAndDay[key];
                            entriesOnDay.Add(t);
                            return dto;
                        }

                        entriesPerUserAndDay.Add(key, new List<ITimeEntryBase> {t});
                        return dto;
                    })
                    .Where(t => (object) t != null)
                    .ToList();

                return reportTimeEntries;
            }
        }

        /// <summary>
        /// Requires the "customers@access" permission. If the safe call fails before the result is
        /// assigned, the method returns an empty list together with the fault.
        /// </summary>
        public List<ReportCustomerDto> GetReportCustomers(
            out TpFault fault,
            TpAuthentication authentication,
            CustomerSearchDto customerSearchDto)
        {
            var connection = base.Authentication.Evaluate(authentication, out fault, "customers@access");
            if (fault != null)
            {
                return null;
            }

            List<ReportCustomerDto> result = new List<ReportCustomerDto>();
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
            {
                using (new ProfileRegion("GetReportCustomers"))
                {
                    // Converts the service-level search DTO into the core search object used by
                    // the business layer.
                    ICustomerSearch customerSearch = customerSearchDto.ToCustomerSearch();

                    List<ICustomer> coreCustomers = CustomerServiceBl.SearchCustomers(connection, customerSearch);
                    result = coreCustomers.Select(ReportServiceFactory.CreateReportCustomerDto).ToList();
                }
            });

            return result;
        }

        /// <summary>
        /// Requires the "dsgvo@access" permission. Loading the users, groups, salary exports, logon
        /// views and summary locks happens before ExecuteSafeCall, outside its exception handling.
        /// </summary>
        public List<ReportDSGVOInfoDto> GetReportDSGVOInfo(
            out TpFault fault,
            TpAuthentication authentication,
            UserSearchDto userSearchDto)
        {
            var connection = base.Authentication.Evaluate(authentication, out fault, "dsgvo@access");
            if (fault != null)
            {
                return null;
            }

            // The search is built with the caller's principal id.
            IUserSearch coreUserSearch = userSearchDto.ToUserSearch(base.Authentication.PrincipalId);
            List<IUser> coreUsers = UserServiceBl.SearchUsers(connection, coreUserSearch);

            var userIds = coreUsers.Select(u => u.UserId).ToList();

            var userGroups = LoadGroupAssignments(connection, userIds);
            var salaryExport = LoadUserSalaryExports(connection, userIds);

            // ToDictionary throws if two logon views share an Id. The views are later looked up by
            // user id.
            var logonViews = UserServiceBl.SearchUserLogonViews(connection, coreUserSearch)
                .ToDictionary(k => k.Id, v => v);

            // Item1 is used as the user id and Item2 as that user's lock value.
            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, userIds)
                .ToDictionary(k => k.Item1, v => v.Item2);
            
            // Users need a link to their country.
            var users = coreUsers.Select(u =>
            {
                // A user with no logon view, summary lock or personal salary export gets the
                // default value for that argument. A user without group assignments gets null
                // groups.
                logonViews.TryGetValue(u.UserId, out var logonView);
                summaryLocks.TryGetValue(u.UserId, out var summaryLocked);
                salaryExport.UserSalaryExports.TryGetValue(u.UserId, out var merged);

                // KPs should always show all users in the DSGVO view.
                return ReportServiceFactory.CreateReportUserDto(u, true,
                    userGroups.Contains(u.UserId) ? userGroups[u.UserId] : null,
                    salaryExport.GlobalSalaryExports, merged, logonView, summaryLocked);
            }).ToDictionary(u => u.Id);
            
            // Ids of the users whose report DTO was built; the leader and work-model queries below
            // are limited to these users.
            List<Guid> usersLoaded = users.Select(u => u.Value.Id).Distinct().ToList();

            // Keeps only the logon views whose key is one of the loaded user ids.
            logonViews = logonViews.Join(usersLoaded, lv => lv.Key, id => id, (lv, id) => lv)
                .ToDictionary(lv => lv.Key, lv => lv.Value);

            List<ReportDSGVOInfoDto> result = new List<ReportDSGVOInfoDto>();

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ReportingServiceImpl), exc), () =>
            {
                using (new ProfileRegion("GetReportDSGVOInfo"))
                {
                    // Setup reference information.
                    Dictionary<Guid, ICountry> countries =
                        HolidayServiceBl.GetCountryCollection(connection).ToDictionary(c => c.Id);
                    Dictionary<Guid, IDistrict> districts =
                        HolidayServiceBl.GetDistrictCollection(connection, Guid.Empty).ToDictionary(d => d.Id);
                    // Country and district data are loaded once and passed as lookups to
                    // ApplyCountryInformation, which works on the user DTOs.
                    ApplyCountryInformation(users.Values, countries, districts);

                    // Load user dtos that are responsible for those users
                    List<IUserCoverage> leaderCoverages = UserServiceBl.GetLeaders(connection, usersLoaded);
                    // Loads the leader users in one unpaged search, limited to the distinct leader
                    // ids found in the coverages.
                    List<IUser> leaders = UserServiceBl.SearchUsers(connection, new UserSearchDto
                    {
                        UsePaging = false,
                        UserFiltering = UserFiltering.Leaders,
                        UserIds = leaderCoverages.Select(l => l.LeaderId).Distinct().ToArray()
                    }.ToUserSearch(base.Authentication.PrincipalId));

                    // Load user work models
                    Dictionary<Guid, IWorkModels> userWorkModels = WorkModelServiceBl
                        .GetWorkModelsAtDate(connection, usersLoaded, TimeHelper.Today).ToDictionary(wm => wm.UserId);

                    // Builds one record per loaded user, in the dictionary's enumeration order.
                    foreach (var reportUserDto in users)
                    {
                        // A coverage adds a leader only if that leader was returned by the leader
                        // search above. DistinctBy keeps the first coverage per leader, so if the
                        // same leader covers a user twice with different rights, only the rights
                        // from the first coverage are used. The leaders are then sorted by name.
                        List<ReportLeadingUserDto> leadingUsers = leaderCoverages.Where(l => l.UserId == reportUserDto.Key)
                            .Join(leaders,
                                l => l.LeaderId,
                                lu => lu.UserId,
                                (l, lu) => ReportServiceFactory.CreateReportLeadingUserDto(lu, l.LeaderRights, new CoreUserStub
                                {
                                    UserId = reportUserDto.Key,
                                    LogonName = reportUserDto.Value.LogonName,
                                    UserName = reportUserDto.Value.UserName,
                                    Email = reportUserDto.Value.Email
                                }))
                            .DistinctBy(l => l.UserId)
                            .OrderBy(l => l.UserName)
                            .ToList();

                        // wm stays null when the user has no work model on today's date.
                        userWorkModels.TryGetValue(reportUserDto.Key, out var wm);

                        // The record combines the user DTO, the work model valid today and the
                        // sorted list of leaders.
                        var record = ReportServiceFactory.CreateReportDSGVOInfoDto(reportUserDto.Value, wm, leadingUsers
                        );

                        result.Add(record);
                    }
                }
            });

            return result;
        }

        #endregion
    }
}
