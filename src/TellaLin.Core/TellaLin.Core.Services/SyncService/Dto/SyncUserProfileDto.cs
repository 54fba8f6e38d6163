/*
 * Extends UserProfileDto with an optional last sync time and a list of synced connection ids. The
 * list has no initializer, so it is null unless set.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.SyncService.Dto
{
    [Serializable]
    [DataContract]
    public class SyncUserProfileDto : UserProfileDto
    {
        [DataMember]
        public DateTime? LastSyncTime { get; set; }

        [DataMember]
        public List<Guid> SyncedConnectionIds { get; set; }
    }
}
