using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    ///  DAO interface for <see cref="IPzeTableSet" /> archive.
    /// </summary>
    public interface IPzeTableSetArchiveStorage
    {
        /// <summary>
        /// Writes the given pze table set to the database for archive reasons.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="tableSet"><see cref="IPzeTableSet" />.</param>
        /// <returns><see cref="IArchiveTableSet" />.</returns>
        IArchiveTableSet ArchivePzeTableSet(ITellaLinConnection connection, IPzeTableSet tableSet);

        /// <summary>
        /// If the string could be successfully processed, the log and the PZE table set are set as processed
        /// but not deleted. Also writes the result to <see cref="IArchiveTableSet" />.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="archivedSet">Archived <see cref="IArchiveTableSet" />.</param>
        /// <param name="result"><see cref="LoggingResult" />.</param>
        /// <param name="error">Error message.</param>
        void MarkArchivedTableSetAsProcessed(ITellaLinConnection connection, IArchiveTableSet archivedSet, LoggingResult result, string error);

        /// <summary>
        /// Searches for archived table sets.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="search"><see cref="IArchiveTableSetSearch" />.</param>
        /// <returns></returns>
        IEnumerable<IArchiveTableSet> SearchArchivePzeTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search);

        /// <summary>
        /// Loads all unprocessed archive pze table sets.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns><see cref="IPzeTableSet" />.</returns>
        IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection);

        /// <summary>
        /// Archives a log.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="records"><see cref="IPzeTableSet" /> to archive.</param>
        void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records);

        /// <summary>
        /// Updates user entry in unprocessed archive.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="tableSet">The user data to update.</param>
        void UpdateUserData(ITellaLinConnection connection, IPzeTableSet tableSet);
    }
}
