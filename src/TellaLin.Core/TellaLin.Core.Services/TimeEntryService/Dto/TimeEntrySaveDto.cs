/*
 * Request to save one time entry, and the base of TimeEntryDto and TimeEntryCopiesDto.
 * TimeEntryMapping maps BreakTime, CutTime and Duration to and from the entity's *100 members and
 * HasBeenPaid to and from IsPaid, and splits each location into latitude, longitude, accuracy and
 * address.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(TimeEntryDto))]
    public class TimeEntrySaveDto : EntityDto
    {
        [DataMember]
        public double BreakTime { get; set; }

        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public double CutTime { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public double Duration { get; set; }

        [DataMember]
        public bool HasBeenPaid { get; set; }

        [DataMember]
        public bool IsDeleted { get; set; }

        [DataMember]
        public bool IsImportant { get; set; }

        [DataMember]
        public bool IsNew { get; set; }

        [DataMember]
        public bool IsNotInvoiced { get; set; }

        [DataMember]
        public bool IsOnSite { get; set; }

        /// <summary>
        /// Null when the entity lacks a latitude or a longitude. Sending null writes null to all
        /// four geo members of that end.
        /// </summary>
        [DataMember]
        public GeoLocationDto LogoffLocation { get; set; }

        [DataMember]
        public DateTime LogoffTime { get; set; }

        [DataMember]
        public GeoLocationDto LogonLocation { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public DateTime LogonTime { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public Guid SiblingId { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }
    }
}
