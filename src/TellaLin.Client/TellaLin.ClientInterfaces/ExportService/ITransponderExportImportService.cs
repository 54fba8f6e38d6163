/*
 * Declares a client service for transponder records that works in two directions: it parses text
 * lines into TransponderDto objects and packs transponders into Windows Forms clipboard data.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Datafox.Client.Entities;
using TellaLin.Datafox.Entities;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Core;
using TellaLin.UIDataModel.Grids;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface ITransponderExportImportService: ITellaLinService
    {
        #region Import

        /// <summary>
        /// Takes the raw import text as a sequence of lines rather than as one string.
        /// </summary>
        List<TransponderDto> ImportData(IEnumerable<string> lines);

        #endregion Import

        #region Export to Clipboard

        IDataObject CreateClipboardData(IEnumerable<TransponderColumn> transponderColumns,
            IEnumerable<TransponderDto> transponders, ViewingSystem viewingSystem, ClipboardCommand command);

        #endregion Export to Clipboard
    }
}
