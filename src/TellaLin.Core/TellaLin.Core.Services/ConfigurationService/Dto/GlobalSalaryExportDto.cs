using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Configuration;


namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Company-wide salary export codes, with the statistic wage types that only exist at this
    /// level.
    /// </summary>
    [DataContract]
    public class GlobalSalaryExportDto : SalaryExportDto
    {
        /// <summary>
        /// Gets or sets the salary export target
        /// </summary>
        [DataMember]
        public SalaryExportTarget ExportTarget { get; set; }

        /// <summary>
        /// Gets or sets the kind of export data
        /// </summary>
        [DataMember]
        public SalaryExportType ExportType { get; set; }

        /// <summary>
        /// The AAD wage-type number for exported leave days.
        /// </summary>
        [DataMember(Order = 461)]
        public string StatisticLeaveAsDaysTypeNo { get; set; }          // STHUR

        /// <summary>
        /// The AAD wage-type number for exported sickness days.
        /// </summary>
        [DataMember(Order = 480)]
        public string StatisticSickAsDaysTypeNo { get; set; }           // STKR

        /// <summary>
        /// The AAD wage-type number for exported remaining leave days.
        /// </summary>
        [DataMember(Order = 480)]
        public string StatisticRemainingLeaveAsDaysTypeNo { get; set; }         // STURR

        /// <summary>
        /// Wage-type number for the work account statistic.
        /// </summary>
        [DataMember(Order = 480)]
        public string StatisticWorkAccountTypeNo { get; set; }      // STAZK

        /// <summary>
        /// Each Checked flag belongs to the TypeNo of the same name and switches that statistic
        /// export.
        /// </summary>
        [DataMember(Order = 480)]
        public bool StatisticLeaveAsDaysTypeNoChecked { get; set; }

        [DataMember(Order = 480)]
        public bool StatisticSickAsDaysTypeNoChecked { get; set; }

        [DataMember(Order = 480)]
        public bool StatisticRemainingLeaveAsDaysTypeNoChecked { get; set; }

        [DataMember(Order = 480)]
        public bool StatisticWorkAccountTypeNoChecked { get; set; }
        [DataMember]
        public string EveningShiftTypeNo { get; set; }

        [DataMember]
        public string MorningShiftTypeNo { get; set; }

        [DataMember]
        public TimeSpan? NightShiftStartTime { get; set; }

        [DataMember]
        public TimeSpan? NightShiftEndTime1 { get; set; }

        [DataMember]
        public TimeSpan? NightShiftEndTime2 { get; set; }

        [DataMember]
        public TimeSpan? SaturdaySplitTime { get; set; }

        [DataMember]
        public TimeSpan? EveningShiftStartTime { get; set; }

        [DataMember]
        public TimeSpan? EveningShiftEndTime { get; set; }

        [DataMember]
        public TimeSpan? MorningShiftStartTime { get; set; }

        [DataMember]
        public TimeSpan? MorningShiftEndTime { get; set; }

        [DataMember]
        public bool BookMissingButPaidWorkTimesToPaidOvertime { get; set; }
        [DataMember]
        public string ClientNo { get; set; }

        [DataMember]
        public string AccountendNo { get; set; }
    }
}
