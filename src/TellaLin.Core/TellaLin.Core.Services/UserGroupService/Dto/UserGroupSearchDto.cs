/*
 * Search criteria for user groups, including paging from PagingContextDto. The service converts it
 * with ToUserGroupSearch before querying.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [Serializable]
    [DataContract]
    public class UserGroupSearchDto : PagingContextDto
    {
        [DataMember]
        public List<Role> AllowedAuthorizations { get; set; }

        [DataMember]
        public bool EnrichWithMembers { get; set; }

        [DataMember]
        public List<Guid> GroupIds { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        /// <summary>
        /// SearchCoveredUserGroups applies coverage for this single type when the converted search
        /// carries no GroupTypes list.
        /// </summary>
        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public TpAuthentication IdentityAuthorization { get; set; }
    }
}
