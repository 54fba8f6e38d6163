using System;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.Entities
{
    /// <summary>
    /// A terminal as shown in the client; <see cref="Connection"/> is its IP address.
    /// </summary>
    public class DeviceDto
    {
        public Guid Id { get; set; }
        public string Description { get; set; }
        public string SerialNr { get; set; }
        public string Connection { get; set; }
        public DeviceType DeviceType { get; set; }
        public IpConnectionType IpConnectionType { get; set; }
        public DateTime? LastAlivePing { get; set; }
        public ServiceRequest ServiceRequest { get; set; }
    }
}
