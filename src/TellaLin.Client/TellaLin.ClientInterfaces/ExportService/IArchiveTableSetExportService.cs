/*
 * Declares a client service, registered as an ITellaLinService, that turns archive table set rows
 * into Windows Forms clipboard data.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using TellaLin.ClientInterfaces.Core;
using TellaLin.Datafox.Entities;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Core;
using TpDatafoxComponents.Enums;

namespace TellaLin.ClientInterfaces.ExportService
{
    public interface IArchiveTableSetExportService : ITellaLinService
    {
        #region Export to Clipboard

        /// <summary>
        /// The column list is passed separately from the rows, and the returned IDataObject is
        /// ready to put on the clipboard.
        /// </summary>
        IDataObject CreateClipboardData(IEnumerable<ArchiveTableSetColumns> archiveColumns,
            IEnumerable<ArchiveTableSetDto> archive, ViewingSystem viewingSystem, ClipboardCommand command);

        #endregion Export to Clipboard
    }
}
