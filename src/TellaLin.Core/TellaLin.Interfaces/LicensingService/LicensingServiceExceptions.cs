/*
 * Exception types for the licensing service, each deriving from TellaLinException and taking its
 * message text from the ExceptionResources entry of the same name.
 */
using System;

namespace TellaLin.Interfaces.LicensingService
{
    [Serializable]
    public class AutomaticLicensingException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// The user string fills placeholder 0 of the resource format; string.Format writes a null
        /// user as an empty string.
        /// </summary>
        public AutomaticLicensingException(string user)
            : base(string.Format(ExceptionResources.AutomaticLicensingException, user))
        {
        }
    }

    [Serializable]
    public class LicenseRegistrationException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        /// <summary>
        /// error is typed object, so string.Format writes it through its own ToString, whatever
        /// kind of value the caller passes.
        /// </summary>
        public LicenseRegistrationException(object error)
            : base(string.Format(ExceptionResources.LicenseRegistrationException, error))
        {
        }
    }

    [Serializable]
    public class WrongProductLineLicenseException : TellaLin.Module.Infrastructure.Core.TellaLinException
    {
        public WrongProductLineLicenseException()
            : base(ExceptionResources.WrongProductLineLicenseException)
        {
        }
    }
}
