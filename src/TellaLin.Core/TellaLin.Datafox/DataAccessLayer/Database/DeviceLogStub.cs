/*
 * Data holder for IDeviceLog entries: the creation time, a description, connection text, the
 * UploadType involved, an error text and the device serial number.
 */
using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Common.DataAccess;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.DataAccessLayer.Database
{
    public class DeviceLogStub : EntityStub, IDeviceLog
    {
        public DateTime Created { get; set; }
        public string Description { get; set; }
        public string Connection { get; set; }
        public UploadType UploadType { get; set; }
        public string Error { get; set; }
        public string SerialNr { get; set; }
    }
}
