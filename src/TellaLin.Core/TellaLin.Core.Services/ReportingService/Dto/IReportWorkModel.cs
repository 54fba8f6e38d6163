/*
 * Read-only contract for a working-time model valid from ValidSince. For each weekday it gives
 * whether work is required and the estimated work time, plus weekly hours and workdays. Each
 * weekly figure has a Regular counterpart, and IsShortTimeWork is a separate flag.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportWorkModel
    {
        string DisplayName { get; }
        double FridayEstimatedWorkTime { get; }
        bool FridayHasToWork { get; }
        double HoursPerWeek { get; }
        double HoursPerWeekRegular { get; }
        bool IsShortTimeWork { get; }
        double MondayEstimatedWorkTime { get; }
        bool MondayHasToWork { get; }
        double SaturdayEstimatedWorkTime { get; }
        bool SaturdayHasToWork { get; }
        double SundayEstimatedWorkTime { get; }
        bool SundayHasToWork { get; }
        double ThursdayEstimatedWorkTime { get; }
        bool ThursdayHasToWork { get; }
        double TuesdayEstimatedWorkTime { get; }
        bool TuesdayHasToWork { get; }
        DateTime ValidSince { get; }
        double WednesdayEstimatedWorkTime { get; }
        bool WednesdayHasToWork { get; }
        /// <summary>
        /// Workdays per week is a double, so fractional values such as 4.5 can be expressed.
        /// </summary>
        double WorkdaysPerWeek { get; }
        double WorkdaysPerWeekRegular { get; }
    }
}
