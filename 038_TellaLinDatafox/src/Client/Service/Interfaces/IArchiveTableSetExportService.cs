using System.Collections.Generic;
using System.Windows;
using TellaLin.Datafox.Client.Service.Interfaces;
using TellaLin.Datafox.Entities;
using TellaLin.Datafox.Enums;
using TellaLin.Enums.Core;
using TellaLin.Enums.Settings;

namespace TellaLin.Datafox.Client.Service.Interfaces
{
    /// <summary>
    /// Clipboard methods for <see cref="IArchiveTableSetExportService"/>.
    /// </summary>
    public interface IArchiveTableSetExportService
    {
        /// <summary>
        /// Creates the data for an archive table set clipboard action.
        /// </summary>
        /// <param name="archiveColumns">Archive columns to include in the clipboard text.</param>
        /// <param name="archive">Archive to export.</param>
        /// <param name="viewingSystem">Viewing system to take date time formatting from.</param>
        /// <param name="command">The clipboards command type.</param>
        /// <returns><see cref="IDataObject"/>.</returns>
        IDataObject CreateClipboardData(IEnumerable<ArchiveTableSetColumns> archiveColumns, IEnumerable<ArchiveTableSetDto> archive, ViewingSystem viewingSystem, ClipboardCommand command);
    }
}
