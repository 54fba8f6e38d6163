/*
 * Runs once a day to block users whose leaving date was yesterday and to restore default rights
 * for users whose joining date is today, across every tenant database. GatherFireAndHireChecks
 * scans each distinct connection string and collects FireHireCheck entries tagged with a customer
 * token. DoWork groups these by token and hands each group to DoFireAndHire. DoFireAndHire changes
 * the rights on the collected DTOs, saves them in one batch, then loads the tenant's mail settings
 * and sends notices. Every remote call goes through Invoke, SecuredWebCall and EvaluateFault, and
 * a failed call stops or skips the current step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MoreLinq;
using Ninject;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Mails;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Web.Infrastructure;
using FireHireResources = TellaLin.Update.Resources.FireHire;
using ITpAuthenticationService = TellaLin.Core.Wcf.Client.AuthenticationService.ITpAuthenticationService;

namespace TellaLin.Update.Services
{
    public class FireAndHireTimer : ServiceTimerBase
    {
        /// <summary>
        /// The first run is derived from AppSettings.FireAndHireCheckTime through CalcDueTime, and
        /// the period is fixed at one day. The three service delegates are resolved from the IoC
        /// kernel once, here, and are reused for every run.
        /// </summary>
        public FireAndHireTimer(AppSettings appSettings, Func<bool> serviceHostStarted, IMandantenConfigHandler mandantenConfigHandler) : base(appSettings, CalcDueTime(appSettings.FireAndHireCheckTime), TimeSpan.FromDays(1), serviceHostStarted)
        {
            MandantenConfigHandler = mandantenConfigHandler;
            AuthenticationService = IoC.Kernel.Get<AuthenticationServiceDelegate>();
            ConfigurationService = IoC.Kernel.Get<ConfigurationServiceDelegate>();
            UserProfileService = IoC.Kernel.Get<UserProfileServiceDelegate>();
        }


        /// <summary>
        /// Used two ways: to enumerate all tenant configurations while gathering, and to resolve a
        /// single customer token back to its configuration while applying changes.
        /// </summary>
        private IMandantenConfigHandler MandantenConfigHandler { get; }

        private AuthenticationServiceDelegate AuthenticationService { get; }

        private ConfigurationServiceDelegate ConfigurationService { get; }

        private UserProfileServiceDelegate UserProfileService { get; }


        /// <summary>
        /// Does nothing until the service host reports started. A failure while gathering is logged
        /// and leaves the list empty, so nothing is changed on that run. Each customer group runs
        /// in its own try block, so an exception in one tenant is logged and the remaining tenants
        /// are still processed.
        /// </summary>
        protected override void DoWork(object state)
        {
            if (!ServiceHostStarted)
            {
                return;
            }

            using (new CultureContext(AppSettings.CultureInfo))
            {
                // Starts as an empty list so the loop below does nothing if gathering throws.
                List<FireHireCheck> fireHireChecks = new List<FireHireCheck>();

                try
                {
                    fireHireChecks = GatherFireAndHireChecks();
                }
                catch (Exception e)
                {
                    IoC.TechLogService.LogException(GetType(), e);
                }

                // Checks for tokens A, A, B produce two calls: one with both A checks and one with
                // the B check. Each tenant's rights are therefore saved in a single batch.
                foreach (IGrouping<string, FireHireCheck> customerFireHireChecks in fireHireChecks.GroupBy(h => h.CustomerToken))
                {
                    try
                    {
                        DoFireAndHire(customerFireHireChecks.Key, customerFireHireChecks.ToList());
                    }
                    catch (Exception e)
                    {
                        IoC.TechLogService.LogException(GetType(), e);
                    }
                }
            }
        }

        /// <summary>
        /// Returns silently if the token no longer maps to a configuration. Mail is sent only after
        /// the rights have been saved successfully. The three mail channels are checked
        /// independently, so any combination of them can be sent.
        /// </summary>
        private void DoFireAndHire(string customerToken, List<FireHireCheck> fireHireChecks)
        {
            IMandantenConfiguration mandantenConfiguration = MandantenConfigHandler.GetConfigurationByCustomerToken(customerToken);
            if (mandantenConfiguration == null)
            {
                return;
            }

            // Scopes all service calls below to this tenant's configuration.
            using (new SingularMandantRegion(mandantenConfiguration))
            {
                IoC.TechLogService.LogInformation(GetType(), "Do fire and hire in " + customerToken);

                TpAuthentication technicalUser = CreateTechnicalUser(mandantenConfiguration.CustomerToken);

                foreach (FireHireCheck fireHireCheck in fireHireChecks)
                {
                    switch (fireHireCheck.WhatToDo)
                    {
                        case FireHire.Fire:
                            IoC.TechLogService.LogInformation(GetType(), "... Fire " + fireHireCheck.User.SaveAsName);
                            // The change is made on the same DTO instance held by the check. The
                            // later mails read UserRights from it to choose the fired or hired
                            // label.
                            fireHireCheck.User.UserRights = UserRights.Blocked;
                            break;
                        case FireHire.Hire:
                            IoC.TechLogService.LogInformation(GetType(), "... Hire " + fireHireCheck.User.SaveAsName);
                            fireHireCheck.User.UserRights = UserRights.Default;
                            break;
                    }
                }

                bool result = false;
                string errorMsg = null;
                TpFault fault = null;

                // A single call saves the rights of every user in the group. On failure the error
                // is reported and the method returns before any mail is sent.
                UserProfileService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => s.SaveUserProfileRights(out fault, technicalUser, fireHireChecks.Select(u => u.User).ToList())));
                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                {
                    ReportError(technicalUser, nameof(DoFireAndHire) + "." + nameof(IUserProfileService.SaveUserProfileRights), new Exception(errorMsg));
                    return;
                }

                AutomatedMailsDto mailSettings = null;

                // mailSettings is assigned inside the lambda and is dereferenced below only after
                // EvaluateFault accepts the call.
                ConfigurationService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => mailSettings = s.LoadMailSettings(out fault, technicalUser)));
                if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                {
                    ReportError(technicalUser, nameof(DoFireAndHire) + "." + nameof(IConfigurationService.LoadMailSettings), new Exception(errorMsg));
                    return;
                }

                // Both conditions must hold: the custom-address flag is set and the address string
                // is non-empty. A set flag with an empty address falls through to the log message.
                if (mailSettings.MailFireAndHire.HasFlag(MailReceiver.MailToCustomMailAddress) && !string.IsNullOrEmpty(mailSettings.MailFireAndHireToCustomMailAddress))
                {
                    MailFireAndHireToCustomMailAddress(mailSettings, technicalUser, fireHireChecks);
                }
                else
                {
                    IoC.TechLogService.LogInformation(GetType(), $"Did not send any fire/hire to custom mail address, because no custom mail address is set.");
                }

                if (mailSettings.MailFireAndHire.HasFlag(MailReceiver.MailToUser))
                {
                    MailFireAndHireToUser(technicalUser, fireHireChecks);
                }
                else
                {
                    IoC.TechLogService.LogInformation(GetType(), $"Did not send any fire/hire to user, because it's not selected in mail settings.");
                }

                // Either leader flag triggers the manager mail. priorityUser is true whenever
                // MailToLeader is set, even if MailToCreatorOrLeader is also set; only
                // MailToCreatorOrLeader on its own passes false.
                if (mailSettings.MailFireAndHire.HasFlag(MailReceiver.MailToLeader) || mailSettings.MailFireAndHire.HasFlag(MailReceiver.MailToCreatorOrLeader))
                {
                    MailFireAndHireToManager(technicalUser, fireHireChecks, mailSettings.MailFireAndHire.HasFlag(MailReceiver.MailToLeader));
                }
                else
                {
                    IoC.TechLogService.LogInformation(GetType(), $"Did not send any fire/hire to manager, because it's not selected in mail settings.");
                }
            }
        }

        /// <summary>
        /// Sends one mail per check, addressed by user id rather than by plain address. Title and
        /// body come from resources selected by WhatToDo. A failed send is only logged, and the
        /// loop carries on with the next user.
        /// </summary>
        private void MailFireAndHireToUser(TpAuthentication technicalUser, List<FireHireCheck> fireHireChecks)
        {
            foreach (FireHireCheck fireHireCheck in fireHireChecks)
            {
                string title = fireHireCheck.WhatToDo == FireHire.Fire ? FireHireResources.FireUserTitle : FireHireResources.HireUserTitle;
                string content = fireHireCheck.WhatToDo == FireHire.Fire ? FireHireResources.FireUserContent : FireHireResources.HireUserContent;
                List<UserMailAddressDto> mailAddresses = new List<UserMailAddressDto>
                {
                    new UserMailAddressDto
                    {
                        MailAddressType = MailAddressType.TO,
                        UserId = fireHireCheck.User.Id
                    }
                };

                bool result = false;
                string errorMsg = null;

                MailingService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => s.SendMail(technicalUser, title, content, mailAddresses, new List<PlainMailAddressDto>())));
                // SendMail has no fault output, so null is passed and the outcome depends on
                // result and errorMsg alone.
                if (!StaticServiceCallHelper.EvaluateFault(null, result, ref errorMsg))
                {
                    IoC.TechLogService.LogError(GetType(), errorMsg);
                }
            }
        }

        /// <summary>
        /// Each group returned by GetManagers is mailed to the id in its key, and the body lists
        /// only the checked users covered by that group. When no groups come back, only an
        /// informational line is logged and no mail is sent.
        /// </summary>
        private void MailFireAndHireToManager(TpAuthentication technicalUser, List<FireHireCheck> fireHireChecks, bool priorityUser)
        {
            IEnumerable<Guid> userIds = fireHireChecks.Select(u => u.User.Id);
            List<IGrouping<Guid, LeadingUserDto>> leaders = GetManagers(technicalUser, userIds, priorityUser);

            if (!leaders.Any())
            {
                IoC.TechLogService.LogInformation(GetType(), $"Did not find any leaders with proper rights or a valid email address.");
            }

            foreach (IGrouping<Guid, LeadingUserDto> leader in leaders)
            {
                // This is an inner join from check user id to CoveredUserId. With checks for U1
                // and U2, and a group covering only U2, the list holds only U2. If two entries in
                // one group cover the same user, that user appears twice.
                List<(FireHireCheck check, LeadingUserDto leader)> checkList = fireHireChecks.Join(leader, ct => ct.User.Id, l => l.CoveredUserId, (ct, l) => (ct, l)).ToList();
                string title = FireHireResources.FireHireTitle;
                string content = string.Format(FireHireResources.FireAndHireContent, BuildEmployeeListFireAndHire(checkList.Select(check => check.check.User)));
                List<UserMailAddressDto> mailAddresses = new List<UserMailAddressDto>
                {
                    new UserMailAddressDto
                    {
                        MailAddressType = MailAddressType.TO,
                        UserId = leader.Key
                    }
                };

                bool result = false;
                string errorMsg = null;

                MailingService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => s.SendMail(technicalUser, title, content, mailAddresses, new List<PlainMailAddressDto>())));
                if (!StaticServiceCallHelper.EvaluateFault(null, result, ref errorMsg))
                {
                    IoC.TechLogService.LogError(GetType(), errorMsg);
                }
            }
        }

        /// <summary>
        /// Sends a single mail listing every fired and hired user to all custom addresses at once.
        /// A failure is logged and not reported.
        /// </summary>
        private void MailFireAndHireToCustomMailAddress(AutomatedMailsDto automatedMailsDto, TpAuthentication technicalUser, List<FireHireCheck> fireHireChecks)
        {
            bool result = false;
            string errorMsg = null;
            TpFault fault = null;

            string title = FireHireResources.FireHireTitle;
            string content = string.Format(FireHireResources.FireAndHireContent, BuildEmployeeListFireAndHire(fireHireChecks.Select(check => check.User)));
            List<PlainMailAddressDto> mailAddresses = new List<PlainMailAddressDto>();
            foreach (string mail in automatedMailsDto.MailFireAndHireToCustomMailAddress.Split(','))
            {
                mailAddresses.Add(new PlainMailAddressDto
                {
                    MailAddressType = MailAddressType.TO,
                    MailAddress = mail.Trim()
                });
            }

            MailingService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => s.SendMail(technicalUser, title, content, new List<UserMailAddressDto>(), mailAddresses)));
            // fault is never assigned by SendMail and stays null here.
            if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
            {
                IoC.TechLogService.LogError(GetType(), errorMsg);
            }
        }

        /// <summary>
        /// Builds a table with one row per user: the save-as name, then the fired label if
        /// UserRights is Blocked or the hired label otherwise. Text is added as XElement content,
        /// so it is escaped. Empty input returns an empty table element.
        /// </summary>
        protected internal string BuildEmployeeListFireAndHire(IEnumerable<UserProfileRightsDto> users)
        {
            XElement xTable = new XElement("table");
            foreach (UserProfileRightsDto user in users)
            {
                XElement xTr = new XElement("tr");
                xTr.Add(new XElement("td", user.SaveAsName));
                xTr.Add(new XElement("td", user.UserRights == UserRights.Blocked ? FireHireResources.FiredState : FireHireResources.HiredState));
                xTable.Add(xTr);
            }

            return xTable.ToString();
        }

        /// <summary>
        /// DistinctBy on connection string keeps the first configuration for each database. Tenants
        /// that share a database are scanned once, and their checks carry that first
        /// configuration's token. For each database, three calls load users, rights and sensitive
        /// data. If any call fails, the error is reported and that database is skipped with
        /// continue, while the others still run.
        /// </summary>
        protected internal List<FireHireCheck> GatherFireAndHireChecks()
        {
            List<FireHireCheck> res = new List<FireHireCheck>();

            foreach (IMandantenConfiguration config in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(m => m.ConnectionString))
            {
                using (SingularMandantRegion smr = new SingularMandantRegion(config))
                {
                    IoC.TechLogService.LogInformation(GetType(), "Gather fire and hire for " + config.CustomerToken);

                    TpAuthentication technicalUser = CreateTechnicalUser(config.CustomerToken);
                    bool result = false;
                    string errorMsg = null;
                    TpFault fault = null;
                    List<UserProfileDto> users = new List<UserProfileDto>();

                    // Paging is turned off so every user comes back in one list, and blocked users
                    // are included in the search.
                    AuthenticationService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => users = s.SearchAuthorizedUsers(out fault, technicalUser, new UserSearchDto
                    {
                        UsePaging = false,
                        UserFiltering = UserFiltering.IncludingBlocked
                    })));
                    if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                    {
                        ReportError(technicalUser, nameof(GatherFireAndHireChecks) + "." + nameof(ITpAuthenticationService.SearchAuthorizedUsers), new Exception(errorMsg));
                        continue;
                    }

                    List<UserProfileRightsDto> rights = null;

                    // The rights and sensitive data are loaded for exactly the ids returned by the
                    // search above.
                    UserProfileService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => rights = s.LoadUserProfileRights(out fault, technicalUser, users.Select(u => u.Id).ToList())));
                    if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                    {
                        ReportError(technicalUser, nameof(GatherFireAndHireChecks) + "." + nameof(IUserProfileService.LoadUserProfileRights), new Exception(errorMsg));
                        continue;
                    }

                    List<UserProfileSensitiveDto> sensitives = null;

                    UserProfileService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall(s, out errorMsg, () => sensitives = s.LoadUserProfileSensitive(out fault, technicalUser, users.Select(u => u.Id).ToList())));
                    if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                    {
                        ReportError(technicalUser, nameof(GatherFireAndHireChecks) + "." + nameof(IUserProfileService.LoadUserProfileSensitive), new Exception(errorMsg));
                        continue;
                    }

                    // Rights and sensitive records are paired by Id, so a user missing from either
                    // list is dropped. A fire candidate has a non-negative rights value and a
                    // leaving date equal to yesterday. For example, a leaving date of the 9th is
                    // matched by the run on the 10th.
                    List<(UserProfileRightsDto right, UserProfileSensitiveDto sensitive)> fireTill = rights.Join(sensitives, r => r.Id, s => s.Id, (right, sensitive) => (right, sensitive)).Where(u => ((int)u.right.UserRights) >= 0 && u.sensitive.DateOfLeaving != null && u.sensitive.DateOfLeaving == TimeHelper.Today.AddDays(-1)).ToList();
                    // A hire candidate has a raw rights value of exactly -5 or -10 and a joining
                    // date equal to today. Because fire requires a value of zero or more, no user
                    // can be both a fire and a hire candidate.
                    List<(UserProfileRightsDto right, UserProfileSensitiveDto sensitive)> hireFrom = rights.Join(sensitives, r => r.Id, s => s.Id, (right, sensitive) => (right, sensitive)).Where(u => (((int)u.right.UserRights) == -5 || ((int)u.right.UserRights) == -10) && u.sensitive.DateOfJoining != null && u.sensitive.DateOfJoining == TimeHelper.Today).ToList();

                    // The rights DTO itself is stored in the check so that DoFireAndHire can
                    // change it and save it back.
                    res.AddRange(fireTill.Select(e => new FireHireCheck { CustomerToken = config.CustomerToken, User = e.right, WhatToDo = FireHire.Fire }));
                    res.AddRange(hireFrom.Select(e => new FireHireCheck { CustomerToken = config.CustomerToken, User = e.right, WhatToDo = FireHire.Hire }));
                }
            }

            return res;
        }


        // ReSharper disable once IdentifierTypo
        protected internal enum FireHire
        {
            Fire,
            Hire
        }

        /// <summary>
        /// Carries one user's pending change. CustomerToken drives the grouping in DoWork, WhatToDo
        /// selects the new rights and mail texts, and User is the DTO that is changed and saved.
        /// </summary>
        protected internal class FireHireCheck
        {
            public string CustomerToken { get; set; }

            public FireHire WhatToDo { get; set; }

            public UserProfileRightsDto User { get; set; }
        }
    }
}
