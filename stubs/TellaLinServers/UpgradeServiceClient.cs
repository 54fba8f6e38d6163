// Stand-in for the vendor's upgrade offer server (not rebuilt here): compiled into TellaLin.Core in place
// of the generated service client; it refuses every request.
using System;
using System.Collections.Generic;

namespace TellaLin.Business.UpgradeService
{
    public class UpgradeServiceClient : IDisposable
    {
        public UpgradeServiceClient(string endpointConfigurationName)
        {
        }

        public UpgradeOfferResultDto GetUpgradeOffer(UpgradeOfferSenderDto sender, string locale, List<ApplicationLicenseDto> licenses)
        {
            return new UpgradeOfferResultDto { Result = OfferResult.Error, Error = "The upgrade server is not available." };
        }

        public void Dispose()
        {
        }
    }
}
