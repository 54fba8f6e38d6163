using System;
using System.Collections.Generic;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// DAO interface for datafox <see cref="IInfotext" />s.
    /// </summary>
    public interface IInfotextStorage
    {
        /// <summary>
        /// Searches for <see cref="IInfotext"/> that match the given search pattern.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infotextSearch">Search pattern.</param>
        /// <returns>Infotexts that match the given search pattern.</returns>
        IEnumerable<IInfotext> SearchInfotexts(ITellaLinConnection connection, IInfotext infotextSearch);

        /// <summary>
        /// Deletes all infotexts with the given ids.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infoTextIds">The infotext ids to delete.</param>
        void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infoTextIds);

        /// <summary>
        /// Loads the infotext with the given id from the database.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infoTextId">The infomessage id.</param>
        /// <returns>The <see cref="IInfotext" /> with the given id.</returns>
        IInfotext LoadInfotext(ITellaLinConnection connection, Guid infoTextId);

        /// <summary>
        /// Saves the given infotext to the database.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infotext">The infomessage to save.</param>
        void SaveInfotext(ITellaLinConnection connection, IInfotext infotext);

        /// <summary>
        /// Creates an Infotext.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="userId">If set the <see cref="IInfotext"/> is only for this user.</param>
        /// <param name="deviceId">If set the <see cref="IInfotext"/> is only for this device.</param>
        /// <returns>The new <see cref="IInfotext"/>.</returns>
        IInfotext CreateInfotext(ITellaLinConnection connection, Guid ? userId, Guid ? deviceId);
    }
}
