/*
 * Lists public holiday kinds as distinct members numbered 0 to 24 in declaration order. Pairs such
 * as EasterMonday and EasterMondayHoliday are separate values, so code that converts to or from
 * integers must keep them apart.
 */
namespace TellaLin.Enums.PublicHolidays
{
    /// <summary>
    /// Members as the callers name them.
    /// </summary>
    public enum PublicHolidayType
    {
        Ascension,
        AscensionDayHoliday,
        AshWednesDayHoliday,
        AshWednesday,
        CorpusChristi,
        CorpusChristiHoliday,
        EasterDay,
        EasterDayHoliday,
        EasterMonday,
        EasterMondayHoliday,
        FixDateHoliday,
        FixHoliday,
        GoodFriday,
        GoodFridayHoliday,
        MoveableDay,
        NumberedWeekday,
        NumberedWeekdayHoliday,
        Pentecost,
        PentecostHoliday,
        RegionHoliday,
        ShroveTuesday,
        ShroveTuesdayHoliday,
        WeekdayAfterDate,
        WeekdayAfterHoliday,
        WeeksAfter
    }
}
