/*
 * Carries one user's report data next to a second, covered user's identity as flat data-contract
 * members, and meets IReportLeadingUser with plain auto-properties.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportLeadingUserDto : ReportAuditEntityDto, IReportLeadingUser
    {
        [DataMember]
        public string CoveredEmail { get; set; }

        [DataMember]
        public string CoveredLogonName { get; set; }

        /// <summary>
        /// The covered id and UserId are separate Guids. Nothing here ties one to the other, and
        /// either may be Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid CoveredUserId { get; set; }

        [DataMember]
        public string CoveredUserName { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string LogonName { get; set; }

        [DataMember]
        public UserRights Rights { get; set; }

        [DataMember]
        public Guid UserId { get; set; }

        [DataMember]
        public string UserName { get; set; }
    }
}
