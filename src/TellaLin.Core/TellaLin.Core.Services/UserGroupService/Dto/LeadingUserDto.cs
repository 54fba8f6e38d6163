/*
 * Data contract for one leader relationship: the leading user's identity and rights, the covered
 * user's identity, and the group and leader type linking them. It is produced from leader records
 * by SearchLeadingUsers.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Groups;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [Serializable]
    [DataContract]
    public class LeadingUserDto : EntityDto
    {
        [DataMember]
        public string CoveredEmail { get; set; }

        [DataMember]
        public string CoveredLogonName { get; set; }

        [DataMember]
        public Guid CoveredUserId { get; set; }

        [DataMember]
        public string CoveredUserName { get; set; }

        [DataMember]
        public string Email { get; set; }

        /// <summary>
        /// Nullable, so a relationship may come without a group.
        /// </summary>
        [DataMember]
        public Guid? GroupId { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// SearchLeadingUsers keeps only DirectLeader entries when the search asks for direct
        /// managers only.
        /// </summary>
        [DataMember]
        public LeaderType LeaderType { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public UserRights Rights { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
