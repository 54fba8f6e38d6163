/*
 * Declares the operations the service exposes through WCF. Every operation takes a
 * TpAuthentication and reports failure as a TpFault instead of throwing. Operations that return
 * data put the fault in an out parameter and leave the result null on failure; operations without
 * data return the fault itself, with null meaning success. Several operations share one
 * implementation: LoadDeviceOverview equals LoadDevices, and SaveTransponder and ImportTransponder
 * both go through SaveTransponderList. The out parameters belong to the operation signatures, so
 * changing their order or types changes the message shape every caller sees.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Datafox.Entities;

namespace TellaLin.Datafox
{
    /// <summary>
    /// Service contract of the terminal back end (TpDatafox.svc), as the client's DataFoxServiceClient calls it.
    /// </summary>
    [ServiceContract]
    public interface IDataFoxService
    {
        /// <summary>
        /// Returns the first fault of five chained loads, whose later out values stay null after a
        /// fault. The archive list runs regardless and has its own fault, so a client must check
        /// both.
        /// </summary>
        [OperationContract]
        TpFault GetInitialData(out List<TransponderDto> transponderDtos, out List<InfotextDto> infotextDtos, out List<DeviceLogDto> deviceLogDtos, out List<ArchiveTableSetDto> archiveLogDtos, out List<DeviceDto> deviceDtos, out DatafoxSettingsDto settingsDto, out TpFault archiveLogFault, TpAuthentication authentication, Guid? restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos);
        [OperationContract]
        List<TransponderDto> LoadTransponderOverview(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        List<InfotextDto> LoadInfotextOverview(out TpFault fault, TpAuthentication authentication, Guid? restrictToUserId, bool onlyActive);
        [OperationContract]
        List<DeviceLogDto> LoadDeviceLogs(out TpFault fault, TpAuthentication authentication, int days);
        [OperationContract]
        List<DeviceDto> LoadDevices(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        List<ArchiveTableSetDto> LoadArchivedTableSets(out TpFault fault, TpAuthentication authentication, int days, string searchString);
        /// <summary>
        /// Without UsePaging the whole match set is requested; with it the search is limited by
        /// PageSize from the first row.
        /// </summary>
        [OperationContract]
        List<ArchiveTableSetDto> SearchArchivedTableSets(out TpFault fault, TpAuthentication authentication, ArchiveTableSetSearchDto searchDto);
        [OperationContract]
        List<DeviceDto> LoadDeviceOverview(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        DeviceDto AddDeviceManually(out TpFault fault, TpAuthentication authentication, DeviceDto deviceToAdd);
        [OperationContract]
        DeviceDto AddDeviceAutomatically(out TpFault fault, TpAuthentication authentication, bool dontSaveDevice);
        [OperationContract]
        TpFault DeleteDevices(TpAuthentication authentication, List<Guid> deviceIds);
        [OperationContract]
        DatafoxSettingsDto LoadDatafoxSettings(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        TpFault SaveDatafoxSettings(TpAuthentication authentication, DatafoxSettingsDto settingsDto);
        [OperationContract]
        TransponderDto CreateTransponder(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        TransponderDto LoadTransponderForUser(out TpFault fault, TpAuthentication authentication, Guid userId);
        [OperationContract]
        TransponderDto LoadTransponder(out TpFault fault, TpAuthentication authentication, Guid transponderId);
        [OperationContract]
        TpFault SaveTransponder(TpAuthentication authentication, TransponderDto transponder);
        /// <summary>
        /// A badge whose TransponderId is already stored keeps its stored Id; unknown ones get a
        /// new Id.
        /// </summary>
        [OperationContract]
        TpFault SaveTransponderList(TpAuthentication authentication, List<TransponderDto> transponder);
        [OperationContract]
        TpFault DeleteTransponder(TpAuthentication authentication, List<Guid> transponderIds);
        [OperationContract]
        TpFault ImportTransponder(TpAuthentication authentication, List<TransponderDto> transponder);
        [OperationContract]
        InfotextDto CreateInfotext(out TpFault fault, TpAuthentication authentication, Guid? userId);
        [OperationContract]
        InfotextDto LoadInfotext(out TpFault fault, TpAuthentication authentication, Guid infotextId);
        [OperationContract]
        TpFault SaveInfotext(TpAuthentication authentication, InfotextDto infotext);
        [OperationContract]
        TpFault DeleteInfotexts(TpAuthentication authentication, List<Guid> infotextIds);
        [OperationContract]
        List<DeviceDto> UpdateAllPzeMaster(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// A serial number that no device carries gives a null result together with a null fault.
        /// </summary>
        [OperationContract]
        DeviceDto UpdatePzeMaster(out TpFault fault, TpAuthentication authentication, string serialNr);
        /// <summary>
        /// Polls every device not connected as Active and books its records; only a fault comes
        /// back, no data.
        /// </summary>
        [OperationContract]
        TpFault PollAndIntegrateDeviceData(TpAuthentication authentication);
    }
}
