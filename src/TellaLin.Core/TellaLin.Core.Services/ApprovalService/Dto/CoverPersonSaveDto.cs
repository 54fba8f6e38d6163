/*
 * Input for saving a cover person: the default cover person's id and the ApprovalOrigin it is
 * saved under.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Approval;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class CoverPersonSaveDto
    {
        [DataMember]
        public Guid DefaultCoverPersonId { get; set; }

        [DataMember]
        public ApprovalOrigin Origin { get; set; }
    }
}
