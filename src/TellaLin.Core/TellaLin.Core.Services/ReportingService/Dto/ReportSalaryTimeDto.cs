/*
 * Describes one reported salary line for a user: the reported date, salary type, time, optional
 * days and hourly wage, plus the full ReportUserDto.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Reporting;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportSalaryTimeDto : ReportAuditEntityDto, IReportSalaryTime
    {
        [DataMember]
        public string BookingAccount { get; set; }

        [DataMember]
        public string CostCenter { get; set; }

        [DataMember]
        public double? Days { get; set; }

        [DataMember]
        public double? HourlyWage { get; set; }

        /// <summary>
        /// Stored on the line itself and separate from User.PersonnelNumber; within this class the
        /// two are not tied together.
        /// </summary>
        [DataMember]
        public string PersonnelNumber { get; set; }

        [DataMember]
        public DateTime ReportedDate { get; set; }

        [DataMember]
        public SalaryType SalaryType { get; set; }

        [DataMember]
        public double Time { get; set; }

        /// <summary>
        /// User is a DataMember, so each line serializes its own copy of the user graph unless the
        /// serializer is set to preserve object references.
        /// </summary>
        [DataMember]
        public ReportUserDto User { get; set; }
    }
}
