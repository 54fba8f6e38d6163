/*
 * Client-side WCF proxy for a time-logging service. The interface declares the wire operations
 * together with Begin/End pairs, and the client class forwards each synchronous call straight to
 * the ClientBase channel. The Begin/End pairs are not separate wire operations. Each Begin method
 * wraps the channel's synchronous method in a private delegate and starts it with BeginInvoke. The
 * matching End method recovers that delegate from the returned AsyncResult and calls EndInvoke to
 * collect the return value and the out parameters. A Begin call must therefore be finished by the
 * End method of the same operation, given the IAsyncResult that Begin returned.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.TimeEntryLoggingService
{
    /// <summary>
    /// The known-type attributes register these three types with the contract's serializer.
    /// Instances of them can then travel in messages wherever a parameter or return value of a
    /// declared type is expected.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ITimeEntryLoggingService : ICommunicationObject
    {
        /// <summary>
        /// Only methods marked OperationContract become service operations; the client class serves
        /// the unmarked Begin/End methods locally. Out parameters come back in the reply message
        /// next to the return value.
        /// </summary>
        [OperationContract]
        ActiveTimeEntryDto EndLogging(out TpFault fault, TpAuthentication authentication, DateTime? endTime, GeoLocationDto logoffLocation, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries);
        /// <summary>
        /// Takes the in-parameters of EndLogging plus a completion callback and a state object. The
        /// state defaults to null and is handed back as AsyncState on the returned IAsyncResult.
        /// </summary>
        IAsyncResult BeginEndLogging(TpAuthentication authentication, DateTime? endTime, GeoLocationDto logoffLocation, AsyncCallback callback, object asyncState = null);
        /// <summary>
        /// Out values arrive in the synchronous method's out order, fault first, then
        /// committedWorkTime, then todayEntries, with the IAsyncResult last.
        /// </summary>
        ActiveTimeEntryDto EndEndLogging(out TpFault fault, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries, IAsyncResult result);
        [OperationContract]
        ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetLoggingContext(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        LoggingContextDto EndGetLoggingContext(out TpFault fault, IAsyncResult result);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The returned TpFault is written to the reply under the element name fault instead of the
        /// default name, which is the operation name followed by Result.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveLoggingSettings(TpAuthentication authentication, LoggingSettingsDto settingsDto);
        IAsyncResult BeginSaveLoggingSettings(TpAuthentication authentication, LoggingSettingsDto settingsDto, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveLoggingSettings(IAsyncResult result);
        [OperationContract]
        List<LoggingSettingsDto> SearchLoggingSettings(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto);
        IAsyncResult BeginSearchLoggingSettings(TpAuthentication authentication, UserSearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<LoggingSettingsDto> EndSearchLoggingSettings(out TpFault fault, IAsyncResult result);
        [OperationContract]
        ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, DateTime? startTime, GeoLocationDto logonLocation, out List<TimeEntryDto> todayEntries);
        IAsyncResult BeginStartWorkTimeLogging(TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, DateTime? startTime, GeoLocationDto logonLocation, AsyncCallback callback, object asyncState = null);
        ActiveTimeEntryDto EndStartWorkTimeLogging(out TpFault fault, out List<TimeEntryDto> todayEntries, IAsyncResult result);
    }

    /// <summary>
    /// Implements the contract over a ClientBase channel and keeps no state of its own. Opening,
    /// closing and faulted states are therefore those of ClientBase and the channel it owns.
    /// </summary>
    public class TimeEntryLoggingServiceClient : ClientBase<ITimeEntryLoggingService>, ITimeEntryLoggingService
    {
        /// <summary>
        /// Binding and address are supplied in code and handed to ClientBase, so the endpoint does
        /// not come from a named configuration entry.
        /// </summary>
        public TimeEntryLoggingServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Synchronous calls pass straight through to Channel, which fills the out values from the
        /// reply. A communication failure is thrown as an exception rather than reported in fault.
        /// </summary>
        public ActiveTimeEntryDto EndLogging(out TpFault fault, TpAuthentication authentication, DateTime? endTime, GeoLocationDto logoffLocation, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries) => Channel.EndLogging(out fault, authentication, endTime, logoffLocation, out committedWorkTime, out todayEntries);
        /// <summary>
        /// The delegate has exactly the channel method's signature, so its generated BeginInvoke
        /// and EndInvoke get matching in and out parameter lists.
        /// </summary>
        private delegate ActiveTimeEntryDto EndLoggingCall(out TpFault fault, TpAuthentication authentication, DateTime? endTime, GeoLocationDto logoffLocation, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries);
        /// <summary>
        /// Binds a new delegate to Channel.EndLogging and starts it on a thread-pool thread,
        /// returning at once; callback runs when the channel call ends. The three out slots are
        /// discards because BeginInvoke needs places for them, but the values only come back
        /// through EndInvoke.
        /// </summary>
        public IAsyncResult BeginEndLogging(TpAuthentication authentication, DateTime? endTime, GeoLocationDto logoffLocation, AsyncCallback callback, object asyncState = null) => new EndLoggingCall(Channel.EndLogging).BeginInvoke(out _, authentication, endTime, logoffLocation, out _, out _, callback, asyncState);
        /// <summary>
        /// Casts result to AsyncResult to reach the delegate that BeginEndLogging created.
        /// EndInvoke then blocks until that call finishes and copies out the fault, the work time
        /// and the entry list. An IAsyncResult from another Begin method fails the cast, and an
        /// exception from the channel call is rethrown here.
        /// </summary>
        public ActiveTimeEntryDto EndEndLogging(out TpFault fault, out TimeSpan? committedWorkTime, out List<TimeEntryDto> todayEntries, IAsyncResult result) => ((EndLoggingCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, out committedWorkTime, out todayEntries, result);
        public ActiveTimeEntryDto GetActiveTimeEntry(out TpFault fault, TpAuthentication authentication) => Channel.GetActiveTimeEntry(out fault, authentication);
        public LoggingContextDto GetLoggingContext(out TpFault fault, TpAuthentication authentication) => Channel.GetLoggingContext(out fault, authentication);
        private delegate LoggingContextDto GetLoggingContextCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// Same pattern with a single discarded out slot for fault; finish it with
        /// EndGetLoggingContext.
        /// </summary>
        public IAsyncResult BeginGetLoggingContext(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetLoggingContextCall(Channel.GetLoggingContext).BeginInvoke(out _, authentication, callback, asyncState);
        public LoggingContextDto EndGetLoggingContext(out TpFault fault, IAsyncResult result) => ((GetLoggingContextCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Sanity has no inputs, so BeginInvoke receives only the discarded fault slot, the
        /// callback and the state.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveLoggingSettings(TpAuthentication authentication, LoggingSettingsDto settingsDto) => Channel.SaveLoggingSettings(authentication, settingsDto);
        private delegate TpFault SaveLoggingSettingsCall(TpAuthentication authentication, LoggingSettingsDto settingsDto);
        /// <summary>
        /// With no out parameters, BeginInvoke takes only the inputs, callback and state.
        /// EndSaveLoggingSettings gets the fault as EndInvoke's return value.
        /// </summary>
        public IAsyncResult BeginSaveLoggingSettings(TpAuthentication authentication, LoggingSettingsDto settingsDto, AsyncCallback callback, object asyncState = null) => new SaveLoggingSettingsCall(Channel.SaveLoggingSettings).BeginInvoke(authentication, settingsDto, callback, asyncState);
        public TpFault EndSaveLoggingSettings(IAsyncResult result) => ((SaveLoggingSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public List<LoggingSettingsDto> SearchLoggingSettings(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto) => Channel.SearchLoggingSettings(out fault, authentication, searchDto);
        private delegate List<LoggingSettingsDto> SearchLoggingSettingsCall(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto);
        public IAsyncResult BeginSearchLoggingSettings(TpAuthentication authentication, UserSearchDto searchDto, AsyncCallback callback, object asyncState = null) => new SearchLoggingSettingsCall(Channel.SearchLoggingSettings).BeginInvoke(out _, authentication, searchDto, callback, asyncState);
        public List<LoggingSettingsDto> EndSearchLoggingSettings(out TpFault fault, IAsyncResult result) => ((SearchLoggingSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public ActiveTimeEntryDto StartWorkTimeLogging(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, DateTime? startTime, GeoLocationDto logonLocation, out List<TimeEntryDto> todayEntries) => Channel.StartWorkTimeLogging(out fault, authentication, projectId, taskId, customerId, description, startTime, logonLocation, out todayEntries);
        private delegate ActiveTimeEntryDto StartWorkTimeLoggingCall(out TpFault fault, TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, DateTime? startTime, GeoLocationDto logonLocation, out List<TimeEntryDto> todayEntries);
        /// <summary>
        /// Two discarded out slots mirror the delegate's positions: fault before the inputs and
        /// todayEntries after them.
        /// </summary>
        public IAsyncResult BeginStartWorkTimeLogging(TpAuthentication authentication, Guid projectId, Guid? taskId, Guid? customerId, string description, DateTime? startTime, GeoLocationDto logonLocation, AsyncCallback callback, object asyncState = null) => new StartWorkTimeLoggingCall(Channel.StartWorkTimeLogging).BeginInvoke(out _, authentication, projectId, taskId, customerId, description, startTime, logonLocation, out _, callback, asyncState);
        /// <summary>
        /// EndInvoke returns the active entry and writes fault and todayEntries in delegate order.
        /// </summary>
        public ActiveTimeEntryDto EndStartWorkTimeLogging(out TpFault fault, out List<TimeEntryDto> todayEntries, IAsyncResult result) => ((StartWorkTimeLoggingCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, out todayEntries, result);
    }
}
