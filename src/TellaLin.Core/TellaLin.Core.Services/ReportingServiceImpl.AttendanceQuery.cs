/*
 * Serves attendance for a user search from a per-entry cache and computes only the users that have
 * no cached entry. QueryUserAttendance finds the users and splits off those in the caller's
 * coverage. While holding an upgradeable read lock per customer token, it uses
 * RemoveUserIfCachedAndApplyCache to collect cached entries and list the missing users. Missing
 * users are computed under a write lock after a second cache check. Each new entry is stored with
 * a lifetime capped by the next expected attendance change, and the combined list is sorted by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using TellaLin.Cloud;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Core.Services.UserGroupService;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Users;
using TellaLin.Enums.Reporting;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;
using PrilaVia;
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Logging;
using MoreLinq;

namespace TellaLin.Core.Services {
    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService {
        /// <summary>
        /// Fills foundDto with cached entries and returns the users still to compute. Covered users
        /// are looked up under the coverage key and the others under the plain key. foundDto is
        /// cleared first, so a repeat call rebuilds it instead of adding duplicates. coreUsers is
        /// changed in place. A covered user with no hit lands in both returned lists, because the
        /// second loop never accepts a hit for a covered user. Example: covered A with a hit and
        /// plain B without one give foundDto [A], uncached [B] and unique [].
        /// </summary>
        private (List<IUser>, List<IUser>) RemoveUserIfCachedAndApplyCache (Dictionary<Guid, IUser> coveredUsers, List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> foundDto,
        Dictionary<Guid, IUser> coreUsers) {
            List<IUser> uncachedUsers = new List<IUser> ();
            List<IUser> uniqueUserCaches = new List<IUser> ();
            foundDto.Clear ();
            foreach (var coveredUser in coveredUsers) {
                string key = GetUserAttendanceCacheKey (coveredUser.Key, true, UserStub.GetCurrentUserTime (coveredUser.Value));
                if (UserAttendanceCache.Get (key) is ReportAttendanceDto attendanceDto) {
                    foundDto.Add (attendanceDto);
                    // Removing the user here keeps the second loop from also returning it as
                    // uncached.
                    coreUsers.Remove (coveredUser.Key);
                } else {
                    uniqueUserCaches.Add (coveredUser.Value);
                }
            }

            foreach (var coreUser in coreUsers) {
                string key = GetUserAttendanceCacheKey (coreUser.Key, false, UserStub.GetCurrentUserTime (coreUser.Value));
                // A hit under the plain key is ignored for a covered user, so that user is
                // recomputed whenever its coverage entry is missing.
                if (UserAttendanceCache.Get (key) is ReportAttendanceDto attendanceDto && coveredUsers.ContainsKey (coreUser.Key) == false) {
                    foundDto.Add (attendanceDto);
                } else {
                    uncachedUsers.Add (coreUser.Value);
                }
            }

            return (uncachedUsers, uniqueUserCaches);
        }

        /// <summary>
        /// Logs the exception under this class's type and does not rethrow it.
        /// </summary>
        private void SendErrorQueryUserAttendance (Exception exc) {
            TechLogService.LogException (typeof (ReportingServiceImpl), exc);
        }

        public List<ReportAttendanceDto> QueryUserAttendance (ITellaLinConnection connection, UserSearchDto searchDto) {
            using (new ProfileRegion ("GetUserAttendance")) {
                var baseUserSearch = searchDto.ToUserSearch (Authentication.PrincipalId);
                // Users with negative Rights are dropped, and ToDictionary throws if the search
                // returns the same Id twice.
                var users = UserServiceBl.SearchUsers (connection, baseUserSearch).Where (u => u.Rights >= 0).ToDictionary (u => u.Id, u => u);
                var userIds = users.Keys.ToList ();
                // The coverage result is narrowed to IUser and keyed by Id, and these users are
                // looked up under the coverage key.
                var usersWithCoverage = Authentication.ApplyCoverage (connection, out var fault, userIds).OfType<IUser> ().ToDictionary (u => u.Id, u => u);

                var result = new List<ReportAttendanceDto> ();
                var authentication = System.Threading.Thread.CurrentPrincipal as TellaLin.Dao.Security.TellaLinPrincipal;
                // Locks are taken per customer token. Without a read lock the method returns an
                // empty list and never reads the cache.
                var readLock = AcquireReadLock (authentication.CustomerToken);
                if (readLock == null) {
                    return result;
                }

                try {

                    var (uncachedUsers, uniqueUserCaches) = RemoveUserIfCachedAndApplyCache (usersWithCoverage, result, users);

                    if (uncachedUsers.Any ()) {
                        // Prevent two threads calculating the same users
                        var writeLock = AcquireWriteLock (authentication.CustomerToken);
                        // If the write lock is not obtained, only the entries found in the first
                        // pass are returned.
                        if (writeLock != null) {
                            try {
                                // The lookup is repeated because another thread may have filled
                                // the cache while this one waited. The call clears result and
                                // fills it again.
                                var (uncachedUsers2, uniqueUserCaches2) = RemoveUserIfCachedAndApplyCache (usersWithCoverage, result, users);

                                uncachedUsers = uncachedUsers2;
                                uniqueUserCaches = uniqueUserCaches2;
                                if (uncachedUsers.Any ()) {
                                    var userAttendance = PrivateGetUserAttendance (connection, baseUserSearch, uncachedUsers, uniqueUserCaches);

                                    foreach (var item in userAttendance) {
                                        var itemUser = item.User;
                                        var date = GetCurrentUserTime (itemUser);
                                        string key = GetUserAttendanceCacheKey (item.User.Id, item.IsUserInCoverage, date);

                                        // The lifetime starts at the default, and each later check
                                        // can only shorten it to the time until a known change
                                        // plus one minute. Example: with a default of 15 minutes,
                                        // now at 9:00 and a logon at 9:05, the lifetime becomes 6
                                        // minutes, so the entry expires at 9:06, just after that
                                        // change.
                                        TimeSpan dependencyDuration = userAttendanceCacheTimeSpan;

                                        TimeSpan timespan = TimeSpan.Zero;
                                        if (item.LogonTime.HasValue && item.LogonTime > date) {
                                            timespan = (item.LogonTime.Value - date).Add (TimeSpan.FromMinutes (1));
                                            dependencyDuration = dependencyDuration < timespan ? dependencyDuration : timespan;
                                        }

                                        if (item.LogoffOfCurrentEntry.HasValue && item.LogoffOfCurrentEntry > date) {
                                            timespan = (item.LogoffOfCurrentEntry.Value - date).Add (TimeSpan.FromMinutes (1));
                                            dependencyDuration = dependencyDuration < timespan ? dependencyDuration : timespan;
                                        }

                                        // Unlike the other checks, this one has no "later than
                                        // now" test. It only requires the gap to be below the
                                        // current lifetime. A next log-on in the past therefore
                                        // gives a negative or zero lifetime, and the entry is not kept.
                                        if (item.LogonOfNextEntry.HasValue && item.LogonOfNextEntry - date < dependencyDuration) {
                                            timespan = (item.LogonOfNextEntry.Value - date).Add (TimeSpan.FromMinutes (1));
                                            dependencyDuration = dependencyDuration < timespan ? dependencyDuration : timespan;
                                        }

                                        // LastLogOff must lie more than a minute ahead, so a
                                        // log-off within the next minute does not shorten the
                                        // lifetime.
                                        if (item.LastLogOff.HasValue && item.LastLogOff > date.AddMinutes (1)) {
                                            timespan = (item.LastLogOff.Value - date).Add (TimeSpan.FromMinutes (1));
                                            dependencyDuration = dependencyDuration < timespan ? dependencyDuration : timespan;
                                        }

                                        // When the item has no core-time start, the workday start
                                        // from its daily summary is used.
                                        var beginOfCoreTime = item.BeginOfCoreTime ?? item.DailySummary?.Workday?.BeginOfWork;
                                        if (beginOfCoreTime.HasValue && beginOfCoreTime > date) {
                                            timespan = (beginOfCoreTime.Value - date).Add (TimeSpan.FromMinutes (1));
                                            dependencyDuration = dependencyDuration < timespan ? dependencyDuration : timespan;
                                        }

                                        // The entry expires at a fixed time, the computed duration
                                        // from now, whatever reads come between. A duration of zero
                                        // or less is not kept.
                                        if (dependencyDuration > TimeSpan.Zero)
                                            UserAttendanceCache.Insert (key, item, DateTime.Now.Add (dependencyDuration), PrilaVia.Utils.Cache.NoSlidingExpiration);
                                    }

                                    // Freshly computed entries join the cached ones. An entry with
                                    // zero lifetime is still returned, just not stored.
                                    result.AddRange (userAttendance);
                                }
                            } finally {
                                // The write lock is released before the read lock is released in
                                // the outer finally.
                                writeLock.ExitWriteLock ();
                            }
                        }
                    }
                } finally {
                    readLock.ExitUpgradeableReadLock ();
                }

                var culture = SecurityService.GetCurrentCulture ();
                // Sorts by SaveAsName under the current culture, after both locks are released,
                // since only the local list is touched.
                result.Sort ((a1, a2) => string.Compare (a1.User.SaveAsName, a2.User.SaveAsName, culture, CompareOptions.None));
                return result;
            }
        }
    }

    /// <summary>
    /// A settable holder for the IReportAttendance values, with no logic of its own.
    /// </summary>
    internal class AttendanceStub : IReportAttendance {
        public Guid UserId { get; set; }
        public string SaveAsName { get; set; }
        public DateTime Date { get; set; }
        public AttendanceState AttendanceState { get; set; }
        public bool IsUserInCoverage { get; set; }
        public DateTime? LastLogOn { get; set; }
        public DateTime? LastLogOff { get; set; }
        public string SpecialInformation { get; set; }
        public DateTime? LogonOfNextEntry { get; set; }
        public DateTime? LogoffOfCurrentEntry { get; set; }
    }
}
