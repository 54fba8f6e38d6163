/*
 * One open project-time approval item returned for the caller's identity, naming a project and a
 * user, each by id and name.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class ProjectTimeApprovalItemDto
    {
        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
