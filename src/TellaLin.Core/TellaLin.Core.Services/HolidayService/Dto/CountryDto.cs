/*
 * Describes a country by name along with its regions. When saving, the holiday service treats a
 * null Regions list as empty.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;

namespace TellaLin.Core.Services.HolidayService.Dto
{
    [Serializable]
    [DataContract]
    public class CountryDto : EntityDto
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<RegionDto> Regions { get; set; }
    }
}
