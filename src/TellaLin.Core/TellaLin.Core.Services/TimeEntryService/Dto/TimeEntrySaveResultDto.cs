/*
 * Answer of the series and copies save operations: an overall TimeEntrySaveResult plus a list of
 * TimeEntryDto, whereas ValidateAndSaveTimeEntry returns the bare result.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class TimeEntrySaveResultDto
    {
        [DataMember]
        public TimeEntrySaveResult Result { get; set; }

        [DataMember]
        public List<TimeEntryDto> TimeEntries { get; set; }
    }
}
