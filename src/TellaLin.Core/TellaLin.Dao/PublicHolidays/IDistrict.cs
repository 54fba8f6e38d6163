/*
 * Describes a country or region with a name, a list of OfficialHolidays and typed slots for
 * Easter-based days. It also has arrays of fixed-date holidays, numbered weekdays and weekdays
 * placed after a date or after another holiday.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of District.
    /// </summary>
    public interface IDistrict
    {
        Guid Id { get; set; }
        string Name { get; set; }
        List<IOfficialHoliday> OfficialHolidays { get; set; }
        /// <summary>
        /// Takes no arguments and returns nothing, so its effect shows only through the district's
        /// state or side effects.
        /// </summary>
        void ConvertAllToDaoObjects();
        IEasterDay EasterDay { get; set; }
        IEasterMonday EasterMonday { get; set; }
        IAscension Ascension { get; set; }
        IAshWednesday AshWednesday { get; set; }
        ICorpusChristi CorpusChristi { get; set; }
        IGoodFriday GoodFriday { get; set; }
        IPentecost Pentecost { get; set; }
        IShroveTuesday ShroveTuesday { get; set; }
        IFixHoliday[] FixHolidays { get; set; }
        INumberedWeekday[] NumberedWeekdays { get; set; }
        IWeekdayAfterDate[] WeekdayAfterDate { get; set; }
        IWeekdayAfterHoliday[] WeekdayAfterEastern { get; set; }
    }
}
