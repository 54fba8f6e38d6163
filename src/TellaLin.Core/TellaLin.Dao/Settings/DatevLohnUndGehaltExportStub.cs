/*
 * Carries AccountendNo and ClientNo like DatevExportSaveStub, but derives directly from
 * SalaryExportStub rather than from it.
 */
namespace TellaLin.Dao.Settings
{
    public class DatevLohnUndGehaltExportStub : SalaryExportStub, IDatevLohnUndGehaltExport
    {
        public string AccountendNo { get; set; }
        public string ClientNo { get; set; }
    }
}
