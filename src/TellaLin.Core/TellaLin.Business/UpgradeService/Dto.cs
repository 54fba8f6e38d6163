/*
 * Data contracts for an upgrade service: who sends an upgrade offer, what the offer returned, and
 * a license record with key counts and validity. Each class is serialized under a fixed contract
 * name and namespace rather than under its class name.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Business.UpgradeService
{
    /// <summary>
    /// The contract name drops the Dto suffix, so serialized data carries the name
    /// UpgradeOfferSender. The class can be renamed freely, but changing Name or Namespace changes
    /// the serialized shape.
    /// </summary>
    [DataContract(Name = "UpgradeOfferSender", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Upgrade.Dto")]
    public class UpgradeOfferSenderDto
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

    [DataContract(Name = "UpgradeOfferResult", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Upgrade.Dto")]
    public class UpgradeOfferResultDto
    {
        [DataMember]
        public OfferResult Result { get; set; }

        [DataMember]
        public string Error { get; set; }
    }

    [DataContract(Name = "ApplicationLicense", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Upgrade.Dto")]
    public class ApplicationLicenseDto
    {
        [DataMember]
        public string ApplicationKey { get; set; }

        [DataMember]
        public int CountKeys { get; set; }

        [DataMember]
        public string LicenseCode { get; set; }

        [DataMember]
        public string LicensedFor { get; set; }

        [DataMember]
        public int UsedKeys { get; set; }

        /// <summary>
        /// This is nullable, so a license can be sent with no expiry date at all.
        /// </summary>
        [DataMember]
        public DateTime? ValidUntil { get; set; }

        [DataMember]
        public string ValidForVersion { get; set; }
    }
}
