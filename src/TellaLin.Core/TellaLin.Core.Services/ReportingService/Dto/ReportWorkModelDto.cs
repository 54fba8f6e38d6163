/*
 * Carries a work model across a data contract: a display name, weekly hours and workdays each
 * paired with a Regular counterpart, a short-time-work flag, and an estimated work time plus a
 * has-to-work flag for each weekday from Monday to Sunday. Each weekday pair is an independent
 * property, so nothing here keeps the flags and times consistent or makes the weekly totals equal
 * their sum.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportWorkModelDto : ReportAuditEntityDto, IReportWorkModel
    {
        /// <summary>
        /// Every DataMember here has no Name, so the property name is the wire name, and renaming
        /// any property changes the contract for existing clients.
        /// </summary>
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public double FridayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool FridayHasToWork { get; set; }

        [DataMember]
        public double HoursPerWeek { get; set; }

        [DataMember]
        public double HoursPerWeekRegular { get; set; }

        [DataMember]
        public bool IsShortTimeWork { get; set; }

        [DataMember]
        public double MondayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool MondayHasToWork { get; set; }

        [DataMember]
        public double SaturdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool SaturdayHasToWork { get; set; }

        [DataMember]
        public double SundayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool SundayHasToWork { get; set; }

        [DataMember]
        public double ThursdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool ThursdayHasToWork { get; set; }

        [DataMember]
        public double TuesdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool TuesdayHasToWork { get; set; }

        /// <summary>
        /// ValidSince is not nullable, so an unset value serializes as DateTime.MinValue instead of
        /// being left out.
        /// </summary>
        [DataMember]
        public DateTime ValidSince { get; set; }

        [DataMember]
        public double WednesdayEstimatedWorkTime { get; set; }

        [DataMember]
        public bool WednesdayHasToWork { get; set; }

        [DataMember]
        public double WorkdaysPerWeek { get; set; }

        [DataMember]
        public double WorkdaysPerWeekRegular { get; set; }
    }
}
