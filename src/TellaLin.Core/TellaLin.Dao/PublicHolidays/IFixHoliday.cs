/*
 * Describes a holiday on a fixed Day and Month; IWeekdayAfterDate builds on it.
 */
using System;
using PrilaVia.Data;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of FixHoliday.
    /// </summary>
    public interface IFixHoliday : IOfficialHoliday
    {
        int Day { get; set; }
        int Month { get; set; }
    }
}
