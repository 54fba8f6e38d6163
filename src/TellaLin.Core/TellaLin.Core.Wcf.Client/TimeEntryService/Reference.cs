/*
 * WCF client proxy for time-entry work: assigning, copying, deleting, importing, marking and
 * unmarking entries, searching and saving entries, and saving and searching entry filters. The
 * interface lists the wire operations, and for most of them it also lists Begin/End pairs that
 * carry no OperationContract. The client class forwards each synchronous method to the ClientBase
 * channel. It serves each Begin/End pair by running that same synchronous channel method through a
 * private delegate's BeginInvoke and EndInvoke. Copy, delete, import and the two batch-save
 * variants have no Begin/End pair and can only be called synchronously. Every operation reports
 * failures through a TpFault, either returned or written to an out parameter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.TimeEntryService
{
    /// <summary>
    /// Registering these types with the serializer lets them appear in messages in place of the
    /// declared parameter and return types.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ITimeEntryService : ICommunicationObject
    {
        /// <summary>
        /// The returned TpFault travels under the element name fault rather than the default
        /// AssignTimeEntriesToCustomerResult.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault AssignTimeEntriesToCustomer(TpAuthentication authentication, List<Guid> timeEntryIds, Guid customerId);
        /// <summary>
        /// A local Begin method with no OperationContract, so it adds no wire operation; the client
        /// class implements it on top of the synchronous AssignTimeEntriesToCustomer.
        /// </summary>
        IAsyncResult BeginAssignTimeEntriesToCustomer(TpAuthentication authentication, List<Guid> timeEntryIds, Guid customerId, AsyncCallback callback, object asyncState = null);
        TpFault EndAssignTimeEntriesToCustomer(IAsyncResult result);
        /// <summary>
        /// Sends private and public filters as two separate lists in one request and gets a single
        /// TpFault back for the whole batch.
        /// </summary>
        [OperationContract]
        TpFault BatchFilterUpdate(TpAuthentication authentication, List<TimeEntrySearchDto> privateFilters, List<TimeEntrySearchDto> publicFilters);
        IAsyncResult BeginBatchFilterUpdate(TpAuthentication authentication, List<TimeEntrySearchDto> privateFilters, List<TimeEntrySearchDto> publicFilters, AsyncCallback callback, object asyncState = null);
        TpFault EndBatchFilterUpdate(IAsyncResult result);
        /// <summary>
        /// insertAt is sent alongside the entries to copy; this method has no asynchronous pair.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault CopyTimeEntries(TpAuthentication authentication, List<TimeEntrySaveDto> entriesToCopy, DateTime insertAt);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault DeleteTimeEntries(TpAuthentication authentication, List<Guid> timeEntryIds);
        /// <summary>
        /// Sends full TimeEntryDto rows in one call; any rejection comes back as the single
        /// returned TpFault.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault ImportTimeEntries(TpAuthentication authentication, List<TimeEntryDto> rows);
        /// <summary>
        /// MarkTimeEntries and UnmarkTimeEntries take the same parameters, the entry ids and a
        /// TimeEntryMarkAs value, and differ only in the operation called.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault MarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs);
        IAsyncResult BeginMarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs, AsyncCallback callback, object asyncState = null);
        TpFault EndMarkTimeEntries(IAsyncResult result);
        /// <summary>
        /// The same Sanity shape appears in each service contract: no inputs, a DateTime result and
        /// an out fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<TimeEntryDto> SearchTimeEntries(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto);
        IAsyncResult BeginSearchTimeEntries(TpAuthentication authentication, TimeEntrySearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<TimeEntryDto> EndSearchTimeEntries(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Returns a TimeEntrySearchDto from the service instead of echoing the argument, so
        /// callers use the returned object after saving.
        /// </summary>
        [OperationContract]
        TimeEntrySearchDto SaveTimeEntryFilter(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter);
        IAsyncResult BeginSaveTimeEntryFilter(TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter, AsyncCallback callback, object asyncState = null);
        TimeEntrySearchDto EndSaveTimeEntryFilter(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<TimeEntrySearchDto> SearchTimeEntryFilters(out TpFault fault, TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria);
        IAsyncResult BeginSearchTimeEntryFilters(TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria, AsyncCallback callback, object asyncState = null);
        List<TimeEntrySearchDto> EndSearchTimeEntryFilters(out TpFault fault, IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault UnmarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs);
        IAsyncResult BeginUnmarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs, AsyncCallback callback, object asyncState = null);
        TpFault EndUnmarkTimeEntries(IAsyncResult result);
        /// <summary>
        /// Returns TimeEntrySaveResult, while the series and copies variants below return
        /// TimeEntrySaveResultDto, a different type.
        /// </summary>
        [OperationContract]
        TimeEntrySaveResult ValidateAndSaveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntrySaveDto timeEntry);
        IAsyncResult BeginValidateAndSaveTimeEntry(TpAuthentication authentication, TimeEntrySaveDto timeEntry, AsyncCallback callback, object asyncState = null);
        TimeEntrySaveResult EndValidateAndSaveTimeEntry(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Takes the user ids as an array rather than a List, unlike the other id parameters in
        /// this contract; synchronous only.
        /// </summary>
        [OperationContract]
        TimeEntrySaveResultDto ValidateAndSaveTimeEntrySeriesMultipleUsers(out TpFault fault, TpAuthentication authentication, TimeEntrySeriesDto timeEntrySeries, Guid[] userIds);
        [OperationContract]
        TimeEntrySaveResultDto ValidateAndSaveTimeEntryCopies(out TpFault fault, TpAuthentication authentication, TimeEntryCopiesDto timeEntry);
    }

    /// <summary>
    /// Carries no fields, so everything about connection state comes from ClientBase and its
    /// Channel.
    /// </summary>
    public class TimeEntryServiceClient : ClientBase<ITimeEntryService>, ITimeEntryService
    {
        /// <summary>
        /// Binding and endpoint address go straight to ClientBase, so the caller decides transport
        /// and target in code.
        /// </summary>
        public TimeEntryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Pass-through to the channel; communication errors surface as exceptions, while
        /// service-reported problems come back as the returned TpFault.
        /// </summary>
        public TpFault AssignTimeEntriesToCustomer(TpAuthentication authentication, List<Guid> timeEntryIds, Guid customerId) => Channel.AssignTimeEntriesToCustomer(authentication, timeEntryIds, customerId);
        /// <summary>
        /// Private delegate matching the channel method, so BeginInvoke and EndInvoke are generated
        /// with the same parameters.
        /// </summary>
        private delegate TpFault AssignTimeEntriesToCustomerCall(TpAuthentication authentication, List<Guid> timeEntryIds, Guid customerId);
        /// <summary>
        /// Runs the channel call on a thread-pool thread and returns at once. The timeEntryIds list
        /// is only read when that call serializes the request, so changing the list between Begin
        /// and completion can change what is sent.
        /// </summary>
        public IAsyncResult BeginAssignTimeEntriesToCustomer(TpAuthentication authentication, List<Guid> timeEntryIds, Guid customerId, AsyncCallback callback, object asyncState = null) => new AssignTimeEntriesToCustomerCall(Channel.AssignTimeEntriesToCustomer).BeginInvoke(authentication, timeEntryIds, customerId, callback, asyncState);
        /// <summary>
        /// Recovers the delegate created in BeginAssignTimeEntriesToCustomer through
        /// AsyncResult.AsyncDelegate. EndInvoke then blocks until the call ends and returns its
        /// TpFault, rethrowing any exception from the channel.
        /// </summary>
        public TpFault EndAssignTimeEntriesToCustomer(IAsyncResult result) => ((AssignTimeEntriesToCustomerCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault BatchFilterUpdate(TpAuthentication authentication, List<TimeEntrySearchDto> privateFilters, List<TimeEntrySearchDto> publicFilters) => Channel.BatchFilterUpdate(authentication, privateFilters, publicFilters);
        private delegate TpFault BatchFilterUpdateCall(TpAuthentication authentication, List<TimeEntrySearchDto> privateFilters, List<TimeEntrySearchDto> publicFilters);
        /// <summary>
        /// No out parameters, so BeginInvoke takes just the two filter lists, the callback and the
        /// state.
        /// </summary>
        public IAsyncResult BeginBatchFilterUpdate(TpAuthentication authentication, List<TimeEntrySearchDto> privateFilters, List<TimeEntrySearchDto> publicFilters, AsyncCallback callback, object asyncState = null) => new BatchFilterUpdateCall(Channel.BatchFilterUpdate).BeginInvoke(authentication, privateFilters, publicFilters, callback, asyncState);
        public TpFault EndBatchFilterUpdate(IAsyncResult result) => ((BatchFilterUpdateCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        /// <summary>
        /// Copy, delete, import and mark forward directly; of these, only mark has an asynchronous
        /// pair in this class.
        /// </summary>
        public TpFault CopyTimeEntries(TpAuthentication authentication, List<TimeEntrySaveDto> entriesToCopy, DateTime insertAt) => Channel.CopyTimeEntries(authentication, entriesToCopy, insertAt);
        public TpFault DeleteTimeEntries(TpAuthentication authentication, List<Guid> timeEntryIds) => Channel.DeleteTimeEntries(authentication, timeEntryIds);
        public TpFault ImportTimeEntries(TpAuthentication authentication, List<TimeEntryDto> rows) => Channel.ImportTimeEntries(authentication, rows);
        public TpFault MarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs) => Channel.MarkTimeEntries(authentication, selectedIds, markAs);
        private delegate TpFault MarkTimeEntriesCall(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs);
        /// <summary>
        /// MarkTimeEntriesCall and UnmarkTimeEntriesCall have identical signatures but are distinct
        /// delegate types. Passing the IAsyncResult of a mark call to EndUnmarkTimeEntries
        /// therefore fails the cast.
        /// </summary>
        public IAsyncResult BeginMarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs, AsyncCallback callback, object asyncState = null) => new MarkTimeEntriesCall(Channel.MarkTimeEntries).BeginInvoke(authentication, selectedIds, markAs, callback, asyncState);
        public TpFault EndMarkTimeEntries(IAsyncResult result) => ((MarkTimeEntriesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Sanity takes no inputs, so BeginInvoke only receives the discarded fault slot, the
        /// callback and the state.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<TimeEntryDto> SearchTimeEntries(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto) => Channel.SearchTimeEntries(out fault, authentication, searchDto);
        private delegate List<TimeEntryDto> SearchTimeEntriesCall(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto);
        /// <summary>
        /// The out fault is a discard here because its value only exists after the call;
        /// EndSearchTimeEntries supplies it.
        /// </summary>
        public IAsyncResult BeginSearchTimeEntries(TpAuthentication authentication, TimeEntrySearchDto searchDto, AsyncCallback callback, object asyncState = null) => new SearchTimeEntriesCall(Channel.SearchTimeEntries).BeginInvoke(out _, authentication, searchDto, callback, asyncState);
        /// <summary>
        /// EndInvoke fills fault and returns the list; both come from the one channel call that
        /// BeginSearchTimeEntries started.
        /// </summary>
        public List<TimeEntryDto> EndSearchTimeEntries(out TpFault fault, IAsyncResult result) => ((SearchTimeEntriesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TimeEntrySearchDto SaveTimeEntryFilter(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter) => Channel.SaveTimeEntryFilter(out fault, authentication, timeEntryFilter);
        private delegate TimeEntrySearchDto SaveTimeEntryFilterCall(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter);
        /// <summary>
        /// Same pattern as the search methods. The saved filter is read back from
        /// EndSaveTimeEntryFilter, not from the argument passed in.
        /// </summary>
        public IAsyncResult BeginSaveTimeEntryFilter(TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter, AsyncCallback callback, object asyncState = null) => new SaveTimeEntryFilterCall(Channel.SaveTimeEntryFilter).BeginInvoke(out _, authentication, timeEntryFilter, callback, asyncState);
        public TimeEntrySearchDto EndSaveTimeEntryFilter(out TpFault fault, IAsyncResult result) => ((SaveTimeEntryFilterCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<TimeEntrySearchDto> SearchTimeEntryFilters(out TpFault fault, TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria) => Channel.SearchTimeEntryFilters(out fault, authentication, searchFilterCriteria);
        private delegate List<TimeEntrySearchDto> SearchTimeEntryFiltersCall(out TpFault fault, TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria);
        public IAsyncResult BeginSearchTimeEntryFilters(TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria, AsyncCallback callback, object asyncState = null) => new SearchTimeEntryFiltersCall(Channel.SearchTimeEntryFilters).BeginInvoke(out _, authentication, searchFilterCriteria, callback, asyncState);
        /// <summary>
        /// Each End method must get the IAsyncResult from its own Begin, since the cast names that
        /// operation's delegate type.
        /// </summary>
        public List<TimeEntrySearchDto> EndSearchTimeEntryFilters(out TpFault fault, IAsyncResult result) => ((SearchTimeEntryFiltersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault UnmarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs) => Channel.UnmarkTimeEntries(authentication, selectedIds, markAs);
        private delegate TpFault UnmarkTimeEntriesCall(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs);
        /// <summary>
        /// Mirrors BeginMarkTimeEntries with the unmark channel method bound instead.
        /// </summary>
        public IAsyncResult BeginUnmarkTimeEntries(TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs, AsyncCallback callback, object asyncState = null) => new UnmarkTimeEntriesCall(Channel.UnmarkTimeEntries).BeginInvoke(authentication, selectedIds, markAs, callback, asyncState);
        public TpFault EndUnmarkTimeEntries(IAsyncResult result) => ((UnmarkTimeEntriesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TimeEntrySaveResult ValidateAndSaveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntrySaveDto timeEntry) => Channel.ValidateAndSaveTimeEntry(out fault, authentication, timeEntry);
        private delegate TimeEntrySaveResult ValidateAndSaveTimeEntryCall(out TpFault fault, TpAuthentication authentication, TimeEntrySaveDto timeEntry);
        /// <summary>
        /// The discarded slot stands in for fault; EndValidateAndSaveTimeEntry returns the save
        /// result and writes the real fault.
        /// </summary>
        public IAsyncResult BeginValidateAndSaveTimeEntry(TpAuthentication authentication, TimeEntrySaveDto timeEntry, AsyncCallback callback, object asyncState = null) => new ValidateAndSaveTimeEntryCall(Channel.ValidateAndSaveTimeEntry).BeginInvoke(out _, authentication, timeEntry, callback, asyncState);
        public TimeEntrySaveResult EndValidateAndSaveTimeEntry(out TpFault fault, IAsyncResult result) => ((ValidateAndSaveTimeEntryCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// The series and copies saves are synchronous only; they forward the out fault straight
        /// from the channel.
        /// </summary>
        public TimeEntrySaveResultDto ValidateAndSaveTimeEntrySeriesMultipleUsers(out TpFault fault, TpAuthentication authentication, TimeEntrySeriesDto timeEntrySeries, Guid[] userIds) => Channel.ValidateAndSaveTimeEntrySeriesMultipleUsers(out fault, authentication, timeEntrySeries, userIds);
        public TimeEntrySaveResultDto ValidateAndSaveTimeEntryCopies(out TpFault fault, TpAuthentication authentication, TimeEntryCopiesDto timeEntry) => Channel.ValidateAndSaveTimeEntryCopies(out fault, authentication, timeEntry);
    }
}
