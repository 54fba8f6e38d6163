/*
 * Client-side proxy for a WCF summary service. The interface declares the wire operations, and
 * SummaryServiceClient forwards each call to the channel that ClientBase builds from the binding
 * and endpoint address passed to its constructor. Most operations return their result and hand
 * back a TpFault through an out parameter, so the fault arrives as an ordinary value in the reply.
 * ReCalculateAllSummaries is different: it returns the fault itself. Several operations also have
 * a Begin/End pair, which the client implements locally: Begin runs the synchronous channel call
 * through a private delegate's BeginInvoke, and End collects the result and fault with EndInvoke,
 * so each End call must receive the IAsyncResult from its own Begin call.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.SummaryService
{
    /// <summary>
    /// The known types let the data contract serializer recognise these concrete types when they
    /// arrive in place of a declared parameter or return type; a reply carrying an unlisted one
    /// fails to deserialize. Inheriting ICommunicationObject lets code that holds only the
    /// interface open, close or abort the proxy, and the client class gets those members from
    /// ClientBase.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ISummaryService : ICommunicationObject
    {
        /// <summary>
        /// Only members marked OperationContract become messages on the wire; for these the out
        /// fault travels back in the reply alongside the returned list.
        /// </summary>
        [OperationContract]
        List<SummaryLockDto> GetSummaryLocks(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter);
        /// <summary>
        /// Begin/End members carry no OperationContract, so they add no wire operations;
        /// SummaryServiceClient implements them by running GetSummaryLocks through a delegate. The
        /// fault is not an argument here and is read only by the matching End call.
        /// </summary>
        IAsyncResult BeginGetSummaryLocks(TpAuthentication authentication, UserSearchDto userFilter, AsyncCallback callback, object asyncState = null);
        /// <summary>
        /// Waits until the Begin call has finished, then yields both the list and the fault.
        /// </summary>
        List<SummaryLockDto> EndGetSummaryLocks(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<MonthlySummaryDto> LoadAllMonthlySummaries(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginLoadAllMonthlySummaries(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<MonthlySummaryDto> EndLoadAllMonthlySummaries(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// LoadDailySummaries, LoadMonthlySummary, LoadYearlySummary and SearchMonthlySummaries
        /// have no Begin/End pair, so callers can only use them synchronously.
        /// </summary>
        [OperationContract]
        List<DailySummaryDto> LoadDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate);
        [OperationContract]
        MonthlySummaryDto LoadMonthlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate);
        [OperationContract]
        List<TimeAccountDto> LoadTimeAccounts(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate);
        IAsyncResult BeginLoadTimeAccounts(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate, AsyncCallback callback, object asyncState = null);
        List<TimeAccountDto> EndLoadTimeAccounts(out TpFault fault, IAsyncResult result);
        [OperationContract]
        YearlySummaryDto LoadYearlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate);
        /// <summary>
        /// MessageParameter names the return value fault in the reply. This operation therefore
        /// sends its fault as the return element instead of through an out parameter, and it has no
        /// other result.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault ReCalculateAllSummaries(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate);
        IAsyncResult BeginReCalculateAllSummaries(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate, AsyncCallback callback, object asyncState = null);
        /// <summary>
        /// Takes only the IAsyncResult because the operation has no out parameter; the fault comes
        /// back as the return value.
        /// </summary>
        TpFault EndReCalculateAllSummaries(IAsyncResult result);
        /// <summary>
        /// Sanity is the only operation in this contract without an authentication argument; it
        /// returns a DateTime plus a fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        [OperationContract]
        MonthlySummaryDto SaveMonthlySummary(out TpFault fault, TpAuthentication authentication, MonthlySummarySaveDto summary);
        IAsyncResult BeginSaveMonthlySummary(TpAuthentication authentication, MonthlySummarySaveDto summary, AsyncCallback callback, object asyncState = null);
        MonthlySummaryDto EndSaveMonthlySummary(out TpFault fault, IAsyncResult result);
        [OperationContract]
        YearlySummaryDto SaveYearlySummary(out TpFault fault, TpAuthentication authentication, YearlySummarySaveDto summary);
        IAsyncResult BeginSaveYearlySummary(TpAuthentication authentication, YearlySummarySaveDto summary, AsyncCallback callback, object asyncState = null);
        YearlySummaryDto EndSaveYearlySummary(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<MonthlySummaryDto> SearchMonthlySummaries(out TpFault fault, TpAuthentication authentication, MonthlySummarySearchDto searchDto);
        [OperationContract]
        List<Guid> SetSummaryLocks(out TpFault fault, TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds);
        IAsyncResult BeginSetSummaryLocks(TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds, AsyncCallback callback, object asyncState = null);
        List<Guid> EndSetSummaryLocks(out TpFault fault, IAsyncResult result);
    }

    /// <summary>
    /// Each method is a thin pass-through to Channel, so timeouts, transport errors and message
    /// size limits come from the binding and the remote service, not from this class.
    /// </summary>
    public class SummaryServiceClient : ClientBase<ISummaryService>, ISummaryService
    {
        public SummaryServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Blocks the caller until the reply arrives. Communication failures surface as exceptions
        /// from the channel, while fault holds whatever TpFault the reply carries.
        /// </summary>
        public List<SummaryLockDto> GetSummaryLocks(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter) => Channel.GetSummaryLocks(out fault, authentication, userFilter);
        /// <summary>
        /// Private delegate with the operation's exact signature. The compiler-generated
        /// BeginInvoke and EndInvoke for it carry the out fault, and that is how the async pair
        /// gets it back.
        /// </summary>
        private delegate List<SummaryLockDto> GetSummaryLocksCall(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter);
        /// <summary>
        /// BeginInvoke queues the synchronous channel call on a thread pool thread and returns at
        /// once. The out _ discard is required by the generated signature but receives nothing,
        /// because out values are only filled by EndInvoke. The callback runs when the call
        /// completes, and asyncState is exposed as the result's AsyncState.
        /// </summary>
        public IAsyncResult BeginGetSummaryLocks(TpAuthentication authentication, UserSearchDto userFilter, AsyncCallback callback, object asyncState = null) => new GetSummaryLocksCall(Channel.GetSummaryLocks).BeginInvoke(out _, authentication, userFilter, callback, asyncState);
        /// <summary>
        /// The IAsyncResult from a delegate BeginInvoke is a Remoting AsyncResult whose
        /// AsyncDelegate is the delegate created in Begin. Casting it back and calling EndInvoke
        /// waits for completion, rethrows any exception from the call and fills fault. A result
        /// obtained from a different Begin method fails the cast with InvalidCastException.
        /// </summary>
        public List<SummaryLockDto> EndGetSummaryLocks(out TpFault fault, IAsyncResult result) => ((GetSummaryLocksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Same forwarding pattern as GetSummaryLocks: a synchronous call, a private delegate, then
        /// a Begin/End pair built on that delegate.
        /// </summary>
        public List<MonthlySummaryDto> LoadAllMonthlySummaries(out TpFault fault, TpAuthentication authentication) => Channel.LoadAllMonthlySummaries(out fault, authentication);
        private delegate List<MonthlySummaryDto> LoadAllMonthlySummariesCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginLoadAllMonthlySummaries(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadAllMonthlySummariesCall(Channel.LoadAllMonthlySummaries).BeginInvoke(out _, authentication, callback, asyncState);
        public List<MonthlySummaryDto> EndLoadAllMonthlySummaries(out TpFault fault, IAsyncResult result) => ((LoadAllMonthlySummariesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Synchronous forwarders only; no delegate is declared for them, so no asynchronous
        /// variant exists.
        /// </summary>
        public List<DailySummaryDto> LoadDailySummaries(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate) => Channel.LoadDailySummaries(out fault, authentication, startDate, endDate);
        public MonthlySummaryDto LoadMonthlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate) => Channel.LoadMonthlySummary(out fault, authentication, referenceDate);
        public List<TimeAccountDto> LoadTimeAccounts(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate) => Channel.LoadTimeAccounts(out fault, authentication, userFilter, referenceDate);
        private delegate List<TimeAccountDto> LoadTimeAccountsCall(out TpFault fault, TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate);
        public IAsyncResult BeginLoadTimeAccounts(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate, AsyncCallback callback, object asyncState = null) => new LoadTimeAccountsCall(Channel.LoadTimeAccounts).BeginInvoke(out _, authentication, userFilter, referenceDate, callback, asyncState);
        public List<TimeAccountDto> EndLoadTimeAccounts(out TpFault fault, IAsyncResult result) => ((LoadTimeAccountsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public YearlySummaryDto LoadYearlySummary(out TpFault fault, TpAuthentication authentication, DateTime? referenceDate) => Channel.LoadYearlySummary(out fault, authentication, referenceDate);
        /// <summary>
        /// Forwards the returned fault directly; there is no out parameter to pass on.
        /// </summary>
        public TpFault ReCalculateAllSummaries(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate) => Channel.ReCalculateAllSummaries(authentication, userFilter, referenceDate);
        private delegate TpFault ReCalculateAllSummariesCall(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate);
        /// <summary>
        /// No out parameter, so BeginInvoke receives only the operation arguments, callback and
        /// state.
        /// </summary>
        public IAsyncResult BeginReCalculateAllSummaries(TpAuthentication authentication, UserSearchDto userFilter, DateTime? referenceDate, AsyncCallback callback, object asyncState = null) => new ReCalculateAllSummariesCall(Channel.ReCalculateAllSummaries).BeginInvoke(authentication, userFilter, referenceDate, callback, asyncState);
        public TpFault EndReCalculateAllSummaries(IAsyncResult result) => ((ReCalculateAllSummariesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Sanity has no inputs, so apart from the out discard only callback and asyncState are
        /// passed.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public MonthlySummaryDto SaveMonthlySummary(out TpFault fault, TpAuthentication authentication, MonthlySummarySaveDto summary) => Channel.SaveMonthlySummary(out fault, authentication, summary);
        private delegate MonthlySummaryDto SaveMonthlySummaryCall(out TpFault fault, TpAuthentication authentication, MonthlySummarySaveDto summary);
        public IAsyncResult BeginSaveMonthlySummary(TpAuthentication authentication, MonthlySummarySaveDto summary, AsyncCallback callback, object asyncState = null) => new SaveMonthlySummaryCall(Channel.SaveMonthlySummary).BeginInvoke(out _, authentication, summary, callback, asyncState);
        public MonthlySummaryDto EndSaveMonthlySummary(out TpFault fault, IAsyncResult result) => ((SaveMonthlySummaryCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public YearlySummaryDto SaveYearlySummary(out TpFault fault, TpAuthentication authentication, YearlySummarySaveDto summary) => Channel.SaveYearlySummary(out fault, authentication, summary);
        private delegate YearlySummaryDto SaveYearlySummaryCall(out TpFault fault, TpAuthentication authentication, YearlySummarySaveDto summary);
        public IAsyncResult BeginSaveYearlySummary(TpAuthentication authentication, YearlySummarySaveDto summary, AsyncCallback callback, object asyncState = null) => new SaveYearlySummaryCall(Channel.SaveYearlySummary).BeginInvoke(out _, authentication, summary, callback, asyncState);
        public YearlySummaryDto EndSaveYearlySummary(out TpFault fault, IAsyncResult result) => ((SaveYearlySummaryCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<MonthlySummaryDto> SearchMonthlySummaries(out TpFault fault, TpAuthentication authentication, MonthlySummarySearchDto searchDto) => Channel.SearchMonthlySummaries(out fault, authentication, searchDto);
        /// <summary>
        /// userIds and lockedUpTo are sent as given, with no check here for null or empty values;
        /// the service decides what a null date or an empty list means.
        /// </summary>
        public List<Guid> SetSummaryLocks(out TpFault fault, TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds) => Channel.SetSummaryLocks(out fault, authentication, lockedUpTo, userIds);
        private delegate List<Guid> SetSummaryLocksCall(out TpFault fault, TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds);
        /// <summary>
        /// As with the other Begin methods, the delegate wraps the channel's synchronous call, so
        /// the channel is used from a thread pool thread while the caller continues.
        /// </summary>
        public IAsyncResult BeginSetSummaryLocks(TpAuthentication authentication, DateTime? lockedUpTo, List<Guid> userIds, AsyncCallback callback, object asyncState = null) => new SetSummaryLocksCall(Channel.SetSummaryLocks).BeginInvoke(out _, authentication, lockedUpTo, userIds, callback, asyncState);
        public List<Guid> EndSetSummaryLocks(out TpFault fault, IAsyncResult result) => ((SetSummaryLocksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
    }
}
