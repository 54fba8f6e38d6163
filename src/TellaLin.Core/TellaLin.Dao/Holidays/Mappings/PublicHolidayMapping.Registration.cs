
/*
 * Registers mappings between the PrilaVia holiday rule interfaces and the flat IPublicHoliday
 * form. Conversions through Mapper between these types depend on Init having run. Forward maps go
 * to PublicHolidayStub through ToPublic, which stamps each rule's PublicHolidayType and normalises
 * its id. Reverse maps exist only for the four rule kinds whose members differ in name or shape:
 * fixed holidays, numbered weekdays, weekdays after a date and weekdays after a holiday.
 */
using System;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.Mapping;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Dao.Holidays.Mappings
{
    public static partial class PublicHolidayMapping
    {
        /// <summary>
        /// Maps each holiday rule to the flat public holiday (with its type) and back; WeekDay/Weekday and
        /// Reference/ReferencedHoliday differ in name.
        /// </summary>
        public static void Init()
        {
            // Registration is gated on Mapper.TryRegister keyed by this class's full name; when it
            // returns false, none of the maps below are created.
            if (!Mapper.TryRegister(typeof(PublicHolidayMapping).FullName))
                return;

            // These rule kinds get only the type tag and id handling from ToPublic, with no member
            // overrides added.
            ToPublic<IFixHoliday>(PublicHolidayType.FixHoliday);
            ToPublic<IAscension>(PublicHolidayType.Ascension);
            ToPublic<IAshWednesday>(PublicHolidayType.AshWednesday);
            ToPublic<ICorpusChristi>(PublicHolidayType.CorpusChristi);
            ToPublic<IEasterDay>(PublicHolidayType.EasterDay);
            ToPublic<IEasterMonday>(PublicHolidayType.EasterMonday);
            ToPublic<IGoodFriday>(PublicHolidayType.GoodFriday);
            ToPublic<IPentecost>(PublicHolidayType.Pentecost);
            ToPublic<IShroveTuesday>(PublicHolidayType.ShroveTuesday);
            // The rule's WeekDay feeds the flat Weekday; the same override is repeated for each of
            // the three weekday-based kinds.
            ToPublic<INumberedWeekday>(PublicHolidayType.NumberedWeekday).ForMember(d => d.Weekday, o => o.MapFrom(s => s.WeekDay));
            ToPublic<IWeekdayAfterDate>(PublicHolidayType.WeeksAfter).ForMember(d => d.Weekday, o => o.MapFrom(s => s.WeekDay));
            // The referenced rule is turned into a public holiday for DateTime.Today.Year at the
            // moment of mapping, so the same rule mapped in different years yields different
            // referenced dates; a null Reference leaves ReferencedHoliday null.
            ToPublic<IWeekdayAfterHoliday>(PublicHolidayType.WeekdayAfterHoliday)
                .ForMember(d => d.Weekday, o => o.MapFrom(s => s.WeekDay))
                .ForMember(d => d.ReferencedHoliday, o => o.MapFrom(s => s.Reference?.ToPublicHoliday(DateTime.Today.Year)));

            // A fixed holiday keeps day and month of the public holiday's date (the year is not stored).
            Mapper.CreateMap<IPublicHoliday, IFixHoliday>()
                .ForMember(d => d.Day, o => o.MapFrom(s => s.Date.Day))
                .ForMember(d => d.Month, o => o.MapFrom(s => s.Date.Month));
            // Reverse maps carry Weekday back into WeekDay; no type tag or id override is set in
            // this direction.
            Mapper.CreateMap<IPublicHoliday, INumberedWeekday>().ForMember(d => d.WeekDay, o => o.MapFrom(s => s.Weekday));
            Mapper.CreateMap<IPublicHoliday, IWeekdayAfterDate>().ForMember(d => d.WeekDay, o => o.MapFrom(s => s.Weekday));
            // The referenced holiday converts back through ToOfficialHoliday with no year
            // involved; null stays null through the conditional access.
            Mapper.CreateMap<IPublicHoliday, IWeekdayAfterHoliday>()
                .ForMember(d => d.WeekDay, o => o.MapFrom(s => s.Weekday))
                .ForMember(d => d.Reference, o => o.MapFrom(s => s.ReferencedHoliday?.ToOfficialHoliday()));
        }

        /// <summary>
        /// Shared forward-map setup. It maps rule type T onto PublicHolidayStub and fixes
        /// PublicHolidayType to the given value instead of reading it from the source. It returns
        /// the injection so callers can chain more ForMember overrides.
        /// </summary>
        private static MemberInjection<T, PublicHolidayStub> ToPublic<T>(PublicHolidayType type) where T : IOfficialHoliday
        {
            // The source Id is copied only when it is a Guid; a null or non-Guid id becomes
            // Guid.Empty, so the stub never ends up without an id value.
            return Mapper.CreateMap<T, PublicHolidayStub>()
                .ForMember(d => d.PublicHolidayType, o => o.UseValue(type))
                .ForMember(d => d.Id, o => o.MapFrom(s => s.Id is Guid id ? id : Guid.Empty));
        }
    }

}
