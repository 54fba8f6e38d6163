/*
 * Checks the client-side service delegates against a holiday service hosted on loopback, and that
 * the API sanity check reports an error for a service that does not answer. ClientHost hosts the
 * service for the test, and the delegate resolved from the kernel runs the lambda on a service
 * proxy.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using TellaLin.Core.Services;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.Sanity;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Tests.CoreServices;
using Xunit;

namespace TellaLin.Tests.WcfClient
{
    [Collection("Kernel")]
    public class WcfClientTests
    {
        [Fact]
        public void DelegateCallReachesServiceHostedOnLoopback()
        {
            CoreServiceSetup.InitWithNewDatabase();
            using (CoreServiceSetup.ClientHost<HolidayServiceImpl, TellaLin.Core.Services.HolidayService.IHolidayService>("/Api/TpHolidays.svc"))
            {
                TpFault fault = null;
                List<CountryDto> countries = null;
                // The first call passes only throwException; a non-empty country list shows that
                // the call reached the hosted service.
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => countries = s.GetCountries(out fault, CoreServiceSetup.LogOn("anna")), throwException: true);

                Assert.True(fault == null, fault?.Message);
                Assert.NotEmpty(countries);

                // The newer callers' settings go the same way.
                countries = null;
                // The same delegate, this time with a client setting in front of the flag.
                IoC.Kernel.Get<HolidayServiceDelegate>()(s => countries = s.GetCountries(out fault, CoreServiceSetup.LogOn("anna")), ClientSetting.AbsoluteTimeoutIn15Minutes, true);
                Assert.NotEmpty(countries);
            }
        }

        [Fact]
        public void SanityCheckReportsServiceThatIsDown()
        {
            // Binds the client to an address where the test expects nothing to listen, so the
            // first check must carry an error text.
            CoreServiceSetup.BindClient("http://127.0.0.1:9");

            var check = new ApiSanityService().EvaluateSanity(ClientSetting.Intranet).First();

            Assert.False(string.IsNullOrEmpty(check.Error));
        }

    }
}
