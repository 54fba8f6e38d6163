using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{

    /// <summary>
    /// Company-wide cost centre identifiers for booking absences and corrections. Each holds a
    /// free-form code as a string.
    /// </summary>
    [Serializable]
    [DataContract]
    public class CostCenterDto
    {
        /// <summary>
        /// Gets or sets the global cost center identifier for sickness.
        /// </summary>
        [DataMember]
        public string SicknessCostcenter { get; set; }              //MFTEXT

        /// <summary>
        /// Gets or sets the global cost center identifier for leave.
        /// </summary>
        [DataMember]
        public string LeaveCostcenter { get; set; }                 //URTEXT

        /// <summary>
        /// Gets or sets the global cost center identifier for official bank holidays.
        /// </summary>
        [DataMember]
        public string OfficialBankHolidayCostcenter { get; set; }   //FTTEXT

        /// <summary>
        /// Gets or sets the global cost center identifier for special holiday
        /// </summary>
        [DataMember]
        public string SpecialLeaveCostCenter { get; set; }          //SNTEXT

        /// <summary>
        /// Gets or sets the global cost center identifier for corrections
        /// </summary>
        [DataMember]
        public string CorrectionCostCenter { get; set; }            //KOTEXT
    }
}
