namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using PrilaVia.Data;

    using TellaLin.Common.DataAccess;
    using TellaLin.Datafox.Enums;

    /// <summary>
    /// Defines an ORM object representing a device record in the database.
    /// </summary>
    /// <seealso cref="TellaLin.Common.DataAccess.Entity" />
    /// <seealso cref="TellaLin.Module.Infrastructure.DatabaseProvider.IEntity" />
    [Table("DF_DEVICES")]
    public class Device : Entity, IDevice
    {
        /// <summary>
        /// Gets or sets the device description.
        /// </summary>
        [PropertyName("DESCRIPTION")]
        [PropertyLength(255)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the device serial number.
        /// </summary>
        [PropertyName("SERIAL")]
        [PropertyLength(32)]
        [Required]
        [Unique]
        public string SerialNr { get; set; }

        /// <summary>
        /// Gets or sets the device connection type.
        /// </summary>
        [PropertyName("CONNECTION")]
        public ConnectionType Connection { get; set; }

        /// <summary>
        /// Gets or sets the device type.
        /// </summary>
        [PropertyName("DEVICETYPE")]
        [Required]
        public DeviceType DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the total amount of channels.
        /// </summary>
        [PropertyName("CHANNEL")]
        [System.ComponentModel.DefaultValue(1)]
        [Unique]
        [Required]
        public int ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the IP device address.
        /// </summary>
        [PropertyLength(15)]
        [PropertyName("IP_ADDRESS")]
        public string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        [PropertyName("PORT")]
        [System.ComponentModel.DefaultValue(8000)]
        public int Port { get; set; }

        /// <summary>
        /// Gets or sets the type of the IP connection.
        /// </summary>
        [PropertyName("IP_CONNECTION")]
        [System.ComponentModel.DefaultValue(IpConnectionType.SemiAutomatic)]
        public IpConnectionType IpConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the last alive ping.
        /// </summary>
        [PropertyName("ALIVEPING")]
        public System.DateTime? LastAlivePing { get; set; }

        /// <summary>
        /// Gets or sets the device's COM port.
        /// </summary>
        [PropertyName("COM_PORT")]
        [System.ComponentModel.DefaultValue(2)]
        public int ComPort { get; set; }

        /// <summary>
        /// Gets or sets the device's baud rate.
        /// </summary>
        [PropertyName("BAUD")]
        [System.ComponentModel.DefaultValue(38400)]
        public int BaudRate { get; set; }

        /// <summary>
        /// Gets or sets the service request.
        /// </summary>
        [PropertyName("REQUEST")]
        [System.ComponentModel.DefaultValue(ServiceRequest.None)]
        public ServiceRequest ServiceRequest { get; set; }

        /// <summary>
        /// Creates a new mapper for this mapping type.
        /// </summary>
        /// <returns>A new mapper instance.</returns>
        public override IValueObject CreateNewObject() => new Device();
    }
}
