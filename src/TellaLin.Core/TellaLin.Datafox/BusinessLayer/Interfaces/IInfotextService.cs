using System;
using System.Collections.Generic;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    /// BL service layer interface for infomessage/infotext handling.
    /// </summary>
    public interface IInfotextService
    {
        /// <summary>
        /// Searches all valid <see cref="IInfotext"/>.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="restrictToUserId">If specified only user infotexts from the given user are loaded.</param>
        /// <param name="restrictToDeviceId">If specified only <see cref="ValidFor.Device"/> <see cref="IInfotext"/>.</param>
        /// <param name="onlyActive">If resrictToUserId is set, <see langword="true" /> if <see cref="ValidFor.User"/>
        /// and active  <see cref="ValidFor.User"/> infotexts should be loaded too.</param>
        /// <returns><see cref="List{IInfotext}"/>.</returns>
        List<IInfotext> SearchInfotexts(ITellaLinConnection connection, Guid? restrictToUserId, Guid? restrictToDeviceId, bool onlyActive);

        /// <summary>
        /// Creates an infotext.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="userId">If set the <see cref="IInfotext"/> is only for this user.</param>
        /// <param name="deviceId">If set the <see cref="IInfotext"/> is only for this device.</param>
        /// <returns></returns>
        IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId);

        /// <summary>
        /// Loads the <see cref="IInfotext"/> with the provided id and returns it.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infotextId">The infotext's id.</param>
        /// <returns>The loaded<see cref="IInfotext" />.</returns>
        IInfotext LoadInfotext(ITellaLinConnection connection, Guid infotextId);

        /// <summary>
        /// Saves the given <see cref="IInfotext" />.
        /// If one of the assigned pzeMaster/users isn't persisted yet it will be saved before
        /// persisting the infotext.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infotext">The infotext.</param>
        void SaveInfotext(ITellaLinConnection connection, IInfotext infotext);

        /// <summary>
        /// Deletes the <see cref="IInfotext" /> with the provided ids.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="infotextIds">The infotext ids to delete.</param>
        void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infotextIds);
    }
}
