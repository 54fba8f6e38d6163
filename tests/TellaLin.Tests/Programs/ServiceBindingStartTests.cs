using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The service-binding starts of the main client, the Studio and Synchronize, each followed by a
    /// call through a delegate it bound. Their own services go over named pipes, which a Mono client
    /// cannot call, so the call takes the HTTP transport to a core service hosted on loopback.
    /// </summary>
    [Collection("Kernel")]
    public class ServiceBindingStartTests : IDisposable
    {
        public ServiceBindingStartTests()
        {
            CoreServiceSetup.InitWithNewDatabase();
            UnbindClients();
        }

        /// <summary>Leaves no client bindings of a start behind; the other tests bind their own.</summary>
        public void Dispose() => UnbindClients();

        /// <summary>InitServiceBindings binds once per kernel: the bindings of an earlier start go first.</summary>
        private static void UnbindClients()
        {
            var clientTypes = typeof(ServiceLocator).Assembly.GetTypes().Where(t => t.Namespace != null && t.Namespace.StartsWith("TellaLin.Core.Wcf.Client")
                && (t.Name.EndsWith("ServiceDelegate") || typeof(ICommunicationObject).IsAssignableFrom(t) && t.IsClass));
            foreach (var type in clientTypes.Concat(new[] { typeof(ITpServiceConfiguration), typeof(TellaLin.Core.Services.Config.ITpServiceConfiguration), typeof(TpAuthentication) }))
            {
                Ninjects.Kernel.Unbind(type);
            }
        }

        private static void UseTenant(string baseUrl) =>
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(new FatClientMandantenConfiguration { ApplicationBaseUrl = baseUrl });

        /// <summary>Runs a program's host start; an address it cannot resolve would leave it waiting for ever.</summary>
        private static void Started(System.Action start) => Assert.True(Task.Run(start).Wait(TimeSpan.FromSeconds(60)), "the start did not complete");

        /// <summary>
        /// The start binds the main client's own registry for the service configurations, in a domain of its own: here
        /// it would meet the server's (ServerTests) and leave the configurations two to choose from.
        /// </summary>
        [Fact]
        public void MainClientStartBindsItsServicesAndReachesAHostedOne()
        {
            var tests = typeof(ServiceBindingStartTests).Assembly.Location;
            AppDomain.CreateDomain("main client start", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests), ConfigurationFile = tests + ".config" })
                .DoCallBack(MainClientStart);
        }

        private static void MainClientStart()
        {
            CoreServiceSetup.InitWithNewDatabase();
            var host = CoreServiceSetup.Host<HolidayServiceImpl, TellaLin.Core.Services.HolidayService.IHolidayService>("/Api/TpHolidays.svc", out var baseUrl);
            try
            {
                UseTenant(baseUrl);
                Started(TellaLin.TelviLia.Core.TpClientServiceLocator.Init);

                // The client's own services are addressed on this machine.
                Assert.Equal("net.pipe", TellaLin.TelviLia.Core.TpClientServiceHoster.AuthenticationServiceBaseAddress.Scheme);
                TpFault fault = null;
                List<CountryDto> countries = null;
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => countries = s.GetCountries(out fault, CoreServiceSetup.LogOn("anna")), ClientSetting.Intranet, true);
                Assert.True(fault == null, fault?.Message);
                Assert.NotEmpty(countries);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void StudioStartHostsItsServicesAndReachesAHostedOne()
        {
            var host = CoreServiceSetup.Host<CommonTaskServiceImpl, TellaLin.Core.Services.TaskService.ICommonTaskService>("/Api/TpTasks.svc", out var baseUrl);
            try
            {
                UseTenant(baseUrl);
                Started(() =>
                {
                    TellaLin.Studio.Core.RentaVioServiceLocator.Init();
                    TellaLin.Studio.Core.RentaVioServiceHoster.Start();
                });

                TpFault fault = null;
                List<TaskDto> tasks = null;
                IoC.Kernel.Get<CommonTaskServiceDelegate>()(s => tasks = s.GetActiveCommonTasks(out fault, CoreServiceSetup.LogOn("anna")), ClientSetting.Intranet, true);
                Assert.True(fault == null, fault?.Message);
                Assert.NotNull(tasks);
            }
            finally
            {
                TellaLin.Studio.Core.RentaVioServiceHoster.Stop();
                host.Close();
            }
        }

        [Fact]
        public void SynchronizeStartHostsItsServicesAndReachesAHostedOne()
        {
            var host = CoreServiceSetup.Host<ProjectServiceImpl, TellaLin.Core.Services.ProjectService.IProjectService>("/Api/TpProjects.svc", out var baseUrl);
            try
            {
                UseTenant(baseUrl);
                Started(() =>
                {
                    TellaLin.Synchronize.Core.MelneTixServiceLocator.Init();
                    TellaLin.Synchronize.Core.MelneTixServiceHoster.Start();
                });

                TpFault fault = null;
                List<ProjectDto> projects = null;
                IoC.Kernel.Get<ProjectServiceDelegate>()(s => projects = s.SearchActiveProjects(out fault, CoreServiceSetup.LogOn("anna"), new ProjectSearchDto()), ClientSetting.Intranet, true);
                Assert.True(fault == null, fault?.Message);
                Assert.NotNull(projects);
            }
            finally
            {
                TellaLin.Synchronize.Core.MelneTixServiceHoster.Stop();
                host.Close();
            }
        }
    }
}
