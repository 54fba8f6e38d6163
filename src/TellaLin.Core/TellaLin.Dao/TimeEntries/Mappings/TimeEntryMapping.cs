using PrilaVia.Utils.Mapping;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries.Mappings
{
    /// <summary>
    /// Mapping for TimeEntries
    /// </summary>
    public static class TimeEntryMapping
    {
        /// <summary>
        /// To initialize all for <see cref="TimeEntry"/>
        /// </summary>
        public static void Init()
        {
            // TryRegister returns false once this key is already registered, so repeated calls to
            // Init leave the existing map alone instead of defining it twice.
            if (!Mapper.TryRegister(typeof(TimeEntryMapping).FullName))
            {
                return;
            }

            // The map goes from the interface to itself, so any implementation can be copied into
            // any other; only the eleven essential fields listed here are copied and Id is never
            // touched.
            Mapper.CreateMap<ITimeEntryEssentials, ITimeEntryEssentials>()
                .ForMember(te => te.BreakTime100, opt => opt.MapFrom(src => src.BreakTime100))
                .ForMember(te => te.CustomerId, opt => opt.MapFrom(src => src.CustomerId))
                .ForMember(te => te.Description, opt => opt.MapFrom(src => src.Description))
                .ForMember(te => te.IsPaid, opt => opt.MapFrom(src => src.IsPaid))
                .ForMember(te => te.LogoffTime, opt => opt.MapFrom(src => src.LogoffTime))
                .ForMember(te => te.LogonTime, opt => opt.MapFrom(src => src.LogonTime))
                .ForMember(te => te.Duration100, opt => opt.MapFrom(src => src.Duration100))
                .ForMember(te => te.ProjectId, opt => opt.MapFrom(src => src.ProjectId))
                .ForMember(te => te.TaskId, opt => opt.MapFrom(src => src.TaskId))
                .ForMember(te => te.Usage, opt => opt.MapFrom(src => src.Usage))
                .ForMember(te => te.UserId, opt => opt.MapFrom(src => src.UserId))
                .AssertConfigurationIsValid(new TimeEntryStub());
        }

        /// <summary>
        /// Converts the given <see cref="TimeEntry" /> to the an instance of type <see cref="TimeEntry" />
        /// </summary>
        /// <param name="timeEntry">The time entry to convert.</param>
        /// <returns>an instance of type <see cref="TimeEntry" /></returns>
        public static TimeEntry ToTimeEntry(this ITimeEntryEssentials timeEntry) =>
            Mapper.Map<ITimeEntryEssentials, ITimeEntryEssentials>(timeEntry, new TimeEntry()) as TimeEntry;

        /// <summary>
        /// Updates the time entry with the given updates.
        /// </summary>
        /// <param name="timeEntry">The time entry which should be updated.</param>
        /// <param name="updateWidth">The updates time entry as the source of the mapping.</param>
        /// <returns>The updated <see cref="TimeEntry"/> as referrence back to the given time entry.</returns>
        public static ITimeEntryEssentials Update(this ITimeEntryEssentials timeEntry, ITimeEntryEssentials updateWidth) =>
            Mapper.Map(updateWidth, timeEntry);
    }
}
