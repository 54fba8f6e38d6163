using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using PrilaVia.Utils.IoC;
using TellaLin.Cloud;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SyncService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.Sanity;
using TellaLin.Core.Wcf.Client.WCF;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using Xunit;

namespace TellaLin.Tests.WcfClient
{
    [Collection("Kernel")]
    public class WcfClientTests
    {
        /// <summary>Binds the client services against one tenant whose base address is baseUrl.</summary>
        private static void InitClient(string baseUrl)
        {
            var tenant = new MandantenConfiguration { ApplicationBaseUrl = baseUrl, CustomerToken = "test" };
            IoC.Kernel.Rebind<IMandantenConfiguration>().ToMethod(c => tenant);
            if (!IoC.Kernel.IsRegistered<HolidayServiceDelegate>())
            {
                new ServiceLocator().InitServiceBindings(ClientSetting.Intranet);
            }
        }

        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
        private class HolidayService : TellaLin.Core.Services.HolidayService.IHolidayService
        {
            public List<TellaLin.Core.Services.HolidayService.Dto.CountryDto> GetCountries(out TpFault fault, TpAuthentication authentication)
            {
                fault = null;
                return new List<TellaLin.Core.Services.HolidayService.Dto.CountryDto>();
            }

            public void SaveCountries(out TpFault fault, TpAuthentication authentication, List<TellaLin.Core.Services.HolidayService.Dto.CountryDto> countries)
            {
                fault = countries.Count == 0 ? new TpFault("no countries") : null;
            }

            public DateTime Sanity(out TpFault fault)
            {
                fault = null;
                return new DateTime(2024, 5, 1);
            }
        }

        [Fact]
        public void DelegateCallReachesServiceHostedOnLoopback()
        {
            var baseUrl = "http://127.0.0.1:" + new Random().Next(20000, 30000);
            var host = new ServiceHost(new HolidayService());
            host.AddServiceEndpoint(typeof(TellaLin.Core.Services.HolidayService.IHolidayService), new BasicHttpBinding(), baseUrl + "/Api/TpHolidays.svc");
            host.Open();
            try
            {
                InitClient(baseUrl);
                var serverTime = DateTime.MinValue;
                TpFault fault = null;
                TpFault saveFault = null;
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => serverTime = s.EndSanity(out fault, s.BeginSanity(null, null)), throwException: true);
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => saveFault = s.EndSaveCountries(s.BeginSaveCountries(null, new List<TellaLin.Core.Services.HolidayService.Dto.CountryDto>(), null)), throwException: true);

                Assert.Null(fault);
                Assert.Equal(new DateTime(2024, 5, 1), serverTime);
                Assert.Equal("no countries", saveFault.Message);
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
                var service = new CloudSyncService();
                var client = (TpCloudSync.TpSyncServiceClient)typeof(CloudSyncService).GetProperty("SyncService", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(service);
                client.Endpoint.Address = new EndpointAddress(server.Url);
                client.Endpoint.Binding = WcfServiceProvider<TpCloudSync.TpSyncServiceClient>.CreateBinding(new Uri(server.Url));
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
