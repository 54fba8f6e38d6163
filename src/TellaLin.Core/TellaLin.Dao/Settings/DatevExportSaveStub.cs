/*
 * Holds AccountendNo and ClientNo on top of the inherited salary-export settings.
 */
namespace TellaLin.Dao.Settings
{
    public class DatevExportSaveStub : SalaryExportStub, IDatevExportSave
    {
        public string AccountendNo { get; set; }
        public string ClientNo { get; set; }
    }
}
