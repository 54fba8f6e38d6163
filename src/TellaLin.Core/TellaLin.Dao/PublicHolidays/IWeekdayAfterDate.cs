/*
 * Describes a holiday set by a WeekDay relative to the fixed Day and Month it inherits, with a
 * Reverse flag.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of WeekdayAfterDate.
    /// </summary>
    public interface IWeekdayAfterDate : IFixHoliday
    {
        DayOfWeek WeekDay { get; set; }
        bool Reverse { get; set; }
    }
}
