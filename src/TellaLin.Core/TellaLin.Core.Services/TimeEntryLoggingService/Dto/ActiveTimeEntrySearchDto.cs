/*
 * Search criteria for SearchActiveTimeEntries: paging from PagingContextDto plus project, task and
 * user id lists, turned into a filter by ToActiveTimeEntryFilter.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Dto
{
    [Serializable]
    [DataContract]
    public class ActiveTimeEntrySearchDto : PagingContextDto
    {
        [DataMember]
        public List<Guid> FilteredProjects { get; set; }

        [DataMember]
        public List<Guid> FilteredTasks { get; set; }

        [DataMember]
        public List<Guid> FilteredUsers { get; set; }
    }
}
