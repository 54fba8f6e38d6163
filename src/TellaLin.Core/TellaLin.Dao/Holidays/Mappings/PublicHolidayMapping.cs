/*
 * Converts holidays in both directions between the rule-based official form and the flat public
 * form, using Mapper.Map to copy properties onto either a stub or a supplied target. Going to the
 * public form, the runtime interface of the official holiday picks the mapping, and the calendar
 * date for the requested year is filled in afterwards. Going to the official form, the
 * PublicHolidayType enum value picks the target interface.
 */
using System;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.Mapping;

namespace TellaLin.Dao.Holidays.Mappings
{
    using Enums = TellaLin.Enums;
    public static partial class PublicHolidayMapping
    {
        /// <summary>
        /// Builds a year-specific public holiday: a type switch maps the rule onto a new
        /// PublicHolidayStub, then GetDate(year) on the rule supplies the concrete date.
        /// </summary>
        public static IPublicHoliday ToPublicHoliday(this IOfficialHoliday officialHoliday, int year)
        {
            IPublicHoliday publicHoliday = null;
            // The first matching case wins, so an object that implements more than one of these
            // interfaces gets the mapping of the earliest listed one.
            switch (officialHoliday)
            {
                case IAscension ascension:
                    publicHoliday = Mapper.Map(ascension, new PublicHolidayStub());
                    break;

                case IShroveTuesday shrovetuesday:
                    publicHoliday = Mapper.Map(shrovetuesday, new PublicHolidayStub());
                    break;

                case IAshWednesday ashWednesday:
                    publicHoliday = Mapper.Map(ashWednesday, new PublicHolidayStub());
                    break;

                case ICorpusChristi corpusChristi:
                    publicHoliday = Mapper.Map(corpusChristi, new PublicHolidayStub());
                    break;

                case IEasterMonday easterMonday:
                    publicHoliday = Mapper.Map(easterMonday, new PublicHolidayStub());
                    break;

                case IGoodFriday goodFriday:
                    publicHoliday = Mapper.Map(goodFriday, new PublicHolidayStub());
                    break;

                case IPentecost pentecost:
                    publicHoliday = Mapper.Map(pentecost, new PublicHolidayStub());
                    break;

                case IEasterDay easterDay:
                    publicHoliday = Mapper.Map(easterDay, new PublicHolidayStub());
                    break;

                case INumberedWeekday numberedWeekday:
                    publicHoliday = Mapper.Map(numberedWeekday, new PublicHolidayStub());
                    break;

                case IWeekdayAfterDate weeksAfter:
                    publicHoliday = Mapper.Map(weeksAfter, new PublicHolidayStub());
                    break;

                case IWeekdayAfterHoliday weekdayAfterHoliday:
                    publicHoliday = Mapper.Map(weekdayAfterHoliday, new PublicHolidayStub());
                    break;

                case IFixHoliday fixHoliday:
                    publicHoliday = Mapper.Map(fixHoliday, new PublicHolidayStub());
                    break;
            }

            // Still null when no case matched, which also covers a null argument, because type
            // patterns never match null.
            if (publicHoliday == null)
            {
                throw new NotSupportedException("Given holiday type is not supported");
            }

            // The date is set only after mapping, so it always reflects the requested year rather
            // than anything the mapper copied.
            publicHoliday.Date = officialHoliday.GetDate(year);

            // A weekday-after-holiday rule depends on another holiday, so that reference's date is
            // also resolved for the same year. This relies on the mapping having populated
            // ReferencedHoliday.
            if (officialHoliday is IWeekdayAfterHoliday weekdayAfterHoliday2)
            {
                publicHoliday.ReferencedHoliday.Date = weekdayAfterHoliday2.Reference.GetDate(year);
            }

            return publicHoliday;
        }



        /// <summary>
        /// Maps a public holiday back to its rule type, chosen by PublicHolidayType. When existing
        /// is given it becomes the mapping target, so that instance is updated and returned instead
        /// of a new stub. The cast needs existing to implement the interface matching the type,
        /// otherwise an InvalidCastException is thrown.
        /// </summary>
        public static IOfficialHoliday ToOfficialHoliday(this IPublicHoliday publicHoliday, IOfficialHoliday existing = null)
        {
            IOfficialHoliday officialHoliday = null;

            switch (publicHoliday.PublicHolidayType)
            {
                case Enums.PublicHolidays.PublicHolidayType.FixHoliday:
                    officialHoliday = Mapper.Map(publicHoliday, (IFixHoliday) (existing ?? new FixHolidayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.Ascension:
                    officialHoliday = Mapper.Map(publicHoliday, (IAscension) (existing ?? new AscensionStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.AshWednesday:
                    officialHoliday = Mapper.Map(publicHoliday, (IAshWednesday) (existing ?? new AshWednesdayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.CorpusChristi:
                    officialHoliday = Mapper.Map(publicHoliday, (ICorpusChristi) (existing ?? new CorpusChristiStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.EasterDay:
                    officialHoliday = Mapper.Map(publicHoliday, (IEasterDay) (existing ?? new EasterDayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.EasterMonday:
                    officialHoliday = Mapper.Map(publicHoliday, (IEasterMonday) (existing ?? new EasterMondayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.GoodFriday:
                    officialHoliday = Mapper.Map(publicHoliday, (IGoodFriday) (existing ?? new GoodFridayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.NumberedWeekday:
                    officialHoliday = Mapper.Map(publicHoliday, (INumberedWeekday) (existing ?? new NumberedWeekdayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.Pentecost:
                    officialHoliday = Mapper.Map(publicHoliday, (IPentecost) (existing ?? new PentecostStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.ShroveTuesday:
                    officialHoliday = Mapper.Map(publicHoliday, (IShroveTuesday) (existing ?? new ShroveTuesdayStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.WeeksAfter:
                    officialHoliday = Mapper.Map(publicHoliday, (IWeekdayAfterDate) (existing ?? new WeekdayAfterDateStub()));
                    break;

                case Enums.PublicHolidays.PublicHolidayType.WeekdayAfterHoliday:
                    // This case never maps onto existing; it always starts from a new stub. IsNew
                    // then records whether the caller supplied an existing holiday, and the
                    // referenced holiday is marked as not new.
                    officialHoliday = Mapper.Map(publicHoliday, (IWeekdayAfterHoliday) new WeekdayAfterHolidayStub());
                    officialHoliday.IsNew = existing == null;
                    ((IWeekdayAfterHoliday) officialHoliday).Reference.IsNew = false;
                    break;

                // Any enum value without a case, including values outside the defined ones, ends
                // here.
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return officialHoliday;
        }
    }
}
