/*
 * Carries the caller's running stopwatch entry across the service boundary. The logging service
 * builds it from the stored active entry after each start, break, end, unlock or save, and a
 * client can send it back whole to ValidateAndSaveActiveTimeEntry, which needs logging@manage.
 * Both attributes are set, so the type serializes under the data contract serializer and under
 * binary serialization, and every property is a DataMember, so none is dropped on the wire.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Dto
{
    [Serializable]
    [DataContract]
    public class ActiveTimeEntryDto : AuditEntityDto
    {
        [DataMember]
        public long BackgroundColor { get; set; }

        [DataMember]
        public DateTime BreakEndTime { get; set; }

        [DataMember]
        public DateTime BreakStartTime { get; set; }

        [DataMember]
        public double BreakTime { get; set; }

        /// <summary>
        /// Customer, project and task each appear as an id plus display texts, all carried in this
        /// one object.
        /// </summary>
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsImportant { get; set; }

        [DataMember]
        public bool IsNotInvoiced { get; set; }

        [DataMember]
        public bool IsOnSite { get; set; }

        [DataMember]
        public DateTime LockTime { get; set; }

        [DataMember]
        public TimeEntryLoggingState LoggingState { get; set; }

        /// <summary>
        /// Logon and logoff locations are nested GeoLocationDto values, which must themselves be
        /// serializable for this type to cross the wire.
        /// </summary>
        [DataMember]
        public GeoLocationDto LogoffLocation { get; set; }

        [DataMember]
        public string LogoffOrigin { get; set; }

        [DataMember]
        public GeoLocationDto LogonLocation { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public string LogonOrigin { get; set; }

        [DataMember]
        public DateTime LogonTime { get; set; }

        [DataMember]
        public string ProjectDescription { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public string ProjectName { get; set; }

        [DataMember]
        public string TaskDescription { get; set; }

        [DataMember]
        public Guid TaskId { get; set; }

        [DataMember]
        public string TaskName { get; set; }

        [DataMember]
        public string TaskNameId { get; set; }

        [DataMember]
        public long TextColor { get; set; }

        [DataMember]
        public string TimeZone { get; set; }

        [DataMember]
        public TimeEntryType Usage { get; set; }

        /// <summary>
        /// The service always loads this entry for the calling identity, so this holds the caller's
        /// id in every DTO it returns.
        /// </summary>
        [DataMember]
        public Guid UserId { get; set; }
    }
}
