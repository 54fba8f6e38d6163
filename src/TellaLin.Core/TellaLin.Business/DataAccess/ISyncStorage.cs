/*
 * Declares storage for connected devices. They can be looked up by user ids or by device ids,
 * saved as a list, and deleted by device ids.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.MobileSync;

using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{

    public interface ISyncStorage
    {

        List<IConnectedDevice> GetConnectedDeviceByUserIds(ITellaLinConnection connection, List<Guid> userIds);

        List<IConnectedDevice> GetConnectedDevices(ITellaLinConnection connection, List<Guid> connectedDeviceIds);

        /// <summary>
        /// Hands back a list of devices after the save, so callers can continue with the returned
        /// objects.
        /// </summary>
        List<IConnectedDevice> SaveConnectedDevices(ITellaLinConnection connection, List<IConnectedDevice> connectedDevices);

        void DeleteConnectedDevices(ITellaLinConnection connection, List<Guid> connectedDeviceIds);

    }
}
