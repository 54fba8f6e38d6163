/*
 * Declines attendance times and approves project times for a set of time entry ids, as two methods
 * of the time entry service. Each call authenticates against a permission, loads the entries, and
 * requires the caller to lead the affected users or projects unless it holds core@administrate. It
 * also reads each user's summary lock date. Entries are then handled per user: the principal's
 * identity is set to that user and an audit region is opened. Inside a safe call, each entry
 * either joins the business-layer approval call or becomes an error line. A fault from that call
 * ends the method at once; otherwise the distinct error lines come back together as one fault, and
 * declining also mails each affected user the encoded reason.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using PrilaVia.Utils;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.Resources;
using TellaLin.Core.Services.TimeEntryService;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Mails;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Core.Services
{
  public partial class TimeEntryServiceImpl : BaseServiceImpl, ITimeEntryService
  {
    #region Declination and approve

    /// <summary>
    /// An empty id array or an empty reason returns with no fault and changes nothing; ids outside
    /// the caller's coverage are dropped by ApplyCoverage before any check.
    /// </summary>
    public void DeclineAttendanceTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, string declineReason)
    {
      ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessWorkTimesApproval");
      if (fault != null)
      {
        return;
      }

      if (!timeEntryIds.Any() || declineReason.IsNullOrEmpty())
      {
        return;
      }

      var timeEntries = Authentication.ApplyCoverage(connection, out fault, SourceData.All, timeEntryIds).OfType<ITimeEntry>();
      // Sorting by day makes First and Last the earliest and latest entries, both for the audit
      // range and, because GroupBy keeps source order, inside each user group for the mail
      // subject.
      var timeEntriesSorted = timeEntries.OrderBy(te => te.LogonDate.Date).ToList();

      if (fault != null || timeEntriesSorted.IsNullOrEmpty())
      {
        return;
      }

      // Keeps only relations in which the caller is the leader and the led user is someone else,
      // so a caller's own times never count as led.
      var leaders = UserServiceBl.GetLeaders(connection, timeEntriesSorted.Select(te => te.UserId).Distinct()).Where(l => l.LeaderId == connection.CurrentUserId && l.UserId != connection.CurrentUserId).ToList();

      // Without the admin role the caller must lead at least one affected user; entries of users
      // the caller does not lead are rejected one by one further down.
      if (!Thread.CurrentPrincipal.IsInRole("core@administrate") && leaders.IsNullOrEmpty())
      {
        fault = new TpFault(TimeEntryServiceImplRes.NoRightsToDeclineAttendanceTimes);
        return;
      }

      // Each tuple pairs a user id (Item1) with the date up to which that user's times are closed
      // (Item2).
      var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, timeEntriesSorted.Select(te => te.UserId).Distinct());

      // The reason is HTML-encoded first and then its line breaks become <br />. Typed markup
      // therefore shows as text, while the breaks still render. For example, "a<b\r\nc" becomes
      // "a&lt;b<br />c". CRLF is replaced before LF and CR, so a Windows line break yields one <br
      // />, not two.
      string formatedDeclineReason = declineReason.IsNotNullOrEmpty() ?
        WebUtility.HtmlEncode(declineReason).Replace("\r\n", "<br />").Replace("\n", "<br />").Replace("\r", "<br />") :
        string.Empty;

      var errorList = new List<string>();
      foreach (var timeEntriesGroupedByUser in timeEntriesSorted.GroupBy(te => te.UserId))
      {
        var tupleSummaryLock = summaryLocks.FirstOrDefault(sl => sl.Item1 == timeEntriesGroupedByUser.Key);
        // A user without a lock gets DateTime.MinValue, so all of that user's entries pass the
        // date comparison below.
        DateTime lockedDate = tupleSummaryLock?.Item2 ?? DateTime.MinValue;

        // The principal's identity is replaced with the affected user's identity before the audit
        // region and the approval call run for that user's group.
        IUser identityUser = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);
        ((TellaLinPrincipal)Thread.CurrentPrincipal).Identity = new TellaLinIdentity(identityUser);
        using (var region = new AuditRegion(connection, authentication.Origin, AuditType.Nature, timeEntriesSorted.First().LogonDate, 
          timeEntriesSorted.Last().LogonDate, () => AuditResource.TES_AttendanceTimesDeclined, () => AuditResource.TES_AttendanceTimesDeclined_Hint, 
          timeEntriesSorted.First().LogonDate, timeEntriesSorted.Last().LogonDate, declineReason))
        {
          // ExecuteSafeCall logs any exception through TechLogService and returns it as a fault,
          // which is stored both on the audit region and in the out parameter.
          region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
          {
            using (new ProfileRegion("DeclineAttendanceTimes"))
            {
              List<Guid> filteredTimeEntryIds = new List<Guid>();
              foreach (ITimeEntry timeEntry in timeEntriesGroupedByUser)
              {
                if (Thread.CurrentPrincipal.IsInRole("core@administrate") || leaders.FirstOrDefault(l => l.UserId == timeEntry.UserId) != null)
                {
                  // The comparison is strict: an entry logged exactly at the lock date is rejected
                  // as month-end closed, one logged after it is declined.
                  if (timeEntry.LogonDate > lockedDate)
                  {
                    filteredTimeEntryIds.Add(timeEntry.Id);
                  }
                  else
                  {
                    errorList.Add(identityUser.UserName + ": " + timeEntry.LogonDate.ToShortDateString() + " (" + 
                      TimeEntryServiceImplRes.ApprovalReasonMonthEndClosing + ")");
                  }
                }
                else
                {
                  errorList.Add(identityUser.UserName + ": " + timeEntry.LogonDate.ToShortDateString() + " (" + TimeEntryServiceImplRes.ApprovalReasonNoRights + ")");
                }
              }

              if (filteredTimeEntryIds.Any())
              {
                TimeEntryServiceBl.AttendanceTimeApproval(connection, filteredTimeEntryIds, TimesApproval.Declined, formatedDeclineReason);
              }
            }
          });

          // A fault ends the whole method here, so later user groups are not handled and the error
          // lines gathered so far are not returned.
          if (fault != null)
          {
            return;
          }

          // If the group's first and last entries share a day, the one-day subject and text are
          // used; otherwise the range variants receive both dates.
          string subject = timeEntriesGroupedByUser.First().LogonDate.Date == timeEntriesGroupedByUser.Last().LogonDate.Date ?
            String.Format(TimeEntryServiceImplRes.DeclineWorkTimesOneDaySubject, timeEntriesGroupedByUser.First().LogonDate.Date) :
            String.Format(TimeEntryServiceImplRes.DeclineWorkTimesSubject, timeEntriesGroupedByUser.First().LogonDate.Date, timeEntriesGroupedByUser.Last().LogonDate.Date);

          string messageText = timeEntriesGroupedByUser.First().LogonDate.Date == timeEntriesGroupedByUser.Last().LogonDate.Date ?
            String.Format(TimeEntryServiceImplRes.DeclineWorkTimesOneDayText, timeEntriesGroupedByUser.First().LogonDate.Date, formatedDeclineReason) :
            String.Format(TimeEntryServiceImplRes.DeclineWorkTimesText, timeEntriesGroupedByUser.First().LogonDate.Date, timeEntriesGroupedByUser.Last().LogonDate.Date, formatedDeclineReason);

          // The mail goes only to the affected user as a To address, with no plain addresses
          // added.
          MailingServiceBl.SendMail(connection, subject, messageText, new List<IUserMailAddress>() {
            new UserMailAddressStub() {
              MailAddressType = MailAddressType.To,
              UserId = identityUser.UserId  
            }
          }, new List<IPlainMailAddress>(), null);
        }
      }

      // Several entries of one user on the same day yield identical lines; for example two entries
      // on a locked day give one line after Distinct.
      errorList = errorList.Distinct().ToList();
      if (errorList.Any())
      {
        // All remaining error lines are joined by line breaks into one fault, returned even though
        // the allowed entries were already declined.
        fault = new TpFault(String.Format(TimeEntryServiceImplRes.DeclineTimesException, String.Join(Environment.NewLine, errorList)));
      }
    }

    /// <summary>
    /// Unlike declining, the entries are loaded directly without a coverage filter; an empty id
    /// array returns with no fault.
    /// </summary>
    public void ApproveProjectTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds)
    {
      ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timeEntries@accessProjectApproval");
      if (fault != null)
      {
        return;
      }
      if (!timeEntryIds.Any())
      {
        return;
      }

      var timeEntries = TimeEntryServiceBl.LoadTimeEntries(connection, timeEntryIds);
      // Keeps projects the caller owns, or in which the caller's relation has MemberType
      // ProjectLeader; a plain member relation or none excludes the project.
      var projects = ProjectServiceBl.SearchProjects(connection, new ProjectSearchStub {
        EnrichWithUserRelations = true,
        ProjectIds = timeEntries.Select(te => te.ProjectId).Distinct().ToList() 
        }).Where(p => 
        {
          if (p.ProjectOwnerId != connection.CurrentUserId)
          {
            var relation = p.UserRelations.FirstOrDefault(u => u.UserId == connection.CurrentUserId);
            if (relation == null || relation.MemberType != ProjectMemberType.ProjectLeader)
            {
              return false;
            }
          }
          return true;
        });
      var filteredProjectIds = projects.Select(p => p.ProjectId).ToList();

      // A non-admin caller who neither owns nor leads any of the entries' projects gets a rights
      // fault before anything is changed.
      if (!Thread.CurrentPrincipal.IsInRole("core@administrate") && filteredProjectIds.IsNullOrEmpty())
      {
        fault = new TpFault(TimeEntryServiceImplRes.NoRightsToApproveProjectTimes);
        return;
      }

      var summaryLocks = SummaryServiceBl.GetSummaryLocks(connection, timeEntries.Select(te => te.UserId).Distinct());

      var errorList = new List<string>();
      foreach (var timeEntriesGroupedByUser in timeEntries.GroupBy(te => te.UserId))
      {
        var tupleSummaryLock = summaryLocks.FirstOrDefault(sl => sl.Item1 == timeEntriesGroupedByUser.Key);
        DateTime lockedDate = tupleSummaryLock?.Item2 ?? DateTime.MinValue;

        IUser identityUser = UserServiceBl.LoadUser(connection, timeEntriesGroupedByUser.Key);
        ((TellaLinPrincipal)Thread.CurrentPrincipal).Identity = new TellaLinIdentity(identityUser);
        using (var region = new AuditRegion(connection, authentication.Origin, AuditType.Nature, timeEntries.First().LogonDate, timeEntries.Last().LogonDate, () => AuditResource.TES_ProjectTimesApproved, () => AuditResource.TES_ProjectTimesApproved_Hint, 
          timeEntries.First().LogonDate, timeEntries.Last().LogonDate))
        {
          region.Fault = fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(TimeEntryServiceImpl), exc), () =>
          {
            using (new ProfileRegion("ApproveProjectTimes"))
            {
              List<Guid> filteredTimeEntryIds = new List<Guid>();
              foreach (ITimeEntry timeEntry in timeEntriesGroupedByUser)
              {
                // An entry passes if the caller is admin, or its project is in the caller's list
                // and either the caller has projects@manage or the entry belongs to someone other
                // than the principal. A project leader without projects@manage therefore cannot
                // approve their own times.
                if (Thread.CurrentPrincipal.IsInRole("core@administrate") || 
                  (filteredProjectIds.Contains(timeEntry.ProjectId) && Thread.CurrentPrincipal.IsInRole("projects@manage")) ||
                  (filteredProjectIds.Contains(timeEntry.ProjectId) && timeEntry.UserId != Authentication.PrincipalId))
                {
                  if (timeEntry.LogonDate > lockedDate)
                  {
                    filteredTimeEntryIds.Add(timeEntry.Id);
                  }
                  else
                  {
                    errorList.Add(identityUser.UserName + ": " + timeEntry.LogonDate.ToShortDateString() + " (" + TimeEntryServiceImplRes.ApprovalReasonMonthEndClosing + ")");
                  }
                }
                else
                {
                  errorList.Add(identityUser.UserName + ": " + timeEntry.LogonDate.ToShortDateString() + " (" + TimeEntryServiceImplRes.ApprovalReasonNoRights + ")");
                }
              }

              // Runs for every user group, even when all of its entries were rejected, with an
              // empty reason string.
              TimeEntryServiceBl.ProjectTimeApproval(connection, filteredTimeEntryIds, TimesApproval.Approved, "");
            }
          });

          if (fault != null)
          {
            return;
          }   
        }
      }

      // Duplicate lines collapse before the remaining ones are joined into a single approval
      // fault.
      errorList = errorList.Distinct().ToList();
      if (errorList.Any())
      {
        fault = new TpFault(String.Format(TimeEntryServiceImplRes.ApprovalTimesException, String.Join(Environment.NewLine, errorList)));
      }
    }

    #endregion declination and approve
  }
}
