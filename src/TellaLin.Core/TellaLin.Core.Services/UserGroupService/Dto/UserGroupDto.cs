/*
 * Data contract for a user group as sent to and from clients. It is converted to and from
 * IUserGroup by UserGroupDtoMapping.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [Serializable]
    [DataContract]
    public class UserGroupDto : EntityDto
    {
        /// <summary>
        /// On loading, each profile is filled with the user's name as its SaveAsName too.
        /// </summary>
        [DataMember]
        public IEnumerable<UserProfileDto> GroupMembers { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Only Id is filled on loading. An empty leader id in the store arrives as null, and a
        /// null leader is saved as Guid.Empty.
        /// </summary>
        [DataMember]
        public UserProfileDto GroupLeader { get; set; }
    }
}
