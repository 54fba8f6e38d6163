using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox;
using TellaLin.Datafox.Entities;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Wcf.Client;
using TellaLin.TelviLia.Controls.Core;
using TellaLin.Wpf.Common.UI.Configuration;
using Xunit;
using static TellaLin.Tests.CoreServices.CoreServiceSetup;

namespace TellaLin.Tests.Programs
{
    /// <summary>The main client's terminal screens' service delegate, bound as the client's start binds it.</summary>
    public class MainClientTerminalTests
    {
        [Fact]
        public void BoundDatafoxDelegateAddsATerminalByHandAndFindsItInTheDeviceOverview()
        {
            // The start's bindings set the transport every later call defaults to; they are made in a domain of their own
            // (left loaded: Mono can crash later in code the domains shared once it is unloaded).
            var tests = typeof(MainClientTerminalTests).Assembly.Location;
            AppDomain.CreateDomain("main client", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(tests), ConfigurationFile = tests + ".config" })
                .DoCallBack(AddTerminalThroughTheStartBindings);
        }

        private static void AddTerminalThroughTheStartBindings()
        {
            // StartUp.InitializeClientHost up to the WPF application (business layer, core services and their mappings on a new
            // database), but for ClientFactory.InitBindings, whose services name WPF types Mono cannot load.
            InitWithNewDatabase();
            ClientRegistry.InitBindings();
            TellaLin.TelviLia.Core.TpClientServiceLocator.Init();

            // The terminal service as TpClientServiceHoster hosts it, on HTTP (Mono's WCF client cannot call over net.pipe); the client reaches it as it reaches a server.
            var baseUrl = FreeLoopbackAddress();
            var host = new ServiceHost(typeof(DataFoxService), new Uri(baseUrl + "/Api/TpDatafox.svc"));
            host.Open();
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(new FatClientMandantenConfiguration { ApplicationBaseUrl = baseUrl });
            try
            {
                var datafox = IoC.Kernel.Get<DatafoxServiceDelegate>();
                TpFault fault = null;
                DeviceDto added = null;
                List<DeviceDto> overview = null;
                datafox(s => added = s.AddDeviceManually(out fault, LogOn("anna"), new DeviceDto { Description = "Eingang", SerialNr = "4711", Connection = "127.0.0.1", DeviceType = DeviceType.Evo, IpConnectionType = IpConnectionType.Active }), ClientSetting.Intranet, true);
                Assert.True(fault == null, fault?.Message);
                // The add dialog sends address and port as "address:port"; a terminal on its own port is stored and shown with it.
                DeviceDto onOwnPort = null;
                datafox(s => onOwnPort = s.AddDeviceManually(out fault, LogOn("anna"), new DeviceDto { Description = "Lager", SerialNr = "4712", Connection = "127.0.0.1:9001", DeviceType = DeviceType.Evo, IpConnectionType = IpConnectionType.LegacyPolling }), ClientSetting.Intranet, true);
                Assert.True(fault == null, fault?.Message);
                datafox(s => overview = s.LoadDeviceOverview(out fault, LogOn("anna")), ClientSetting.Intranet, true);

                Assert.True(fault == null, fault?.Message);
                Assert.Contains(overview, d => d.Id == added.Id && d.SerialNr == "4711" && d.Description == "Eingang");
                Assert.Contains(overview, d => d.Id == added.Id && d.Connection == "127.0.0.1:8000");
                Assert.Contains(overview, d => d.Id == onOwnPort.Id && d.Connection == "127.0.0.1:9001");
            }
            finally
            {
                host.Close();
            }
        }
    }
}
