/*
 * Read-only contract for one user's settings on a project. Every value except the two ids is
 * nullable, so an unset setting is distinguishable from zero.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportProjectUser
    {
        bool? IsAllowedToUseProject { get; }
        Guid ProjectUserId { get; }
        double? UserChargingJourneyTime { get; }
        Guid? UserCustomerId { get; }
        double? UserMaxWorkingTime { get; }
        double? UserPricePerHour { get; }
        Guid UserProjectId { get; }
    }
}
