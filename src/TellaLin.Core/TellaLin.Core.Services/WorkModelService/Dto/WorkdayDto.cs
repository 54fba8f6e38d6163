/*
 * Data contract for one day as GetWorkDayModels returns it for a date range. It holds the planned
 * start of work, break and working-time figures, the estimated counterparts of those figures, and
 * the core-time bounds. It also carries flags for public holidays, short-time work and whether the
 * day must be worked.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.WorkModelService.Dto
{
    [Serializable]
    [DataContract]
    public class WorkdayDto : EntityDto
    {
        /// <summary>
        /// The core-time bounds are nullable, unlike BeginOfWork, so a day can have no core time.
        /// </summary>
        [DataMember]
        public DateTime? BeginOfCoreTime { get; set; }

        [DataMember]
        public DateTime BeginOfWork { get; set; }

        [DataMember]
        public double BreakTime { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public bool DynamicWorktime { get; set; }

        [DataMember]
        public DateTime? EndOfCoreTime { get; set; }

        [DataMember]
        public double EstimatedBreakTime { get; set; }

        [DataMember]
        public double EstimatedDuration { get; set; }

        [DataMember]
        public double EstimatedDurationAsDay { get; set; }

        [DataMember]
        public bool EstimatedHasToWork { get; set; }

        [DataMember]
        public double EstimatedWorkingTime { get; set; }

        [DataMember]
        public double ForceBreakAbove { get; set; }

        [DataMember]
        public double FractionOfDay { get; set; }

        [DataMember]
        public bool HasToWork { get; set; }

        [DataMember]
        public bool IsBreakDefined { get; set; }

        [DataMember]
        public bool IsPublicHoliday { get; set; }

        [DataMember]
        public bool IsShortTimeWorkToday { get; set; }

        /// <summary>
        /// Refers to another WorkdayDto, so the contract nests; a null ends the chain.
        /// </summary>
        [DataMember]
        public WorkdayDto RegularWorkday { get; set; }

        [DataMember]
        public double WorkingTime { get; set; }

        [DataMember]
        public double WorktimeOffset { get; set; }
    }
}
