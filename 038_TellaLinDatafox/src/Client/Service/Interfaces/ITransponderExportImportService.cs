using System.Collections.Generic;
using System.Windows;
using TellaLin.Datafox.Client.Service.Interfaces;
using TellaLin.Datafox.Client.Entities;
using TellaLin.Datafox.Entities;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;
using TellaLin.Wpf.Common.UI.Service;

namespace TellaLin.Datafox.Client.Service.Interfaces
{
    /// <summary>
    /// TransponderExport service.
    /// </summary>
    public interface ITransponderExportImportService : ITellaLinService
    {
        /// <summary>
        /// Imports not validated Transponder data.
        /// </summary>
        /// <param name="lines">Raw data.</param>
        /// <returns>Transponderdata.</returns>
        List<TransponderDto> ImportData(IEnumerable<string> lines);

        /// <summary>
        /// Creates the clipboard data.
        /// </summary>
        /// <param name="transponderColumns">The selected columns.</param>
        /// <param name="transponders">The transponder to export.</param>
        /// <param name="viewingSystem">The viewing system to use for time values.</param>
        /// <param name="command">The command to use for data export.</param>
        /// <returns>Formatted textdata.</returns>
        IDataObject CreateClipboardData(IEnumerable<TransponderColumn> transponderColumns,
            IEnumerable<TransponderDto> transponders, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
