/*
 * Salary export history kinds, with Undefined as the default value 0.
 */
namespace TellaLin.Enums.Reporting
{
    public enum SalaryExportHistoryType
    {
        Undefined, History, ProgressData, Datev, BpoExport
    }
}
