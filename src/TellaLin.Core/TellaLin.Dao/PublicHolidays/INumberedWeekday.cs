/*
 * Describes a holiday set by a WeekDay and a Month together with the inherited Number and Reverse
 * values.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of NumberedWeekday.
    /// </summary>
    public interface INumberedWeekday : INumberedHoliday
    {
        DayOfWeek WeekDay { get; set; }
        int Month { get; set; }
    }
}
