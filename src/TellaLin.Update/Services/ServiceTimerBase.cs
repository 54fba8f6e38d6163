/*
 * Base class for the scheduled background jobs. Its constructor starts a System.Threading.Timer
 * that calls the subclass's DoWork on a pool thread, first after dueTime and then every period,
 * and it resolves the mailing, module and user group service clients from the IoC kernel.
 * Subclasses guard each tick with ServiceHostStarted, authenticate service calls with
 * CreateTechnicalUser, and use the helpers for error logging, manager lookup and time-of-day
 * scheduling.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Groups;
using MoreLinq.Extensions;
using TellaLin.Module.Infrastructure.Configuration;
using System.Threading;

namespace TellaLin.Update.Services
{
    public abstract class ServiceTimerBase : IDisposable
    {
        #region Constructor
        protected ServiceTimerBase(
            AppSettings appSettings, TimeSpan dueTime, TimeSpan period, Func<bool> serviceHostStarted)
        {
            IoC.TechLogService.LogInformation(GetType(), $@"Wait {dueTime} to start the service - run {period} period.");
            AppSettings = appSettings;
            this.serviceHostStarted = serviceHostStarted;
            // No state object is passed, so DoWork always receives null.
            timer = new Timer(DoWork, null, dueTime, period);
            MailingService = IoC.Kernel.Get<MailingServiceDelegate>();
            ModuleService = IoC.Kernel.Get<ModuleServiceDelegate>();
            UserGroupService = IoC.Kernel.Get<UserGroupServiceDelegate>();
        }
        #endregion
        /// <summary>
        /// Keeping the timer in a field keeps it referenced while the object lives and lets Dispose
        /// stop it.
        /// </summary>
        readonly Timer timer;
        private readonly Func<bool> serviceHostStarted;

        #region Timer
        protected abstract void DoWork(object state);
        #endregion
        #region Properties	
        /// <summary>
        /// The delegate is called on every access, so each tick sees the current host state.
        /// </summary>
        protected bool ServiceHostStarted => serviceHostStarted();
        protected AppSettings AppSettings { get; }
        protected MailingServiceDelegate MailingService { get; }
        protected ModuleServiceDelegate ModuleService { get; }
        protected UserGroupServiceDelegate UserGroupService { get; }
        #endregion	

        #region Methods	

        /// <summary>
        /// Builds the fixed user tp_background. Its password is GetSha1Hash over the date token,
        /// the module password key for TpCoreDb, and the date token again. The token is
        /// TimeHelper.Today in the invariant short date pattern, so the credential changes whenever
        /// the date changes.
        /// </summary>
        protected TpAuthentication CreateTechnicalUser(string customerToken)
        {
            var server = IoC.Kernel.Get<ITechnicalAccounts>().GetModulePasswordKey("TpCoreDb");
            var username = "tp_background";
            var timeToken = TimeHelper.Today.ToString(
                CultureInfo.InvariantCulture.DateTimeFormat.ShortDatePattern, CultureInfo.InvariantCulture);
            var password = AuthentificationHelper.GetSha1Hash(timeToken + server + timeToken);
            var authentication = new TpAuthentication(
                AppSettings.CultureInfo.Name, customerToken, username, password, "Update Provider");
            return authentication;
        }

        protected void ReportError(TpAuthentication authentication, string method, Exception exc)
        {
            // Logs the method name with the message, then the full exception.
            IoC.TechLogService.LogError(GetType(), $@"{method}: {exc.Message}");
            IoC.TechLogService.LogException(GetType(), exc);
        }
        /// <summary>
        /// Looks up leaders of Cost, Project and Team groups for the given users and keeps those
        /// with a leader right, a group name and an email. It groups them by leader Id, so each
        /// grouping holds one leader's entries. A failed call is reported and yields an empty list.
        /// </summary>
        protected internal List<IGrouping<Guid, LeadingUserDto>> GetManagers(
            TpAuthentication technicalUser, IEnumerable<Guid> userIds, bool priorityUser)
        {
            var result = false;
            string errorMsg = null;
            TpFault fault = null;
            List<LeadingUserDto> leaders = null;
            UserGroupService.Invoke(s =>
            {
                result = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                {
                    leaders = s.SearchLeadingUsers(
                        out fault, technicalUser,
                        new LeadingUserSearchDto(userIds,
                            new List<GroupType> { GroupType.Cost, GroupType.Project, GroupType.Team }, false));
                });
            });
            if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
            {
                ReportError(technicalUser, "GetManagers.SearchLeadingUsers", new Exception(errorMsg));
                return new List<IGrouping<Guid, LeadingUserDto>>();
            }
            leaders = leaders
                .Where(l => l.Rights == Enums.Users.UserRights.Leader || l.Rights == Enums.Users.UserRights.LeaderColleague || l.Rights == Enums.Users.UserRights.LeaderColleagueDismissed)
                .Where(l => !string.IsNullOrEmpty(l.GroupName))
                .Where(l => !string.IsNullOrEmpty(l.Email))
                .ToList();
            if (priorityUser)
            {
                // With priorityUser set, each covered user keeps only the leader that sorts first
                // by GroupType and then by LeaderType, so every user ends up with one leader.
                leaders = leaders.OrderBy(l => l.GroupType).ThenBy(l => l.LeaderType).DistinctBy(l => l.CoveredUserId).ToList();
            }
            return leaders.GroupBy(l => l.Id).ToList();
        }
        /// <summary>
        /// Returns the delay until the next occurrence of startTime. At 14:30 with a start of
        /// 02:00, one day plus (02:00 minus 14:30) gives 11:30. At 01:00 it gives 01:00, and
        /// exactly at the start time it waits a full day.
        /// </summary>
        protected static TimeSpan CalcDueTime(TimeSpan startTime)
        {
            if (TimeHelper.Now().TimeOfDay >= startTime)
            {
                var oneDay = TimeSpan.FromDays(1);
                return oneDay.Add(startTime - TimeHelper.Now().TimeOfDay);
            }
            return startTime - TimeHelper.Now().TimeOfDay;
        }
        public void Dispose()
        {
            timer?.Dispose();
        }
        #endregion
    }
}
