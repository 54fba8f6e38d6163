using PrilaVia.Utils;
using System.ServiceModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Mappings;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Mails;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
    public partial class TimeEntryServiceImpl : BaseServiceImpl, TimeEntryService.ITimeEntryService
    {
        public void DeclineProjectTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, string declineReason)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessProjectApproval");

            if (fault != null)
            {
                return;
            }

            // An empty id list or an empty reason returns without a fault, so the caller cannot
            // tell this case apart from success.
            if (!timeEntryIds.Any() || declineReason.IsNullOrEmpty())
            {
                return;
            }

            var timeEntriesToApprove = TimeEntryServiceBl.LoadTimeEntries(connection, timeEntryIds);

            var allManageableProjects = ProjectServiceBl.SearchAuthorizedProjects(connection,
                new ProjectSearchStub
                {
                    ProjectIds = timeEntriesToApprove.Select(te => te.ProjectId).Distinct().ToList(),
                    EnrichWithUserRelations = true
                })
                .Where(p =>
                {
                    // The project owner may always manage the project. Other users need a Manager
                    // membership, and a user with no relation is excluded.
                    if (p.ProjectOwnerId != connection.CurrentUserId)
                    {
                        var relation = p.UserRelations.FirstOrDefault(u => u.UserId == connection.CurrentUserId);

                        if (relation == null)
                        {
                            return false;
                        }

                        return relation.MemberType == ProjectMemberType.Manager;
                    }

                    return true;
                });

            var filteredProjectIds = allManageableProjects.Select(p => p.ProjectId).ToList();

            // Administrators may continue without any manageable project. Everyone else is refused
            // outright when none of the affected projects is manageable.
            if (!Thread.CurrentPrincipal.IsInRole("core@administrate") && filteredProjectIds.IsNullOrEmpty())
            {
                fault = new TpFault(TimeEntryServiceImplRes.NoRightsToDeclineProjectTimes);
                return;
            }

            var toApproveUsers = timeEntriesToApprove
                .Select(te => te.UserId)
                .Distinct()
                .ToList();

            var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, toApproveUsers);

            // The reason is HTML-encoded before the line breaks become <br /> tags, so only the
            // inserted tags act as markup in the stored text and the mail. For example, "a<b\r\nc"
            // becomes "a&lt;b<br />c". Each \r\n is replaced first so it yields one tag rather
            // than two.
            string formatedDeclineReason = declineReason.IsNotNullOrEmpty() ?
                WebUtility.HtmlEncode(declineReason).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />")
                : string.Empty;

            var errorList = new List<string>();
            foreach (var timeEntriesGroupedByUser in timeEntriesToApprove.GroupBy(te => te.UserId))
            {
                // Lock dates are looked up by user id. A user with no lock row gets a null here.
                var maxDateForSummaryLock = summaryLocks.FirstOrDefault(sl => sl.Item1 == timeEntriesGroupedByUser.Key)?.Item2;
                var lockedDate = maxDateForSummaryLock ?? DateTime.MinValue;

                var identityUser = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);

                ((TellaLinPrincipal)Thread.CurrentPrincipal).Identity = new TellaLinIdentity(identityUser);

                var firstTimeEntry = timeEntriesToApprove.First();
                var lastTimeEntry = timeEntriesToApprove.Last();

                using (var regionBl = new AuditRegion(connection, authentication.Origin, AuditType.ProjectInfo,
                    firstTimeEntry.LogonDate, lastTimeEntry.LogonDate,
                    () => AuditResource.TES_ProjectTimesDeclined,
                    () => AuditResource.TES_ProjectTimesDeclined_Hint,
                    firstTimeEntry.LogonDate, lastTimeEntry.LogonDate, declineReason))
                {
                    // The fault is stored on the audit region and also in the out parameter. A
                    // failure for one user ends the whole call before that user's mail is sent,
                    // and users not yet processed are skipped.
                    regionBl.Fault = fault = ServiceHelper.ExecuteSafeCall(
                        exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                        () =>
                        {
                            using (new ProfileRegion("DeclineAttendanceTimes"))
                            {
                                var timeEntryIdsToSet = new List<Guid>();
                                foreach (var timeEntry in timeEntriesGroupedByUser)
                                {
                                    // Any one of three grants permits the decline: the core
                                    // administrate role; a manageable project plus the projects
                                    // manage role; or a manageable project where the entry belongs
                                    // to someone other than the principal. Entries that fail all
                                    // three are reported instead of written.
                                    if ((Thread.CurrentPrincipal.IsInRole("core@administrate")
                                        || (filteredProjectIds.Contains(timeEntry.ProjectId) && Thread.CurrentPrincipal.IsInRole("projects@manage"))
                                        || (filteredProjectIds.Contains(timeEntry.ProjectId) && timeEntry.UserId != Authentication.PrincipalId)))
                                    {
                                        // An entry is declinable only when its logon date is
                                        // strictly after the user's lock date, so an entry dated
                                        // exactly on the lock date counts as closed. With no lock
                                        // the date is DateTime.MinValue, which lets every entry
                                        // through.
                                        if (timeEntry.LogonDate > lockedDate)
                                        {
                                            timeEntryIdsToSet.Add(timeEntry.Id);
                                        }
                                        else
                                        {
                                            errorList.Add(identityUser.UserName + ": " + timeEntry.LogonDate.ToShortDateString()
                                                    + " (" + TimeEntryServiceImplRes.ApprovalReasonMonthEndClosing + ")");
                                        }
                                    }
                                    else
                                    {
                                        errorList.Add(identityUser.UserName + ": " + timeEntry.LogonDate.ToShortDateString()
                                                + " (" + TimeEntryServiceImplRes.ApprovalReasonNoRights + ")");
                                    }
                                }

                                // The approval call is skipped when nothing is declinable, which
                                // avoids a call with an empty id list.
                                if (timeEntryIdsToSet.Any())
                                {
                                    TimeEntryServiceBl.ProjectTimeApproval(connection, timeEntryIdsToSet, TimesApproval.Declined, formatedDeclineReason);
                                }
                            }
                        });

                    if (fault != null)
                    {
                        return;
                    }

                    var isOneDay = timeEntriesGroupedByUser.First().LogonDate.Date == timeEntriesGroupedByUser.Last().LogonDate.Date;

                    var subject = isOneDay
                        ? string.Format(TimeEntryServiceImplRes.DeclineProjectTimesOneDaySubject, timeEntriesGroupedByUser.First().ProjectName, timeEntriesGroupedByUser.First().LogonDate.Date)
                        : string.Format(TimeEntryServiceImplRes.DeclineProjectTimesSubject, timeEntriesGroupedByUser.First().ProjectName,
                            timeEntriesGroupedByUser.First().LogonDate.Date, timeEntriesGroupedByUser.Last().LogonDate.Date);

                    var text = isOneDay
                        ? string.Format(TimeEntryServiceImplRes.DeclineProjectTimesOneDayText, timeEntriesGroupedByUser.First().ProjectName, timeEntriesGroupedByUser.First().LogonDate.Date, formatedDeclineReason)
                        : string.Format(TimeEntryServiceImplRes.DeclineProjectTimesText, timeEntriesGroupedByUser.First().ProjectName,
                            timeEntriesGroupedByUser.First().LogonDate.Date, timeEntriesGroupedByUser.Last().LogonDate.Date, formatedDeclineReason);

                    MailingServiceBl.SendMail(connection, subject, text,
                        new List<IUserMailAddress>
                        {
                            new UserMailAddressStub
                            {
                                MailAddressType = MailAddressType.To,
                                UserId = identityUser.UserId
                            }
                        },
                        new List<IPlainMailAddress>(), null);
                }
            }

            // The same user and date can appear more than once when several entries share a day,
            // so duplicate messages are dropped before they are joined.
            errorList = errorList.Distinct().ToList();

            // Rejection errors do not undo the declines already written. The caller gets a fault
            // listing the skipped entries even when others succeeded.
            if (errorList.Any())
            {
                fault = new TpFault(string.Format(TimeEntryServiceImplRes.DeclineTimesException, string.Join(Environment.NewLine, errorList)));
            }
        }

        /// <summary>
        /// Returns only the entries dated after their user's lock date. It throws when no entries
        /// load, and also when every loaded entry falls in a locked period.
        /// </summary>
        private List<ITimeEntry> CheckSummaryLockedTimeEntries(Guid[] timeEntryIds, ITellaLinConnection connection)
        {
            var entriesByUser = TimeEntryServiceBl.LoadTimeEntries(connection, timeEntryIds).GroupBy(n => n.UserId).ToList();

            if (entriesByUser.IsNullOrEmpty())
            {
                throw new NoTimeEntriesFoundException();
            }

            var maxDatesForSummaryLocks = SummaryServiceBl.GetSummaryLocks(connection, entriesByUser.Select(us => us.Key));

            var unlockedEntries = new List<ITimeEntry>();

            foreach (var entriesGroupedByUser in entriesByUser)
            {
                var maxDateForSummaryLock = maxDatesForSummaryLocks.FirstOrDefault(uId => uId.Item1 == entriesGroupedByUser.Key)?.Item2;

                if (maxDateForSummaryLock.HasValue)
                {
                    var lockedEntries = new List<ITimeEntry>();
                    foreach (var entry in entriesGroupedByUser)
                    {
                        var entryDate = entry.LogonDate.Date;
                        // The time of day is dropped before comparing, so any entry on the lock
                        // date itself counts as locked.
                        if (entryDate <= maxDateForSummaryLock)
                        {
                            lockedEntries.Add(entry);
                        }
                    }

                    // Except relies on the equality of the entry objects. The locked ones are
                    // items taken from this same group.
                    unlockedEntries.AddRange(entriesGroupedByUser.Except(lockedEntries));
                }
                else
                {
                    unlockedEntries.AddRange(entriesGroupedByUser);
                }
            }

            if (unlockedEntries.Count == 0)
            {
                throw new SummaryIsLockedAssignException();
            }

            return unlockedEntries;
        }

        public List<TimeEntryDto> LoadTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");

            if (fault != null)
            {
                return null;
            }

            // The result stays null when the load fails, and the failure is reported through the
            // fault.
            List<TimeEntryDto> result = null;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("LoadTimeEntries"))
                    {
                        var timeEntries = TimeEntryServiceBl.LoadTimeEntries(connection, timeEntryIds);

                        result = timeEntries.Select(t => t.ToTimeEntryDto()).ToList();
                    }
                });

            return result;
        }

        public bool CheckTimeEntryOverlapping(out TpFault fault, TpAuthentication authentication, TimeEntryDto entryToCheckOverlapping)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@access");
            if (fault != null)
            {
                return false;
            }

            bool result = false;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("CheckTimeEntryOverlapping"))
                    {
                        // The DTO is bound to the identity user, so the check runs against that
                        // user's entries even when another principal is acting.
                        result = TimeEntryServiceBl.CheckTimeEntryOverlapping(connection, entryToCheckOverlapping.ToTimeEntry(this.Authentication.IdentityId), out var newEntryctreatorIds);
                    }
                });

            return result;
        }

        public void CopyTimeEntries(out TpFault fault, TpAuthentication authentication, List<TimeEntrySaveDto> entriesToCopy, DateTime insertAt)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");

            if (fault != null)
            {
                return;
            }

            // The principal and the identity differ when someone records times on behalf of
            // another user. This choice selects the audit hint.
            var isDifferentUser = Authentication.PrincipalId != Authentication.IdentityId;

            var identityUserName = entriesToCopy.FirstOrDefault()?.LogonName;
            // With an empty list both ends fall back to today, so the span is zero and the audit
            // range is built from today and insertAt.
            var holidayLogonTime = entriesToCopy.FirstOrDefault()?.LogonTime ?? TimeHelper.Today;
            var holidayLogoffTime = entriesToCopy.LastOrDefault()?.LogonTime ?? TimeHelper.Today;

            // The span runs from the first entry to the last entry in list order. It is applied to
            // insertAt to get the end of the target range. For example, entries from the 3rd to
            // the 5th copied to the 10th give a span of 2 days, ending on the 12th.
            var timeSpan = holidayLogoffTime - holidayLogonTime;

            // The audit range covers both the source and the target periods, whichever comes
            // earlier or later.
            var minDate = holidayLogonTime < insertAt ? holidayLogonTime : insertAt;
            var maxDate = holidayLogoffTime > insertAt + timeSpan ? holidayLogoffTime : insertAt + timeSpan;

            using (var regionBl = new AuditRegion(connection, authentication.Origin, AuditType.ProjectInfo, minDate, maxDate,
                    () => AuditResource.TES_CopyTimeEntries,
                    () => isDifferentUser ? AuditResource.TES_CopyTimeEntries_Hint1 : AuditResource.TES_CopyTimeEntries_Hint2,
                    Authentication.PrincipalId, entriesToCopy.Count, identityUserName, holidayLogonTime, Authentication.IdentityId, insertAt))
            {
                // Copy errors are stored on the audit region and also returned through the out
                // fault.
                regionBl.Fault = fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                    () =>
                    {
                        using (new ProfileRegion("CopyTimeEntries"))
                        {
                            TimeEntryServiceBl.CopyEntries(connection, Authentication.IdentityId, entriesToCopy.Select(t => t.ToTimeEntry(Authentication.IdentityId)).ToList(), insertAt);
                        }
                    });
            }
        }

        public TimeEntrySaveResult ValidateAndSaveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntrySaveDto timeEntry)
        {
            // NoneSaved, as the series and copies saves start, is returned unchanged when
            // authentication fails, the entry is null, or the call faults before SaveTimeEntry
            // sets it (a value outside the named results cannot be sent back with the fault).
            var saveResult = TimeEntrySaveResult.NoneSaved;
            var connection = Authentication.Evaluate(authentication, out fault, "timeEntries@manage");
            if (fault != null)
            {
                return saveResult;
            }
            // A null entry returns NoneSaved with a null fault, so callers must check the
            // result and not only the fault.
            if (timeEntry == null)
            {
                return saveResult;
            }

            fault = ServiceHelper.ExecuteSafeCall((exc) => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc),
                () =>
                {
                    ITimeEntry timeEntryForSave;
                    if (timeEntry.IsNew)
                    {
                        // New entries are owned by the acting identity, not the principal.
                        timeEntryForSave = timeEntry.ToTimeEntry(Authentication.IdentityId);
                    }
                    else
                    {
                        timeEntryForSave = StoredTimeEntryForSave(connection, timeEntry);
                    }
                    // Validation runs before saving so an invalid entry throws and is never
                    // written.
                    TimeEntryServiceBl.ValidateTimeEntry(connection, timeEntryForSave, false);
                    TimeEntryServiceBl.SaveTimeEntry(connection, timeEntryForSave, true, out saveResult);
                });
            return saveResult;
        }

        /// <summary>The stored entry the DTO names, enriched with it.</summary>
        private ITimeEntry StoredTimeEntryForSave(ITellaLinConnection connection, TimeEntrySaveDto timeEntry)
        {
            var timeEntryForSave = TimeEntryServiceBl.LoadTimeEntry(connection, timeEntry.Id);
            // An existing entry may be saved by the signed-in principal or by the
            // identity it currently acts as; any other owner aborts the save, and
            // ExecuteSafeCall turns the exception into the returned fault.
            if (timeEntryForSave.UserId != Authentication.PrincipalId && timeEntryForSave.UserId != Authentication.IdentityId)
            {
                throw new DataBelongsToDifferentProfileException();
            }
            return timeEntryForSave.EnrichTimeEntry(timeEntry);
        }
    }
}
