/*
 * Describes one device connection for sync: binding and sync states, an optional connection id,
 * device name and user, a sync mail field, the synced profile's name and the nested
 * SyncUserProfileDto. DeviceConnectionId is nullable, so it can be absent.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.MobileSync;

namespace TellaLin.Core.Services.SyncService.Dto
{
    [Serializable]
    [DataContract]
    public class ConnectedDeviceDto : EntityDto
    {
        [DataMember]
        public BindingState BindingState { get; set; }

        [DataMember]
        public Guid? DeviceConnectionId { get; set; }

        [DataMember]
        public string DeviceName { get; set; }

        [DataMember]
        public string DeviceUser { get; set; }

        [DataMember]
        public string SyncMail { get; set; }

        [DataMember]
        public SyncState SyncState { get; set; }

        [DataMember]
        public string SyncedUserProfileName { get; set; }

        [DataMember]
        public SyncUserProfileDto UserProfile { get; set; }
    }
}
