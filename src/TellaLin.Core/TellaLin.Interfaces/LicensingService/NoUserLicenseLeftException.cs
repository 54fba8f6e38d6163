/*
 * Localized exception with two forms: one names only the user, the other also names the
 * application keys.
 */
using System.Security.Permissions;
using TellaLin.Interfaces.Exceptions;

namespace TellaLin.Interfaces.LicensingService
{
    public class NoUserLicenseLeftException : LocalizedException
    {
        private const string MESSAGE = "No license left registering {0}.";

        public NoUserLicenseLeftException(string user)
            : base(typeof(NoUserLicenseLeftException), MESSAGE, user)
        { }

        /// <summary>
        /// Placeholder {1} is the second argument, so user "U" and keys "K" read "No license of K
        /// left registering U."
        /// </summary>
        public NoUserLicenseLeftException(string user, string applicationKeys)
            : base(typeof(NoUserLicenseLeftException), "No license of {1} left registering {0}.", user, applicationKeys)
        { }
    }
}
