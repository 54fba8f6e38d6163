/*
 * Minimal input for SaveApprover: only the approver id and the ApprovalOrigin are sent.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Approval;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class ApproverSaveDto
    {
        [DataMember]
        public Guid ApproverId { get; set; }

        [DataMember]
        public ApprovalOrigin Origin { get; set; }
    }
}
