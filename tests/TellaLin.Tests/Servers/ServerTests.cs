using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Controllers;
using TellaLin.AppServer.Models;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Update;
using TellaLin.Update.Services;
using Xunit;

namespace TellaLin.Tests.Servers
{
    public class ServerTests
    {
        private static IMandantenConfigHandler TenantHandler()
        {
            var handler = new MandantenConfigHandler(new PrilaVia.Utils.JsonFileHandler(), null);
            IoC.Kernel.Rebind<IMandantenConfigHandler>().ToConstant(handler);
            return handler;
        }

        [Fact]
        public void Database_controller_adds_a_tenant_and_checks_its_integrity()
        {
            TellaLin.AppServer.MvcApplication.GlobalInitialization();
            var handler = TenantHandler();
            var token = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var db = Path.Combine(Path.GetTempPath(), token + ".sqlite");
            var controller = new DatabaseController();

            var added = (JsonResult)controller.AddDatabaseConfiguration(new Dictionary<string, DatabaseConfigurationModel>
            {
                { token, new DatabaseConfigurationModel { Token = token, ApplicationUrl = "http://127.0.0.1:8089/" + token, SqlServer = "sqlite", Database = db, UserName = "", Password = "" } }
            });

            Assert.Empty((IEnumerable<object>)added.Data.GetType().GetProperty("Errors").GetValue(added.Data));
            Assert.Equal(token, handler.GetConfigurationByCustomerToken(token).CustomerToken);
            var integrity = (DatabaseIntegrityModel)((PartialViewResult)controller.EvalIntegrity(token)).Model;
            Assert.Null(integrity.Exception);
            Assert.Contains(integrity.ModuleIntegrity, m => m.ModuleKey == "TpCoreDb");
        }

        [Fact]
        public void Account_controller_refuses_a_wrong_password()
        {
            TellaLin.AppServer.MvcApplication.GlobalInitialization();
            var controller = new AccountController(null);

            var result = controller.LogOn(new LogonModel { Password = "wrong password" }, null);

            Assert.IsType<ViewResult>(result);
            Assert.False(controller.ModelState.IsValid);
        }

        [Fact]
        public void Recalc_summary_timer_recalculates_the_summaries_of_each_tenant()
        {
            UpdateProviderSetup.Init();
            var handler = TenantHandler();
            var token = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
            handler.AddMandantenConfigurationToJsonFile(new MandantenConfiguration(token, "http://127.0.0.1:8089/" + token, "sqlite", Path.Combine(Path.GetTempPath(), token + ".sqlite"), "", ""));
            var user = new UserProfileDto { Id = Guid.NewGuid(), SaveAsName = "Anna" };
            var recalculated = new List<Guid>();
            var summaries = new RecordingSummaryService(user, recalculated);
            IoC.Kernel.Rebind<SummaryServiceDelegate>().ToConstant(new SummaryServiceDelegate((call, client, _) => call(summaries)));

            using (var timer = new RecalcSummaryTimer(IoC.Kernel.Get<AppSettings>(), () => true, handler))
            {
                typeof(RecalcSummaryTimer).GetMethod("DoWork", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(timer, new object[] { null });
            }

            Assert.Equal(new[] { user.Id }, recalculated);
        }

        /// <summary>The summary service as the timer sees it: one summary to recalculate, recalculations recorded.</summary>
        private sealed class RecordingSummaryService : TellaLin.Core.Wcf.Client.SummaryService.ISummaryService
        {
            private readonly UserProfileDto user;
            private readonly List<Guid> recalculated;

            public RecordingSummaryService(UserProfileDto user, List<Guid> recalculated)
            {
                this.user = user;
                this.recalculated = recalculated;
            }

            public List<MonthlySummaryDto> SearchMonthlySummaries(out TpFault fault, TpAuthentication authentication, MonthlySummarySearchDto searchDto)
            {
                fault = null;
                return new List<MonthlySummaryDto> { new MonthlySummaryDto { User = user } };
            }

            public TpFault ReCalculateAllSummaries(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate)
            {
                recalculated.AddRange(userFilter.UserIds);
                return null;
            }

            public IAsyncResult BeginLoadAllMonthlySummaries(TpAuthentication authentication, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public List<MonthlySummaryDto> EndLoadAllMonthlySummaries(out TpFault fault, IAsyncResult result) => throw new NotSupportedException();
            public List<DailySummaryDto> LoadDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate) => throw new NotSupportedException();
            public MonthlySummaryDto LoadMonthlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate) => throw new NotSupportedException();
            public IAsyncResult BeginLoadTimeAccounts(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public List<TimeAccountDto> EndLoadTimeAccounts(out TpFault fault, IAsyncResult result) => throw new NotSupportedException();
            public YearlySummaryDto LoadYearlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate) => throw new NotSupportedException();
            public IAsyncResult BeginReCalculateAllSummaries(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public void EndReCalculateAllSummaries(out TpFault fault, IAsyncResult result) => throw new NotSupportedException();
            public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public DateTime EndSanity(out TpFault fault, IAsyncResult result) => throw new NotSupportedException();
            public MonthlySummaryDto SaveMonthlySummary(out TpFault fault, TpAuthentication authentication, MonthlySummarySaveDto summary) => throw new NotSupportedException();
            public IAsyncResult BeginSaveMonthlySummary(TpAuthentication authentication, MonthlySummarySaveDto summary, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public MonthlySummaryDto EndSaveMonthlySummary(out TpFault fault, IAsyncResult result) => throw new NotSupportedException();
            public IAsyncResult BeginSaveYearlySummary(TpAuthentication authentication, YearlySummarySaveDto summary, AsyncCallback callback, object asyncState) => throw new NotSupportedException();
            public YearlySummaryDto EndSaveYearlySummary(out TpFault fault, IAsyncResult result) => throw new NotSupportedException();
        }
    }
}
