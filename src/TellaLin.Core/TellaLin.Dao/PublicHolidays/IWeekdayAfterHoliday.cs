/*
 * Describes a holiday set by a WeekDay relative to another holiday given as Reference, with the
 * inherited Number and Reverse.
 */
using System;
using System.Xml.Serialization;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of WeekdayAfterHoliday.
    /// </summary>
    public interface IWeekdayAfterHoliday : INumberedHoliday
    {
        DayOfWeek WeekDay { get; set; }
        IOfficialHoliday Reference { get; set; }
    }
}
