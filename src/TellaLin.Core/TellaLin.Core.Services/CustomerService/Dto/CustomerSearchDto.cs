/*
 * Carries customer search criteria together with the paging settings inherited from
 * PagingContextDto, where UsePaging is required. Every criterion here is optional in the contract,
 * so a request may send any subset of them, from a single field up to the free-text GenericSearch
 * string and a list of customer ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.CustomerService.Dto
{
    [Serializable]
    [DataContract]
    public class CustomerSearchDto : PagingContextDto
    {
        [DataMember(IsRequired = false)]
        public string CustomerName { get; set; }
        [DataMember(IsRequired = false)]
        public string CustomerRefNr { get; set; }
        [DataMember(IsRequired = false)]
        public string EMailAddress { get; set; }
        [DataMember(IsRequired = false)]
        public string PostalAddress { get; set; }
        [DataMember(IsRequired = false)]
        public string Website { get; set; }
        [DataMember(IsRequired = false)]
        public string ContactPerson { get; set; }
        [DataMember(IsRequired = false)]
        public string ContactPersonJobPosition { get; set; }
        [DataMember(IsRequired = false)]
        public string PhoneNumber { get; set; }
        [DataMember(IsRequired = false)]
        public string FaxNumber { get; set; }
        [DataMember(IsRequired = false)]
        public string MobileNumber { get; set; }
        [DataMember(IsRequired = false)]
        public string Notes { get; set; }
        [DataMember(IsRequired = false)]
        public string GenericSearch { get; set; }
        /// <summary>
        /// Names specific customers by Id; as a list reference it may be null or empty.
        /// </summary>
        [DataMember(IsRequired = false)]
        public List<Guid> CustomerIds { get; set; }
        /// <summary>
        /// Nullable, unlike the plain bool on CustomerDto, so the deleted state can be left without
        /// a value.
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool? IsCustomerDeleted { get; set; }

        [DataMember(IsRequired = false)]
        public string CustomerCode { get; set; }
    }
}
