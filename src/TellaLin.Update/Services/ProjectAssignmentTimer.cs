/*
 * Runs once a day and mails reminders about time entries booked on each tenant's default
 * accounting project inside the retroactive assignment window. DoWork first calls
 * GatherOpenProjectAssignments, which loads users, settings and matching time entries for every
 * distinct tenant database. Then, for each tenant, it sends each affected user a mail and each
 * leading group a summary mail. Every remote call follows the same pattern: Invoke, then
 * SecuredWebCall, which captures errorMsg and the fault, then EvaluateFault decides whether the
 * call succeeded. The first run's due time comes from ProjectAssignmentCheckTime through
 * CalcDueTime, and the period passed to the base is one day.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using MoreLinq;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Update.Resources;
using TellaLin.Web.Infrastructure;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;

namespace TellaLin.Update.Services
{
    /// <summary>
    /// Timer to verify whether there are entries on demand projects that are older than the defined retroactive time frame
    /// </summary>
    public class ProjectAssignmentTimer : ServiceTimerBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectAssignmentTimer" /> class.
        /// </summary>
        /// <param name="appSettings">The application settings.</param>
        /// <param name="serviceHostStarted">The function to check whether the service host is running</param>
        /// <param name="mandantenConfigHandler">The mandant config handler</param>
        public ProjectAssignmentTimer(AppSettings appSettings, Func<bool> serviceHostStarted, IMandantenConfigHandler mandantenConfigHandler)
        : base(appSettings, CalcDueTime(appSettings.ProjectAssignmentCheckTime), TimeSpan.FromDays(1), serviceHostStarted)
        {
            // The three service delegates are resolved from the IoC kernel once, here, and the
            // same instances are reused on every daily run.
            MandantenConfigHandler = mandantenConfigHandler;
            AuthenticationService = IoC.Kernel.Get<AuthenticationServiceDelegate>();
            ConfigurationService = IoC.Kernel.Get<ConfigurationServiceDelegate>();
            TimeEntryService = IoC.Kernel.Get<TimeEntryServiceDelegate>();
        }

        /// <summary>
        /// Gets the mandant config handler
        /// </summary>
        private IMandantenConfigHandler MandantenConfigHandler { get; }

        /// <summary>
        /// Gets the authentication service
        /// </summary>
        private AuthenticationServiceDelegate AuthenticationService { get; }

        /// <summary>
        /// Gets the configuration service
        /// </summary>
        private ConfigurationServiceDelegate ConfigurationService { get; }

        /// <summary>
        /// Gets the time entry service
        /// </summary>
        private TimeEntryServiceDelegate TimeEntryService { get; }

        /// <summary>
        /// Perform the work of the timer
        /// </summary>
        /// <param name="state">The state</param>
        protected override void DoWork(object state)
        {
            // If the service host is not running, the whole run is skipped and nothing is retried
            // until the next tick, one day later.
            if (!ServiceHostStarted)
            {
                return;
            }

            // The configured culture stays active for the whole run, so ToShortDateString and the
            // resource texts in every mail follow AppSettings.CultureInfo rather than the thread's
            // default.
            using (new CultureContext(AppSettings.CultureInfo))
            {
                List<OpenProjectAssignments> mandantenOpenProjectAssignments = null;
                // All tenants are gathered before any mail is sent. An exception here aborts the
                // whole run, so no tenant gets mail. Service faults inside the gathering only skip
                // the tenant they belong to.
                try
                {
                    mandantenOpenProjectAssignments = GatherOpenProjectAssignments();
                }
                catch (Exception e)
                {
                    IoC.TechLogService.LogException(GetType(), e);
                    return;
                }

                foreach (var openProjectAssignments in mandantenOpenProjectAssignments)
                {
                    var mandantenConfig = openProjectAssignments.Configuration;
                    // The tenant region must enclose the mail calls. The technical user is created
                    // again here because the one built while gathering is not kept in
                    // OpenProjectAssignments.
                    using var region = new SingularMandantRegion(mandantenConfig);

                    IoC.TechLogService.LogInformation(GetType(), $"Gather open project assignments {mandantenConfig.CustomerToken}");
                    var technicalUser = CreateTechnicalUser(mandantenConfig.CustomerToken);

                    MailOpenAssignmentsToUser(technicalUser, openProjectAssignments);
                    MailOpenAssignmentsToTeamLead(technicalUser, openProjectAssignments);
                }
            }
        }

        /// <summary>
        /// Mail open assignments to the assigned user
        /// </summary>
        /// <param name="technicalUser">The technical user</param>
        /// <param name="openProjectAssignments">The open assignments</param>
        private void MailOpenAssignmentsToUser(TpAuthentication technicalUser,
            OpenProjectAssignments openProjectAssignments)
        {

            // User reminders are turned off for a tenant when RemindUserAfterDays has no value.
            if (!openProjectAssignments.Settings.RemindUserAfterDays.HasValue)
            {
                return;
            }

            foreach (var oa in openProjectAssignments.OpenAssignments)
            {
                // The mail is addressed by user id, but a user without an email is still skipped
                // with a warning and no send is attempted.
                if (string.IsNullOrEmpty(oa.Key.Email))
                {
                    IoC.TechLogService.LogWarning(GetType(), $"User {oa.Key.SaveAsName} has no email assigned.");
                    continue;
                }

                // The mail is triggered only if at least one entry starts before Today minus
                // RemindUserAfterDays. For example, with 3 days and Today as day 10, an entry on
                // day 6 triggers it but one on day 7 does not.
                if (oa.Where(te => te.LogonTime < TimeHelper.Today.AddDays(-openProjectAssignments.Settings.RemindUserAfterDays.Value)).ToList().Any())
                {
                    // Once triggered, the table lists every entry of the user in the search
                    // window, not only the old ones. There is one row per calendar day, with that
                    // day's WorkTime values summed and shown as hours and minutes.
                    var itemTemplate = string.Join(" ",
                        oa.GroupBy(te => te.LogonTime.Date).Select(u => string.Format("<tr><td>{0}</td><td>{1:hh\\:mm}</td></tr>", u.Key.ToShortDateString(),
                            u.Sum(t => t.WorkTime).ToTimeSpan())).ToList()
                    );

                    var success = false;
                    string errorMsg = null;
                    TpFault fault = null;
                    var title = string.Format(OpenProjectAssignmentTimer.UserOpenProjectAssignmentTitle);
                    var content = string.Format(OpenProjectAssignmentTimer.UserOpenProjectAssignmentContent, itemTemplate);
                    // The user is the only recipient, in the To field, and the list of plain
                    // addresses passed to SendMail is empty.
                    var mailAddresses = new List<UserMailAddressDto> { new()
                        { MailAddressType = MailAddressType.ToField, UserId = oa.Key.Id } };

                    // The lambdas write success, errorMsg and fault, which EvaluateFault then
                    // reads. A failed send is only logged, and the loop moves on to the next user.
                    MailingService.Invoke(s =>
                    {
                        success = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                        {
                            fault = s.SendMail(technicalUser, title, content, mailAddresses,
                                new List<PlainMailAddressDto>());
                        });
                    });

                    if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                    {
                        IoC.TechLogService.LogError(GetType(), $"{errorMsg}");
                    }
                }
            }
        }

        /// <summary>
        /// Mail open assignments to the assigned team lead
        /// </summary>
        /// <param name="technicalUser">The technical user</param>
        /// <param name="openProjectAssignments">The open assignments</param>
        private void MailOpenAssignmentsToTeamLead(TpAuthentication technicalUser,
            OpenProjectAssignments openProjectAssignments)
        {
            // Lead summaries are turned off for a tenant when InformProjectLeadAfterDays has no
            // value.
            if (!openProjectAssignments.Settings.InformProjectLeadAfterDays.HasValue)
            {
                return;
            }

            // Leaders are looked up for every user with entries in the window. The result holds
            // one group per GroupId, and each group gets at most one mail.
            var groupedTeamLeaders = GetTeamLead(technicalUser, openProjectAssignments.OpenAssignments.Select(op => op.Key.Id));
            foreach (var grouping in groupedTeamLeaders)
            {
                // Unlike the user mail, only entries older than InformProjectLeadAfterDays are
                // kept here. The join restricts them to the users covered by this group's leads.
                // Covered user ids are de-duplicated, so a user covered by more than one lead in
                // the same group matches only once.
                var teamOpenAssignments = openProjectAssignments.OpenAssignments.SelectMany(oa => oa.Where(te =>
                    te.LogonTime < TimeHelper.Today.AddDays(-openProjectAssignments.Settings.InformProjectLeadAfterDays.Value))).Join(grouping.Select(m => m.CoveredUserId).Distinct(),
                        openAssignments => openAssignments.UserId,
                        coveredUserId => coveredUserId,
                        (openAssignments, _) => openAssignments).ToList();

                // A group whose covered users have no entry older than the lead threshold gets no
                // mail.
                if (teamOpenAssignments.Any())
                {
                    // The entries are joined back to the user profiles to get each user's name.
                    // Rows are grouped per user and calendar day, so a user with two entries on
                    // one day gets one row with the summed time.
                    var itemTemplate = string.Join(" ",
                        teamOpenAssignments.Join(openProjectAssignments.OpenAssignments.Select(oa => oa.Key),
                            te => te.UserId, u => u.Id, (te, u) => new { te, u }).GroupBy(u => new { u.te.UserId, u.te.LogonTime.Date }).Select(gbd =>
                                    string.Format("<tr><td>{0}</td><td>{1}</td><td>{2:hh\\:mm}</td></tr>",
                                        gbd.First().u.SaveAsName,
                                        gbd.Key.Date.ToShortDateString(),
                                        gbd.Sum(t => t.te.WorkTime).ToTimeSpan())
                                ).ToList()
                    );

                    var success = false;
                    string errorMsg = null;
                    TpFault fault = null;
                    // All leaders in a grouping share the same GroupId, so the first one supplies
                    // the group name for both the title and the content.
                    var title = string.Format(OpenProjectAssignmentTimer.TeamOpenProjectAssignmentTitle, grouping.First().GroupName);
                    var content = string.Format(OpenProjectAssignmentTimer.TeamOpenProjectAssignmentContent, grouping.First().GroupName, itemTemplate);
                    // Leaders are de-duplicated by Id, so a leader listed once per covered user
                    // still appears as a single recipient.
                    var mailAddresses = grouping.DistinctBy(te => te.Id).Select(te => new UserMailAddressDto()
                        { MailAddressType = MailAddressType.ToField, UserId = te.Id }).ToList();

                    MailingService.Invoke(s =>
                    {
                        success = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                        {
                            fault = s.SendMail(technicalUser, title, content, mailAddresses,
                                new List<PlainMailAddressDto>());
                        });
                    });

                    if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                    {
                        IoC.TechLogService.LogError(GetType(), $"{errorMsg}");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the team leader
        /// </summary>
        /// <param name="technicalUser">The technical user</param>
        /// <param name="userIds">The user ids</param>
        /// <returns>Returns the grouped team leaders</returns>
        internal protected List<IGrouping<Guid, LeadingUserDto>> GetTeamLead(TpAuthentication technicalUser, IEnumerable<Guid> userIds)
        {
            // Searches leading users of the given user ids, limited to Default group types.
            // MailOpenAssignmentsToTeamLead sends one mail per returned grouping.
            var success = false;
            string errorMsg = null;
            TpFault fault = null;
            List<LeadingUserDto> leaders = null;

            UserGroupService.Invoke(s =>
            {
                success = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                {
                    leaders = s.SearchLeadingUsers(out fault, technicalUser,
                        new LeadingUserSearchDto(userIds, new List<Enums.Groups.GroupType> { Enums.Groups.GroupType.Default }));
                });
            });

            if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
            {
                // After reporting the error, an empty list is returned, so the caller sends no
                // lead mails for this tenant instead of failing.
                ReportError(technicalUser, "GetManagers.SearchLeadingUsers", new Exception(errorMsg));
                return new List<IGrouping<Guid, LeadingUserDto>>();
            }

            // Leaders without a group name, group id or email are dropped. This keeps every
            // recipient addressable and makes the GroupId.Value below safe.
            leaders = leaders.Where(l => !string.IsNullOrEmpty(l.GroupName) && l.GroupId.HasValue)
                .Where(l => !string.IsNullOrEmpty(l.Email))
                .ToList();

            return leaders.GroupBy(l => l.GroupId.Value).ToList();
        }

        #region Privates
        /// <summary>
        /// Gathers a list of grouped projects with open project assignments
        /// </summary>
        /// <returns>The list of grouped projects with open project assignments</returns>
        private List<OpenProjectAssignments> GatherOpenProjectAssignments()
        {
            // Collects one entry per tenant that has matching time entries. Tenants that fail or
            // have no entries are left out, so DoWork never sees them.
            var openAssignemnts = new List<OpenProjectAssignments>();
            // Configurations sharing a connection string point to the same data, so they are
            // processed once. MoreLinq's DistinctBy keeps the first configuration for each
            // connection string.
            foreach (var config in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(m => m.ConnectionString))
            {
                using var region = new SingularMandantRegion(config);
                IoC.TechLogService.LogInformation(GetType(), $"Gather open project assignments {config.CustomerToken}");
                var technicalUser = CreateTechnicalUser(config.CustomerToken);

                var success = false;
                string errorMsg = null;
                TpFault fault = null;
                List<UserProfileDto> users = new();

                AuthenticationService.Invoke(s =>
                {
                    success = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                    {
                        // Loads all users without paging and with ExcludeNone filtering. These
                        // users define both the time-entry filter and the profiles used for names
                        // and recipients.
                        users = s.SearchAuthorizedUsers(out fault, technicalUser, new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.ExcludeNone });
                    });
                });

                // When a call fails, the error is reported and only this tenant is skipped. The
                // same applies to the two calls below.
                if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                {
                    ReportError(technicalUser, "ProjectAssignmentTimer.SearchAuthorizedUsers", new Exception(errorMsg));
                    continue;
                }

                RetroactiveProjectAssignmentDto settings = null;

                ConfigurationService.Invoke(s =>
                {
                    success = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                    {
                        settings = s.LoadRetroactiveProjectAssignment(out fault, technicalUser);
                    });
                });

                if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                {
                    ReportError(technicalUser, "ProjectAssignmentTimer.LoadRetroactiveProjectAssignment", new Exception(errorMsg));
                    continue;
                }

                // A tenant whose DefaultAccountingProjectId is Guid.Empty is skipped before any
                // time entries are searched.
                if (settings.DefaultAccountingProjectId == Guid.Empty)
                {
                    continue;
                }

                List<TimeEntryDto> timeEntries = null;

                // The window runs from DaysForRetroactiveAssignment days before TimeHelper.Today
                // up to TimeHelper.Now(), restricted to the default project. For example, with 30
                // days and a user threshold of 3, only entries from the first 27 days of the
                // window count as old.
                var searchDto = new TimeEntrySearchDto()
                {
                    UsePaging = false,
                    FilteredUsers = users.Select(u => u.Id).ToList(),
                    FilteredProjects = new List<Guid>() { settings.DefaultAccountingProjectId },
                    TimeFrame = TimeFrameFiltering.Free,
                    LogonTime = TimeHelper.Today.AddDays(-settings.DaysForRetroactiveAssignment),
                    LogoffTime = TimeHelper.Now()
                };

                TimeEntryService.Invoke(s =>
                {
                    success = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                    {
                        timeEntries = s.SearchTimeEntries(out fault, technicalUser, searchDto);
                    });
                });

                if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                {
                    ReportError(technicalUser, "ProjectAssignmentTimer.SearchTimeEntries", new Exception(errorMsg));
                    continue;
                }

                // No entries means nothing to remind about, so the tenant is not added.
                if (!timeEntries.Any())
                {
                    continue;
                }

                // The join pairs each entry with its user profile, dropping entries of users not
                // in the list. The grouping then yields one group per profile. The query is
                // deferred, so it is re-run over the already loaded lists each time
                // OpenAssignments is enumerated.
                var timeEntriesByUsers = users.Join(timeEntries,
                    u => u.Id,
                    te => te.UserId,
                    (u, e) => new { User = u, Entries = e }).GroupBy(key => key.User, value => value.Entries);

                openAssignemnts.Add(new OpenProjectAssignments(config, settings, timeEntriesByUsers));
            }
            return openAssignemnts;
        }

        /// <summary>
        /// Record class for open project assignments
        /// </summary>
        protected internal record OpenProjectAssignments(IMandantenConfiguration Configuration,
            RetroactiveProjectAssignmentDto Settings,
            IEnumerable<IGrouping<UserProfileDto, TimeEntryDto>> OpenAssignments);
        #endregion Privates
    }
}
