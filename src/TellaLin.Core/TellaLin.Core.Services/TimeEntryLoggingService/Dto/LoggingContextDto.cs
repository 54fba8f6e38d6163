/*
 * Everything GetLoggingContext gathers for the stopwatch in one reply. It is returned even when a
 * fault is set, and is then only partly filled.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Dto
{
    [Serializable]
    [DataContract]
    public class LoggingContextDto
    {
        [DataMember]
        public List<ProjectDto> ActiveProjects { get; set; }

        [DataMember]
        public ActiveTimeEntryDto ActiveTimeEntry { get; set; }

        [DataMember]
        public List<TaskDto> CommonTasks { get; set; }

        /// <summary>
        /// Null when the stored mode is neither last used project nor fixed.
        /// </summary>
        [DataMember]
        public Guid? ProposedProjectId { get; set; }

        /// <summary>
        /// Null unless the chosen task is a common task or a non-deleted task of an active project.
        /// </summary>
        [DataMember]
        public Guid? ProposedTaskId { get; set; }

        [DataMember]
        public LoggingSettingsDto Settings { get; set; }

        /// <summary>
        /// Stays null unless every other member was filled without a fault.
        /// </summary>
        [DataMember]
        public TimeAccountDto TimeAccount { get; set; }

        /// <summary>
        /// Only today's work-time entries, never breaks.
        /// </summary>
        [DataMember]
        public List<TimeEntryDto> TodayEntries { get; set; }

        [DataMember]
        public List<CustomerDto> Customers { get; set; }

        /// <summary>Time-zone id of the user, empty for the local zone.</summary>
        [DataMember]
        public string TimeZone { get; set; }
    }
}
