/*
 * Declares the client configuration contract. It covers the logon name, the time sheet column
 * layout, screen placement, database connections, proxy and page settings, report search, the
 * default SQL timeout and tip visibility. Placement is split by UI framework: Form for Windows
 * Forms, Window for WPF.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Forms;
using TellaLin.Enums;
using TellaLin.Enums.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.ClientInterfaces.Core;

namespace TellaLin.ClientInterfaces.ConfigurationProvider
{
    public interface ITelviLiaProvider : ITellaLinService
    {
        string GetLogonName();

        /// <summary>
        /// Returns the layout, sort column and sort order through out parameters.
        /// SetTimeSheetColumns takes the same three values, so a layout read here can be written
        /// back unchanged.
        /// </summary>
        void GetTimeSheetColumns(out TimeSheetColumns columns, out TimeSheetColumn sortColumn, out int sortOrder);
        void SetTimeSheetColumns(TimeSheetColumns columns, TimeSheetColumn sortColumn, int sortOrder);

        void SaveFormPositioning(Form form);
        void RestoreFormPositioning(Form form);

        void SaveWindowPositioning(Window window);
        void RestoreWindowPositioning(Window window);

        ITellaLinConnection GetDefaultConnection();
        void SaveConnection(ITellaLinConnection connnection);
        List<ITellaLinConnection> GetLastConnections();

        /// <summary>
        /// The Obsolete attribute makes each call compile with a warning that points to
        /// IClientRegistry. The save member below is marked the same way.
        /// </summary>
        [Obsolete("Should no longer be used. Try the IClientRegistry instead")]
        IRegTpClientSettings LoadRegTpClientSettings();
        [Obsolete("Should no longer be used. Try the IClientRegistry instead")]
        void SaveRegTpClientSettings(IRegTpClientSettings settings);

        IRegProxySettings LoadRegProxySettings();
        void SaveRegProxySettings(IRegProxySettings regProxySettings);

        PageSettings LoadPageSettings(bool isLandscape);
        void SavePageSettings(PageSettings pageSettings);

        List<ReportElement> SearchReports();

        int DefaultSqlTimeout { get; }

        void HideTipResource(TipResources resources);
        bool IsTipResourceVisible(TipResources resources);
    }
}
