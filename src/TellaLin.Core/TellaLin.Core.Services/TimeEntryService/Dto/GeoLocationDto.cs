/*
 * Holds one geographic position for one end of a time entry. TimeEntryMapping builds it only when
 * both latitude and longitude are stored, and it sets GeoAccuracy to 0 when no accuracy is stored.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Core.Services.TimeEntryService.Dto
{
    [Serializable]
    [DataContract]
    public class GeoLocationDto
    {
        [DataMember]
        public double GeoAccuracy { get; set; }

        [DataMember]
        public string GeoAddress { get; set; }

        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }
    }
}
