using System;
using System.Collections.Generic;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// DAO for transponder and userdata.
    /// </summary>
    public interface ITransponderStorage
    {
        /// <summary>
        /// Searches for transponders with the given search criteria.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="searchFields">The search parameters.</param>
        /// <returns>Search result.</returns>
        IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection connection, ITransponderSearch searchFields);

        /// <summary>
        /// Persists the transponder data.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponder">The transponder data to persist.</param>
        void SaveTransponderData(ITellaLinConnection connection, IEnumerable<ITransponder> transponder);

        /// <summary>
        /// Loads transponder data with the given id.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponderId">The transponders id.</param>
        /// <returns>The loaded <see cref="ITransponder" />.</returns>
        ITransponder LoadTransponderData(ITellaLinConnection connection, Guid transponderId);

        /// <summary>
        /// Deletes the transponder's with the given ids.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponderIds">The transponders ids.</param>
        void DeleteTransponderData(ITellaLinConnection connection, IEnumerable<Guid> transponderIds);

        /// <summary>
        /// Adds the user id to the given transponder.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponder">The transponder to enhance.</param>
        void EnhanceTransponderWithUserId(ITellaLinConnection connection, List<ITransponder> transponder);
    }
}
