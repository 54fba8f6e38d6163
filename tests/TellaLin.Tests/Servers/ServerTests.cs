/*
 * Tests the server's controllers, tenant lookup and summary timer in-process, calling them
 * directly rather than over HTTP. Each test binds a new MandantenConfigHandler into the IoC kernel
 * with TenantHandler and adds tenants to it. Dispose puts the kernel back: it drops the
 * HttpContext, releases the authentication built with this handler and rebinds the previous
 * handler. The MachineSettings captured at construction then restores the tenant file and
 * TellaLin.ini for the other classes of the "Kernel" collection. RecordingSummaryService is a
 * RealProxy that answers the timer's ISummaryService calls and records which users it
 * recalculates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Controllers;
using TellaLin.AppServer.Models;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Update;
using TellaLin.Update.Services;
using Xunit;

namespace TellaLin.Tests.Servers
{
    /// <summary>
    /// Sharing the "Kernel" collection keeps xUnit from running this class in parallel with the
    /// other classes that change the same IoC kernel and machine files.
    /// </summary>
    [Collection("Kernel")]
    public class ServerTests : IDisposable
    {
        // The tenants of the other test classes' hosts come back after each test here.
        private readonly IMandantenConfigHandler previousHandler = IoC.Kernel.IsRegistered<IMandantenConfigHandler>() ? IoC.Kernel.Get<IMandantenConfigHandler>() : null;
        // The machine's tenant list (each test adds a tenant) and TellaLin.ini come back as found after each test.
        private readonly MachineSettings found = new MachineSettings();

        /// <summary>
        /// The kernel is restored first and the files last, so nothing rebuilt from the kernel
        /// during the restore reads a half-restored tenant file.
        /// </summary>
        public void Dispose()
        {
            System.Web.HttpContext.Current = null;
            IoC.Kernel.Unbind<System.Web.HttpContextBase>();
            // The core services' authentication keeps the tenant handler it was built with.
            if (IoC.Kernel.IsRegistered<TellaLin.Module.Infrastructure.Core.IInternalAuthentication>())
                IoC.Kernel.Release(IoC.Kernel.Get<TellaLin.Module.Infrastructure.Core.IInternalAuthentication>());
            if (previousHandler == null)
                IoC.Kernel.Unbind<IMandantenConfigHandler>();
            else
                IoC.Kernel.Rebind<IMandantenConfigHandler>().ToConstant(previousHandler);
            found.Dispose();
        }

        private static IMandantenConfigHandler TenantHandler()
        {
            // Reads and writes the machine's tenant file, so tenants already configured on the
            // machine are visible to it as well.
            var handler = new MandantenConfigHandler(new PrilaVia.Utils.JsonFileHandler(), null);
            // Controllers and services that resolve IMandantenConfigHandler from the kernel get
            // this instance.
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

            // JsonResult.Data is an anonymous object, so Errors is read by reflection; an empty
            // list means the tenant was accepted.
            Assert.Empty((IEnumerable<object>)added.Data.GetType().GetProperty("Errors").GetValue(added.Data));
            Assert.Equal(token, handler.GetConfigurationByCustomerToken(token).CustomerToken);
            // The page stores SQL Server tenants; the check runs against a SQLite file here.
            var sqlite = TellaLin.Business.Factory.DatabaseProvider.CreateConnection();
            sqlite.TpDatabaseType = TellaLin.Module.Infrastructure.DatabaseProvider.TpDatabaseType.Sqlite;
            sqlite.DatabaseFile = db;
            // The connection string on the handler's configuration is overwritten so that
            // EvalIntegrity opens the SQLite file.
            handler.GetConfigurationByCustomerToken(token).ConnectionString = sqlite.ConnectionString;
            TellaLin.Business.Factory.DatabaseProvider.CreateDatabase(sqlite);
            using (var persister = new PrilaVia.Data.SqlitePersister())
            {
                persister.Connect(db);
                // After the rename, TP_CUSTOMERS is missing from the schema, which the integrity
                // check must report.
                persister.Execute("ALTER TABLE TP_CUSTOMERS RENAME TO TP_CUSTOMERS_OLD");
            }
            var integrity = (DatabaseIntegrityModel)((PartialViewResult)controller.EvalIntegrity(token)).Model;
            Assert.Null(integrity.Exception);
            var core = integrity.ModuleIntegrity.Single(m => m.ModuleKey == "TpCoreDb").IntegrityInfos;
            // Only non-optimal entries are compared, and there must be exactly one: TP_CUSTOMERS
            // as a missing table.
            Assert.Equal(new[] { ("TP_CUSTOMERS", TellaLin.Module.Infrastructure.DatabaseProvider.IntegrityState.MissingTable) }, core.Where(i => i.State != TellaLin.Module.Infrastructure.DatabaseProvider.IntegrityState.Optimal).Select(i => (i.TableName, i.State)));
        }

        [Fact]
        public void Tenants_on_one_host_that_differ_by_path_each_get_their_own_requests()
        {
            var handler = TenantHandler();
            var token = "p" + Guid.NewGuid().ToString("N").Substring(0, 8);
            handler.AddMandantenConfigurationToJsonFile(new MandantenConfiguration(token + "a", "http://127.0.0.1:8089/" + token + "a/CoreServices", "sqlite", "a.sqlite", "", ""));
            handler.AddMandantenConfigurationToJsonFile(new MandantenConfiguration(token + "b", "http://127.0.0.1:8089/" + token + "b/CoreServices", "sqlite", "b.sqlite", "", ""));

            // The two URLs differ only in the a/b path segment, so the lookup must match on the
            // path and return b, not a.
            Assert.Equal(token + "b", handler.GetMandantenConfigByUrl(new Uri("http://127.0.0.1:8089/" + token + "b/CoreServices/Api/TpTimeEntries.svc")).CustomerToken);
        }

        [Fact]
        public void Recalc_summary_timer_recalculates_the_summaries_of_each_tenant()
        {
            TellaLin.AppServer.MvcApplication.GlobalInitialization();
            // Registers AppSettings so the kernel can supply it to the timer below.
            AppSettings.Register();
            var handler = TenantHandler();
            var token = "r" + Guid.NewGuid().ToString("N").Substring(0, 8);
            handler.AddMandantenConfigurationToJsonFile(new MandantenConfiguration(token, "http://127.0.0.1:8089/" + token, "sqlite", Path.Combine(Path.GetTempPath(), token + ".sqlite"), "", ""));
            var user = new UserProfileDto { Id = Guid.NewGuid(), SaveAsName = "Anna" };
            var recalculated = new List<Guid>();
            var summaries = RecordingSummaryService.Create(user, recalculated);
            // The delegate hands the proxy straight to each call, so no service channel is opened.
            IoC.Kernel.Rebind<SummaryServiceDelegate>().ToConstant(new SummaryServiceDelegate((call, client, _) => call(summaries)));

            using (var timer = new RecalcSummaryTimer(IoC.Kernel.Get<AppSettings>(), () => true, handler))
            {
                // DoWork is private and runs one pass here, with null state, instead of waiting
                // for the timer to fire.
                typeof(RecalcSummaryTimer).GetMethod("DoWork", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(timer, new object[] { null });
            }

            // One recalculation of the user is expected per distinct connection string, in order.
            // For example, the new tenant plus two machine tenants sharing one database give two
            // distinct strings, so the expected list is [user.Id, user.Id].
            Assert.Equal(handler.GetAllMandantenConfigs().Select(m => m.ConnectionString).Distinct().Select(_ => user.Id), recalculated);
        }

        /// <summary>The summary service as the timer sees it: one summary to recalculate, recalculations recorded.</summary>
        private sealed class RecordingSummaryService : RealProxy, IRemotingTypeInfo
        {
            private readonly UserProfileDto user;
            private readonly List<Guid> recalculated;

            /// <summary>
            /// The base constructor makes the transparent proxy present itself as ISummaryService.
            /// </summary>
            private RecordingSummaryService(UserProfileDto user, List<Guid> recalculated) : base(typeof(ISummaryService))
            {
                this.user = user;
                this.recalculated = recalculated;
            }

            public static ISummaryService Create(UserProfileDto user, List<Guid> recalculated) => (ISummaryService)new RecordingSummaryService(user, recalculated).GetTransparentProxy();

            /// <summary>
            /// IRemotingTypeInfo requires this name, which reports the proxy as ISummaryService.
            /// </summary>
            public string TypeName { get; set; } = typeof(ISummaryService).FullName;

            /// <summary>The timer closes the channel behind the service (ICommunicationObject) after each call.</summary>
            public bool CanCastTo(Type fromType, object o) => fromType == typeof(ISummaryService) || fromType == typeof(System.ServiceModel.ICommunicationObject);

            /// <summary>
            /// Dispatches on the method name, because every call on the transparent proxy arrives
            /// here as a message.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                switch (call.MethodName)
                {
                    case nameof(ISummaryService.SearchMonthlySummaries):
                        // The list is the return value; the out-argument array leaves the first
                        // slot null and echoes the call's second and third arguments, and 3 is its
                        // length.
                        return new ReturnMessage(new List<MonthlySummaryDto> { new MonthlySummaryDto { User = user } }, new object[] { null, call.Args[1], call.Args[2] }, 3, call.LogicalCallContext, call);
                    case nameof(ISummaryService.ReCalculateAllSummaries):
                        // Records the user ids from the UserSearchDto, which is the second
                        // argument; the test compares them afterwards.
                        recalculated.AddRange(((UserSearchDto)call.Args[1]).UserIds);
                        return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                    case nameof(System.ServiceModel.ICommunicationObject.Close):
                        return new ReturnMessage(null, null, 0, call.LogicalCallContext, call);
                }
                // Any other method throws, so a call the timer was not expected to make fails the
                // test.
                throw new NotSupportedException(call.MethodName);
            }
        }
    }
}
