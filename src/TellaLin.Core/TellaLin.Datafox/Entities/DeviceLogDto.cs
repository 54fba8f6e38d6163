/*
 * One device log entry as sent to the client, copied field by field from the device log service's
 * entries.
 */
using System;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.Entities
{
    public class DeviceLogDto
    {
        public DateTime Created { get; set; }
        public string Description { get; set; }
        public string Connection { get; set; }
        public UploadType UploadType { get; set; }
        public string Error { get; set; }
        public string SerialNr { get; set; }
    }
}
