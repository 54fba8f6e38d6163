/*
 * Carries account and client numbers, declaring them itself because it derives from the salary
 * base directly rather than from the save type.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [Serializable]
    [DataContract]
    public class DatevLohnUndGehaltExportDto : SalaryExportDto
    {
        [DataMember]
        public string AccountendNo { get; set; }

        [DataMember]
        public string ClientNo { get; set; }
    }
}
