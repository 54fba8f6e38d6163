/*
 * Once a day, this timer recalculates monthly summaries for every distinct database among the
 * configured mandants. It covers users who have an active month and are active today. The base
 * class schedules DoWork for the next RecalcSummaryTime and then every 24 hours. For each mandant,
 * a technical user built from its customer token first searches for the summaries to update, then
 * asks the summary service to recalculate all summaries of exactly those users. An exception
 * aborts the remaining mandants of that run and is only logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using MoreLinq.Extensions;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using Mandant = TellaLin.Core.Wcf.Client.Mandant;

namespace TellaLin.Update.Services
{
    public class RecalcSummaryTimer : ServiceTimerBase
    {
        #region Constructor
        /// <summary>
        /// CalcDueTime turns the configured time of day into the delay until its next occurrence.
        /// With RecalcSummaryTime 03:00 and a start at 22:00, the first run happens after 5 hours.
        /// </summary>
        public RecalcSummaryTimer(AppSettings appSettings, Func<bool> serviceHostStarted,
            IMandantenConfigHandler mandantenConfigHandler)
            : base(appSettings, CalcDueTime(appSettings.RecalcSummaryTime), TimeSpan.FromDays(1), serviceHostStarted)
        {
            MandantenConfigHandler = mandantenConfigHandler;
            SummaryService = IoC.Kernel.Get<SummaryServiceDelegate>();
        }
        #endregion

        private IMandantenConfigHandler MandantenConfigHandler { get; }
        private SummaryServiceDelegate SummaryService { get; }
        #region Timer
        protected override void DoWork(object state)
        {
            if (!ServiceHostStarted) return;
            try
            {
                // Configs that share a connection string are handled once, using the first such
                // config and its customer token, so one database is recalculated only once per
                // run.
                foreach (var mConfig in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(m => m.ConnectionString))
                {
                    // The region is disposed at the end of each iteration, including on the
                    // continue path, so one mandant's scope does not carry into the next config.
                    using (new Mandant.SingularMandantRegion(mConfig))
                    {
                        IoC.TechLogService.LogInformation(GetType(), "Recalc summary for " + mConfig.CustomerToken);
                        MonthlySummarySearchDto searchDto = new MonthlySummarySearchDto
                        {
                            UserFiltering = UserFiltering.UsersActiveToday,
                            LastCalculationTime = TimeHelper.Today,
                            TimeFrameFiltering = TimeFrameFiltering.MonthActive
                        };
                        TpAuthentication technicalUser = CreateTechnicalUser(mConfig.CustomerToken);
                        bool result = false;
                        string errorMsg = null;
                        List<MonthlySummaryDto> summariesToUpdate = null;
                        SummaryService.Invoke(s =>
                        {
                            result = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                            {
                                summariesToUpdate = s.SearchMonthlySummaries(out _, technicalUser, searchDto);
                            });
                        });
                        // A failed search is only logged. summariesToUpdate then stays null, and
                        // the check below skips this mandant.
                        if (!result)
                        {
                            IoC.TechLogService.LogError(GetType(), "Error finding summaries for recalculation at " + mConfig.CustomerToken + ": " + errorMsg);
                        }
                        if (summariesToUpdate is null || !summariesToUpdate.Any())
                            continue;

                        foreach (var user in summariesToUpdate.Select(s => s.User))
                            IoC.TechLogService.LogInformation(GetType(), "Recalc user " + user.SaveAsName);

                        // Paging is off so the recalculation covers every user found, and
                        // SelectedUsers restricts it to exactly these ids.
                        UserSearchDto userFilter = new UserSearchDto
                        {
                            UsePaging = false,
                            UserFiltering = UserFiltering.SelectedUsers,
                            UserIds = summariesToUpdate.Select(s => s.User.Id).ToArray()
                        };
                        TpFault fault = null;
                        SummaryService.Invoke(s =>
                        {
                            result = ((ICommunicationObject)s).SecuredWebCall(out errorMsg, () =>
                            {
                                fault = s.ReCalculateAllSummaries
                                    (technicalUser, userFilter, TimeHelper.Today);
                            });
                        });
                        // A fault or a failed call is logged through ReportError, and processing
                        // continues with the next mandant.
                        if (!StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg))
                        {
                            ReportError(technicalUser, "RecalcSummaryTimer.DoWork", new Exception(errorMsg));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                IoC.TechLogService.LogException(GetType(), exc);
            }
        }

        #endregion	
    }
}
