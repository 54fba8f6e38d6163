namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using System.ComponentModel;

    using PrilaVia.Data;

    using TellaLin.Common.DataAccess;

    /// <summary>
    /// Defines an ORM object representing a datafox configuration record in the database.
    /// </summary>
    /// <seealso cref="TellaLin.Common.DataAccess.Entity" />
    /// <seealso cref="IDatafoxSettings" />
    [Serializable]
    [Table("DF_GLOBAL_SETTINGS")]
    public class DatafoxSettings : Entity, IDatafoxSettings
    {
        /// <summary>
        /// Gets or sets the configured default project id.
        /// </summary>
        [PropertyName("DEFAULT_PROJECT")]
        [ForeignKey("TP_PROJECTS", "Id")]
        public Guid DefaultProjectId { get; set; }

        /// <summary>
        /// Gets or sets the configured default task id.
        /// </summary>
        [PropertyName("DEFAULT_TASK")]
        [ForeignKey("TP_TASKS", "Id")]
        public Guid? DefaultTaskId { get; set; }

        /// <summary>
        /// Gets or sets the project id for short business additional trips.
        /// </summary>
        [PropertyName("BUSINESS_TRIP_PROJECT")]
        [ForeignKey("TP_PROJECTS", "Id")]
        public Guid ShortBusinessTripProjectId { get; set; }

        /// <summary>
        /// Gets or sets the round precision in minutes.
        /// </summary>
        [PropertyName("PRECISION_IN_MINUTES")]
        public int RoundPrecisionInMinutes { get; set; }

        /// <summary>
        /// Gets or sets the length of the transponder identifier.
        /// </summary>
        [PropertyName("LENGTH_ID")]
        [DefaultValue(4)]
        public int TransponderLengthOfId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can only book in between joining and leaving.
        /// </summary>
        [PropertyName("ONLY_EMPLOYED")]
        [DefaultValue(true)]
        public bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can only book, when on a regular workday.
        /// </summary>
        [PropertyName("NOT_ON_ABSENCE")]
        [DefaultValue(true)]
        public bool UserCanNotBookOnPlannedAbsence { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can only book, when on a regular workday.
        /// </summary>
        [PropertyName("ONLY_REGULAR")]
        [DefaultValue(false)]
        public bool UserCanOnlyBookOnRegularWorkdays { get; set; }

        /// <summary>
        /// Creates a new mapper for this mapping type.
        /// </summary>
        /// <returns>A new mapper instance.</returns>
        public override IValueObject CreateNewObject() => new DatafoxSettings();

        /// <summary>
        /// Returns datafox settings with the default settings configured.
        /// </summary>
        /// <returns>The default DatafoxSettings.</returns>
        public static DatafoxSettings DefaultSettings()
        {
            // Rounding (1 minute), transponder id length (4) and the booking rules declared with
            // DefaultValue(true) are set. DefaultProjectId stays Guid.Empty, DefaultTaskId null and
            // the remaining booking rules false. The DefaultValue attributes do not assign property values.
            return new DatafoxSettings
            {
                RoundPrecisionInMinutes = 1,
                TransponderLengthOfId = 4,
                UserCanOnlyBookInBetweenJoiningAndLeaving = true,
                UserCanNotBookOnPlannedAbsence = true,
            };
        }
    }
}
