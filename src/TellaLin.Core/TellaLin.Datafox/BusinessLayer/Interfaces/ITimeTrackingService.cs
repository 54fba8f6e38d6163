using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Datafox.BusinessLayer.Entities;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.Enums;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.Interfaces
{
    /// <summary>
    /// BL service layer interface for time tracking handling.
    /// </summary>
    public interface ITimeTrackingService
    {
        /// <summary>
        /// Evaluate the logging from the <paramref name="queryString" />.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="queryString"><see cref="System.Collections.Specialized.NameValueCollection" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns>Returns <see langword="true" /> if the query is syntactically valid.</returns>
        /// <example>
        ///     Suppose the <see cref="DeviceLogEntry.QueryString" />
        ///     is <c>ZKEY0001=76003498&ZKEY0010=76003498&cpn=20041019100997954&cshort=0&cdata=1200&MPN0001=656007&MPN0010=656007&state=1&T_NO=1&DT=1210&cksum=1090</c>
        ///     . Since there is only the primary key, use
        ///     <c>SELECT * FROM masterpze WHERE masterpze.MPN0010 = 76003498 ORDER BY masterpze.MPN0001 LIMIT 1</c> as query.
        /// </example>
        bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken, System.Collections.Specialized.NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        /// Evaluate worktime logging of the already parsed query.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="rawDataset"><see cref="TpPzeTableSet" />.</param>
        /// <param name="followUpRecord"><see cref="TpPzeTableSet" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns>Returns <see langword="true" /> if the query is syntactically valid.</returns>
        bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, IPzeTableSet followUpRecord, out LoggingMessage message);

        /// <summary>
        /// Evaluate the Entrance logging (<see cref="TimeEntryUsage.Entrance" />) from the <paramref name="queryString" />.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="queryString"><see cref="System.Collections.Specialized.NameValueCollection" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns>Returns <see langword="true" /> if the query is syntactically valid.</returns>
        /// <example>
        ///     Suppose the <see cref="DeviceLogEntry.QueryString" />
        ///     is <c>ZKEY0001=76003498&ZKEY0010=76003498&cpn=20041019100997954&cshort=0&cdata=1200&MPN0001=656007&MPN0010=656007&state=1&T_NO=1&DT=1210&cksum=1090</c>
        ///     . Since there is only the primary key, use
        ///     <c>SELECT * FROM masterpze WHERE masterpze.MPN0010 = 76003498 ORDER BY masterpze.MPN0001 LIMIT 1</c> as query.
        /// </example>
        bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, System.Collections.Specialized.NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        /// Evaluate Entrance logging of the already parsed query.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="rawDataset"><see cref="TpPzeTableSet" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns>Returns <see langword="true" /> if the query is syntactically valid.</returns>
        bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, out LoggingMessage message);

        /// <summary>
        /// Evaluate the attendance status of a user from the <paramref name="queryString" />.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="queryString"><see cref="System.Collections.Specialized.NameValueCollection" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns><see cref="ReportAttendanceDto" />.</returns>
        /// <example>
        ///     Suppose the <see cref="DeviceLogEntry.QueryString" />
        ///     is <c>ZKEY0001=76003498&ZKEY0010=76003498&cpn=20041019100997954&cshort=0&cdata=1200&MPN0001=656007&MPN0010=656007&state=1&T_NO=1&DT=1210&cksum=1090</c>
        ///     . Since there is only the primary key, use
        ///     <c>SELECT * FROM masterpze WHERE masterpze.MPN0010 = 76003498 ORDER BY masterpze.MPN0001 LIMIT 1</c> as query.
        /// </example>
        ReportAttendanceDto EvaluateAttendance(ITellaLinConnection connection, string customerToken, System.Collections.Specialized.NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        /// Evaluate the temperature logging of a user from the <paramref name="queryString" />.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="queryString"><see cref="System.Collections.Specialized.NameValueCollection" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns>Returns <see langword="true" /> if the query is syntactically valid.</returns>
        /// <example>
        ///     Suppose the <see cref="DeviceLogEntry.QueryString" />
        ///     is <c>ZKEY0001=76003498&ZKEY0010=76003498&cpn=20041019100997954&cshort=0&cdata=1200&MPN0001=656007&MPN0010=656007&state=1&T_NO=1&DT=1210&cksum=1090</c>
        ///     . Since there is only the primary key, use
        ///     <c>SELECT * FROM masterpze WHERE masterpze.MPN0010 = 76003498 ORDER BY masterpze.MPN0001 LIMIT 1</c> as query.
        /// </example>
        bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, System.Collections.Specialized.NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        /// Evaluate the temperature logging of the already parsed query.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection" />.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="rawDataset"><see cref="TpPzeTableSet" />.</param>
        /// <param name="message"><see cref="LoggingMessage" />.</param>
        /// <returns>Returns <see langword="true" /> if the query is syntactically valid.</returns>
        bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, out LoggingMessage message);

        /// <summary>
        /// Evaluates the project and task.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="customerToken">The customer token.</param>
        /// <param name="rawDataset"><see cref="IPzeTableSet"/> dataset.</param>
        /// <returns></returns>
        IPzeTableSet EvaluateProjectAndTask(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset);

        /// <summary>
        /// Calls TimeTracking WCF methods to start time tracking from an evaluated input from the <see cref="IDeviceUploadService" />.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="data"></param>
        /// <param name="loggingMessage"></param>
        /// <param name="fault"><see cref="TpFault" />.</param>
        void StartTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault);

        /// <summary>
        /// Calls TimeTracking WCF methods to end time tracking from an evaluated input from the <see cref="IDeviceUploadService" />.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        /// <param name="customerToken">Customer to use for calling webservice, needed for authentication.</param>
        /// <param name="data"></param>
        /// <param name="loggingMessage"></param>
        /// <param name="fault"><see cref="TpFault" />.</param>
        void EndTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault);

        /// <summary>
        /// Archive logs in tp_archive_PZE_log.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        /// <param name="records">Entries to archive.</param>
        void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records);

        /// <summary>
        /// Loads unprocessed archive data.
        /// </summary>
        /// <param name="connection">Database Connection.</param>
        /// <returns>Loaded table sets.</returns>
        IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection);

        /// <summary>
        /// Sends logging messages to device.
        /// If <paramref name="usage"/> == <see cref="TimeEntryUsage.Entrance"/>,
        /// logging messages are sent as http request.
        /// Otherwise they are sent as part of balance/infotext uploads.
        /// </summary>
        /// <param name="connection"><see cref="ITellaLinConnection"/>.</param>
        /// <param name="customerToken">The customer token.</param>
        /// <param name="usage">Entrance or work time.</param>
        /// <param name="messages"><see cref="LoggingMessage"/>.</param>
        void SendLoggingMessages(ITellaLinConnection connection, string customerToken, TimeEntryUsage usage, List<LoggingMessage> messages);
    }
}
