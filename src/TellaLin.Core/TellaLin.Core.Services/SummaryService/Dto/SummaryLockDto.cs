/*
 * Pairs a user profile with a nullable LockedUpTo date, the form in which GetSummaryLocks returns
 * locks.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Services.SummaryService.Dto
{
    [Serializable]
    [DataContract]
    public class SummaryLockDto
    {
        [DataMember]
        public DateTime? LockedUpTo { get; set; }

        [DataMember]
        public UserProfileDto User { get; set; }
    }
}
