/*
 * Describes a user group for reporting, built on ReportOrganizationUnitDto. It holds the group's
 * name and type, its leader as a name plus an id, tax data and coverage flags, and an optional
 * parent group.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Groups;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportUserGroupDto : ReportOrganizationUnitDto, IReportUserGroup
    {
        [DataMember]
        public string GroupLeader { get; set; }

        [DataMember]
        public Guid GroupLeaderId { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public GroupType GroupType { get; set; }

        [DataMember]
        public bool HasOwnTaxData { get; set; }

        [DataMember]
        public bool IsUserGroupInCoverage { get; set; }

        /// <summary>
        /// Nullable, so null means no parent id is set. ParentUserGroupName is stored separately
        /// and is not derived from this id.
        /// </summary>
        [DataMember]
        public Guid? ParentUserGroupId { get; set; }

        [DataMember]
        public string ParentUserGroupName { get; set; }
    }
}
