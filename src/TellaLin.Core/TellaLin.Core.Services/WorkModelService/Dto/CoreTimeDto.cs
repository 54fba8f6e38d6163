/*
 * Data contract for a core-time window sent to SetGlobalCoreTimes. Either bound may be null.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.WorkModelService.Dto
{
    [Serializable]
    [DataContract]
    public class CoreTimeDto
    {
        [DataMember]
        public DateTime? BeginOfCoreTime { get; set; }

        [DataMember]
        public DateTime? EndOfCoreTime { get; set; }
    }
}
