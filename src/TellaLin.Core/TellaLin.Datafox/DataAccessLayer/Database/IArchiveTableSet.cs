using System;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents one <see cref="IPzeTableSet" /> log entry in the PZE archive log.
    /// </summary>
    public interface IArchiveTableSet : IPzeTableSet
    {
        /// <summary>
        /// Gets or sets the date time the record was created.
        /// </summary>
        DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the date and time the record was processed.
        /// </summary>
        DateTime? Processed { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        string Error { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="LoggingResult" />.
        /// </summary>
        LoggingResult Result { get; set; }
    }
}
