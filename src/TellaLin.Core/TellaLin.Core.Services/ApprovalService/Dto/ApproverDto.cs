/*
 * Serializable approver record returned by the approval service. It pairs an approver id and name
 * with a user id, user name and logon name, plus a group name and the ApprovalOrigin.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Approval;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class ApproverDto
    {
        [DataMember]
        public Guid ApproverId { get; set; }

        [DataMember]
        public string ApproverName { get; set; }

        [DataMember]
        public string GroupName { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public ApprovalOrigin Origin { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
