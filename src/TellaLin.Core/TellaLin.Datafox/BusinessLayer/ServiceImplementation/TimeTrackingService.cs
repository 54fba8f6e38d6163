/*
 * Each kind of booking has two entry points. The query-string overload parses the request and
 * returns false with an InvalidRequest message if the request is rejected. The table-set overload
 * does the work and always returns true, leaving the outcome in the message's result. Work time,
 * entrance and temperature bookings each start with AssignUser, which writes the badge owner's id
 * into the booking and updates its archive user data. Bookings that are processed further are then
 * archived with their result and any fault, and Archive skips any booking that has no user.
 * SendLoggingMessages later sends the results back to the terminals, grouped by serial number.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using PrilaVia.Utils.Logging;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ReportingService.Dto;
using TellaLin.Datafox.BusinessLayer.Entities;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.DataAccessLayer;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.DataAccessLayer.Device;
using TellaLin.Datafox.Enums;
using TellaLin.Enums.Reporting;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox.BusinessLayer.ServiceImplementation
{
    /// <summary>
    /// Turns terminal bookings into time entries: the badge names the user, a check-in starts
    /// time logging and a check-out ends it, each at the rounded booking time; every booking is archived
    /// with its result. Barcodes are ids in "N" format; a missing project falls back to the default.
    /// </summary>
    public class TimeTrackingService : ITimeTrackingService
    {
        public TimeTrackingService(ITechLogService techLogService, IPzeQueryParser queryParser, IPzeTableSetArchiveStorage archiveStorage,
            ITransponderStorage transponderStorage, IDatafoxConfiguration configuration, IAppSettingDao appSettingDao, ITimeRounder timeRounder,
            ITimeEntryLoggingService timeEntryLoggingService, IDeviceManager deviceManager, IDeviceCommunicator deviceCommunicator)
        {
            TechLogService = techLogService;
            QueryParser = queryParser;
            ArchiveStorage = archiveStorage;
            TransponderStorage = transponderStorage;
            Configuration = configuration;
            AppSettingDao = appSettingDao;
            TimeRounder = timeRounder;
            TimeEntryLoggingService = timeEntryLoggingService;
            DeviceManager = deviceManager;
            DeviceCommunicator = deviceCommunicator;
        }

        protected ITechLogService TechLogService { get; }
        protected IPzeQueryParser QueryParser { get; }
        protected IPzeTableSetArchiveStorage ArchiveStorage { get; }
        protected ITransponderStorage TransponderStorage { get; }
        protected IDatafoxConfiguration Configuration { get; }
        protected IAppSettingDao AppSettingDao { get; }
        protected ITimeRounder TimeRounder { get; }
        protected ITimeEntryLoggingService TimeEntryLoggingService { get; }
        protected IDeviceManager DeviceManager { get; }
        protected IDeviceCommunicator DeviceCommunicator { get; }

        public bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            // When parsing succeeds, the message from Parse is replaced by the one the inner
            // overload builds.
            var data = Parse(queryString, out message);
            return data != null && EvaluateWorktimeLogging(connection, customerToken, data, null, out message);
        }

        public bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, IPzeTableSet followUpRecord, out LoggingMessage message)
        {
            TechLogService.LogMethodInvocation(GetType(), nameof(EvaluateWorktimeLogging), rawDataset);
            message = CreateMessage(rawDataset);
            // An unknown badge still returns true, because the outcome is carried in the result.
            // Archive then does nothing, because AssignUser left UserId as Guid.Empty.
            if (!AssignUser(connection, rawDataset))
            {
                message.Result = LoggingResult.TransponderUnknown;
                Archive(connection, rawDataset, message, null);
                return true;
            }

            var data = EvaluateProjectAndTask(connection, customerToken, rawDataset);
            TpFault fault;
            // Only ChkOut ends logging; every other usage starts it.
            if (data.Usage == TimeEntryUsage.ChkOut)
            {
                EndTimeTracking(connection, customerToken, data, ref message, out fault);
            }
            else
            {
                StartTimeTracking(connection, customerToken, data, ref message, out fault);
            }

            Archive(connection, data, message, fault);
            return true;
        }

        public bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            var data = Parse(queryString, out message);
            return data != null && EvaluateEntranceLogging(connection, customerToken, data, out message);
        }

        public bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, out LoggingMessage message)
        {
            message = CreateMessage(rawDataset);
            // An entrance booking only checks the badge and archives the result; no time entry is
            // touched.
            message.Result = AssignUser(connection, rawDataset) ? LoggingResult.TransponderCorrect : LoggingResult.TransponderUnknown;
            Archive(connection, rawDataset, message, null);
            return true;
        }

        public ReportAttendanceDto EvaluateAttendance(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            var data = Parse(queryString, out message);
            if (data == null)
            {
                return null;
            }

            // Attendance queries are never archived. An unknown badge gives null. A known badge is
            // Green when it has an active time entry and Undefined otherwise, with LastLogOn null
            // when there is no active entry.
            message = CreateMessage(data);
            if (!AssignUser(connection, data))
            {
                message.Result = LoggingResult.TransponderUnknown;
                return null;
            }

            message.Result = LoggingResult.TransponderCorrect;
            var active = TimeEntryLoggingService.LoadActiveTimeEntry(connection, data.UserId);
            return new ReportAttendanceDto
            {
                Date = data.LoggedTime.Date,
                AttendanceState = active != null ? AttendanceState.Green : AttendanceState.Undefined,
                LastLogOn = active?.LogonDate
            };
        }

        public bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            var data = Parse(queryString, out message);
            return data != null && EvaluateTemperatureLogging(connection, customerToken, data, out message);
        }

        /// <summary>
        /// A booking with a temperature logs the user in on the sick task configured for it.
        /// </summary>
        public bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, out LoggingMessage message)
        {
            message = CreateMessage(rawDataset);
            if (!AssignUser(connection, rawDataset))
            {
                message.Result = LoggingResult.TransponderUnknown;
                Archive(connection, rawDataset, message, null);
                return true;
            }

            // The configured sick task replaces any project on the booking, so barcodes and the
            // default project are never looked at here; a null task becomes Guid.Empty.
            var sickTask = AppSettingDao.GetSickTemperatureTask(connection);
            rawDataset.ProjectId = sickTask.Item1;
            rawDataset.TaskId = sickTask.Item2 ?? Guid.Empty;
            StartTimeTracking(connection, customerToken, rawDataset, ref message, out var fault);
            Archive(connection, rawDataset, message, fault);
            return true;
        }

        public IPzeTableSet EvaluateProjectAndTask(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset)
        {
            // Barcodes are read only when the booking has no project id yet.
            // ProjectBarcodeNotFound is set when a barcode was given but did not parse; for
            // example, a hyphenated id gives Guid.Empty, and the default project is then used.
            if (rawDataset.ProjectId == Guid.Empty)
            {
                rawDataset.ProjectId = FromBarcode(rawDataset.ProjectBarcode);
                rawDataset.TaskId = FromBarcode(rawDataset.TaskBarcode);
                rawDataset.ProjectBarcodeNotFound = !string.IsNullOrEmpty(rawDataset.ProjectBarcode) && rawDataset.ProjectId == Guid.Empty;
            }

            // The customer is resolved on its own, whatever happened with the project.
            if (rawDataset.CustomerId == Guid.Empty)
            {
                rawDataset.CustomerId = FromBarcode(rawDataset.CustomerBarcode);
            }

            // The default project applies only when neither the booking nor its barcode gave a
            // project; a null default task becomes Guid.Empty.
            if (rawDataset.ProjectId == Guid.Empty)
            {
                var settings = Configuration.LoadDatafoxSettings(connection);
                rawDataset.ProjectId = settings.DefaultProjectId;
                rawDataset.TaskId = settings.DefaultTaskId ?? Guid.Empty;
            }

            return rawDataset;
        }

        public void StartTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault)
        {
            fault = null;
            try
            {
                // Logging is started first. Then the active entry is loaded and its logon time is
                // replaced with the booking time, rounded to the configured precision using the
                // check-in grace value.
                TimeEntryLoggingService.StartWorkTimeLogging(connection, data.UserId, data.ProjectId, data.TaskId, data.CustomerId, null);
                var active = TimeEntryLoggingService.LoadActiveTimeEntry(connection, data.UserId);
                if (active != null)
                {
                    var precision = Configuration.LoadDatafoxSettings(connection).RoundPrecisionInMinutes;
                    active.LogonTime = TimeRounder.RoundLogonWithGracePeriod(data.LoggedTime, precision, AppSettingDao.GetKarenzzeitBeiAnmeldung(connection));
                    TimeEntryLoggingService.SaveActiveTimeEntry(connection, active);
                }

                loggingMessage.Result = LoggingResult.TransponderCorrect;
            }
            catch (Exception ex)
            {
                TechLogService.LogException(GetType(), ex);
                fault = new TpFault(ex);
                loggingMessage.Result = LoggingResult.Error;
            }
        }

        public void EndTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault)
        {
            fault = null;
            try
            {
                // The rounded logoff time is saved on the active entry before EndLogging is
                // called. If there is no active entry, EndLogging is still called.
                var active = TimeEntryLoggingService.LoadActiveTimeEntry(connection, data.UserId);
                if (active != null)
                {
                    var precision = Configuration.LoadDatafoxSettings(connection).RoundPrecisionInMinutes;
                    active.LogoffTime = TimeRounder.RoundLogoffWithGracePeriod(data.LoggedTime, precision, AppSettingDao.GetKarenzzeitBeiAbmeldung(connection));
                    TimeEntryLoggingService.SaveActiveTimeEntry(connection, active);
                }

                TimeEntryLoggingService.EndLogging(connection, data.UserId, out _);
                loggingMessage.Result = LoggingResult.TransponderCorrect;
            }
            catch (Exception ex)
            {
                TechLogService.LogException(GetType(), ex);
                fault = new TpFault(ex);
                loggingMessage.Result = LoggingResult.Error;
            }
        }

        public void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records) => ArchiveStorage.ArchiveLogs(connection, records);

        public IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection) => ArchiveStorage.LoadUnprocessedArchiveLogs(connection);

        public void SendLoggingMessages(ITellaLinConnection connection, string customerToken, TimeEntryUsage usage, List<LoggingMessage> messages)
        {
            // Messages without a serial number are dropped, and each remaining group goes to one
            // device. A serial number with no known device is skipped silently.
            foreach (var group in messages.Where(m => !string.IsNullOrEmpty(m.SerialNr)).GroupBy(m => m.SerialNr))
            {
                var device = DeviceManager.SearchDevices(connection, new DeviceSearchStub { SerialNr = group.Key }).FirstOrDefault();
                if (device == null)
                {
                    continue;
                }

                if (usage == TimeEntryUsage.Entrance)
                {
                    foreach (var message in group)
                    {
                        using (var client = new WebClient())
                        {
                            // An entrance result goes back as one HTTP GET per message, with the
                            // escaped transponder id and the result as a number; a null
                            // transponder id is sent empty.
                            client.DownloadString($"http://{device.IpAddress}:{device.Port}/?tid={Uri.EscapeDataString(message.TransponderId ?? string.Empty)}&result={(int)message.Result}");
                        }
                    }
                }
                else
                {
                    // For other usages, each message becomes one 'I' info text line that uses the
                    // message text, or the result's name if there is no text. All lines go over a
                    // single IP connection with a 20000 timeout, closed in finally.
                    var lines = group.Select(m => new DataAccessLayer.Infotext('I', m.TransponderId, m.Text ?? m.Result.ToString())).ToList();
                    DeviceCommunicator.OpenIpConnection(device.ChannelId, device.IpAddress, device.Port, 20000);
                    try
                    {
                        DeviceCommunicator.UploadInfoTexts(device.ChannelId, device.SerialNr, lines);
                    }
                    finally
                    {
                        DeviceCommunicator.CloseConnection(device.ChannelId);
                    }
                }
            }
        }

        private IPzeTableSet Parse(NameValueCollection queryString, out LoggingMessage message)
        {
            var data = QueryParser.ParseTableSetRequest(queryString, out var accepted);
            // The message starts as InvalidRequest; when the request is accepted, the callers
            // build a new one.
            message = new LoggingMessage { Result = LoggingResult.InvalidRequest };
            return accepted ? data : null;
        }

        private static LoggingMessage CreateMessage(IPzeTableSet data) =>
            new LoggingMessage { SerialNr = data.SerialNr, TransponderId = data.TransponderId };

        private bool AssignUser(ITellaLinConnection connection, IPzeTableSet data)
        {
            // The strict search is followed by an exact comparison of the transponder id, and the
            // first match names the user.
            var transponder = TransponderStorage.SearchForTransponder(connection, new TransponderSearchStub { TransponderId = data.TransponderId, IsStrictSearch = true })
                                                .FirstOrDefault(t => t.TransponderId == data.TransponderId);
            // For an unknown badge UserId becomes Guid.Empty, and the archive's user data is
            // updated either way.
            data.UserId = transponder?.UserId ?? Guid.Empty;
            ArchiveStorage.UpdateUserData(connection, data);
            return transponder != null;
        }

        /// <summary>
        /// Bookings of unknown badges are not archived: an archive row needs its user (as in ArchiveLogs).
        /// </summary>
        private void Archive(ITellaLinConnection connection, IPzeTableSet data, LoggingMessage message, TpFault fault)
        {
            if (data.UserId == Guid.Empty)
            {
                return;
            }

            // The booking is archived first, and then the archived row is marked processed with
            // the result and the fault message, which is null when there was no fault.
            var archived = ArchiveStorage.ArchivePzeTableSet(connection, data);
            ArchiveStorage.MarkArchivedTableSetAsProcessed(connection, archived, message.Result, fault?.Message);
        }

        /// <summary>
        /// Only the 32-digit form without hyphens parses. Null, empty or any other text gives
        /// Guid.Empty.
        /// </summary>
        private static Guid FromBarcode(string barcode) =>
            Guid.TryParseExact(barcode ?? string.Empty, "N", out var id) ? id : Guid.Empty;
    }
}
