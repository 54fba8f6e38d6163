using System;

namespace TellaLin.Dao.Reporting
{
    /// <summary>
    /// A salary export history entry not yet stored; it behaves as the model class.
    /// </summary>
    [Serializable]
    public class SalaryExportHistoryStub : SalaryExportHistory
    {
    }
}
