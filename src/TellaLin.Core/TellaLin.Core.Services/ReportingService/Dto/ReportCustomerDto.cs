/*
 * Serialisable customer record implementing IReportCustomer with settable properties, all marked
 * DataMember, so every customer field travels under the data contract. Like the other report DTOs
 * here it derives from ReportAuditEntityDto, and it is the type IReportProject exposes as its
 * nested Customer.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportCustomerDto : ReportAuditEntityDto, IReportCustomer
    {
        [DataMember]
        public string ContactPerson { get; set; }

        [DataMember]
        public string ContactPersonJobPosition { get; set; }

        [DataMember]
        public string CustomerCode { get; set; }

        /// <summary>
        /// CustomerId is a non-nullable Guid, so an unset customer id reads as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string CustomerRefNr { get; set; }

        [DataMember]
        public string EMailAddress { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public bool IsCustomerDeleted { get; set; }

        [DataMember]
        public string MobileNumber { get; set; }

        [DataMember]
        public string Notes { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string PostalAddress { get; set; }

        [DataMember]
        public string VatRegNo { get; set; }

        [DataMember]
        public string Website { get; set; }
    }
}
