/*
 * Carries one public holiday definition: its country and optional region, each by id and by name,
 * together with the date, weekday, half-day flag, type, number and reverse flag. It also holds a
 * manually set date, an optional referenced holiday, optional first and last valid years, and
 * validation text. Every member is a serialized data member.
 */
using System;
using System.Runtime.Serialization;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Core.Services.HolidayService.Dto
{
    [Serializable]
    [DataContract]
    public class PublicHolidayDto : EntityDto
    {
        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public Guid CountryId { get; set; }

        [DataMember]
        public DateTime Date { get; set; }

        [DataMember]
        public bool IsHalfDay { get; set; }

        [DataMember]
        public DateTime ManuelSetDate { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int Number { get; set; }

        [DataMember]
        public PublicHolidayType PublicHolidayType { get; set; }

        /// <summary>
        /// Holds a whole nested holiday rather than an id, so serializing a holiday also serializes
        /// the holiday it refers to.
        /// </summary>
        [DataMember]
        public PublicHolidayDto ReferencedHoliday { get; set; }

        [DataMember]
        public string Region { get; set; }

        /// <summary>
        /// Nullable, unlike CountryId, so a holiday can be sent without any region.
        /// </summary>
        [DataMember]
        public Guid? RegionId { get; set; }

        [DataMember]
        public bool Reverse { get; set; }

        /// <summary>
        /// Both year bounds are nullable, so either one may be missing.
        /// </summary>
        [DataMember]
        public int? ValidSinceYear { get; set; }

        [DataMember]
        public int? ValidUntilYear { get; set; }

        [DataMember]
        public string ValidationInformation { get; set; }

        [DataMember]
        public DayOfWeek Weekday { get; set; }
    }
}
