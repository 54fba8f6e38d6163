/*
 * Serializable pair of an open-approval count and the TimesApprovalFilter it was counted under.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ApprovalService.Dto
{
    [Serializable]
    [DataContract]
    public class ApprovalPanelsInformationDto
    {
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public TimesApprovalFilter Origin { get; set; }
    }
}
