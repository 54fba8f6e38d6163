/*
 * Keeps client-side preferences: the default connection, the time sheet column layout, and
 * WinForms window positions saved and restored for the Form passed in.
 */
using System.Windows.Forms;
using TellaLin.Dao;
using TellaLin.Interfaces.Core;
using TellaLin.UIDataModel;

namespace TellaLin.Interfaces
{
    public interface ITelviLiaProvider : ITellaLinService
    {
        TellaLinConnection GetDefaultConnection();
        void SetDefaultConnection(TellaLinConnection connnection);

        TimeSheetColumns GetTimeSheetColumns();
        void SetTimeSheetColumns(TimeSheetColumns columns);

        void SaveFormPositioning(Form form);
        void RestoreFormPositioning(Form form);
    }
}
