/*
 * Adds Number and Reverse to an official holiday; numbered weekdays and weekdays after a holiday
 * build on it.
 */
using System;
using PrilaVia.Data;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of NumberedHoliday.
    /// </summary>
    public interface INumberedHoliday : IOfficialHoliday
    {
        bool Reverse { get; set; }
        int Number { get; set; }
    }
}
