/*
 * Data contract pairing a required user filtering mode with an optional array of user ids.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [DataContract]
    public class UserFilterDto
    {
        [DataMember(IsRequired = true)]
        public UserFiltering UserFiltering { get; set; }

        [DataMember]
        public Guid[] UserIds { get; set; }
    }
}
