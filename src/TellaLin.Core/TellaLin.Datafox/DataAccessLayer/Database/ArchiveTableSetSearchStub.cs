namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using TellaLin.Dao.Core;
    using TellaLin.Datafox.Enums;

    /// <summary>
    /// Defines the stub implementation for a log search object.
    /// </summary>
    /// <seealso cref="TellaLin.Dao.Core.PagingContextStub" />
    /// <seealso cref="IArchiveTableSetSearch" />
    public class ArchiveTableSetSearchStub : PagingContextStub, IArchiveTableSetSearch
    {
        /// <summary>
        /// Gets or sets the time entry usage.
        /// </summary>
        public TimeEntryUsage Usage { get; set; }

        /// <summary>
        /// Gets or sets the transponder id.
        /// </summary>
        public string TransponderId { get; set; }

        /// <summary>
        /// Gets or sets the logged time.
        /// </summary>
        public DateTime LoggedTime { get; set; }

        /// <summary>
        /// Gets or sets the user id.
        /// </summary>
        public Guid UserId { get; set; }

        /// <summary>
        /// Gets or sets the logon name.
        /// </summary>
        public string LogonName { get; set; }

        /// <summary>
        /// Gets or sets the save as name.
        /// </summary>
        public string SaveAsName { get; set; }

        /// <summary>
        /// Gets or sets the project id.
        /// </summary>
        public Guid ProjectId { get; set; }

        /// <summary>
        /// Gets or sets the task id.
        /// </summary>
        public Guid TaskId { get; set; }

        /// <summary>
        /// Gets or sets the name of the project.
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Gets or sets the name of the task.
        /// </summary>
        public string TaskName { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        public int State { get; set; }

        /// <summary>
        /// Gets or sets the entrance reader description.
        /// </summary>
        public string EntranceReader { get; set; }

        /// <summary>
        /// Gets or sets the serial nr.
        /// </summary>
        public string SerialNr { get; set; }

        /// <summary>
        /// Gets or sets the recorded temperature.
        /// </summary>
        public string Temperature { get; set; }

        /// <summary>
        /// Gets or sets the barcode for the project.
        /// </summary>
        public string ProjectBarcode { get; set; }

        /// <summary>
        /// Gets or sets the barcode for the Task.
        /// </summary>
        public string TaskBarcode { get; set; }

        /// <summary>
        /// Gets or sets the customerId.
        /// </summary>
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Gets or sets the name of the customer.
        /// </summary>
        public string CustomerName { get; set; }

        /// <summary>
        /// Gets or sets the barcode for the Customer.
        /// </summary>
        public string CustomerBarcode { get; set; }

        /// <summary>
        /// Gets or sets the project barcode was not found.
        /// </summary>
        public bool ProjectBarcodeNotFound { get; set; }

        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the date, when the data record was processed.
        /// </summary>
        public DateTime? Processed { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets the processing result.
        /// </summary>
        public LoggingResult Result { get; set; }

        /// <summary>
        /// Gets or sets the start date.
        /// </summary>
        public DateTime? SearchFromDate { get; set; }

        /// <summary>
        /// Gets or sets the end date.
        /// </summary>
        public DateTime? SearchToDate { get; set; }

        /// <summary>
        /// Gets or sets the search value.
        /// </summary>
        public string SearchValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the faulty Entries are showed.
        /// </summary>
        public bool? ShowFaultyEntries { get; set; }
    }
}
