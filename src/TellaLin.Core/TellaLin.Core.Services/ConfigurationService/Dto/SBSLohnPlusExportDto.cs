/*
 * Extends the salary export base with a single client number, sent as a data member.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [Serializable]
    [DataContract]
    public class SBSLohnPlusExportDto : SalaryExportDto
    {
        [DataMember]
        public string ClientNo { get; set; }

    }
}
