/*
 * Extension methods convert between active time entry models and DTOs through the shared Mapper,
 * and copy DTO fields onto an existing entry in place. Building a model from a DTO also overwrites
 * its logoff time with the server's current time.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using System;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.TimeEntryLoggingService.Mappings {
    public static partial class ActiveTimeEntryMapping {
        public static ActiveTimeEntryDto ToActiveTimeEntryDto(this IActiveTimeEntry timeEntry) {
            // A null entry yields a null DTO instead of reaching the mapper.
            if (timeEntry == null) {
                return null;
            }
            return Mapper.Map<IActiveTimeEntry, ActiveTimeEntryDto>(timeEntry);
        }

        public static IActiveTimeEntry ToActiveTimeEntry(this ActiveTimeEntryDto source) {
            var model = Mapper.Map<ActiveTimeEntryDto, IActiveTimeEntry>(source, new ActiveTimeEntryStub());

            //force LE on server
            var serverLETimeUtc = TimeHelper.Now();
            // The server time is shifted into the zone named by the DTO's TimeZone, so the stored
            // logoff time is the user's local time rather than UTC.
            var serverLETimeUserTimezone = TimeHelper.ConvertToLocalTimeZone(serverLETimeUtc, UserStub.GetTimeZoneInfo(source.TimeZone));
            ((ITimeEntryEssentials)model).LogoffTime = serverLETimeUserTimezone;

            return model;
        }

        public static void Update(this IActiveTimeEntry timeEntry, ActiveTimeEntryDto updateWith) {
            // Mapping writes into the given entry, so callers see the changes on their own
            // instance.
            Mapper.Map(updateWith, timeEntry);
        }

        public static void Update(this IActiveTimeEntry timeEntry, TimeEntryRestrictedSaveDto updateWith) {
            Mapper.Map(updateWith, timeEntry);
        }
    }
}
