/*
 * TpAuthentication subtype carrying a validated permission list, an OpenID provider and a user id;
 * TpAuthentication's matching constructor turns the list back into a Permissions set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable]
    [DataContract]
    public class ValidatedAuthenticationDto : TpAuthentication
    {
        /// <summary>
        /// Copies only the base fields, so ValidatedPermissions stays null.
        /// </summary>
        public ValidatedAuthenticationDto(TpAuthentication copy) : base(copy) { }
        public ValidatedAuthenticationDto()
        {
        }

        [DataMember(Order = 380)]
        public List<string> ValidatedPermissions { get; set; }

        [DataMember(Order = 530)]
        public string OpenIdProvider { get; set; }

        [DataMember(Order = 530)]
        public Guid UserId { get; set; }
    }
}
