/*
 * Converts time entries between the data-access ITimeEntry form and the service DTOs, using the
 * shared Mapper for field copying and adding the steps it does not cover. Turning a DTO into an
 * entry maps it onto a new TimeEntryStub, recomputes worked hours for work-time entries and stamps
 * the given user id. The deleted flag passes between the stub and the save DTO by hand.
 */
using System;
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService.Mappings
{
    public static partial class TimeEntryMapping
    {
        public static TimeEntryDto ToTimeEntryDto(
            this ITimeEntry timeEntry)
        {
            var timeEntryDto = Mapper
                .Map<ITimeEntry, TimeEntryDto>(timeEntry);

            return timeEntryDto;
        }

        public static TimeEntrySaveDto ToTimeEntrySaveDto(
            this ITimeEntry timeEntry)
        {
            var timeEntryDto = Mapper
               .Map<ITimeEntry, TimeEntrySaveDto>(timeEntry);

            // The deleted flag is copied only when the entry is a TimeEntryStub; for other
            // ITimeEntry implementations the DTO keeps whatever the mapper set.
            if (timeEntry is TimeEntryStub timeEntryStub)
            {
                timeEntryDto.IsDeleted = timeEntryStub.IsDeleted;
            }

            return timeEntryDto;
        }

        public static ITimeEntry EnrichTimeEntry(
            this ITimeEntry timeEntry,
            TimeEntrySaveDto dto)
        {
            // Maps into the given entry instead of creating a new one, so the caller's object is
            // the destination.
            return Mapper.Map<TimeEntrySaveDto, ITimeEntry>(dto, timeEntry);
        }

        public static ITimeEntry EnrichTimeEntry(
            this ITimeEntry timeEntry,
            TimeEntryRestrictedSaveDto dto)
        {
            return Mapper.Map<TimeEntryRestrictedSaveDto, ITimeEntry>(dto, timeEntry);
        }

        public static ITimeEntry ToTimeEntry(
            this TimeEntryDto source,
            Guid userId)
        {
            var timeEntry = Mapper
                  .Map<TimeEntryDto, ITimeEntry>(source, new TimeEntryStub());

            if (timeEntry.IsWorkTime)
            {
                // Worked hours are derived, not taken from the DTO: the entry's duration in
                // rounded hours minus its break, so a rounded 8.5 with a break of 0.5 gives 8.
                timeEntry.WorkTime100 = TimeHelper.
                    TotalHoursRounded(TimeEntryHelper.DurationTimeSpan(timeEntry)) - timeEntry.BreakTime100;
            }

            // Set after mapping so it overrides any user id the mapper copied from the DTO.
            timeEntry.UserId = userId;

            return timeEntry;
        }

        public static ITimeEntry ToTimeEntry(
            this TimeEntrySaveDto source,
            Guid userId)
        {
            var timeEntry = Mapper
                  .Map<TimeEntrySaveDto, ITimeEntry>(source, new TimeEntryStub());

            if (timeEntry.IsWorkTime)
            {
                timeEntry.WorkTime100 = TimeHelper.
                    TotalHoursRounded(TimeEntryHelper.DurationTimeSpan(timeEntry)) - timeEntry.BreakTime100;
            }

            // Carries the save DTO's deleted flag onto the new entry, the reverse of
            // ToTimeEntrySaveDto.
            if (timeEntry is TimeEntryStub timeEntryStub)
            {
                timeEntryStub.IsDeleted = source.IsDeleted;
            }

            timeEntry.UserId = userId;

            return timeEntry;
        }

        public static TimeEntrySeriesDto ToTimeEntrySeriesDto(
            this TimeEntryDto timeEntry)
        {
            var timeEntryDto = Mapper.Map<TimeEntryDto, TimeEntrySeriesDto>(timeEntry);

            return timeEntryDto;
        }

        public static TimeEntryCopiesDto ToTimeEntryCopiesDto(
            this TimeEntrySaveDto timeEntry)
        {
            var timeEntryDto = Mapper.Map<TimeEntrySaveDto, TimeEntryCopiesDto>(timeEntry);

            return timeEntryDto;
        }

    }
}
