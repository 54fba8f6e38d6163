// Stand-in for the vendor's licence registration server (not rebuilt here): compiled into TellaLin.Core
// in place of the generated service client; it refuses every registration.
using System;

namespace TellaLin.Business.LicensingService
{
    public class LicensingServiceClient : IDisposable
    {
        public LicensingServiceClient(string endpointConfigurationName)
        {
        }

        public RegistrationResultDto RegisterLicense(RegistrationDto registration, string locale)
        {
            return new RegistrationResultDto { Result = RegistrationResult.Error, Error = "The licence registration server is not available." };
        }

        public void Dispose()
        {
        }
    }
}
