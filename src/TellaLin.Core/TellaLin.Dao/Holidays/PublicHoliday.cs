using System;
using TellaLin.Common.DataAccess;
using PrilaVia.Data;
using TellaLin.Enums;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Dao.Holidays
{
    /// <summary>
    /// Business object for PublicHoliday class.
    /// </summary>
    [Serializable]
    public class PublicHoliday : Entity, IPublicHoliday
    {
        #region Easy Methods
        /// <summary>
        /// Creates the new object.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            // No table or column attributes are declared here, so mapping for this entity is
            // resolved by the mapper's own conventions.
            return new PublicHoliday();
        }
        #endregion

        #region Country
        /// <summary>
        /// Gets or sets the country id.
        /// </summary>
        /// <value>The country id.</value>
        public Guid CountryId { get; set; }

        /// <summary>
        /// Gets or sets the country.
        /// </summary>
        /// <value>The country.</value>
        public string Country { get; set; }
        #endregion

        #region  Region
        /// <summary>
        /// Gets or sets the region id.
        /// </summary>
        /// <value>The region id.</value>
        public Guid? RegionId { get; set; }

        /// <summary>
        /// Gets or sets the region.
        /// </summary>
        /// <value>The region.</value>
        public string Region { get; set; }
        #endregion

        #region Name
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }
        #endregion

        #region ValidSinceYear
        /// <summary>
        /// Gets or sets the valid since year.
        /// </summary>
        /// <value>The valid since year.</value>
        public int? ValidSinceYear { get; set; } 
        #endregion
        
        #region ValidUntilYear
        /// <summary>
        /// Gets or sets the valid until year.
        /// </summary>
        /// <value>The valid until year.</value>
        public int? ValidUntilYear { get; set; } 
        #endregion

        #region IsHalfDay
        /// <summary>
        /// Gets or sets a value indicating whether this instance is half day.
        /// </summary>
        /// <value><c>true</c> if this instance is half day; otherwise, <c>false</c>.</value>
        public bool IsHalfDay { get; set; } 
        #endregion

        #region PublicHolidayType
        /// <summary>
        /// Gets or sets the public holiday type (general or yearDependent).
        /// </summary>
        public PublicHolidayType PublicHolidayType { get; set; }
        #endregion

        #region Date
        /// <summary>
        /// Gets or sets the rule date.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Gets or sets the manuel set date. This should be the date corresponding to the valid since year.
        /// </summary>
        public DateTime ManuelSetDate { get; set; }
        #endregion

        #region Reverse
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="PublicHoliday"/> is reverse.
        /// </summary>
        /// <value><c>true</c> if reverse; otherwise, <c>false</c>.</value>
        public bool Reverse { get; set; } 
        #endregion

        #region Number
        /// <summary>
        /// Gets or sets the number.
        /// </summary>
        /// <value>The number.</value>
        public int Number { get; set; } 
        #endregion

        #region Weekday
        /// <summary>
        /// Gets or sets the dayOfWeek.
        /// </summary>
        /// <value>The date.</value>
        public DayOfWeek Weekday { get; set; } 
        #endregion

        #region ReferencedHoliday
        /// <summary>
        /// Gets or sets the base holiday.
        /// </summary>
        /// <value>The base holiday.</value>
        public IPublicHoliday ReferencedHoliday { get; set; } 
        #endregion

        #region ValidationInformation
        /// <summary>
        /// Gets or sets the validation information.
        /// </summary>
        public string ValidationInformation { get; set; }
        #endregion
    }
}
