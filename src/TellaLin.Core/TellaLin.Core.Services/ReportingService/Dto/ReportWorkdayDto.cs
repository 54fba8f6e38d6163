/*
 * Describes one workday for reporting through a data contract. It carries begin and end of work
 * and optional core-time bounds, estimated and workmodel-defined break, paid, work and duration
 * values, fraction-of-day values, and break-defined and has-to-work flags. Nearly every value
 * comes as a pair, a plain one and a Regular one, so a consumer can set each beside its
 * counterpart. Only DynamicWorktime, IsShortTimeWorkToday, the core-time bounds and WorktimeOffset
 * stand alone.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportWorkdayDto : ReportAuditEntityDto, IReportWorkday
    {
        /// <summary>
        /// The core-time bounds are nullable, so a day without them carries null here and in
        /// EndOfCoreTime. BeginOfWork and EndOfWork always hold a value and read DateTime.MinValue
        /// when unset.
        /// </summary>
        [DataMember]
        public DateTime? BeginOfCoreTime { get; set; }

        /// <summary>
        /// Property names double as wire names, so renaming a member or its Regular twin changes
        /// the contract for every client.
        /// </summary>
        [DataMember]
        public DateTime BeginOfWork { get; set; }

        [DataMember]
        public DateTime BeginOfWorkRegular { get; set; }

        [DataMember]
        public bool DynamicWorktime { get; set; }

        [DataMember]
        public DateTime? EndOfCoreTime { get; set; }

        [DataMember]
        public DateTime EndOfWork { get; set; }

        [DataMember]
        public DateTime EndOfWorkRegular { get; set; }

        [DataMember]
        public double EstimatedBreakTime { get; set; }

        [DataMember]
        public double EstimatedBreakTimeRegular { get; set; }

        [DataMember]
        public double EstimatedDuration { get; set; }

        [DataMember]
        public double EstimatedDurationRegular { get; set; }

        [DataMember]
        public double EstimatedFractionOfDay { get; set; }

        [DataMember]
        public double EstimatedFractionOfDayRegular { get; set; }

        [DataMember]
        public double EstimatedPaidTime { get; set; }

        [DataMember]
        public double EstimatedPaidTimeRegular { get; set; }

        [DataMember]
        public double EstimatedWorkTime { get; set; }

        [DataMember]
        public double EstimatedWorkTimeRegular { get; set; }

        [DataMember]
        public double ForceBreakAbove { get; set; }

        [DataMember]
        public double ForceBreakAboveRegular { get; set; }

        [DataMember]
        public double FractionOfDay { get; set; }

        [DataMember]
        public double FractionOfDayRegular { get; set; }

        [DataMember]
        public bool HasToWork { get; set; }

        [DataMember]
        public bool HasToWorkRegular { get; set; }

        [DataMember]
        public bool IsBreakDefined { get; set; }

        [DataMember]
        public bool IsBreakDefinedRegular { get; set; }

        [DataMember]
        public bool IsShortTimeWorkToday { get; set; }

        [DataMember]
        public double WorkmodelDefinedBreakTime { get; set; }

        [DataMember]
        public double WorkmodelDefinedBreakTimeRegular { get; set; }

        [DataMember]
        public double WorkmodelDefinedPaidTime { get; set; }

        [DataMember]
        public double WorkmodelDefinedPaidTimeRegular { get; set; }

        [DataMember]
        public double WorkmodelDefinedWorkTime { get; set; }

        [DataMember]
        public double WorkmodelDefinedWorkTimeRegular { get; set; }

        /// <summary>
        /// WorktimeOffset has no Regular counterpart. A plain zero cannot be told apart from an
        /// unset value.
        /// </summary>
        [DataMember]
        public double WorktimeOffset { get; set; }
    }
}
