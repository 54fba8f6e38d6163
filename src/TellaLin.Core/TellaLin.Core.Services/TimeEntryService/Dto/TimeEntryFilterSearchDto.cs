/*
 * Criteria for SearchTimeEntryFilters: they narrow stored time entry filters by Confidentiality
 * and also carry a DeepLoad flag.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Core;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntryFilterSearchDto : EntityDto
    {
        [DataMember]
        public Confidentiality Confidentiality { get; set; }

        [DataMember]
        public bool DeepLoad { get; set; }
    }
}
