/*
 * Carries one public holiday as a flat, serializable record. It holds the location as a country
 * plus an optional region, each given as an id and a name, and the valid years. It also holds the
 * rule inputs Number, Reverse, Weekday and ReferencedHoliday.
 */
using PrilaVia.Data;
using TellaLin.Dao.Core;
using System;
using TellaLin.Common.DataAccess;
using TellaLin.Enums;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Dao.Holidays
{
    [Serializable]
    public class PublicHolidayStub : EntityStub, IPublicHoliday
    {
        public Guid CountryId { get; set; }
        public string Country { get; set; }
        public Guid? RegionId { get; set; }
        public string Region { get; set; }
        public string Name { get; set; }
        public int? ValidSinceYear { get; set; }
        public int? ValidUntilYear { get; set; }
        public bool IsHalfDay { get; set; }
        public PublicHolidayType PublicHolidayType { get; set; }
        public DateTime Date { get; set; }
        /// <summary>
        /// ManuelSetDate is stored beside Date as a separate value; nothing in the stub ties the
        /// two together.
        /// </summary>
        public DateTime ManuelSetDate { get; set; }
        public bool Reverse { get; set; }
        public int Number { get; set; }
        public DayOfWeek Weekday { get; set; }
        public IPublicHoliday ReferencedHoliday { get; set; }
        public string ValidationInformation { get; set; }
    }
}
