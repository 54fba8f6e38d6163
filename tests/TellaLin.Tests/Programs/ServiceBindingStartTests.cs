using System;
using System.Linq;
using System.ServiceModel;
using System.Threading.Tasks;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.Programs
{
    /// <summary>
    /// The service-binding starts of the Studio and Synchronize (the main client's is in StartTests): their hosts
    /// open, and the authentication they bind for their calls. Their own services go over named pipes, which a
    /// Mono client cannot call.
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

        /// <summary>Runs a program's start; it returns once all its hosts are open, and an address it cannot resolve would leave it waiting for ever.</summary>
        private static void Started(System.Action start)
        {
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(new FatClientMandantenConfiguration());
            // The programs' App sets the UI culture (the language of the logon) before the start; the calls carry it.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
            Assert.True(Task.Run(start).Wait(TimeSpan.FromSeconds(60)), "the start did not complete");
        }

        /// <summary>Their calls carry the program's origin and the tenant's token.</summary>
        [Theory]
        [InlineData("TellaLin.Studio", "TellaLin.Studio.Core.RentaVio", "CreateNewAuthentication", "Studio")]
        [InlineData("TellaLin.Synchronize", "TellaLin.Synchronize.Core.MelneTix", "Authentication", "Sync")]
        public void StartHostsItsServicesAndSignsItsCalls(string program, string core, string authentication, string origin)
        {
            var locator = Type.GetType(core + "ServiceLocator, " + program);
            var hoster = Type.GetType(core + "ServiceHoster, " + program);
            try
            {
                Started(() =>
                {
                    locator.GetMethod("Init").Invoke(null, null);
                    hoster.GetMethod("Start").Invoke(null, null);
                });

                var signed = (TpAuthentication)locator.GetProperty(authentication).GetValue(null);
                Assert.Equal(origin, signed.Origin);
                Assert.Equal(IoC.Kernel.Get<IMandantenConfiguration>().CustomerToken, signed.CustomerToken);
            }
            finally
            {
                hoster.GetMethod("Stop").Invoke(null, null);
            }
        }
    }
}
