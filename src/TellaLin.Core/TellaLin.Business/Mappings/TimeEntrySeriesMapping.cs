/*
 * Turns a time entry into a time entry series through a mapping library. Init builds and validates
 * the map, and ToTimeEntrySeries applies that map to one entry at a time.
 */
using System;
using TellaLin.Dao.TimeEntries;
using PrilaVia.Utils.Mapping;

namespace TellaLin.Business.Mappings
{
    public static class TimeEntrySeriesMapping
    {
        public static void Init()
        {
            // Registration is keyed on this class's full name, and a false result ends Init before
            // any map is built.
            if (!Mapper.TryRegister(typeof(TimeEntrySeriesMapping).FullName))
                return;

            // The logon and logoff dates feed LogonTime and LogoffTime, while both time-of-day
            // fields and Weekdays are set to fixed constants rather than read from the entry.
            Mapper
                .CreateMap<ITimeEntry, ITimeEntrySeries>()
                .ForMember(dto => dto.Description, (opt) => opt.MapFrom(src => src.Description))
                .ForMember(dto => dto.ProjectId, (opt) => opt.MapFrom(src => src.ProjectId))
                .ForMember(dto => dto.CustomerId, (opt) => opt.MapFrom(src => src.CustomerId))
                .ForMember(dto => dto.TaskId, (opt) => opt.MapFrom(src => src.TaskId))
                .ForMember(dto => dto.BreakTime100, (opt) => opt.MapFrom(src => src.BreakTime100))
                .ForMember(dto => dto.Usage, (opt) => opt.MapFrom(src => src.Usage))
                .ForMember(dto => dto.Duration100, (opt) => opt.MapFrom(src => src.Duration100))
                .ForMember(dto => dto.LogonTime, (opt) => opt.MapFrom(src => src.LogonDate))
                .ForMember(dto => dto.LogoffTime, (opt) => opt.MapFrom(src => src.LogoffDate))
                .ForMember(dto => dto.LogonTimeOfDay, (opt) => opt.UseValue(TellaLin.Enums.TimeEntries.TimeOfDay.Any))
                .ForMember(dto => dto.LogoffTimeOfDay, (opt) => opt.UseValue(TellaLin.Enums.TimeEntries.TimeOfDay.Any))
                .ForMember(dto => dto.UserId, (opt) => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.IsPaid, (opt) => opt.MapFrom(src => src.IsPaid))
                .ForMember(dto => dto.Weekdays, (opt) => opt.UseValue(TellaLin.Enums.TimeEntries.Weekdays.All))
                .AssertConfigurationIsValid(new TimeEntrySeriesStub());

        }

        public static ITimeEntrySeries ToTimeEntrySeries(this ITimeEntry source)
        {
            // A null entry is rejected here, before it reaches the mapper.
            if (source == null)
                throw new ArgumentNullException(nameof(source));

            // Each call maps into its own new TimeEntrySeriesStub, so results never share a
            // destination object.
            return Mapper.Map<ITimeEntry, ITimeEntrySeries>(source, new TimeEntrySeriesStub());
        }
    }
}
