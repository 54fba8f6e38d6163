/*
 * Filter for SearchMonthlySummaries: an optional reporting window and last-calculation time,
 * enum-based time-frame and user filtering, and an array of user ids. The dates are nullable, so a
 * caller can leave out any of them, and UserIds has no initializer, so it is null unless set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class MonthlySummarySearchDto
    {
        [DataMember]
        public DateTime? EndReporting { get; set; }

        [DataMember]
        public DateTime? LastCalculationTime { get; set; }

        [DataMember]
        public DateTime? StartReporting { get; set; }

        [DataMember]
        public TimeFrameFiltering TimeFrameFiltering { get; set; }

        [DataMember]
        public UserFiltering UserFiltering { get; set; }

        [DataMember]
        public Guid[] UserIds { get; set; }
    }
}
