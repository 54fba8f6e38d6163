/*
 * One open work-time approval item, pairing an organisation unit with a user, each by id and name,
 * listed for a selected organisation unit.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class WorkTimeApprovalItemDto
    {
        [DataMember]
        public Guid OrganisationUnitId { get; set; }

        [DataMember]
        public string OrganisationUnitName { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
