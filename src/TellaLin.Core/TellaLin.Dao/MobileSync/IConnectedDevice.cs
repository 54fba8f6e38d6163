/*
 * Describes a device registered to a user for mobile sync: its name and device user, the mail used
 * for syncing, the current SyncState and an optional connection id.
 */
using System;
using System.ComponentModel;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.MobileSync;

namespace TellaLin.Dao.MobileSync
{
    /// <summary>
    /// Contract of ConnectedDevice.
    /// </summary>
    public interface IConnectedDevice : IEntity
    {
        Guid UserId { get; set; }
        Guid? DeviceConnectionId { get; set; }
        string DeviceName { get; set; }
        string DeviceUser { get; set; }
        string SyncMail { get; set; }
        SyncState SyncState { get; set; }
    }
}
