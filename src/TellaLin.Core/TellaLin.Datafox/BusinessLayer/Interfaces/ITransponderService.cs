using System;
using System.Collections.Generic;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    /// BL service layer interface for transponder handling.
    /// </summary>
    public interface ITransponderService
    {
        /// <summary>
        /// Loads all transponders and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>List of all transponders.</returns>
        IEnumerable<ITransponder> LoadAllTransponder(ITellaLinConnection connection);

        /// <summary>
        /// Creates a new transponder data set and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <returns>A new <see cref="ITransponder" />.</returns>
        ITransponder CreateTransponder(ITellaLinConnection connection);

        /// <summary>
        /// Loads a transponder data set by id and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponderId">The transponder id to load.</param>
        /// <returns>The loaded <see cref="ITransponder" />.</returns>
        ITransponder LoadTransponder(ITellaLinConnection connection, Guid transponderId);

        /// <summary>
        /// Searches for transponders with given search terms and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponderSearch">The search fields.</param>
        /// <returns>List of<see cref="ITransponder" />.</returns>
        IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection connection, ITransponderSearch transponderSearch);

        /// <summary>
        /// Saves the transponder data set.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponder">The transponder data sets to save.</param>
        void SaveTransponder(ITellaLinConnection connection, IEnumerable<ITransponder> transponder);

        /// <summary>
        /// Deletes the transponder with given id.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="transponderIds">The transponder ids to delete.</param>
        void DeleteTransponder(ITellaLinConnection connection, IEnumerable<Guid> transponderIds);
    }
}
