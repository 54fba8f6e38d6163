/*
 * Declares nothing itself, so every member is inherited from SalaryExportStub while it is typed as
 * ILexwareExport.
 */
namespace TellaLin.Dao.Settings
{
    public class LexwareExportStub : SalaryExportStub, ILexwareExport
    {
    }
}
