/*
 * Names one region of a country on top of EntityDto, and appears in CountryDto.Regions.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.HolidayService.Dto
{
    [Serializable]
    [DataContract]
    public class RegionDto : EntityDto
    {
        [DataMember]
        public string Name { get; set; }
    }
}
