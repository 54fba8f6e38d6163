using System;
using System.ComponentModel;
using PrilaVia.Data;
using TellaLin.Common.DataAccess;
using TellaLin.Enums.MobileSync;

namespace TellaLin.Dao.MobileSync
{
    /// <summary>Type for connection of mobile device</summary>
    [Serializable]
    [Table("TP_CONNECTED_DEVICES")]
    public class ConnectedDevice : Entity, IConnectedDevice
    {
        /// <summary>Gets or sets the userid.</summary>
        [PropertyName("USER_ID")]
        [Required]
        [ForeignKey(typeof(User), "Id", DeleteCascade.True)]
        public Guid UserId { get; set; }

        /// <summary>Gets or sets the device connectionid.</summary>
        [PropertyName("DEV_CONNECTION_ID")]
        public Guid? DeviceConnectionId { get; set; }

        /// <summary>Gets or sets the name of the device.</summary>
        [PropertyName("DEVICE_NAME")]
        public string DeviceName { get; set; }

        /// <summary>Gets or sets the name of the device user.</summary>
        [PropertyName("DEVICE_USER")]
        public string DeviceUser { get; set; }

        /// <summary>Gets or sets the email to which an syncmail was sent.</summary>
        [PropertyName("SYNC_MAIL")]
        public string SyncMail { get; set; }

        /// <summary>Gets or sets the state of last sync.</summary>
        [DefaultValue(SyncState.Undefined)]
        [Required]
        [PropertyName("SYNC_STATE")]
        public SyncState SyncState { get; set; }

        /// <summary>
        /// Creates IValueObject on class ConnectedDevice
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            // SyncState is required; a new instance holds the enum's zero value until set, and the
            // DefaultValue of Undefined is what the mapper uses for the column.
            return new ConnectedDevice();
        }
    }
}
