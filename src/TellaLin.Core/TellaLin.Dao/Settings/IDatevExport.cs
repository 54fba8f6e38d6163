/*
 * Full settings contract: the IDatevExportSave numbers plus five cost-center strings, all of which
 * DatevExportStub implements.
 */
namespace TellaLin.Dao.Settings
{
    public interface IDatevExport : IDatevExportSave
    {
        string SicknessCostcenter { get; set; }
        string LeaveCostcenter { get; set; }
        string OfficialBankHolidayCostCenter { get; set; }
        string SpecialLeaveCostCenter { get; set; }
        string CorrectionCostCenter { get; set; }
    }
}
