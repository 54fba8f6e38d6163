/*
 * Plain IDevice data holder, also the base of DeviceSearchStub. It carries a description and
 * serial number, connection and device type, IP settings (address, port, IpConnectionType), serial
 * settings (COM port, baud rate), device and channel ids, the last alive ping time and any pending
 * ServiceRequest.
 */
using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Datafox.Enums;
using TellaLin.Common.DataAccess;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class DeviceStub : EntityStub, IDevice
    {
        public string Description { get; set; }
        public string SerialNr { get; set; }
        public ConnectionType Connection { get; set; }
        public DeviceType DeviceType { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public int DeviceId { get; set; }
        public IpConnectionType IpConnectionType { get; set; }
        public DateTime? LastAlivePing { get; set; }
        public int ChannelId { get; set; }
        public int ComPort { get; set; }
        public int BaudRate { get; set; }
        public ServiceRequest ServiceRequest { get; set; }
    }
}
