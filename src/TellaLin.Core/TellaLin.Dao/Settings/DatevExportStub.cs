/*
 * Extends DatevExportSaveStub, keeping its two numbers, with five cost-center strings for
 * sickness, leave, public holidays, special leave and corrections.
 */
namespace TellaLin.Dao.Settings
{
    public class DatevExportStub : DatevExportSaveStub, IDatevExport
    {
        public string SicknessCostcenter { get; set; }
        public string LeaveCostcenter { get; set; }
        public string OfficialBankHolidayCostCenter { get; set; }
        public string SpecialLeaveCostCenter { get; set; }
        public string CorrectionCostCenter { get; set; }
    }
}
