/*
 * Read-only contract for time on a project: hours worked, scheduled work, price per hour, optional
 * maximum and journey time, pool type and a nullable date, together with the project, the user's
 * project settings and the user as concrete DTOs.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportProjectTime
    {
        double? ChargingJourneyTime { get; }
        DateTime? Date { get; }
        double HoursWorked { get; }
        double? MaxWorkingTime { get; }
        string PoolType { get; }
        double PricePerHour { get; }
        ReportProjectDto Project { get; }
        ReportProjectUserDto ProjectUser { get; }
        double ScheduledWork { get; }
        ReportUserDto User { get; }
    }
}
