/*
 * Extends TpFault with an AuthenticationFailure reason, and TpFault declares it a known type, so
 * it can be deserialized wherever a TpFault is expected.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable]
    [DataContract]
    public class TpAuthenticationFault : TpFault
    {
        public TpAuthenticationFault() { }

        [DataMember]
        public AuthenticationFailure Failure { get; set; }
    }
}
