/*
 * Describes one application license: its key, code, holder text, validity flag and end date,
 * version string, total and used key counts, and a new-license flag. Both key counts are
 * transferred as given, and neither is derived from the other here.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.LicensingService.Dto
{
    [Serializable]
    [DataContract]
    public class ApplicationLicenseDto : EntityDto
    {
        [DataMember]
        public string ApplicationKey { get; set; }

        [DataMember]
        public int CountKeys { get; set; }

        [DataMember]
        public bool IsLicenseValid { get; set; }

        [DataMember]
        public bool IsNew { get; set; }

        [DataMember]
        public string LicenseCode { get; set; }

        [DataMember]
        public string LicensedFor { get; set; }

        [DataMember]
        public int UsedKeys { get; set; }

        [DataMember]
        public string ValidForVersion { get; set; }

        [DataMember]
        public DateTime ValidUntil { get; set; }
    }
}
