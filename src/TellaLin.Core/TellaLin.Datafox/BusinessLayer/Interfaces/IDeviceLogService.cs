using System;
using System.Collections.Generic;
using System.Resources;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.DataAccessLayer.Device;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    ///  BL service layer interface for device communication logging.
    /// </summary>
    public interface IDeviceLogService
    {
        /// <summary>
        /// Archive device upload success.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="device"><see cref="IDevice"/> which needed to be uploaded, e.g. 525000001.</param>
        /// <param name="uploadType">Upload type e.g. balance, infotext, round_swipes...</param>
        void ArchiveDeviceUploadSuccess(ITellaLinConnection connection, IDevice device, UploadType uploadType);

        /// <summary>
        /// Archive device upload error.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="device"><see cref="IDevice"/> where upload failed, e.g. 525000001.</param>
        /// <param name="uploadType">Upload type e.g. balance, infotext, round_swipes...</param>
        /// <param name="exception">Thrown exception.</param>
        void ArchiveDeviceUploadError(ITellaLinConnection connection, IDevice device, UploadType uploadType, Exception exception);

        /// <summary>
        /// Loads all the device logs that are not older than daysToLoad.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="daysToLoad">The number of days to load, -1 to load all.</param>
        /// <returns><see cref="IEnumerable{IDeviceLog}" />.</returns>
        IEnumerable<IDeviceLog> LoadDeviceLog(ITellaLinConnection connection, int daysToLoad);

        /// <summary>
        /// Loads Archive Table Sets depending on daysToLoad.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="daysToLoad">The days.</param>
        /// <param name="maxResults">The max. number of results.</param>
        /// <param name="searchString">The search string.</param>
        /// <returns><see cref="IEnumerable{IArchiveTableSet}" />.</returns>
        IEnumerable<IArchiveTableSet> LoadArchiveTableSets(ITellaLinConnection connection, int daysToLoad, int maxResults, string searchString);

        /// <summary>
        /// Searches in delivered archived table sets.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="search"><see cref="IArchiveTableSetSearch"/>.</param>
        /// <returns><see cref="IEnumerable{IArchiveTableSet}"/>.</returns>
        IEnumerable<IArchiveTableSet> SearchArchivedTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search);
    }
}
