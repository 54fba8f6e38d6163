/*
 * Salary-export contract that adds only a ClientNo string; SBSLohnPlusExportStub implements it.
 */
namespace TellaLin.Dao.Settings
{
    public interface ISBSLohnPlusExport : ISalaryExport
    {
        string ClientNo { get; set; }
    }
}
