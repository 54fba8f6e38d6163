/*
 * Salary-export settings plus one ClientNo string, satisfying ISBSLohnPlusExport.
 */
namespace TellaLin.Dao.Settings
{
    public class SBSLohnPlusExportStub : SalaryExportStub, ISBSLohnPlusExport
    {
        public string ClientNo { get; set; }
    }
}
