/*
 * Names a salary export contract that adds nothing to ISalaryExport.
 */
namespace TellaLin.Dao.Settings
{
    public interface ILexwareExport : ISalaryExport
    {
    }
}
