/*
 * Carries a customer's master data, with the Id and audit timestamps inherited through
 * AuditEntityDto. Only CustomerName and CustomerRefNr are marked required, so serialized data
 * missing either one fails deserialization.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.CustomerService.Dto
{
    [Serializable]
    [DataContract]
    public class CustomerDto : AuditEntityDto
    {
        [DataMember(IsRequired = true)]
        public string CustomerName { get; set; }
        [DataMember(IsRequired = true)]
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
        public bool IsCustomerDeleted { get; set; }

        /// <summary>
        /// Order 2 and 3 place these two members after all unordered members in the serialized
        /// data.
        /// </summary>
        [DataMember(IsRequired = false, Order = 2)]
        public string VatRegNo { get; set; }
        [DataMember(IsRequired = false, Order = 3)]
        public string CustomerCode { get; set; }
        /// <summary>
        /// Joins the reference number and name with a comma and is left out of the contract. For
        /// reference 1001 and name Alpha it yields "1001, Alpha"; a null part becomes empty text.
        /// </summary>
        [IgnoreDataMember]
        public string SaveAsName => this.CustomerRefNr + ", " + this.CustomerName;
    }
}
