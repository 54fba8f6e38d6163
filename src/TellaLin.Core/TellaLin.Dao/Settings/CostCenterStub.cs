/*
 * Serializable cost centre names for sickness, leave, official bank holidays, corrections and
 * special leave.
 */
using System;

namespace TellaLin.Dao.Settings
{
    [Serializable]
    public class CostCenterStub : ICostCenter
    {
        public string SicknessCostcenter { get; set; }
        public string LeaveCostcenter { get; set; }
        public string OfficialBankHolidayCostCenter { get; set; }
        public string CorrectionCostCenter { get; set; }
        public string SpecialLeaveCostCenter { get; set; }
    }
}
