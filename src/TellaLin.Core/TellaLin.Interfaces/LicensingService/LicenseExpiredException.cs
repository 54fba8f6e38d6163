/*
 * Localized exception with a fixed text and no placeholders, looked up under its type name with
 * MESSAGE passed as the default.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.LicensingService
{
    /// <summary>
    /// Exception to throw when maintenance has expired.
    /// </summary>
    public class LicenseExpiredException : LocalizedException
    {
        private const string MESSAGE = "Your license has been expired. You'll be downgraded to only view your data.";

        public LicenseExpiredException() : base(typeof(LicenseExpiredException), MESSAGE)
        { }
    }
}
