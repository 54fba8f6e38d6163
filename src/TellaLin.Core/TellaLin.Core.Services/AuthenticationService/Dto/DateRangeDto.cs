/*
 * Serializable date range whose From and To are nullable and can be sent independently.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    [Serializable]
    [DataContract]
    public class DateRangeDto
    {
        [DataMember]
        public DateTime? From { get; set; }

        [DataMember]
        public DateTime? To { get; set; }
    }
}
