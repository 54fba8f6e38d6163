using System.Collections.Generic;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.SyncService.Dto
{
    /// <summary>
    /// One batch exchanged with the cloud sync service: time entries and what they refer to.
    /// </summary>
    public class SyncedCloudDataDto
    {
        public List<TimeEntrySaveDto> TimeEntries { get; set; }

        public List<ProjectDto> Projects { get; set; }

        public List<TaskDto> Tasks { get; set; }

        public List<CustomerDto> Customers { get; set; }
    }
}
