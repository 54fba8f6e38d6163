/*
 * Criteria for the leading-user search: which users to look up, which group types to consider, and
 * whether to keep direct leaders only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Services.UserGroupService.Dto
{
    [Serializable]
    [DataContract]
    public class LeadingUserSearchDto
    {
        public LeadingUserSearchDto(IEnumerable<Guid> userIds, IEnumerable<GroupType> groupTypes, bool onlyDirectManagers = true)
        {
            // Null arguments stay null rather than becoming empty lists; non-null sequences are
            // copied into new lists.
            UserIds = userIds?.ToList();
            GroupTypes = groupTypes?.ToList();
            // The default of true makes SearchLeadingUsers drop every leader whose type is not
            // DirectLeader.
            OnlyDirectManagers = onlyDirectManagers;
        }

        [DataMember]
        public List<Guid> UserIds { get; set; }

        [DataMember]
        public List<GroupType> GroupTypes { get; set; }

        [DataMember]
        public bool OnlyDirectManagers { get; set; }
    }
}
