/*
 * Adds AccountendNo and ClientNo to ISalaryExport; DatevExportSaveStub implements it.
 */
namespace TellaLin.Dao.Settings
{
    public interface IDatevExportSave : ISalaryExport
    {
        string AccountendNo { get; set; }
        string ClientNo { get; set; }
    }
}
