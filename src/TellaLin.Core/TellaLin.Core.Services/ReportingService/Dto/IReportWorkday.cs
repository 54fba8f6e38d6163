/*
 * Read-only contract for the planned shape of one workday. It holds begin and end of work,
 * optional core time, breaks, durations, paid and work times, fractions of a day, and whether work
 * is required. Almost every member has a plain and a Regular form, and the WorkmodelDefined values
 * sit apart from the Estimated ones, so the contract carries parallel sets of figures and leaves
 * their meaning to implementers.
 */
using System;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    public interface IReportWorkday
    {
        /// <summary>
        /// Core-time bounds are nullable while begin and end of work are not, so a day may lack
        /// core time but always reports a begin and an end.
        /// </summary>
        DateTime? BeginOfCoreTime { get; }
        DateTime BeginOfWork { get; }
        DateTime BeginOfWorkRegular { get; }
        bool DynamicWorktime { get; }
        DateTime? EndOfCoreTime { get; }
        DateTime EndOfWork { get; }
        DateTime EndOfWorkRegular { get; }
        double EstimatedBreakTime { get; }
        double EstimatedBreakTimeRegular { get; }
        double EstimatedDuration { get; }
        double EstimatedDurationRegular { get; }
        double EstimatedFractionOfDay { get; }
        double EstimatedFractionOfDayRegular { get; }
        double EstimatedPaidTime { get; }
        double EstimatedPaidTimeRegular { get; }
        double EstimatedWorkTime { get; }
        double EstimatedWorkTimeRegular { get; }
        double ForceBreakAbove { get; }
        double ForceBreakAboveRegular { get; }
        double FractionOfDay { get; }
        double FractionOfDayRegular { get; }
        bool HasToWork { get; }
        bool HasToWorkRegular { get; }
        bool IsBreakDefined { get; }
        bool IsBreakDefinedRegular { get; }
        /// <summary>
        /// IsShortTimeWorkToday is one of the few members without a Regular counterpart.
        /// </summary>
        bool IsShortTimeWorkToday { get; }
        double WorkmodelDefinedBreakTime { get; }
        double WorkmodelDefinedBreakTimeRegular { get; }
        double WorkmodelDefinedPaidTime { get; }
        double WorkmodelDefinedPaidTimeRegular { get; }
        double WorkmodelDefinedWorkTime { get; }
        double WorkmodelDefinedWorkTimeRegular { get; }
        double WorktimeOffset { get; }
    }
}
