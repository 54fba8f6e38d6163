/*
 * Defines what every holiday rule offers: a name, optional valid years, a half-day flag, a date
 * for a given year, a year check, a copy and read-only validation text.
 */
using System;
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace PrilaVia.Model.PublicHolidays
{
    /// <summary>
    /// Contract of OfficialHoliday.
    /// </summary>
    public interface IOfficialHoliday
    {
        string Name { get; set; }
        /// <summary>
        /// The two year bounds are nullable and can be null independently of each other.
        /// </summary>
        int? ValidSinceYear { get; set; }
        int? ValidUntilYear { get; set; }
        DateTime GetDate(int year);
        IOfficialHoliday Copy();
        Guid Id { get; set; }
        bool IsNew { get; set; }
        string ValidationInformation { get; }
        bool IsValidFor(int year);
        bool IsHalfDay { get; set; }
    }
}
