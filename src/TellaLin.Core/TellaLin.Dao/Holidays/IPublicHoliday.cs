/*
 * Entity contract for one public holiday in flat form. It holds a country and optional region, a
 * name, optional first and last valid years, and a half-day flag. A PublicHolidayType tag says
 * which rule-specific fields (Date, Reverse, Number, Weekday, ReferencedHoliday) apply, and
 * validation text can be attached.
 */
using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;
using TellaLin.Enums;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Dao.Holidays
{
    /// <summary>
    /// Contract of PublicHoliday.
    /// </summary>
    public interface IPublicHoliday : IEntity
    {
        Guid CountryId { get; set; }
        string Country { get; set; }
        Guid? RegionId { get; set; }
        string Region { get; set; }
        string Name { get; set; }
        int? ValidSinceYear { get; set; }
        int? ValidUntilYear { get; set; }
        bool IsHalfDay { get; set; }
        PublicHolidayType PublicHolidayType { get; set; }
        DateTime Date { get; set; }
        /// <summary>
        /// A second, separate date next to Date; the spelling ManuelSetDate is part of the
        /// contract.
        /// </summary>
        DateTime ManuelSetDate { get; set; }
        bool Reverse { get; set; }
        int Number { get; set; }
        DayOfWeek Weekday { get; set; }
        /// <summary>
        /// Self-referencing: a holiday can point at another IPublicHoliday, which
        /// PublicHolidayMapping fills for the WeekdayAfterHoliday kind.
        /// </summary>
        IPublicHoliday ReferencedHoliday { get; set; }
        string ValidationInformation { get; set; }
    }
}
