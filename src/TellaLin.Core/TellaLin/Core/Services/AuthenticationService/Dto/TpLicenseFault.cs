/*
 * Authentication fault for licensing problems: Message and FaultType come from the exception, the
 * given LicensingState is kept and serialized, and Failure stays UnexpectedException.
 */
using System;
using System.Runtime.Serialization;

using TellaLin.Module.Infrastructure.LicensingService;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable, DataContract]
    public class TpLicenseFault : TpAuthenticationFault
    {
        public TpLicenseFault(Exception licenseException, LicensingState state) : base(licenseException)
        {
            LicensingState = state;
        }

        [DataMember]
        public LicensingState LicensingState { get; private set; }
    }
}
