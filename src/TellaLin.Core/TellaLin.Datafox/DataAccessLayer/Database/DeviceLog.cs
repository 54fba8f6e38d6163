namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using PrilaVia.Data;
    using TellaLin.Common.DataAccess;
    using TellaLin.Datafox.Enums;

    /// <summary>
    /// Defines the DAL class for a device upload log entry.
    /// </summary>
    [Table("DF_DEVICELOG")]
    public class DeviceLog : Entity, IDeviceLog
    {
        private string error;
        private string connection;

        /// <summary>
        /// Gets or sets the creation date and time.
        /// </summary>
        [PropertyName("CREATED")]
        [Required]
        public DateTime Created { get; set; }

        /// <summary>
        /// Gets or sets the connection information.
        /// </summary>
        [PropertyName("DESCRIPTION")]
        [PropertyLength(255)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the connection information.
        /// </summary>
        [PropertyName("CONNECTION")]
        [PropertyLength(255)]
        [Required]
        public string Connection
        {
            get => this.connection;
            // Values longer than the 255-character column are cut to their first 255 characters;
            // for example, a 300-character text keeps 255. Null passes through unchanged.
            set => this.connection =
                value != null && value.Length > 255 ? value.Substring(0, 255) : value;
        }

        /// <summary>
        /// Gets or sets the upload type.
        /// </summary>
        [PropertyName("UPLOAD")]
        [Required]
        public UploadType UploadType { get; set; }

        /// <summary>
        /// Gets or sets the error information.
        /// </summary>
        [PropertyName("ERROR")]
        [PropertyLength(255)]
        public string Error
        {
            get => this.error;
            // Same 255-character truncation as Connection, matching the ERROR column length; null
            // is kept as null.
            set => this.error =
                value != null && value.Length > 255 ? value.Substring(0, 255) : value;
        }

        /// <summary>
        /// Gets or sets a serial number in case of a batch upload
        /// for multiple devices at once.
        /// </summary>
        [PropertyName("SERIAL")]
        [PropertyLength(32)]
        public string SerialNr { get; set; }

        /// <summary>
        /// Creates a new mapper for this mapping type.
        /// </summary>
        /// <returns>A new mapper instance.</returns>
        public override IValueObject CreateNewObject() => new DeviceLog();
    }
}
