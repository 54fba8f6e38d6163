/*
 * Data contracts for the license registration call: the request carries the licensee and the
 * license code, the answer a result value and an error text.
 */
using System.Runtime.Serialization;

namespace TellaLin.Business.LicensingService
{
    /// <summary>
    /// Name and Namespace fix the names used on the wire, so they match the service even though the
    /// class names end in Dto.
    /// </summary>
    [DataContract(Name = "Registration", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Upgrade.Dto")]
    public class RegistrationDto
    {
        [DataMember]
        public string LicensedFor { get; set; }

        [DataMember]
        public string LicenseCode { get; set; }
    }

    [DataContract(Name = "RegistrationResult", Namespace = "http://schemas.datacontract.org/2004/07/TellaLin.Upgrade.Dto")]
    public class RegistrationResultDto
    {
        [DataMember]
        public RegistrationResult Result { get; set; }

        [DataMember]
        public string Error { get; set; }
    }
}
