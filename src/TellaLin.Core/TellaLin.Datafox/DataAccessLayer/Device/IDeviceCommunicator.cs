using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.DataAccessLayer.Device
{
    /// <summary>
    /// DAO interface to communicate with device.
    /// </summary>
    public interface IDeviceCommunicator
    {
        /// <summary>
        /// Starts the active mode listener which is listening on TCP/IP for Datafox hardware devices to connect.
        /// </summary>
        /// <param name="port">The port to listen on.</param>
        /// <param name="timeOut">TCP/IP timeout.</param>
        /// <param name="alivePing">Alive ping intervall.</param>
        /// <param name="maxConnections">Max allowed device connection for active mode at the same time.</param>
        void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections);

        /// <summary>
        /// Stops the active mode listener listening on TCP/IP for Datafox hardware devices to connect.
        /// </summary>
        void StopActiveModeListener();

        /// <summary>
        /// Gets all currently connected channels and their device's serial number.
        /// </summary>
        IEnumerable<Tuple<int, string>> ConnectedDeviceIterator { get; }

        /// <summary>
        /// Connects to the IP connected device and opens the connection.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="ipAddress">The device's IP-address.</param>
        /// <param name="port">The port the device is listening on.</param>
        /// <param name="timeout">The connection's timeout.</param>
        void OpenIpConnection(int channelId, string ipAddress, int port, int timeout);

        /// <summary>
        /// Connects to the serial connected device and opens the connection.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="comPort">The COM-port the device is connected to.</param>
        /// <param name="baudRate">The connection's baud rate.</param>
        /// <param name="timeout">The connection's timeout.</param>
        void OpenSerialConnection(int channelId, int comPort, int baudRate, int timeout);

        /// <summary>
        /// Closes the connection of the device with the given channel id.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        void CloseConnection(int channelId);

        /// <summary>
        /// Uploads the given infotexts to the device.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="infoTexts">The infotexts to upload.</param>
        /// <returns>Value indicating submit took place.</returns>
        bool UploadInfoTexts(int channelId, string serialNr, List<Infotext> infoTexts);

        /// <summary>
        /// Uploads the balances of all users connected with a transponder id,
        /// by, if balance special commands file is present, executing that first,
        /// else deleting and newly adding all balances.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="balances">The un-arbeitszeitkontoerfasst balance list for users.</param>
        /// <returns>Value indicating submit took place.</returns>
        bool UploadBalances(int channelId, string serialNr, List<Balance> balances);

        /// <summary>
        /// Uploads the given personnel data and its fax keys to the device.
        /// </summary>
        /// <remarks>WSR does not need personnel data
        /// as long as there are no devices with integrated fax key reader appearing on the market.</remarks>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="personnelData">The personnel data to upload.</param>
        void UploadPersonnelData(int channelId, string serialNr, List<PersonnelData> personnelData);

        /// <summary>
        /// Uploads the given project data to the device.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="projectData">The project data to upload.</param>
        /// <returns>Value indicating submit took place.</returns>
        bool UploadProjectData(int channelId, string serialNr, List<ProjectData> projectData);

        /// <summary>
        /// Uploads the user project data and if necessary user project task data by backend for each user.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="projectData">The project data to upload.</param>
        /// <returns></returns>
        bool UploadUserProjectData(int channelId, string serialNr, List<ProjectData> projectData);

        /// <summary>
        /// Uploads the given task data to the device.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="taskData">The task data to upload.</param>
        /// <returns>Value indicating submit took place.</returns>
        bool UploadTaskData(int channelId, string serialNr, List<TaskData> taskData);

        /// <summary>
        /// Uploads the given customer data to the device.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="customerData">The customer data to upload.</param>
        /// <returns>Value indicating submit took place.</returns>
        bool UploadCustomerData(int channelId, string serialNr, List<CustomerData> customerData);

        /// <summary>
        /// Uploads the customers identified by TS0140 and their post as projects to KOMMT/GEHT.
        /// Also deletes all previously uploaded projects and tasks.
        /// Due to backward compatibility only 10 of 100 customers may be uploaded.
        /// 10 Projects identified by TS0200/TS0015/TS0016 will be added to hardcoded "Gehe zu Kunde/Termin/Ruecken/Büro...".
        /// Also the same 10 Tasks will automatically be added for each project using predefined common task key numbers
        /// but name reflecting the customer. As $x and $y members do not exist they're not uploaded.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The device's serial number.</param>
        /// <param name="shortBusinessTripProjectId">The ShortBusinessTripProjectId to addidionally upload. The ID is needed to find all customers.</param>
        /// <param name="shortBusinessTripName">The ShortBusinessTripName (display name).</param>
        /// <param name="shortBusinessTripData">The data to show.</param>
        /// <returns>Value indicating submit took place.</returns>
        bool UploadShortBusinessTripData(int channelId, string serialNr, Guid shortBusinessTripProjectId,
            string shortBusinessTripName, List<ShortBusinessTripData> shortBusinessTripData);

        /// <summary>
        /// Sets system variables for balance and infotexts.
        ///
        /// Which balances are sent:
        /// Every balance will have arbeitszeitaktiv=1,
        /// meaning it counts for core timesheets and balance calculations.
        ///
        /// If a balance is just valid for some days and was edited two Vars will be defined:
        /// - forced=0     No balance change related to datafox.
        /// - forced=1     Delete, add, edit... balance, etc.
        ///
        /// If a balance is valid today it would appear in full list as well as in change list.
        /// Therefore ensure change list never has a balance defined that is valid today.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="variable">The variable to set.</param>
        /// <param name="value">The value to set.</param>
        void SetSystemVariable(int channelId, string variable, string value);

        /// <summary>
        /// Sets global variables for balance and infotexts.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="variable">The variable to set.</param>
        /// <param name="value">The value to set.</param>
        void SetGlobalVariable(int channelId, string variable, string value);

        /// <summary>
        /// Waits max. 10 seconds for data to arrive from device until 3 seconds passed.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <returns>The logged records.</returns>
        List<NameValueCollection> ReadRecords(int channelId);

        /// <summary>
        /// Restarts the device.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="connectionType"><see cref="ConnectionType" />.</param>
        void RestartDevice(int channelId, ConnectionType connectionType);

        /// <summary>
        /// Sets the device's system time.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        void SetSystemTime(int channelId);

        /// <summary>
        /// Gets the device's serial number.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        string GetSerialNumber(int channelId);

        /// <summary>
        /// Gets the device's hardware info.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        /// <param name="serialNr">The serial number of the device.</param>
        /// <param name="deviceType">The device type.</param>
        /// <returns></returns>
        void GetHardwareInfo(int channelId, out string serialNr, out DeviceType deviceType);

        /// <summary>
        /// Gets the device's system time.
        /// </summary>
        /// <param name="channelId">The device's channel id.</param>
        DateTime GetSystemTime(int channelId);
    }
}
