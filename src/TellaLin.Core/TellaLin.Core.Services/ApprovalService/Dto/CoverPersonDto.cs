/*
 * Cover-person record returned by the approval service. It adds the approver id and the full
 * default cover person profile to the saved fields.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.Approval;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class CoverPersonDto : CoverPersonSaveDto
    {
        [DataMember]
        public Guid ApproverId { get; set; }

        [DataMember]
        public UserProfileDto DefaultCoverPerson { get; set; }
    }
}
