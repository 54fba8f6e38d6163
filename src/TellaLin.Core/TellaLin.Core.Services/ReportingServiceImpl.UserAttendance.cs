/*
 * Builds the user attendance report for an authenticated caller and manages per-customer
 * reader/writer locks. GetUserAttendance checks the caller, fills in missing date bounds, widens
 * the range by a day on each side, passes it to an overload that takes a ReportDao, and then sorts
 * the rows. AcquireReadLock and AcquireWriteLock share the ReaderWriterLocks dictionary keyed by
 * customer token and create a lock the first time a token is seen. Both return either a held lock
 * or null, so the caller must release only a non-null result. GetCurrentUserTime moves a time into
 * a user's time zone.
 */
#region Usings

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using MoreLinq;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ReportingService;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Reporting;
using TellaLin.Dao.Users;
using TellaLin.Dao.Users.Events;
using TellaLin.Enums;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.Events;
using TellaLin.Core.Services.ReportingService.Events;


#endregion

namespace TellaLin.Core.Services
{

    public partial class ReportingServiceImpl : BaseServiceImpl, IReportingService, IDisposable, IHandleBackendMessage<AuditObjectModificationEvent>, IHandleBackendMessage<List<AuditObjectModificationEvent>>, IHandleBackendMessage<SetUserAttendanceEvent>, IHandleBackendMessage<RemoveUserFromCache>
    {
        #region Methods

        #region User Attendance

        private string GetUserAttendanceCacheKey(Guid userId, bool coverage, DateTime userDateTime)
        {
            // The "d" format with the invariant culture keeps the key the same whatever the thread
            // culture is. Because the time of day is dropped, every time within one day gives the
            // same key.
            return string.Format("Attendance: {0} / {1} / {2}", userId, coverage, userDateTime.ToString("d", System.Globalization.CultureInfo.InvariantCulture));
        }

        public List<ReportAttendanceDto> GetUserAttendance(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto)
        {
            // On failure the method returns null and passes the fault back through the out
            // parameter.
            var connection = Authentication.Evaluate(authentication, out fault, "attendance@report");

            if (fault != null) return null;

            var result = new List<ReportAttendanceDto>();
            // Whatever ExecuteSafeCall returns becomes the fault. Even when an exception occurs,
            // the list below is still sorted and returned, either empty or holding whatever was
            // added before the error.
            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(GetType(), exc), () =>
            {
                {
                    try
                    {
                        // if a date value is not specified we fill it in so that only one week is selected
                        // otherwise the audit summary tables will be filled with data until
                        // the next hourly truncate job runs
                        if (!searchDto.DateRange.From.HasValue || !searchDto.DateRange.To.HasValue)
                        {
                            // "to" is midnight of the day found by adding three hours to UtcNow.
                            // At 22:00 UTC this rolls over, so "to" becomes the following day.
                            var now = TimeHelper.UtcNow.AddHours(3);
                            var to = new DateTime(now.Year, now.Month, now.Day);
                            // If only To was given, From becomes To minus seven days. If only From
                            // was given, it is kept and To becomes "to". searchDto is changed in
                            // place, so the caller sees the filled-in dates.
                            var from = searchDto.DateRange.To?.AddDays(-7) ?? to.AddDays(-7);

                            searchDto.DateRange.To = searchDto.DateRange.To ?? to;
                            searchDto.DateRange.From = searchDto.DateRange.From ?? from;
                        }

                        var usersDict = new Dictionary<Guid, ReportUserDto>();

                        // +/- 1 day for timezone differences
                        DateTime dateSpanFrom = ((DateTime)searchDto.DateRange.From).AddDays(-1);
                        DateTime dateSpanTo = ((DateTime)searchDto.DateRange.To).AddDays(1);
                        // This is local time, not UTC, and it is passed to the overload as the
                        // generation time.
                        var generationTime = DateTime.Now;
                        using (var dao = new ReportDao(connection))
                        {
                            // get all data from cache
                            var localResult = GetUserAttendance(dao, dateSpanFrom.Date, dateSpanTo.Date, generationTime, searchDto);
                            result.AddRange(localResult);
                        }
                    }
                    catch (Exception e)
                    {
                        // Only the message is logged here. The rethrow lets ExecuteSafeCall turn
                        // the exception into the returned fault.
                        TechLogService.LogError(GetType(), string.Format("GetUserAttendance: {0}", e.Message));
                        throw;
                    }
                }
            });
            // The culture is read once here so that every comparison during the sort uses the same
            // culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            result.Sort((leftAttendance, rightAttendance) =>
            {
                
                // Names are compared case-insensitively in the UI culture, and equal names are
                // ordered by ReferenceDate.
                int displayNameComp = string.Compare(leftAttendance.UserName, rightAttendance.UserName, culture, System.Globalization.CompareOptions.IgnoreCase);
                if (displayNameComp != 0) return displayNameComp;
                else
                {
                    return leftAttendance.ReferenceDate.CompareTo(rightAttendance.ReferenceDate);
                }
            });

            return result;
        }

        /// <summary>
        /// Upgradeable read mode on ReaderWriterLockSlim admits only one holder at a time, so
        /// callers of this method block one another while plain readers do not. The method returns
        /// null when the token is empty, when the wait times out, or when an exception is caught.
        /// </summary>
        private ReaderWriterLockSlim AcquireReadLock(string customerToken)
        {
            if (string.IsNullOrEmpty(customerToken))
            {
                TechLogService.LogError(GetType(), "AcquireReadLock: No customer token");
                return null;
            }

            try
            {
                if (ReaderWriterLocks.TryGetValue(customerToken, out ReaderWriterLockSlim rwl))
                {
                    // When the wait times out the lock is not held, so null is returned and
                    // nothing must be released.
                    if (rwl.TryEnterUpgradeableReadLock(userAttendanceLockTimeout))
                    {
                        return rwl;
                    }
                    else
                    {
                        TechLogService.LogError(GetType(), $"Could not acquire read lock for {customerToken} in {userAttendanceLockTimeout}");
                        return null;
                    }
                }
                else
                {
                    var newRwl = new ReaderWriterLockSlim();
                    // If another thread adds a lock for the same token first, TryAdd fails and
                    // null is returned with no retry. The new lock is then discarded.
                    if (ReaderWriterLocks.TryAdd(customerToken, newRwl))
                    {
                        if (newRwl.TryEnterUpgradeableReadLock(userAttendanceLockTimeout))
                        {
                            return newRwl;
                        }
                        else
                        {
                            // The new lock stays in the dictionary even though it was not entered,
                            // so the next call finds it through TryGetValue.
                            TechLogService.LogError(GetType(), $"Could not acquire read lock for {customerToken} in {userAttendanceLockTimeout}");

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TechLogService.LogException(GetType(), ex);
            }

            return null;
        }

        /// <summary>
        /// Write mode excludes every other holder, readers included. This method follows the same
        /// rules as AcquireReadLock for null returns and for creating a lock on first use.
        /// </summary>
        private ReaderWriterLockSlim AcquireWriteLock(string customerToken)
        {
            if (string.IsNullOrEmpty(customerToken))
            {
                TechLogService.LogError(GetType(), "AcquireWriteLock: No customer token");
                return null;
            }
            try
            {
                if (ReaderWriterLocks.TryGetValue(customerToken, out ReaderWriterLockSlim rwl))
                {
                    if (rwl.TryEnterWriteLock(userAttendanceLockTimeout))
                    {
                        return rwl;
                    }
                    else
                    {
                        TechLogService.LogError(GetType(), $"Could not acquire write lock for {customerToken} in {userAttendanceLockTimeout}");
                        return null;
                    }
                }
                else
                {
                    var newRwl = new ReaderWriterLockSlim();
                    // If TryAdd loses a race for the token, this call returns null instead of
                    // waiting on the other thread's lock.
                    if (ReaderWriterLocks.TryAdd(customerToken, newRwl))
                    {
                        if (newRwl.TryEnterWriteLock(userAttendanceLockTimeout))
                        {
                            return newRwl;
                        }
                        else
                        {
                            TechLogService.LogError(GetType(), $"Could not acquire write lock for {customerToken} in {userAttendanceLockTimeout}");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TechLogService.LogException(GetType(), ex);
            }
            return null;
        }

        /// <summary>
        /// When no time is given, DateTime.Now is used. If the user is null or has an empty
        /// TimeZone, the input comes back unchanged. Otherwise it is converted into the
        /// TimeZoneInfo that UserStub returns for the user's time zone string.
        /// </summary>
        private static DateTime GetCurrentUserTime(ReportUserDto user, DateTime? time = null)
        {
            var currentTimeUtc = time ?? DateTime.Now;

            // convert the UTC time to the user's local time
            if (user != null)
            {
                if (!string.IsNullOrEmpty(user.TimeZone))
                {
                    currentTimeUtc = TimeHelper.ConvertToTargetTimeZone(currentTimeUtc, UserStub.GetTimeZoneInfo(user.TimeZone));
                }
            }

            return currentTimeUtc;
        }

        #endregion

        #endregion
    }
}
