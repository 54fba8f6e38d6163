/*
 * Carries the company and personal contact fields sent with a request for an upgrade offer.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.LicensingService.Dto
{
    [Serializable]
    [DataContract]
    public class RequestUpgradeOfferDto
    {
        [DataMember]
        public string Company { get; set; }

        [DataMember]
        public string Email { get; set; }

        [DataMember]
        public string FullName { get; set; }

        [DataMember]
        public string Phone { get; set; }
    }
}
