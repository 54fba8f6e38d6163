using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using PrilaVia.Utils.IoC;
using TellaLin.Cloud;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Sanity;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.WcfClient
{
    [Collection("Kernel")]
    public class WcfClientTests
    {
        /// <summary>Binds the client services against one tenant whose base address is baseUrl.</summary>
        private static void InitClient(string baseUrl)
        {
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToConstant(new FatClientMandantenConfiguration { ApplicationBaseUrl = baseUrl });
            if (!IoC.Kernel.IsRegistered<HolidayServiceDelegate>())
            {
                new ServiceLocator().InitServiceBindings(ClientSetting.Intranet);
            }
        }

        [Fact]
        public void DelegateCallReachesServiceHostedOnLoopback()
        {
            CoreServiceSetup.InitWithNewDatabase();
            var host = CoreServiceSetup.Host<HolidayServiceImpl, TellaLin.Core.Services.HolidayService.IHolidayService>("/Api/TpHolidays.svc", out var baseUrl);
            try
            {
                InitClient(baseUrl);
                TpFault fault = null;
                List<CountryDto> countries = null;
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => countries = s.GetCountries(out fault, CoreServiceSetup.LogOn("anna")), throwException: true);

                Assert.True(fault == null, fault?.Message);
                Assert.NotEmpty(countries);

                // The newer callers' settings go the same way.
                countries = null;
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => countries = s.GetCountries(out fault, CoreServiceSetup.LogOn("anna")), ClientSetting.AbsoluteTimeoutIn15Minutes, true);
                Assert.NotEmpty(countries);
            }
            finally
            {
                host.Close();
            }
        }

        [Fact]
        public void SanityCheckReportsServiceThatIsDown()
        {
            InitClient("http://127.0.0.1:9");

            var check = new ApiSanityService().EvaluateSanity(ClientSetting.Intranet).First();

            Assert.False(string.IsNullOrEmpty(check.Error));
        }

        [Fact]
        public void CloudSyncPushesTimeEntriesAndPullsThemBack()
        {
            using (var server = new TpCloudSyncServer.CloudSyncServer())
            {
                var service = TellaLin.Tests.Controls.MobileDeviceBindingTests.CloudSyncServiceAt(server.Url);
                var device = new ConnectedDeviceDto { Id = Guid.NewGuid(), DeviceConnectionId = Guid.NewGuid() };
                var entry = new TimeEntrySaveDto { Id = Guid.NewGuid(), Description = "pushed", LogonTime = new DateTime(2024, 5, 2, 8, 0, 0), LogoffTime = new DateTime(2024, 5, 2, 12, 0, 0) };

                service.PushDataToCloud(new List<ConnectedDeviceDto> { device }, new SyncedCloudDataDto { TimeEntries = new List<TimeEntrySaveDto> { entry } });
                var pulled = service.PullDataFromCloud(device);

                var back = Assert.Single(pulled.TimeEntries);
                Assert.Equal(entry.Id, back.Id);
                Assert.Equal("pushed", back.Description);
                Assert.Equal(entry.LogoffTime, back.LogoffTime);
            }
        }
    }
}
