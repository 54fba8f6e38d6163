/*
 * Localized license exception. The key is passed first, so licensedFor "A" and key "K" read "The
 * license K could not be validated for A".
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.LicensingService
{
    public class ApplicationLicenseException : LocalizedException
    {
        private const string MESSAGE = "The license {0} could not be validated for {1}";

        public ApplicationLicenseException(string licensedFor, string licenseKey)
            : base(typeof(ApplicationLicenseException), MESSAGE, licenseKey, licensedFor) { }
    }
}
