/*
 * Data contract built by SearchUserGroupAssignments from loaded group members, one entry per user
 * and group pair.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    /// <summary>
    /// One membership of a user in a group.
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserGroupAssignmentDto
    {
        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public Guid GroupId { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Copied from the member record. SaveMembers accepts the same flag on the way in.
        /// </summary>
        [DataMember]
        public bool IsPrimaryGroup { get; set; }
    }
}
