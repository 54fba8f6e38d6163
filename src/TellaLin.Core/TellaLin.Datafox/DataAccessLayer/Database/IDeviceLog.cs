using System;
using System.Resources;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents device communication log.
    /// </summary>
    public interface IDeviceLog : IEntity
    {
        /// <summary>
        /// Gets or sets the created.
        /// </summary>
        DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets datafox connection.
        /// </summary>
        string Connection { get; set; }

        /// <summary>
        /// Gets or sets the upload/download type.
        /// </summary>
        UploadType UploadType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the log should be an error.
        /// </summary>
        string Error { get; set; }

        /// <summary>
        /// Gets or sets the serialNr.
        /// </summary>
        string SerialNr { get; set; }
    }
}
