using System;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents a <see cref="IPzeTableSet" /> in the database.
    /// </summary>
    public interface IPzeTableSet : IEntity
    {
        /// <summary>
        /// Gets or sets the time entry's Usage.
        /// </summary>
        TimeEntryUsage Usage { get; set; }

        /// <summary>
        /// Gets or sets the time entries user's ID.
        /// </summary>
        string TransponderId { get; set; }

        /// <summary>
        /// Gets or sets the logged time.
        /// </summary>
        DateTime LoggedTime { get; set; }

        /// <summary>
        /// Gets or sets the user's ID.
        /// </summary>
        Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the user's logon name.
        /// </summary>
        string LogonName { get; set; }

        /// <summary>
        /// Gets or sets the time entry's name in the Server database.
        /// </summary>
        string SaveAsName { get; set; }

        /// <summary>
        /// Gets or sets the project ID.
        /// </summary>
        Guid ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the task ID.
        /// </summary>
        Guid TaskId { get; set; }

        /// <summary>
        /// Gets or sets the project's name.
        /// </summary>
        string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the task's name.
        /// </summary>
        string TaskName { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        int State { get; set; }

        /// <summary>
        /// Gets or sets the Entrance reader.
        /// </summary>
        string EntranceReader { get; set; }

        /// <summary>
        /// Gets or sets the device's serial number.
        /// </summary>
        string SerialNr { get; set; }

        /// <summary>
        /// Gets or sets the temperature.
        /// </summary>
        string Temperature { get; set; }

        /// <summary>
        /// Gets or sets the project barcode.
        /// </summary>
        string ProjectBarcode { get; set; }

        /// <summary>
        /// Gets or sets the task barcode.
        /// </summary>
        string TaskBarcode { get; set; }

        /// <summary>
        /// Gets or sets the time entry's customer ID.
        /// </summary>
        Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the customer's name.
        /// </summary>
        string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the customer's barcode.
        /// </summary>
        string CustomerBarcode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the project barcode could be found.
        /// </summary>
        bool ProjectBarcodeNotFound { get; set; }
    }
}
