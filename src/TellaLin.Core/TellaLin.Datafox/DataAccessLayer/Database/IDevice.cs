using System;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    /// <summary>
    /// Represents a datafox device.
    /// </summary>
    public interface IDevice : IEntity
    {
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// Gets or sets the serialnr.
        /// </summary>
        string SerialNr { get; set; }

        /// <summary>
        /// Gets or sets the connection.
        /// </summary>
        ConnectionType Connection { get; set; }

        /// <summary>
        /// Gets or sets the device's type.
        /// </summary>
        DeviceType DeviceType { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        string IpAddress { get; set; }

        /// <summary>
        /// Gets or sets the port.
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Gets or sets the ip connection type.
        /// </summary>
        IpConnectionType IpConnectionType { get; set; }

        /// <summary>
        /// Gets or sets the date time of the last alive ping.
        /// </summary>
        DateTime? LastAlivePing { get; set; }

        /// <summary>
        /// Gets or sets the channel id.
        /// </summary>
        /// <remarks>
        /// ChannelId is generally each devices main key regardless of connection type and inherently also main key to the database.
        /// ChannelId may not be changed, changing it would corrupt pairing between device and database entry.
        /// </remarks>
        int ChannelId { get; set; }

        /// <summary>
        /// Gets or sets the com port dependen on <see cref="Connection" />=<see cref="ConnectionType.Passive" />.
        /// </summary>
        int ComPort { get; set; }

        /// <summary>
        /// Gets or sets the baud rate dependent on <see cref="Connection" />=<see cref="ConnectionType.Passive" />.
        /// </summary>
        int BaudRate { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether service is requested.
        /// </summary>
        ServiceRequest ServiceRequest { get; set; }
    }
}
