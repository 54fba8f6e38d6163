/*
 * Salary export service contract that adds no members beyond both base interfaces.
 */
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.SalaryExportService
{
    public interface ISBSLohnPlusService : ISalaryExportService, ITellaLinService
    {
    }
}
