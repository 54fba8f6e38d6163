/*
 * License fault that takes the exception's message, type and inner chain through the TpFault
 * exception constructor and adds a licensing state, set here or by deserialization.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Module.Infrastructure.LicensingService;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable]
    [DataContract]
    public class TpLicenseFault : TpFault
    {
        public TpLicenseFault(Exception licenseException, LicensingState state)
            : base(licenseException)
        {
            LicensingState = state;
        }

        [DataMember]
        public LicensingState LicensingState { get; private set; }
    }
}
