/*
 * Once a day, finds the core-time starts and ends falling in the next 24 hours for each distinct
 * tenant database whose mail settings ask for core-time mails. It then waits until each one is due
 * and mails the start or end violations to the receivers those settings choose. DoWork first
 * builds the whole schedule with GatherCoreTimesToCheck, which returns CoreTimeCheck records
 * sorted by Timer. It then works through them in order, sleeping on the timer thread until each is
 * due. Each check re-enters its tenant by customer token and passes its violations to the
 * custom-address, manager and user mail methods. Mail settings and user ids come from gathering
 * time and travel inside the CoreTimeCheck.
 */
namespace TellaLin.Update.Services
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Mail;
    using System.ServiceModel;
    using System.Threading;
    using System.Xml.Linq;

    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;

    using MoreLinq;

    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.ConfigurationService.Dto;
    using TellaLin.Core.Services.MailingService.Dto;
    using TellaLin.Core.Services.ReportingService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Core.Wcf.Client.AuthenticationService;
    using TellaLin.Core.Wcf.Client.ConfigurationService;
    using TellaLin.Core.Wcf.Client.Mandant;
    using TellaLin.Core.Wcf.Client.MailingService;
    using TellaLin.Core.Wcf.Client.ReportingService;
    using TellaLin.Dao.Users;
    using TellaLin.Enums.Mails;
    using TellaLin.Enums.Reporting;
    using TellaLin.Enums.Users;
    using TellaLin.Module.Infrastructure.Configuration;
    using TellaLin.Update.Resources;
    using TellaLin.Web.Infrastructure;

    #endregion

    /// <summary>
    /// A service timer whose first due time is computed by CalcDueTime from the configured check
    /// time and which then repeats every day.
    /// </summary>
    public class CoreTimeViolationCheckTimer : ServiceTimerBase
    {
        /// <summary>
        /// Used twice: gathering walks all tenant configurations, and each check that fires looks
        /// its tenant up again by customer token.
        /// </summary>
        private IMandantenConfigHandler MandantenConfigHandler { get; }

        /// <summary>
        /// The service delegates are resolved once in the constructor. Every call goes through
        /// Invoke, SecuredWebCall and EvaluateFault, and a failed call ends work for the current
        /// tenant or check at that step.
        /// </summary>
        private ReportingServiceDelegate ReportingService { get; }

        private AuthenticationServiceDelegate AuthenticationService { get; }

        private ConfigurationServiceDelegate ConfigurationService { get; }

        /// <summary>
        /// The period is fixed at one day, so a whole gather-and-check cycle has to finish within
        /// that span before the next tick's schedule is built.
        /// </summary>
        public CoreTimeViolationCheckTimer(AppSettings appSettings, Func<bool> serviceHostStarted, IMandantenConfigHandler mandantenConfigHandler)
            : base(appSettings, CalcDueTime(appSettings.CoreTmeViolationCheckTime), TimeSpan.FromDays(1), serviceHostStarted)
        {
            MandantenConfigHandler = mandantenConfigHandler;

            ReportingService = IoC.Kernel.Get<ReportingServiceDelegate>();
            AuthenticationService = IoC.Kernel.Get<AuthenticationServiceDelegate>();
            ConfigurationService = IoC.Kernel.Get<ConfigurationServiceDelegate>();
        }

        protected override void DoWork(object state)
        {
            // Before the host is started, the run is skipped entirely and nothing is gathered
            // until a later tick.
            if (!ServiceHostStarted)
                return;

            // The whole run sits inside this culture scope, so the ToShortTimeString calls in log
            // lines and mail texts are formatted under it.
            using (new CultureContext(AppSettings.CultureInfo))
            {
                try
                {
                    // ToList fixes the schedule for this run. It is logged in full before any
                    // waiting starts, and changes made later in the tenants are not seen until the
                    // next day's run.
                    var coreTimeChecks = GatherCoreTimesToCheck().ToList();

                    foreach (var coreTimeCheck in coreTimeChecks)
                        IoC.TechLogService.LogInformation(GetType(), $"{coreTimeCheck.Timer.ToShortTimeString()}: Check {coreTimeCheck.CheckTime} core times for {coreTimeCheck.CustomerToken} by {coreTimeCheck.CoreTime.ToShortTimeString()} o'clock");

                    foreach (var coreTimeCheck in coreTimeChecks)
                    {
                        try
                        {
                            // Example: Timer 08:00, now 07:30, StartCoreTimeViolationDueTime 5
                            // minutes gives a 35-minute sleep. A check whose Timer has passed runs
                            // at once. The sleep blocks this thread, and because the list is
                            // sorted, each later check waits behind the earlier ones. The start
                            // due time is added for both kinds of check, while End timers already
                            // include EndCoreTimeViolationDueTime from gathering.
                            if (coreTimeCheck.Timer > TimeHelper.Now())
                            {
                                IoC.TechLogService.LogInformation(GetType(), $"{nameof(CoreTimeViolationCheckTimer)} wait until {coreTimeCheck.Timer}");
                                Thread.Sleep(coreTimeCheck.Timer.Add(AppSettings.StartCoreTimeViolationDueTime) - TimeHelper.Now());
                            }

                            switch (coreTimeCheck.CheckTime)
                            {
                                case CheckTime.Start:
                                    CheckStartCoreTimeViolations(coreTimeCheck);
                                    break;
                                case CheckTime.End:
                                    CheckEndCoreTimeViolations(coreTimeCheck);
                                    break;
                                default:
                                    // An unknown CheckTime lands in the per-check catch below,
                                    // like any other failure.
                                    throw new ArgumentOutOfRangeException();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failing check is reported under its own tenant's technical user,
                            // and the loop goes on with the next check.
                            var technicalUser = CreateTechnicalUser(coreTimeCheck.CustomerToken);
                            ReportError(technicalUser, $"{nameof(CoreTimeViolationCheckTimer)}.{nameof(DoWork)}", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Reached only by failures outside the per-check loop, for example an
                    // exception thrown while gathering. These are logged locally and nothing is
                    // mailed.
                    IoC.TechLogService.LogException(GetType(), ex);
                }
            }
        }

        /// <summary>
        /// Builds one CoreTimeCheck per tenant and distinct core-time moment. Each Start or End
        /// check carries the user ids that share that moment.
        /// </summary>
        protected internal IOrderedEnumerable<CoreTimeCheck> GatherCoreTimesToCheck()
        {
            var checks = new List<CoreTimeCheck>();

            // DistinctBy keeps the first configuration per connection string, so tenants sharing
            // one database are gathered once under that first config's customer token.
            foreach (var config in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(m => m.ConnectionString))
            {
                using (new SingularMandantRegion(config))
                {
                    IoC.TechLogService.LogInformation(GetType(), "Gather core times for " + config.CustomerToken);
                    var technicalUser = CreateTechnicalUser(config.CustomerToken);
                    var result = false;
                    string errorMsg = null;
                    TpFault fault = null;

                    var users = new List<UserProfileDto>();
                    AutomatedMailsDto mailSettings = null;

                    ConfigurationService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { mailSettings = s.LoadMailSettings(out fault, technicalUser); }); });
                    // When loading the mail settings fails, the error is reported and the whole
                    // tenant is skipped for this run.
                    if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                    {
                        ReportError(technicalUser, $"{nameof(GatherCoreTimesToCheck)}.{nameof(IConfigurationService.LoadMailSettings)}", new Exception(errorMsg));
                        continue;
                    }

                    // With no receiver selected, the tenant is dropped before the user and summary
                    // calls are made.
                    if (mailSettings.MailCoreTimeViolation == MailReceiver.None)
                        continue;

                    // All users, including unassigned ones, are fetched only for their ids. The
                    // summary query below then filters those ids with JustAssigned.
                    AuthenticationService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { users = s.SearchAuthorizedUsers(out fault, technicalUser, new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.AllAndUnassigned }); }); });
                    if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                    {
                        ReportError(technicalUser, $"{nameof(GatherCoreTimesToCheck)}.{nameof(ITpAuthenticationService.SearchAuthorizedUsers)}", new Exception(errorMsg));
                        continue;
                    }

                    var userSearch = new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.JustAssigned, UserIds = users.Select(u => u.Id).ToArray() };

                    var dailySummaries = new List<ReportDailySummaryDto>();

                    // The range from yesterday to tomorrow covers the days that the 24-hour window
                    // below can reach once times are converted into each user's time zone.
                    ReportingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { dailySummaries = s.GetDailySummaries(out fault, technicalUser, TimeHelper.Today.AddDays(-1), TimeHelper.Today.AddDays(1), userSearch); }); });
                    if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                    {
                        ReportError(technicalUser, $"{nameof(GatherCoreTimesToCheck)}.{nameof(IReportingService.GetDailySummaries)}", new Exception(errorMsg));
                        continue;
                    }

                    // Users are kept when they have at least User rights, a non-floating contract,
                    // and planned time left after absences. For example, 8h estimated with 4h
                    // leave leaves 4h and is kept, while 8h leave leaves 0 and is dropped. The
                    // core-time begin, converted to the user's zone, must lie strictly between now
                    // and now plus one day. Grouping on both the converted and the raw value means
                    // users with the same raw begin in different zones get separate checks.
                    var startCoreTimeGroup =
                        (from ds in dailySummaries
                         where ds.Rights >= UserRights.User && ds.WorkContract != WorkContract.Floating && ds.DailyEstimatedWorktime - (ds.DailyLeave + ds.DailySpecialLeave + ds.DailySick + ds.DailyTakenOvertime) > 0
                         where ds.BeginOfCoreTime.HasValue && ds.BeginOfCoreTime.Value.ConvertToLocalTimeZone(UserStub.GetTimeZoneInfo(ds.TimeZone)) > TimeHelper.Now()
                         where ds.BeginOfCoreTime.Value.ConvertToLocalTimeZone(UserStub.GetTimeZoneInfo(ds.TimeZone)) < TimeHelper.Now().AddDays(1)
                         group ds by
                             new
                             {
                                 Timer = ds.BeginOfCoreTime.Value.ConvertToLocalTimeZone(UserStub.GetTimeZoneInfo(ds.TimeZone)),
                                 ds.BeginOfCoreTime
                             }).ToList();

                    // The end checks use the same filters. The window test uses the converted end,
                    // but the Timer adds EndCoreTimeViolationDueTime: an end at 16:00 with a
                    // 15-minute due time gets Timer 16:15.
                    var endCoreTimeGroup =
                        (from ds in dailySummaries
                         where ds.Rights >= UserRights.User && ds.WorkContract != WorkContract.Floating && ds.DailyEstimatedWorktime - (ds.DailyLeave + ds.DailySpecialLeave + ds.DailySick + ds.DailyTakenOvertime) > 0
                         where ds.EndOfCoreTime.HasValue && ds.EndOfCoreTime.Value.ConvertToLocalTimeZone(UserStub.GetTimeZoneInfo(ds.TimeZone)) > TimeHelper.Now()
                         where ds.EndOfCoreTime.Value.ConvertToLocalTimeZone(UserStub.GetTimeZoneInfo(ds.TimeZone)) < TimeHelper.Now().AddDays(1)
                         group ds by
                             new
                             {
                                 Timer = ds.EndOfCoreTime.Value.ConvertToLocalTimeZone(UserStub.GetTimeZoneInfo(ds.TimeZone)) + AppSettings.EndCoreTimeViolationDueTime,
                                 ds.EndOfCoreTime
                             }).ToList();

                    // CoreTime keeps the raw, unconverted core-time value. Mail texts show it, and
                    // the end check takes its date from it.
                    if (startCoreTimeGroup.Any())
                        checks.AddRange(startCoreTimeGroup.Select(soc => new CoreTimeCheck
                        {
                            CheckTime = CheckTime.Start,
                            CustomerToken = config.CustomerToken,
                            Timer = soc.Key.Timer,
                            UserIds = soc.Select(u => u.UserId).ToList(),
                            Settings = mailSettings,
                            CoreTime = soc.Key.BeginOfCoreTime.Value
                        }));

                    if (endCoreTimeGroup.Any())
                        checks.AddRange(endCoreTimeGroup.Select(soc => new CoreTimeCheck
                        {
                            CheckTime = CheckTime.End,
                            CustomerToken = config.CustomerToken,
                            Timer = soc.Key.Timer,
                            UserIds = soc.Select(u => u.UserId).ToList(),
                            Settings = mailSettings,
                            CoreTime = soc.Key.EndOfCoreTime.Value
                        }));
                }
            }

            // Ascending Timer order lets DoWork process the checks by only ever sleeping forward.
            return checks.OrderBy(check => check.Timer);
        }

        protected internal void CheckStartCoreTimeViolations(CoreTimeCheck coreTimeCheck)
        {
            // If the tenant can no longer be found by its token, the check ends silently without
            // reporting.
            var config = MandantenConfigHandler.GetConfigurationByCustomerToken(coreTimeCheck.CustomerToken);
            if (config == null)
                return;

            using (new SingularMandantRegion(config))
            {
                IoC.TechLogService.LogInformation(GetType(), $"{coreTimeCheck.Timer.ToShortTimeString()}: Check {coreTimeCheck.CheckTime} core times for {coreTimeCheck.CustomerToken} by {coreTimeCheck.CoreTime.ToShortTimeString()} o'clock");
                var technicalUser = CreateTechnicalUser(config.CustomerToken);
                var result = false;
                string errorMsg = null;
                TpFault fault = null;

                var attendance = new List<ReportAttendanceDto>();

                // Attendance is loaded only for the users grouped into this check.
                ReportingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { attendance = s.GetUserAttendance(out fault, technicalUser, new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.JustAssigned, UserIds = coreTimeCheck.UserIds.ToArray() }); }); });
                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                {
                    ReportError(technicalUser, $"{nameof(CheckStartCoreTimeViolations)}.{nameof(IReportingService.GetUserAttendance)}", new Exception(errorMsg));
                    return;
                }

                // Users who have not yet joined by today are excluded. Because LogonTime >
                // BeginOfCoreTime is a lifted comparison, a missing logon time yields false, so a
                // user who never logged on counts only through the CoreTimeViolation state.
                // Example: begin 08:00 and logon 08:20 while InOffice is a violation, but logon
                // 07:55 is not.
                var violations =
                    attendance
                    .Where(u => u.BeginOfCoreTime != null && (u.DateOfJoining == null || TimeHelper.Today >= u.DateOfJoining)
                             && (u.AttendanceState == AttendanceState.CoreTimeViolation
                             || (u.LogonTime > u.BeginOfCoreTime && (u.AttendanceState == AttendanceState.Absent || u.AttendanceState == AttendanceState.Ill || u.AttendanceState == AttendanceState.InOffice))))
                    .Select(u => (IReportDailySummary)u.DailySummary)
                    .ToList();

                if (!violations.Any())
                {
                    IoC.TechLogService.LogInformation(GetType(), "Did not find any start core time violations.");
                    return;
                }

                IoC.TechLogService.LogInformation(GetType(), $"... found {violations.Count()} start core time violations.");

                // The three receiver branches are independent, so one check can mail a custom
                // address, managers and users together. The custom branch needs both the flag and
                // a non-empty address string.
                if (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.MailAddressFromSettings) && !string.IsNullOrEmpty(coreTimeCheck.Settings.MailCoreTimeViolationToCustomMailAddress))
                    MailViolationToCustomMailAddress(coreTimeCheck, technicalUser, violations);
                else
                    IoC.TechLogService.LogInformation(GetType(), "Did not send any violation to custom mail address, because no custom mail address is set.");

                // Either manager flag enables manager mails. Only PriorityManager is passed on to
                // GetManagers as the priority switch.
                if (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.Manager) || coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.PriorityManager))
                    MailViolationToManager(coreTimeCheck, technicalUser, violations, coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.PriorityManager));
                else
                    IoC.TechLogService.LogInformation(GetType(), "Did not send any violation to manager, because it's not selected in mail settings.");

                if (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.User))
                    MailViolationToUser(coreTimeCheck, technicalUser, violations);
                else
                    IoC.TechLogService.LogInformation(GetType(), "Did not send any violation to the user, because it's not selected in mail settings.");
            }
        }

        /// <summary>
        /// Sends one mail to every configured custom address. It lists all violations of the check,
        /// with the count in the title and an employee table in the body.
        /// </summary>
        private void MailViolationToCustomMailAddress(CoreTimeCheck check, TpAuthentication technicalUser, List<IReportDailySummary> violations)
        {
            var result = false;
            string errorMsg = null;
            TpFault fault = null;

            var title = string.Format(check.CheckTime == CheckTime.Start ? CoreTimes.ManagerLogonViolationTitle : CoreTimes.ManagerLogoffViolationTitle, violations.Count());
            var content = string.Format(check.CheckTime == CheckTime.Start ? CoreTimes.ManagerLogonViolationContent : CoreTimes.ManagerLogoffViolationContent, check.CoreTime.ToShortTimeString(), BuildEmployeeListCoreTime(check.CheckTime, violations));
            var mailAddresses = new List<PlainMailAddressDto>();

            foreach (var mailAddress in check.Settings.MailCoreTimeViolationToCustomMailAddress.Split(','))
            {
                mailAddresses.Add(new PlainMailAddressDto { MailAddressType = MailAddressType.To, MailAddress = mailAddress.Trim() });
            }

            // SendMail takes no fault out parameter, so fault stays null here and only result and
            // errorMsg reach the evaluation. A failure is only logged, not reported through
            // ReportError.
            MailingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { s.SendMail(technicalUser, title, content, new List<UserMailAddressDto>(), mailAddresses); }); });
            if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
            {
                IoC.TechLogService.LogError(GetType(), errorMsg);
            }
        }

        /// <summary>
        /// Sends one mail per group returned by GetManagers. The group key is the recipient user
        /// id, and the mail lists only the violations of the users that group covers.
        /// </summary>
        private void MailViolationToManager(CoreTimeCheck check, TpAuthentication technicalUser, List<IReportDailySummary> violations, bool priorityUser)
        {
            var violatedUserIds = violations.Select(u => u.UserId);
            var leadingUsersPerViolatedUser = GetManagers(technicalUser, violatedUserIds, priorityUser);

            // An empty result is only logged, and the loop below then sends nothing.
            if (!leadingUsersPerViolatedUser.Any())
                IoC.TechLogService.LogInformation(GetType(), "Did not find any leaders with proper rights or a valid email address.");

            foreach (var leadingUsers in leadingUsersPerViolatedUser)
            {
                // The join matches each violation's UserId to an entry's CoveredUserId. A manager
                // covering three of five violators therefore gets a mail that counts and lists
                // three.
                var violationPerSupervisor =
                        violations.Join(
                        leadingUsers,
                        ct => ct.UserId,
                        l => l.CoveredUserId,
                        (ct, l) => new { violation = ct, leadingUser = l }).ToList();

                var title = string.Format(check.CheckTime == CheckTime.Start ? CoreTimes.ManagerLogonViolationTitle : CoreTimes.ManagerLogoffViolationTitle, violationPerSupervisor.Count());
                var content = string.Format(check.CheckTime == CheckTime.Start ? CoreTimes.ManagerLogonViolationContent : CoreTimes.ManagerLogoffViolationContent, check.CoreTime.ToShortTimeString(), BuildEmployeeListCoreTime(check.CheckTime, violationPerSupervisor.Select(vbl => vbl.violation)));
                var mailAddresses = new List<UserMailAddressDto>
                {
                    new UserMailAddressDto
                    {
                        MailAddressType = MailAddressType.To,
                        UserId = leadingUsers.Key
                    }
                };

                var result = false;
                string errorMsg = null;

                MailingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { s.SendMail(technicalUser, title, content, mailAddresses, new List<PlainMailAddressDto>()); }); });
                if (!StaticServiceCallHelper.EvaluateFault(null, result, ref errorMsg))
                {
                    IoC.TechLogService.LogError(GetType(), errorMsg);
                }
            }
        }

        /// <summary>
        /// Sends each violating user a personal mail. Users without an email address are skipped
        /// with a warning, and the rest continue.
        /// </summary>
        protected internal void MailViolationToUser(CoreTimeCheck coreTimeCheck, TpAuthentication technicalUser, List<IReportDailySummary> violations)
        {
            foreach (var violation in violations)
            {
                // The address is only checked here. The mail itself is addressed by UserId below.
                if (string.IsNullOrEmpty(violation.Email))
                {
                    IoC.TechLogService.LogWarning(GetType(), $"Could not send violation to user {violation.SaveAsName} due to missing email address.");
                    continue;
                }

                var result = false;
                string errorMsg = null;

                var title = coreTimeCheck.CheckTime == CheckTime.Start ? CoreTimes.UserLogonViolationTitle : CoreTimes.UserLogoffViolationTitle;
                // The format arguments are the core time, the user's own logoff time for End
                // checks or logon time for Start checks (NotShownUp when missing), and the
                // ManagerIsInformed text when either manager flag is set, otherwise an empty
                // string.
                var content = string.Format(coreTimeCheck.CheckTime == CheckTime.Start ? CoreTimes.UserLogonViolationContent : CoreTimes.UserLogoffViolationContent, coreTimeCheck.CoreTime.ToShortTimeString(), coreTimeCheck.CheckTime == CheckTime.End ? (violation.LogoffTime?.ToShortTimeString()) ?? CoreTimes.NotShownUp : (violation.LogonTime?.ToShortTimeString()) ?? CoreTimes.NotShownUp,
                    (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.Manager) || coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.PriorityManager)) ? CoreTimes.ManagerIsInformed : string.Empty);
                var userMailAddresses = new List<UserMailAddressDto>
                {
                    new UserMailAddressDto
                    {
                        MailAddressType = MailAddressType.To,
                        UserId = violation.UserId
                    }
                };

                MailingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { s.SendMail(technicalUser, title.ToString(), content.ToString(), userMailAddresses, new List<PlainMailAddressDto>()); }); });
                if (!StaticServiceCallHelper.EvaluateFault(null, result, ref errorMsg))
                {
                    IoC.TechLogService.LogError(GetType(), errorMsg);
                }
            }
        }

        /// <summary>
        /// Renders the violators as a two-column table of name and logon or logoff time, with
        /// NotShownUp when the time is missing. XElement escapes the text, and an empty sequence
        /// yields "&lt;table /&gt;".
        /// </summary>
        protected internal string BuildEmployeeListCoreTime(CheckTime checkTime, IEnumerable<IReportDailySummary> users)
        {
            var list = new XElement("table");

            foreach (var user in users)
            {
                list.Add(new XElement("tr", new XElement("td", user.SaveAsName), new XElement("td", checkTime == CheckTime.End ? (user.LogoffTime?.ToShortTimeString()) ?? CoreTimes.NotShownUp : (user.LogonTime?.ToShortTimeString()) ?? CoreTimes.NotShownUp)));
            }

            return list.ToString();
        }

        /// <summary>
        /// Finds users who, at the end of the core time, still owe planned work and logged off
        /// early or not at all. Users currently in the office or on a business trip are dropped,
        /// and the rest go to the same receiver dispatch as the start check.
        /// </summary>
        protected internal void CheckEndCoreTimeViolations(CoreTimeCheck coreTimeCheck)
        {
            var config = MandantenConfigHandler.GetConfigurationByCustomerToken(coreTimeCheck.CustomerToken);
            if (config == null)
                return;

            using (new SingularMandantRegion(config))
            {
                IoC.TechLogService.LogInformation(GetType(), $"{coreTimeCheck.Timer.ToShortTimeString()}: Check {coreTimeCheck.CheckTime} core times for {coreTimeCheck.CustomerToken} by {coreTimeCheck.CoreTime.ToShortTimeString()} o'clock");
                var technicalUser = CreateTechnicalUser(config.CustomerToken);
                var result = false;
                string errorMsg = null;
                TpFault fault = null;

                var userSearch = new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.JustAssigned, UserIds = coreTimeCheck.UserIds.ToArray() };

                List<ReportDailySummaryDto> summaries = null;

                // From and to are the same date, CoreTime.Date, so only that day's summaries are
                // read.
                ReportingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { summaries = s.GetDailySummaries(out fault, technicalUser, coreTimeCheck.CoreTime.Date, coreTimeCheck.CoreTime.Date, userSearch); }); });
                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                {
                    ReportError(technicalUser, $"{nameof(CheckEndCoreTimeViolations)}.{nameof(IReportingService.GetDailySummaries)}", new Exception(errorMsg));
                    return;
                }

                // Unlike gathering, the time already worked counts against the estimate here. For
                // example, 8h estimated with 6h worked leaves 2h, and with an end of 16:00 and a
                // logoff at 15:00 or none it is a violation. With 8h worked the remainder is 0, so
                // the user is excluded even after leaving early.
                var violations =
                    summaries
                    .Where(s => s.User.DateOfJoining == null || TimeHelper.Today >= s.User.DateOfJoining)
                    .Where(s => s.DailyEstimatedWorktime - (s.DailyLeave + s.DailySpecialLeave + s.DailySick + s.DailyTakenOvertime + s.DailyWorktime) > 0)
                    .Where(s => s.EndOfCoreTime != null && (s.LogoffTime == null || s.LogoffTime < s.EndOfCoreTime))
                    .Cast<IReportDailySummary>()
                    .ToList();

                if (!violations.Any())
                {
                    IoC.TechLogService.LogInformation(GetType(), "Did not find any end core time violations.");
                    return;
                }

                var attendance = new List<ReportAttendanceDto>();
                var violatedUserIds = violations.Select(v => v.UserId).ToArray();

                // The second query asks attendance only for the users that are still candidates.
                ReportingService.Invoke(s => { result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => { attendance = s.GetUserAttendance(out fault, technicalUser, new UserSearchDto { UsePaging = false, UserFiltering = UserFiltering.JustAssigned, UserIds = violatedUserIds }); }); });
                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                {
                    ReportError(technicalUser, $"{nameof(CheckStartCoreTimeViolations)}.{nameof(IReportingService.GetUserAttendance)}", new Exception(errorMsg));
                    return;
                }

                // The join returns the same summary instances, so Except removes exactly the users
                // now InOffice or on a BusinessTrip. Except also drops any duplicate summaries.
                violations = violations.Except(violations.Join(attendance.Where(a => a.AttendanceState == AttendanceState.InOffice || a.AttendanceState == AttendanceState.BusinessTrip), v => v.UserId, a => a.UserId, (v, a) => v)).ToList();

                // If every candidate is still present, nothing is sent.
                if (!violations.Any())
                {
                    IoC.TechLogService.LogInformation(GetType(), "Did not find any end core time violations.");
                    return;
                }

                IoC.TechLogService.LogInformation(GetType(), $"... found {violations.Count()} end core time violations.");

                if (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.MailAddressFromSettings) && !string.IsNullOrEmpty(coreTimeCheck.Settings.MailCoreTimeViolationToCustomMailAddress))
                    MailViolationToCustomMailAddress(coreTimeCheck, technicalUser, violations);
                else
                    IoC.TechLogService.LogInformation(GetType(), "Did not send any violation to custom mail address, because no custom mail address is set.");

                if (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.Manager) || coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.PriorityManager))
                    MailViolationToManager(coreTimeCheck, technicalUser, violations, coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.PriorityManager));
                else
                    IoC.TechLogService.LogInformation(GetType(), "Did not send any violation to manager, because it's not selected in mail settings.");

                if (coreTimeCheck.Settings.MailCoreTimeViolation.HasFlag(MailReceiver.User))
                    MailViolationToUser(coreTimeCheck, technicalUser, violations);
                else
                    IoC.TechLogService.LogInformation(GetType(), "Did not send any violation to the user, because it's not selected in mail settings.");
            }
        }

        /// <summary>
        /// One scheduled check for one tenant and core-time moment, built during gathering and
        /// consumed when its Timer is reached.
        /// </summary>
        protected internal class CoreTimeCheck
        {
            public string CustomerToken { get; set; }

            /// <summary>
            /// The local time at which the check becomes due, converted to the users' zone. End
            /// checks already have the end due time added.
            /// </summary>
            public DateTime Timer { get; set; }

            public CheckTime CheckTime { get; set; }

            /// <summary>
            /// The users whose core time matches this moment. The start check queries attendance
            /// for exactly these ids, and the end check queries summaries for them.
            /// </summary>
            public List<Guid> UserIds { get; set; }

            /// <summary>
            /// The mail settings as loaded at gathering time. A change made later takes effect only
            /// from the next daily run.
            /// </summary>
            public AutomatedMailsDto Settings { get; set; }

            /// <summary>
            /// The raw, unconverted core-time value. It is shown in mails and, for End checks,
            /// supplies the day to query.
            /// </summary>
            public DateTime CoreTime { get; set; }
        }

        /// <summary>
        /// Chooses between the start-of-core-time and end-of-core-time check, and selects the
        /// matching mail texts.
        /// </summary>
        protected internal enum CheckTime
        {
            Start,
            End
        }
    }
}
