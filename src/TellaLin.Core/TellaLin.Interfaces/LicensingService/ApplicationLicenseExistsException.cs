/*
 * Localized exception whose placeholders take licensedFor and then licenseCode, in parameter
 * order, so "A" and "K" name A first and key K second.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.LicensingService
{
    /// <summary>
    /// Exception to throw when the license already exists.
    /// </summary>
    public class ApplicationLicenseExistsException : LocalizedException
    {
        private const string MESSAGE = "The application license for {0} with the key {1} does already exists.";

        public ApplicationLicenseExistsException(string licensedFor, string licenseCode)
            : base(typeof(ApplicationLicenseExistsException), MESSAGE, licensedFor, licenseCode)
        { }
    }
}
