namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;

    using PrilaVia.Data;
    using PrilaVia.Utils;

    using TellaLin.Datafox.Enums;

    /// <summary>
    /// Defines an ORM object representing a time entry record in the archive database.
    /// </summary>
    /// <seealso cref="IArchiveTableSet" />
    [Table("DF_ARCHIVE")]
    public class ArchiveTableSet : PzeTableSet, IArchiveTableSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArchiveTableSet"/> class.
        /// </summary>
        public ArchiveTableSet()
        {
            // Every new instance, including one made by CreateNewObject, starts with the current
            // time as its creation date. This Created hides the base member and maps to CREATED.
            this.Created = TimeHelper.Now();
        }

        /// <summary>
        /// Gets or sets the date, when the data record was created.
        /// </summary>
        [PropertyName("CREATED")]
        public new DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the date, when the data record was processed.
        /// </summary>
        [PropertyName("PROCESSED")]
        public DateTime? Processed { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        [PropertyName("ERROR")]
        [PropertyLength(255)]
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets the processing result.
        /// </summary>
        [PropertyName("RESULT")]
        public LoggingResult Result { get; set; }

        /// <summary>
        /// Creates a new mapper for this mapping type.
        /// </summary>
        /// <returns>A new mapper instance.</returns>
        public override IValueObject CreateNewObject() => new ArchiveTableSet();

    }
}
