/*
 * Data contract naming a group member by email and display name, together with the group name and
 * an assistant flag.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [Serializable]
    [DataContract]
    public class UserGroupMemberDto
    {
        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public bool IsAssistant { get; set; }

        [DataMember]
        public string SaveAsName { get; set; }
    }
}
