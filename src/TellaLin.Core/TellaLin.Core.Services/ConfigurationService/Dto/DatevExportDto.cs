/*
 * Extends the save-level export settings with cost-center strings for each absence kind and a
 * Saturday work type number, all sent as data members.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    /// <summary>
    /// Every value is a free string, and nothing here checks its format or whether it is empty.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatevExportDto : DatevExportSaveDto
    {
        [DataMember]
        public string SicknessCostcenter { get; set; }

        [DataMember]
        public string LeaveCostcenter { get; set; }

        [DataMember]
        public string OfficialBankHolidayCostcenter { get; set; }

        [DataMember]
        public string SpecialLeaveCostcenter { get; set; }

        [DataMember]
        public string CorrectionCostCenter { get; set; }
        [DataMember]
        public string SaturdayWorkTypeNo { get; set; }
    }
}
