/*
 * Implements the terminal back end's service contract as a thin layer over business services. Each
 * public operation passes the caller's authentication to Call, which resolves a database
 * connection and runs a lambda. That lambda fetches services from the IoC kernel through Get and
 * maps the entities they return to DTOs with the private ToDto, ToDtos and FromDto helpers.
 * Failures are not thrown to the client: they come back as a TpFault, either as the return value
 * or through an out parameter, and the data result is left at its default. InitBindings must have
 * run before any service is resolved, which the constructor ensures. All state is static and
 * shared between instances: the kernel bindings and one AppSettings object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.BusinessLayer.Interfaces;
using TellaLin.Datafox.BusinessLayer.ServiceImplementation;
using TellaLin.Datafox.DataAccessLayer;
using TellaLin.Datafox.DataAccessLayer.Database;
using TellaLin.Datafox.DataAccessLayer.Device;
using TellaLin.Datafox.DataAccessLayer.Mappings;
using TellaLin.Datafox.Entities;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Datafox
{
    /// <summary>
    /// The terminal back end's WCF service: checks the caller, maps DTOs and passes on to the business services.
    /// </summary>
    public class DataFoxService : IDataFoxService
    {
        /// <summary>
        /// Runs InitBindings on every construction so that services are bound before any operation
        /// resolves them; the guard inside InitBindings decides whether a given call does anything.
        /// </summary>
        public DataFoxService()
        {
            InitBindings();
        }

        /// <summary>Sets up the settings map and binds the Datafox services, storages and the device communicator, once.</summary>
        public static void InitBindings()
        {
            // The bindings below only run when Mapper.TryRegister returns true for this type's
            // full name as key. When it returns false the method leaves at once and the kernel
            // keeps whatever bindings it already has.
            if (!Mapper.TryRegister(typeof(DataFoxService).FullName))
            {
                return;
            }

            DatafoxSettingsMapping.Init();
            AppSettingDao.InitBindings();
            // Every binding is in singleton scope, so Get<T> hands out one shared instance per
            // interface to all operations; any state those classes keep is shared across callers.
            IoC.Kernel.Bind<IDeviceManager>().To<DeviceManager>().InSingletonScope();
            IoC.Kernel.Bind<IDeviceLogStorage>().To<DeviceLogStorage>().InSingletonScope();
            IoC.Kernel.Bind<IPzeTableSetArchiveStorage>().To<PzeTableSetArchiveStorage>().InSingletonScope();
            IoC.Kernel.Bind<ITransponderStorage>().To<TransponderStorage>().InSingletonScope();
            IoC.Kernel.Bind<IInfotextStorage>().To<InfotextStorage>().InSingletonScope();
            IoC.Kernel.Bind<IDatafoxConfiguration>().To<DatafoxConfiguration>().InSingletonScope();
            IoC.Kernel.Bind<IPzeQueryParser>().To<PzeQueryParser>().InSingletonScope();
            IoC.Kernel.Bind<IDeviceCommunicator>().To<DeviceCommunicator>().InSingletonScope();
            IoC.Kernel.Bind<ITimeRounder>().To<TimeRounder>().InSingletonScope();
            IoC.Kernel.Bind<IDeviceManagementService>().To<DeviceManagementService>().InSingletonScope();
            IoC.Kernel.Bind<IDeviceLogService>().To<DeviceLogService>().InSingletonScope();
            IoC.Kernel.Bind<ITransponderService>().To<TransponderService>().InSingletonScope();
            IoC.Kernel.Bind<IInfotextService>().To<InfotextService>().InSingletonScope();
            IoC.Kernel.Bind<IDatafoxConfigurationService>().To<DatafoxConfigurationService>().InSingletonScope();
            IoC.Kernel.Bind<IDeviceUploadService>().To<DeviceUploadService>().InSingletonScope();
            IoC.Kernel.Bind<ITimeTrackingService>().To<TimeTrackingService>().InSingletonScope();
        }

        /// <summary>
        /// Resolves from the kernel on every call instead of caching; with the singleton bindings
        /// this still yields the same instance each time.
        /// </summary>
        private static T Get<T>() => IoC.Kernel.Get<T>();

        /// <summary>
        /// One static AppSettings object shared by all instances. It supplies MaxSearchResults for
        /// archive loads, DevicePort as the fallback port in AddDeviceManually and
        /// ActiveListenerPort for AddDeviceAutomatically.
        /// </summary>
        private static readonly AppSettings Settings = new AppSettings();

        /// <summary>
        /// Runs <paramref name="body"/> on the caller's database; an invalid caller or an exception becomes the fault.
        /// </summary>
        private static T Call<T>(TpAuthentication authentication, out TpFault fault, Func<ITellaLinConnection, T> body)
        {
            try
            {
                // Evaluate both yields the connection and sets fault. When fault is not null the
                // body never runs and default(T) is returned, so a list result is null, not empty.
                var connection = Get<IInternalAuthentication>().Evaluate(authentication, out fault);
                return fault == null ? body(connection) : default(T);
            }
            catch (Exception ex)
            {
                // Anything thrown by Evaluate or by the body is logged and wrapped into the fault,
                // and the result becomes default(T). This includes a NullReferenceException from a
                // null DTO argument.
                IoC.TechLogService.LogException(typeof(DataFoxService), ex);
                fault = new TpFault(ex);
                return default(T);
            }
        }

        /// <summary>
        /// Adapter for operations without a result: the body is wrapped in a lambda returning true
        /// only to fit the generic Call, and the fault is returned, with null meaning success.
        /// </summary>
        private static TpFault Call(TpAuthentication authentication, Action<ITellaLinConnection> body)
        {
            Call(authentication, out var fault, c => { body(c); return true; });
            return fault;
        }

        /// <summary>
        /// The first five loads form a chain: once one sets fault, the later ones are skipped and
        /// their out values stay null. For example, a fault in LoadDeviceLogs leaves deviceDtos and
        /// settingsDto null. The archive load always runs, with no search string and its own
        /// archiveLogFault, so it never changes the returned fault.
        /// </summary>
        public TpFault GetInitialData(out List<TransponderDto> transponderDtos, out List<InfotextDto> infotextDtos, out List<DeviceLogDto> deviceLogDtos, out List<ArchiveTableSetDto> archiveLogDtos, out List<DeviceDto> deviceDtos, out DatafoxSettingsDto settingsDto, out TpFault archiveLogFault, TpAuthentication authentication, Guid? restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos)
        {
            transponderDtos = LoadTransponderOverview(out var fault, authentication);
            infotextDtos = fault == null ? LoadInfotextOverview(out fault, authentication, restrictInfotextToUserId, showOnlyActiveInfoTexts) : null;
            deviceLogDtos = fault == null ? LoadDeviceLogs(out fault, authentication, daysForDeviceLogDtos) : null;
            deviceDtos = fault == null ? LoadDevices(out fault, authentication) : null;
            settingsDto = fault == null ? LoadDatafoxSettings(out fault, authentication) : null;
            archiveLogDtos = LoadArchivedTableSets(out archiveLogFault, authentication, daysForArchiveLogDtos, null);
            return fault;
        }

        public List<TransponderDto> LoadTransponderOverview(out TpFault fault, TpAuthentication authentication) =>
            Call(authentication, out fault, c => Get<ITransponderService>().LoadAllTransponder(c).Select(ToDto).ToList());

        /// <summary>
        /// Passes null as the third argument to SearchInfotexts, so only the user restriction and
        /// the active flag narrow the result.
        /// </summary>
        public List<InfotextDto> LoadInfotextOverview(out TpFault fault, TpAuthentication authentication, Guid? restrictToUserId, bool onlyActive) =>
            Call(authentication, out fault, c => Get<IInfotextService>().SearchInfotexts(c, restrictToUserId, null, onlyActive).Select(ToDto).ToList());

        public List<DeviceLogDto> LoadDeviceLogs(out TpFault fault, TpAuthentication authentication, int days) =>
            Call(authentication, out fault, c => Get<IDeviceLogService>().LoadDeviceLog(c, days).Select(l => new DeviceLogDto
            {
                Created = l.Created, Description = l.Description, Connection = l.Connection, UploadType = l.UploadType, Error = l.Error, SerialNr = l.SerialNr
            }).ToList());

        public List<DeviceDto> LoadDevices(out TpFault fault, TpAuthentication authentication) =>
            Call(authentication, out fault, c => Get<IDeviceManagementService>().LoadAllDevices(c).Select(ToDto).ToList());

        /// <summary>
        /// Caps the result at Settings.MaxSearchResults; searchString may be null, as it is when
        /// GetInitialData calls this.
        /// </summary>
        public List<ArchiveTableSetDto> LoadArchivedTableSets(out TpFault fault, TpAuthentication authentication, int days, string searchString) =>
            Call(authentication, out fault, c => ToDtos(c, Get<IDeviceLogService>().LoadArchiveTableSets(c, days, Settings.MaxSearchResults, searchString)));

        /// <summary>
        /// Always starts at row 0. With UsePaging and PageSize 50, LastRow is 50; without paging it
        /// is int.MaxValue, so the whole match set is requested. A null searchDto throws inside the
        /// body and comes back as a fault.
        /// </summary>
        public List<ArchiveTableSetDto> SearchArchivedTableSets(out TpFault fault, TpAuthentication authentication, ArchiveTableSetSearchDto searchDto) =>
            Call(authentication, out fault, c => ToDtos(c, Get<IDeviceLogService>().SearchArchivedTableSets(c, new ArchiveTableSetSearchStub
            {
                SearchValue = searchDto.SearchValue,
                SearchFromDate = searchDto.SearchFromDate,
                SearchToDate = searchDto.SearchToDate,
                ShowFaultyEntries = searchDto.ShowFaultyEntries,
                FirstRow = 0,
                LastRow = searchDto.UsePaging ? searchDto.PageSize : int.MaxValue
            })));

        /// <summary>
        /// Returns exactly what LoadDevices returns; both contract operations share one path.
        /// </summary>
        public List<DeviceDto> LoadDeviceOverview(out TpFault fault, TpAuthentication authentication) => LoadDevices(out fault, authentication);

        /// <summary>
        /// Connection is read as "host:port": the text before the first colon becomes IpAddress and
        /// the text after the last colon becomes the port. For example, "host:4711" gives host and
        /// 4711. With no colon, an unparsable port or a null Connection, the port falls back to
        /// Settings.DevicePort. A null Connection also leaves IpAddress null.
        /// </summary>
        public DeviceDto AddDeviceManually(out TpFault fault, TpAuthentication authentication, DeviceDto deviceToAdd) =>
            Call(authentication, out fault, c => ToDto(Get<IDeviceManagementService>().AddDeviceManually(c, new DeviceStub
            {
                Description = deviceToAdd.Description,
                SerialNr = deviceToAdd.SerialNr,
                IpAddress = deviceToAdd.Connection?.Split(':')[0],
                Port = int.TryParse(deviceToAdd.Connection?.Split(':').Last(), out var port) ? port : Settings.DevicePort,
                DeviceType = deviceToAdd.DeviceType,
                IpConnectionType = deviceToAdd.IpConnectionType
            })));

        /// <summary>
        /// Listens on Settings.ActiveListenerPort; dontSaveDevice is passed through unchanged to
        /// the management service.
        /// </summary>
        public DeviceDto AddDeviceAutomatically(out TpFault fault, TpAuthentication authentication, bool dontSaveDevice) =>
            Call(authentication, out fault, c => ToDto(Get<IDeviceManagementService>().AddDeviceAutomatically(c, Settings.ActiveListenerPort, dontSaveDevice)));

        public TpFault DeleteDevices(TpAuthentication authentication, List<Guid> deviceIds) =>
            Call(authentication, c => Get<IDeviceManagementService>().DeleteDevices(c, deviceIds));

        /// <summary>
        /// Five values come from one settings object, while the two Karenzzeit values are read
        /// through separate service calls on the same connection; RoundPrecisionInMinutes is
        /// exposed as TimeRecordingPrecision.
        /// </summary>
        public DatafoxSettingsDto LoadDatafoxSettings(out TpFault fault, TpAuthentication authentication) =>
            Call(authentication, out fault, c =>
            {
                var service = Get<IDatafoxConfigurationService>();
                var settings = service.LoadDatafoxSettings(c);
                return new DatafoxSettingsDto
                {
                    DefaultProjectId = settings.DefaultProjectId,
                    DefaultTaskId = settings.DefaultTaskId,
                    ShortBusinessTripProjectId = settings.ShortBusinessTripProjectId,
                    TimeRecordingPrecision = settings.RoundPrecisionInMinutes,
                    TransponderLengthOfId = settings.TransponderLengthOfId,
                    KarenzzeitBeiAnmeldung = service.GetKarenzzeitBeiAnmeldung(c),
                    KarenzzeitBeiAbmeldung = service.GetKarenzzeitBeiAbmeldung(c)
                };
            });

        /// <summary>
        /// Loads the stored settings first, so members the DTO does not carry keep their loaded
        /// values; then it overwrites the five mapped fields and saves. The two Karenzzeit values
        /// are saved afterwards in separate calls; if an earlier save throws, the later ones do not
        /// run and the fault is returned.
        /// </summary>
        public TpFault SaveDatafoxSettings(TpAuthentication authentication, DatafoxSettingsDto settingsDto) =>
            Call(authentication, c =>
            {
                var service = Get<IDatafoxConfigurationService>();
                var settings = service.LoadDatafoxSettings(c);
                settings.DefaultProjectId = settingsDto.DefaultProjectId;
                settings.DefaultTaskId = settingsDto.DefaultTaskId;
                settings.ShortBusinessTripProjectId = settingsDto.ShortBusinessTripProjectId;
                settings.RoundPrecisionInMinutes = settingsDto.TimeRecordingPrecision;
                settings.TransponderLengthOfId = settingsDto.TransponderLengthOfId;
                service.SaveDatafoxSettings(c, settings);
                service.SaveKarenzzeitBeiAnmeldung(c, settingsDto.KarenzzeitBeiAnmeldung);
                service.SaveKarenzzeitBeiAbmeldung(c, settingsDto.KarenzzeitBeiAbmeldung);
            });

        public TransponderDto CreateTransponder(out TpFault fault, TpAuthentication authentication) =>
            Call(authentication, out fault, c => ToDto(Get<ITransponderService>().CreateTransponder(c)));

        /// <summary>
        /// Only the first transponder found for the user is returned; if none is found the result
        /// is null and the fault is null too.
        /// </summary>
        public TransponderDto LoadTransponderForUser(out TpFault fault, TpAuthentication authentication, Guid userId) =>
            Call(authentication, out fault, c => ToDto(Get<ITransponderService>().SearchForTransponder(c, new TransponderSearchStub { UserId = userId }).FirstOrDefault()));

        public TransponderDto LoadTransponder(out TpFault fault, TpAuthentication authentication, Guid transponderId) =>
            Call(authentication, out fault, c => ToDto(Get<ITransponderService>().LoadTransponder(c, transponderId)));

        /// <summary>
        /// Wraps the single badge in a list so it is matched against the stored badges exactly as
        /// in SaveTransponderList.
        /// </summary>
        public TpFault SaveTransponder(TpAuthentication authentication, TransponderDto transponder) =>
            SaveTransponderList(authentication, new List<TransponderDto> { transponder });

        /// <summary>
        /// Saves the list; a badge already stored under the same id is updated, not added.
        /// </summary>
        public TpFault SaveTransponderList(TpAuthentication authentication, List<TransponderDto> transponder) =>
            Call(authentication, c =>
            {
                var service = Get<ITransponderService>();
                // All stored transponders are loaded once per call, and FromDto matches each
                // incoming DTO against this list by TransponderId. A null list argument throws and
                // becomes the fault.
                var stored = service.LoadAllTransponder(c).ToList();
                service.SaveTransponder(c, transponder.Select(t => FromDto(t, stored)).ToList());
            });

        public TpFault DeleteTransponder(TpAuthentication authentication, List<Guid> transponderIds) =>
            Call(authentication, c => Get<ITransponderService>().DeleteTransponder(c, transponderIds));

        /// <summary>
        /// Import is the same match-and-save as SaveTransponderList, with no separate path.
        /// </summary>
        public TpFault ImportTransponder(TpAuthentication authentication, List<TransponderDto> transponder) =>
            SaveTransponderList(authentication, transponder);

        public InfotextDto CreateInfotext(out TpFault fault, TpAuthentication authentication, Guid? userId) =>
            Call(authentication, out fault, c => ToDto(Get<IInfotextService>().CreateInfotext(c, userId, null)));

        public InfotextDto LoadInfotext(out TpFault fault, TpAuthentication authentication, Guid infotextId) =>
            Call(authentication, out fault, c => ToDto(Get<IInfotextService>().LoadInfotext(c, infotextId)));

        /// <summary>
        /// Null UserIds or DeviceIds become empty lists. Users and devices are sent as stubs
        /// carrying only their ids, so the service receives references rather than full records.
        /// </summary>
        public TpFault SaveInfotext(TpAuthentication authentication, InfotextDto infotext) =>
            Call(authentication, c => Get<IInfotextService>().SaveInfotext(c, new InfotextStub
            {
                Id = infotext.Id,
                InfoType = infotext.InfoType,
                Text = infotext.Text,
                UserContext = infotext.UserContext,
                Users = (infotext.UserIds ?? new List<Guid>()).Select(id => (ICoreUser)new TellaLin.Common.DataAccess.User { UserId = id }).ToList(),
                ValidSince = infotext.ValidSince,
                ValidUntil = infotext.ValidUntil,
                DeviceContext = infotext.DeviceContext,
                ValidPzeMasters = (infotext.DeviceIds ?? new List<Guid>()).Select(id => (IDevice)new DeviceStub { Id = id }).ToList()
            }));

        public TpFault DeleteInfotexts(TpAuthentication authentication, List<Guid> infotextIds) =>
            Call(authentication, c => Get<IInfotextService>().DeleteInfotexts(c, infotextIds));

        /// <summary>
        /// Updates devices with the caller's CustomerToken and maps the devices the upload service
        /// returns.
        /// </summary>
        public List<DeviceDto> UpdateAllPzeMaster(out TpFault fault, TpAuthentication authentication) =>
            Call(authentication, out fault, c => Get<IDeviceUploadService>().UpdateAllPassiveDevices(c, authentication.CustomerToken).Select(ToDto).ToList());

        public DeviceDto UpdatePzeMaster(out TpFault fault, TpAuthentication authentication, string serialNr) =>
            Call(authentication, out fault, c =>
            {
                // An unknown serial number yields a null result with a null fault, so callers must
                // check the result as well as the fault; otherwise the device is updated by its
                // Id.
                var device = Get<IDeviceManagementService>().LoadDeviceBySerialNr(c, serialNr);
                return device == null ? null : ToDto(Get<IDeviceUploadService>().UpdateDevice(c, authentication.CustomerToken, device.Id));
            });

        /// <summary>
        /// Reads the bookings of every polled device and books them in the order they were made.
        /// </summary>
        public TpFault PollAndIntegrateDeviceData(TpAuthentication authentication) =>
            Call(authentication, c =>
            {
                var parser = Get<IPzeQueryParser>();
                var timeTracking = Get<ITimeTrackingService>();
                // Devices with IpConnectionType Active are skipped. The list is materialized with
                // ToList before the loop starts.
                foreach (var device in Get<IDeviceManagementService>().LoadAllDevices(c).Where(d => d.IpConnectionType != Enums.IpConnectionType.Active).ToList())
                {
                    // Each raw record is parsed, records parsed to null are dropped, and the rest
                    // are sorted by LoggedTime, because each booking is evaluated together with
                    // the one after it.
                    var records = Get<IDeviceUploadService>().PollTimeRecordingRecords(c, device.Id)
                                                             .Select(r => parser.ParseTableSetRequest(r, out var accepted))
                                                             .Where(r => r != null)
                                                             .OrderBy(r => r.LoggedTime)
                                                             .ToList();
                    for (var i = 0; i < records.Count; i++)
                    {
                        // A record without its own SerialNr takes the serial number of the polled
                        // device.
                        records[i].SerialNr = records[i].SerialNr ?? device.SerialNr;
                        // Each record is evaluated with its successor: for records r0, r1 and r2
                        // the calls get (r0, r1), (r1, r2) and (r2, null). One exception stops all
                        // remaining records and devices, while records evaluated before it stay
                        // booked, and Call returns the exception as the fault.
                        timeTracking.EvaluateWorktimeLogging(c, authentication.CustomerToken, records[i], i + 1 < records.Count ? records[i + 1] : null, out _);
                    }
                }
            });

        /// <summary>
        /// Joins IpAddress and Port into "ip:port", the form that AddDeviceManually splits again. A
        /// null device maps to null, which single-device operations pass on as their result.
        /// </summary>
        private static DeviceDto ToDto(IDevice device) => device == null ? null : new DeviceDto
        {
            Id = device.Id,
            Description = device.Description,
            SerialNr = device.SerialNr,
            Connection = device.IpAddress + ":" + device.Port,
            DeviceType = device.DeviceType,
            IpConnectionType = device.IpConnectionType,
            LastAlivePing = device.LastAlivePing,
            ServiceRequest = device.ServiceRequest
        };

        /// <summary>
        /// A null transponder maps to null and a transponder without a user gets a null User;
        /// ValidPzeMasters is handed over as the same list.
        /// </summary>
        private static TransponderDto ToDto(ITransponder transponder) => transponder == null ? null : new TransponderDto
        {
            TransponderId = transponder.TransponderId,
            User = transponder.User == null ? null : new UserProfileDto { Id = transponder.User.UserId, LogonName = transponder.User.LogonName, UserName = transponder.User.UserName },
            ValidPzeMasters = transponder.ValidPzeMasters,
            Context = transponder.Context
        };

        /// <summary>
        /// Builds a stub for saving. A stored transponder with the same TransponderId keeps its Id
        /// and gets IsNew false; otherwise a new Guid is drawn and IsNew is true. With duplicate
        /// TransponderIds in stored, the first match wins. No user gives UserId Guid.Empty and a
        /// null User, and null ValidPzeMasters becomes an empty list.
        /// </summary>
        private static ITransponder FromDto(TransponderDto dto, List<ITransponder> stored)
        {
            var existing = stored.FirstOrDefault(t => t.TransponderId == dto.TransponderId);
            return new TransponderStub
            {
                Id = existing?.Id ?? Guid.NewGuid(),
                IsNew = existing == null,
                TransponderId = dto.TransponderId,
                UserId = dto.User?.Id ?? Guid.Empty,
                User = dto.User == null ? null : new TellaLin.Common.DataAccess.User { LogonName = dto.User.LogonName, UserName = dto.User.UserName },
                Context = dto.Context,
                ValidPzeMasters = dto.ValidPzeMasters ?? new List<IDevice>()
            };
        }

        /// <summary>
        /// Null Users or ValidPzeMasters become empty id lists, so UserIds and DeviceIds in the
        /// result are never null.
        /// </summary>
        private static InfotextDto ToDto(IInfotext infotext) => infotext == null ? null : new InfotextDto
        {
            Id = infotext.Id,
            InfoType = infotext.InfoType,
            Text = infotext.Text,
            UserContext = infotext.UserContext,
            UserIds = (infotext.Users ?? new List<ICoreUser>()).Select(u => u.UserId).ToList(),
            ValidSince = infotext.ValidSince,
            ValidUntil = infotext.ValidUntil,
            DeviceContext = infotext.DeviceContext,
            DeviceIds = (infotext.ValidPzeMasters ?? new List<IDevice>()).Select(d => d.Id).ToList()
        };

        /// <summary>
        /// Loads all devices once per call and finds each set's device description by SerialNr;
        /// with no match, Device stays null. BookedTo is "ProjectName / TaskName", or only
        /// ProjectName when TaskName is null or empty. For example, "A" and "B" give "A / B".
        /// </summary>
        private static List<ArchiveTableSetDto> ToDtos(ITellaLinConnection connection, IEnumerable<IArchiveTableSet> sets)
        {
            var devices = Get<IDeviceManagementService>().LoadAllDevices(connection).ToList();
            return sets.Select(s => new ArchiveTableSetDto
            {
                Usage = s.Usage,
                TransponderId = s.TransponderId,
                LoggedTime = s.LoggedTime,
                SaveAsName = s.SaveAsName,
                Processed = s.Processed,
                BookedTo = string.IsNullOrEmpty(s.TaskName) ? s.ProjectName : s.ProjectName + " / " + s.TaskName,
                Error = s.Error,
                SerialNr = s.SerialNr,
                Device = devices.FirstOrDefault(d => d.SerialNr == s.SerialNr)?.Description
            }).ToList();
        }
    }
}
