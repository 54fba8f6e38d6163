/*
 * Once a day, resets the rights of the IT support user to a fixed set in every mandant database.
 * The base timer gets a first due time from CalcDueTime(SupportResetTime) and a one-day period.
 * For each distinct connection string, DoWork opens a mandant region, creates a technical user,
 * and calls SaveUserProfileRights through the user profile service. Failures are reported per
 * mandant.
 */
using System;
using System.ServiceModel;
using MoreLinq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using PrilaVia.Utils.IoC;

namespace TellaLin.Update.Services
{
    public class SupportResetTimer : ServiceTimerBase
    {
        public SupportResetTimer(AppSettings appSettings, Func<bool> serviceHostStarted, IMandantenConfigHandler mandantenConfigHandler) : base(appSettings, CalcDueTime(appSettings.SupportResetTime), TimeSpan.FromDays(1), serviceHostStarted)
        {
            MandantenConfigHandler = mandantenConfigHandler;
            UserProfileService = IoC.Kernel.Get<UserProfileServiceDelegate>();
        }

        private IMandantenConfigHandler MandantenConfigHandler { get; }
        private UserProfileServiceDelegate UserProfileService { get; }

        protected override void DoWork(object state)
        {
            if (!ServiceHostStarted) return;

            try
            {
                // Mandants sharing a connection string point at the same database, so DistinctBy
                // makes sure each database is updated once.
                foreach (var config in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(m=>m.ConnectionString))
                {
                    using (var region = new SingularMandantRegion(config))
                    {
                        IoC.TechLogService.LogInformation(GetType(), "Reset IT Support for " + config.CustomerToken);
                        // perform operations for every mandant's database
                        var technicalUser = CreateTechnicalUser(config.CustomerToken);

                        // These locals are filled from inside the lambda: fault and errorMsg
                        // through out parameters, and result by assignment in the closure.
                        TpFault fault = null;
                        string errorMsg = null;
                        bool result = false;
                        UserProfileService.Invoke(s => result = StaticServiceCallHelper.SecuredWebCall((ICommunicationObject)s, out errorMsg, () => s.SaveUserProfileRights(out fault, technicalUser, new System.Collections.Generic.List<UserProfileRightsDto>{ 
                                new UserProfileRightsDto
                                {
                                    // The saved flags are Default, NFC_Tag_Terminal, User and
                                    // Employer combined.
                                    Id = Core.Services.AuthenticationService.InternalAuthentication.IT_SUPPORT_ID,
                                    UserRights = UserRights.Default
                                    | UserRights.NFC_Tag_Terminal
                                    | UserRights.User
                                    | UserRights.Employer                           
                                }
                            })));
                        // A failed call is reported and the loop moves on to the next mandant,
                        // while an exception thrown anywhere ends the whole pass at the outer
                        // catch.
                        if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                        {
                            ReportError(technicalUser, nameof(SupportResetTimer) + "." + nameof(DoWork), new Exception(errorMsg));
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(), ex);
            }
        }

    }
}
