using System;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents the datafox settings.
    /// </summary>
    public interface IDatafoxSettings
    {
        /// <summary>
        /// Gets or sets the default project id.
        /// </summary>
        Guid DefaultProjectId { get; set; }

        /// <summary>
        /// Gets or sets the default task id.
        /// </summary>
        Guid? DefaultTaskId { get; set; }

        /// <summary>
        /// Gets or sets the short business trip project id.
        /// </summary>
        Guid ShortBusinessTripProjectId { get; set; }

        /// <summary>
        /// Gets or sets the round precision in minutes.
        /// </summary>
        int RoundPrecisionInMinutes { get; set; }

        /// <summary>
        /// Gets or sets the transponder length of id.
        /// </summary>
        int TransponderLengthOfId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can only book inbetween joining and leaving.
        /// </summary>
        bool UserCanOnlyBookInBetweenJoiningAndLeaving { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can not book on planned absence.
        /// </summary>
        bool UserCanNotBookOnPlannedAbsence { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can only book on regular workdays.
        /// </summary>
        bool UserCanOnlyBookOnRegularWorkdays { get; set; }
    }
}
