/*
 * Carries an overtime-limit entry that SetOvertimeLimit applies to every listed user;
 * DeleteOvertimeLimitEntry removes such entries by users and date only.
 */
using TellaLin.Enums.TimeEntries;
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class SetOvertimeLimitDto
    {
        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Balance is the only value this enum offers.
        /// </summary>
        [DataMember]
        public TimeEntryOvertimeLimitEnum TimeEntryUsage { get; set; }
    }
}
