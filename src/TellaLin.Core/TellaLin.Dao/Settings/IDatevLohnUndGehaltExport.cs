/*
 * Declares the same two members as IDatevExportSave but inherits ISalaryExport directly.
 */
namespace TellaLin.Dao.Settings
{
    public interface IDatevLohnUndGehaltExport : ISalaryExport
    {
        string AccountendNo { get; set; }
        string ClientNo { get; set; }
    }
}
