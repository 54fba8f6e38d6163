/*
 * Extension methods turn an active time entry into its DTO and write DTO values back onto an
 * existing entry, all through Mapper.
 */
using TellaLin.Core.Services.TimeEntryService.Dto;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings
{
    using Dao.TimeEntries;
    using Dto;
    using PrilaVia.Utils.Mapping;

    public static partial class ActiveTimeEntryMapping
    {
        public static ActiveTimeEntryDto ToActiveTimeEntryDto( this IActiveTimeEntry timeEntry )
        {
            // A null entry yields null without calling Mapper.
            return timeEntry != null ? 
                Mapper.Map<IActiveTimeEntry, ActiveTimeEntryDto>(timeEntry) : null;
        }

        public static void Update( this IActiveTimeEntry timeEntry, ActiveTimeEntryDto updateWith )
        {
            // The DTO is the source and the entry is the target, so the entry changes in place and
            // nothing is returned.
            Mapper.Map(updateWith, timeEntry);
        }

        public static void Update( this IActiveTimeEntry timeEntry, TimeEntryRestrictedSaveDto updateWith ) {
            Mapper.Map( updateWith, timeEntry );
        }
    }
}
