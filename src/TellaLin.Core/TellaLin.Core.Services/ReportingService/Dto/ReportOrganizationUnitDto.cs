/*
 * Holds an organization unit's address, contact and tax numbers as plain strings for reports,
 * added to the audit members inherited from ReportAuditEntityDto.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ReportingService.Dto
{
    [Serializable]
    [DataContract]
    public class ReportOrganizationUnitDto : ReportAuditEntityDto
    {
        /// <summary>
        /// No member is checked or normalized here, so null, empty and whitespace values reach the
        /// report exactly as they were set. Only members marked DataMember are written by a
        /// DataContractSerializer.
        /// </summary>
        [DataMember]
        public string OrgaAddressAddition { get; set; }

        [DataMember]
        public string OrgaCity { get; set; }

        [DataMember]
        public string OrgaCompanyNo { get; set; }

        [DataMember]
        public string OrgaCountry { get; set; }

        [DataMember]
        public string OrgaEmail { get; set; }

        [DataMember]
        public string OrgaFaxNumber { get; set; }

        [DataMember]
        public string OrgaMobileNumber { get; set; }

        [DataMember]
        public string OrgaPhoneNumber { get; set; }

        [DataMember]
        public string OrgaPostalAddress { get; set; }

        [DataMember]
        public string OrgaPostcode { get; set; }

        [DataMember]
        public string OrgaRoomNo { get; set; }

        [DataMember]
        public string OrgaStreet { get; set; }

        [DataMember]
        public string OrgaStreetNumber { get; set; }

        [DataMember]
        public string OrgaTaxClientNo { get; set; }

        [DataMember]
        public string OrgaTaxConsultantNo { get; set; }
    }
}
