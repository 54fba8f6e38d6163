using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services.AuthenticationService.Dto
{
    /// <summary>
    /// Use to search for user profiles
    /// </summary>
    [Serializable]
    [DataContract]
    public class UserSearchDto : PagingContextDto
    {
        /// <summary>
        /// In order to retrieve a group of users use either UserFiltering.ReturnUserFilterOnly/All or UserFiltering.Exclude, the latter returns all users in the system.
        /// </summary>
        [DataMember(IsRequired = true)]
		public UserFiltering UserFiltering { get; set; }

        /// <summary>
        /// Used to fetch specific users by id alongside the filtering mode.
        /// </summary>
        [DataMember]
		public Guid[] UserIds { get; set; }

        [DataMember(Order = 2)]
		public string GenericSearch { get; set; }

        /// <summary>
        /// Null leaves deleted state out of the filter; true or false selects on it.
        /// </summary>
        [DataMember(IsRequired = false)]
		public bool? IsUserDeleted { get; set; }

        [DataMember(IsRequired = false)]
        public Guid[] IsNotInGroupIds { get; set; }

        [DataMember(IsRequired = false)]
        public Guid[] IsInGroupIds { get; set; }

        [DataMember(IsRequired = false)]
        public string LogonName { get; set; }

        [DataMember(IsRequired = false)]
        public string UserCode { get; set; }

        /// <summary>
        /// Order 500 keeps this member after all earlier ones in the serialized form.
        /// </summary>
        [DataMember(Order = 500, IsRequired = false)]
		public bool ApplyUserCoverage { get; set; }
        [DataMember]
        public DateRangeDto DateRange { get; set; } = new DateRangeDto();
    }
}
