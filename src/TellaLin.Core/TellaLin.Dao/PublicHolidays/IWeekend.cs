using System;
using PrilaVia.Data;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of Weekend.
    /// </summary>
    public interface IWeekend : IFixHoliday
    {
        DayOfWeek DayOfWeek { get; }
    }
}
