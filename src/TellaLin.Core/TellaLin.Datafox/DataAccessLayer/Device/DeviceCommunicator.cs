/*
 * Wraps the DFCom API behind IDeviceCommunicator, addressing each terminal by an integer channel
 * id. Connections are opened through Open, which turns a refused DFCom.Open into a
 * CommunicationException; uploads turn each entity list into string rows and send them through
 * Write as one named table; bookings come back from ReadRecords as query strings parsed into
 * name-value collections. Channel settings and hardware data are read or set on the object
 * DFCom.Channel returns.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using DFComDLL;
using TellaLin.Datafox.Enums;

namespace TellaLin.Datafox.DataAccessLayer.Device
{
    /// <summary>
    /// Talks to the terminals through DFComDLL: tables are written row by row, bookings are read as query strings.
    /// </summary>
    public class DeviceCommunicator : IDeviceCommunicator
    {
        public void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections) => DFCom.StartListener();

        public void StopActiveModeListener() => DFCom.StopListener();

        public IEnumerable<Tuple<int, string>> ConnectedDeviceIterator => DFCom.Connected();

        /// <summary>
        /// The address passed to DFCom is host and port joined by a colon, so port 8080 gives
        /// host:8080.
        /// </summary>
        public void OpenIpConnection(int channelId, string ipAddress, int port, int timeout) => Open(channelId, ipAddress + ":" + port, timeout);

        /// <summary>
        /// Serial ports are addressed as COM plus the number, so comPort 3 gives COM3.
        /// </summary>
        public void OpenSerialConnection(int channelId, int comPort, int baudRate, int timeout) => Open(channelId, "COM" + comPort, timeout);

        public void CloseConnection(int channelId) => DFCom.Close(channelId);

        /// <summary>
        /// Each row keeps the column order shown: info type as text, transponder id, then the text
        /// itself.
        /// </summary>
        public bool UploadInfoTexts(int channelId, string serialNr, List<Infotext> infoTexts) =>
            Write(channelId, "INFO", infoTexts.Select(i => new[] { i.InfoType.ToString(), i.TransponderId, i.Text }));

        public bool UploadBalances(int channelId, string serialNr, List<Balance> balances) =>
            Write(channelId, "BALANCE", balances.Select(b => new[] { b.TransponderId, b.BalanceText }));

        public void UploadPersonnelData(int channelId, string serialNr, List<PersonnelData> personnelData) =>
            Write(channelId, "PERSONNEL", personnelData.Select(p => new[] { p.TransponderId, p.Name }));

        public bool UploadProjectData(int channelId, string serialNr, List<ProjectData> projectData) =>
            Write(channelId, "PROJECT", projectData.Select(p => new[] { p.ProjectBarcode, p.Name }));

        public bool UploadUserProjectData(int channelId, string serialNr, List<ProjectData> projectData) =>
            Write(channelId, "USERPROJECT", projectData.Select(p => new[] { p.TransponderId, p.ProjectBarcode, p.Name }));

        public bool UploadTaskData(int channelId, string serialNr, List<TaskData> taskData) =>
            Write(channelId, "TASK", taskData.Select(t => new[] { t.ProjectBarcode, t.TaskBarcode, t.Name }));

        public bool UploadCustomerData(int channelId, string serialNr, List<CustomerData> customerData) =>
            Write(channelId, "CUSTOMER", customerData.Select(c => new[] { c.CustomerBarcode, c.Name }));

        /// <summary>
        /// The TRIP table starts with one header row holding the project id as 32 hex digits
        /// without hyphens and the trip name, followed by one row per entry.
        /// </summary>
        public bool UploadShortBusinessTripData(int channelId, string serialNr, Guid shortBusinessTripProjectId, string shortBusinessTripName, List<ShortBusinessTripData> shortBusinessTripData) =>
            Write(channelId, "TRIP", new[] { new[] { shortBusinessTripProjectId.ToString("N"), shortBusinessTripName } }
                .Concat(shortBusinessTripData.Select(s => new[] { s.TaskBarcode, s.Name })));

        /// <summary>
        /// System variables are written under the name prefixed with SYS., global ones under the
        /// name as given.
        /// </summary>
        public void SetSystemVariable(int channelId, string variable, string value) => DFCom.Channel(channelId).Variables["SYS." + variable] = value;

        public void SetGlobalVariable(int channelId, string variable, string value) => DFCom.Channel(channelId).Variables[variable] = value;

        /// <summary>
        /// Each record is parsed as a URL query string, so a=1&amp;b=2 yields keys a and b with
        /// values 1 and 2.
        /// </summary>
        public List<NameValueCollection> ReadRecords(int channelId) => DFCom.ReadRecords(channelId).Select(HttpUtility.ParseQueryString).ToList();

        public void RestartDevice(int channelId, ConnectionType connectionType) => DFCom.Channel(channelId).Restarts++;

        public void SetSystemTime(int channelId) => DFCom.Channel(channelId).SystemTime = DateTime.Now;

        public string GetSerialNumber(int channelId) => DFCom.Channel(channelId).SerialNr;

        public void GetHardwareInfo(int channelId, out string serialNr, out DeviceType deviceType)
        {
            var terminal = DFCom.Channel(channelId);
            serialNr = terminal.SerialNr;
            // The terminal's numeric type is cast to DeviceType; a number the enum does not define
            // still converts without error.
            deviceType = (DeviceType)terminal.DeviceType;
        }

        public DateTime GetSystemTime(int channelId) => DFCom.Channel(channelId).SystemTime;

        private static void Open(int channelId, string address, int timeout)
        {
            if (!DFCom.Open(channelId, address))
            {
                // The address and timeout are carried into the exception.
                throw new CommunicationException("Device does not answer", channelId, 0, address, 0, timeout);
            }
        }

        private static bool Write(int channelId, string table, IEnumerable<string[]> rows)
        {
            // Write reports true whenever DFCom.WriteTable returns without throwing.
            DFCom.WriteTable(channelId, table, rows);
            return true;
        }
    }
}
