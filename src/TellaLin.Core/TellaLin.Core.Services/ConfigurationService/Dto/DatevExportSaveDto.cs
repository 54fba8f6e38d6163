/*
 * Adds account and client numbers and an export type to the salary export base, and the known-type
 * entry lets data-contract serializers accept the richer subtype here.
 */
using System.Runtime.Serialization;
using TellaLin.Enums.Configuration;

namespace TellaLin.Core.Services.ConfigurationService.Dto
{
    [DataContract]
    [KnownType(typeof(DatevExportDto))]
    public class DatevExportSaveDto : SalaryExportDto
    {
        [DataMember]
        public string AccountendNo { get; set; }

        [DataMember]
        public string ClientNo { get; set; }
        [DataMember]
        public SalaryExportType ExportType { get; set; }
    }
}
