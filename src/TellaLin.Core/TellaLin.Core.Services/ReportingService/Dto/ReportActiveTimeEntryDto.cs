/*
 * Holds a serializable reporting snapshot of an active time entry, adding break start and end, an
 * optional lock time, current worktime and logging state.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    /// <summary>
    /// IsReference makes DataContractSerializer keep object identity, so shared or cyclic
    /// references serialize once.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class ReportActiveTimeEntryDto : ReportTimeEntryDto, IReportActiveTimeEntry
    {
        [DataMember]
        public DateTime BreakStartTime { get; set; }

        [DataMember]
        public DateTime BreakEndTime { get; set; }

        /// <summary>
        /// Nullable, unlike the break times, so an entry may have no lock time.
        /// </summary>
        [DataMember]
        public DateTime? LockTime { get; set; }

        [DataMember]
        public double CurrentWorktime100 { get; set; }

        [DataMember]
        public TimeEntryLoggingState LoggingState { get; set; }
    }
}
