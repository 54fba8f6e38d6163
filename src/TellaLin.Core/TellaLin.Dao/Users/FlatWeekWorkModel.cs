/*
 * Holds one row of a view that flattens a user's work model into one record: user and model ids, a
 * short-time-work flag, an optional start date, and nine columns for each weekday. The View and
 * PropertyName attributes tie the class to a view and each property to a column, so the attribute
 * strings, not the C# names, must match the data source. CreateNewObject supplies blank instances
 * of this type through the Entity base class. Day groups run Sunday through Saturday, each with
 * the same nine members in the same order.
 */
using PrilaVia.Data;

using System;

using TellaLin.Common.DataAccess;

namespace TellaLin.Dao.Users
{
    /// <summary>
    /// The class reads from a view, not a table. Serializable needs every property type to be
    /// serializable, which Guid, bool, double and DateTime, nullable or not, all are.
    /// </summary>
    [View("VWTP_USER_WORKMODELS")]
    [Serializable]
    public class FlatWeekWorkModel : Entity
    {
        #region CreateNewObject

        /// <summary>
        /// Overrides the Entity factory member, so code that holds only an Entity or IValueObject
        /// can get an empty instance of the concrete type. Every property starts at its default:
        /// Guid.Empty, false, 0.0, DateTime.MinValue or null.
        /// </summary>
        public override IValueObject CreateNewObject()
        {
            return new FlatWeekWorkModel();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The column names in these attributes mix casing styles, such as USERID next to
        /// WorkModelId. Each string is what links a property to its column, so change it only to
        /// follow the view.
        /// </summary>
        [PropertyName("USERID")]
        public Guid UserId { get; set; }

        [PropertyName("WorkModelId")]
        public Guid WorkModelId { get; set; }

        /// <summary>
        /// The column SHORT_WORK does not share a name with IsShortTimeWork, so searching by the
        /// column name will not find this property by its own name.
        /// </summary>
        [PropertyName("SHORT_WORK")]
        public bool IsShortTimeWork { get; set; }

        /// <summary>
        /// Nullable, so a row without a start date keeps null instead of a made-up date. Callers
        /// check HasValue before using it.
        /// </summary>
        [PropertyName("VALIDSINCE")]
        public DateTime? ValidSince { get; set; }

        /// <summary>
        /// Each day group has nine members: an id, the has-to-work flag, work time, begin of work,
        /// fraction of day, offset, the dynamic flag and a two-part core-time window. A change to
        /// one day's group must be repeated for the other six.
        /// </summary>
        [PropertyName("SundayId")]
        public Guid SundayId { get; set; }

        [PropertyName("SundayHasToWork")]
        public bool SundayHasToWork { get; set; }

        [PropertyName("SundayWorkTime")]
        public double SundayWorkTime { get; set; }

        /// <summary>
        /// Unlike the core-time bounds, begin of work is not nullable, so an unset value reads as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [PropertyName("SundayBeginOfWork")]
        public DateTime SundayBeginOfWork { get; set; }

        [PropertyName("SundayFractionOfDay")]
        public double SundayFractionOfDay { get; set; }

        /// <summary>
        /// Here the property name says WorkTimeOffset while the column keeps the shorter WTOffset.
        /// Every day follows the same pattern.
        /// </summary>
        [PropertyName("SundayWTOffset")]
        public double SundayWorkTimeOffset { get; set; }

        [PropertyName("SundayDynamicWT")]
        public bool SundayDynamicWorkTime { get; set; }

        /// <summary>
        /// The begin and end of core time are nullable and set independently, so one can have a
        /// value while the other is null.
        /// </summary>
        [PropertyName("SundayBeginCore")]
        public DateTime? SundayBeginOfCoreTime { get; set; }

        [PropertyName("SundayEndCore")]
        public DateTime? SundayEndOfCoreTime { get; set; }

        [PropertyName("MondayId")]
        public Guid MondayId { get; set; }

        [PropertyName("MondayHasToWork")]
        public bool MondayHasToWork { get; set; }

        [PropertyName("MondayWorkTime")]
        public double MondayWorkTime { get; set; }

        [PropertyName("MondayBeginOfWork")]
        public DateTime MondayBeginOfWork { get; set; }

        [PropertyName("MondayFractionOfDay")]
        public double MondayFractionOfDay { get; set; }

        [PropertyName("MondayWTOffset")]
        public double MondayWorkTimeOffset { get; set; }

        [PropertyName("MondayDynamicWT")]
        public bool MondayDynamicWorkTime { get; set; }

        [PropertyName("MondayBeginCore")]
        public DateTime? MondayBeginOfCoreTime { get; set; }

        [PropertyName("MondayEndCore")]
        public DateTime? MondayEndOfCoreTime { get; set; }

        [PropertyName("TuesdayId")]
        public Guid TuesdayId { get; set; }

        [PropertyName("TuesdayHasToWork")]
        public bool TuesdayHasToWork { get; set; }

        [PropertyName("TuesdayWorkTime")]
        public double TuesdayWorkTime { get; set; }

        [PropertyName("TuesdayBeginOfWork")]
        public DateTime TuesdayBeginOfWork { get; set; }

        [PropertyName("TuesdayFractionOfDay")]
        public double TuesdayFractionOfDay { get; set; }

        [PropertyName("TuesdayWTOffset")]
        public double TuesdayWorkTimeOffset { get; set; }

        [PropertyName("TuesdayDynamicWT")]
        public bool TuesdayDynamicWorkTime { get; set; }

        [PropertyName("TuesdayBeginCore")]
        public DateTime? TuesdayBeginOfCoreTime { get; set; }

        [PropertyName("TuesdayEndCore")]
        public DateTime? TuesdayEndOfCoreTime { get; set; }

        [PropertyName("WednesdayId")]
        public Guid WednesdayId { get; set; }

        [PropertyName("WednesdayHasToWork")]
        public bool WednesdayHasToWork { get; set; }

        [PropertyName("WednesdayWorkTime")]
        public double WednesdayWorkTime { get; set; }

        [PropertyName("WednesdayBeginOfWork")]
        public DateTime WednesdayBeginOfWork { get; set; }

        [PropertyName("WednesdayFractionOfDay")]
        public double WednesdayFractionOfDay { get; set; }

        [PropertyName("WednesdayWTOffset")]
        public double WednesdayWorkTimeOffset { get; set; }

        [PropertyName("WednesdayDynamicWT")]
        public bool WednesdayDynamicWorkTime { get; set; }

        [PropertyName("WednesdayBeginCore")]
        public DateTime? WednesdayBeginOfCoreTime { get; set; }

        [PropertyName("WednesdayEndCore")]
        public DateTime? WednesdayEndOfCoreTime { get; set; }

        [PropertyName("ThursdayId")]
        public Guid ThursdayId { get; set; }

        [PropertyName("ThursdayHasToWork")]
        public bool ThursdayHasToWork { get; set; }

        [PropertyName("ThursdayWorkTime")]
        public double ThursdayWorkTime { get; set; }

        [PropertyName("ThursdayBeginOfWork")]
        public DateTime ThursdayBeginOfWork { get; set; }

        [PropertyName("ThursdayFractionOfDay")]
        public double ThursdayFractionOfDay { get; set; }

        [PropertyName("ThursdayWTOffset")]
        public double ThursdayWorkTimeOffset { get; set; }

        [PropertyName("ThursdayDynamicWT")]
        public bool ThursdayDynamicWorkTime { get; set; }

        [PropertyName("ThursdayBeginCore")]
        public DateTime? ThursdayBeginOfCoreTime { get; set; }

        [PropertyName("ThursdayEndCore")]
        public DateTime? ThursdayEndOfCoreTime { get; set; }

        [PropertyName("FridayId")]
        public Guid FridayId { get; set; }

        [PropertyName("FridayHasToWork")]
        public bool FridayHasToWork { get; set; }

        [PropertyName("FridayWorkTime")]
        public double FridayWorkTime { get; set; }

        [PropertyName("FridayBeginOfWork")]
        public DateTime FridayBeginOfWork { get; set; }

        [PropertyName("FridayFractionOfDay")]
        public double FridayFractionOfDay { get; set; }

        [PropertyName("FridayWTOffset")]
        public double FridayWorkTimeOffset { get; set; }

        [PropertyName("FridayDynamicWT")]
        public bool FridayDynamicWorkTime { get; set; }

        [PropertyName("FridayBeginCore")]
        public DateTime? FridayBeginOfCoreTime { get; set; }

        [PropertyName("FridayEndCore")]
        public DateTime? FridayEndOfCoreTime { get; set; }

        /// <summary>
        /// Saturday ends the week that starts with Sunday, which matches the DayOfWeek order from
        /// Sunday at 0 to Saturday at 6.
        /// </summary>
        [PropertyName("SaturdayId")]
        public Guid SaturdayId { get; set; }

        [PropertyName("SaturdayHasToWork")]
        public bool SaturdayHasToWork { get; set; }

        [PropertyName("SaturdayWorkTime")]
        public double SaturdayWorkTime { get; set; }

        [PropertyName("SaturdayBeginOfWork")]
        public DateTime SaturdayBeginOfWork { get; set; }

        [PropertyName("SaturdayFractionOfDay")]
        public double SaturdayFractionOfDay { get; set; }

        [PropertyName("SaturdayWTOffset")]
        public double SaturdayWorkTimeOffset { get; set; }

        [PropertyName("SaturdayDynamicWT")]
        public bool SaturdayDynamicWorkTime { get; set; }

        [PropertyName("SaturdayBeginCore")]
        public DateTime? SaturdayBeginOfCoreTime { get; set; }

        [PropertyName("SaturdayEndCore")]
        public DateTime? SaturdayEndOfCoreTime { get; set; }

        #endregion

        #region Constructors

        #endregion
    }
}
