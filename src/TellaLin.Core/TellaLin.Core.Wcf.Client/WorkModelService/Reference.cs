/*
 * Declares the client-side WCF contract for the work model service and a ClientBase proxy that
 * implements it. Data operations return their result with an out TpFault, and the save and
 * core-time operations return the TpFault itself as reply element "fault". Every operation has a
 * Begin/End pair that wraps the synchronous channel call in a private delegate, runs it with
 * BeginInvoke on a thread-pool thread, and in End recovers that delegate from the Remoting
 * AsyncResult to call EndInvoke. An End method works only with the IAsyncResult from its own Begin
 * method, and it blocks until the call completes.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.WorkModelService
{
    /// <summary>
    /// The known types let the serializer accept these types where the operations declare base
    /// parameter or return types.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IWorkModelService : ICommunicationObject
    {
        /// <summary>
        /// Sends the authentication and one DateTime, and gets one WorkModelDto back.
        /// </summary>
        [OperationContract]
        WorkModelDto GetWorkModel(out TpFault fault, TpAuthentication authentication, DateTime date);
        IAsyncResult BeginGetWorkModel(TpAuthentication authentication, DateTime date, AsyncCallback callback, object asyncState = null);
        WorkModelDto EndGetWorkModel(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<WorkModelDto> GetWorkModels(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetWorkModels(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<WorkModelDto> EndGetWorkModels(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Takes no authentication, unlike every other operation in this contract.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// MessageParameter names the returned TpFault "fault" on the wire, the same name the other
        /// operations use for their out fault.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveWorkModels(TpAuthentication authentication, List<WorkModelDto> workModelsDto);
        IAsyncResult BeginSaveWorkModels(TpAuthentication authentication, List<WorkModelDto> workModelsDto, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveWorkModels(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SetGlobalCoreTimes(TpAuthentication authentication, CoreTimeDto coreTime);
        IAsyncResult BeginSetGlobalCoreTimes(TpAuthentication authentication, CoreTimeDto coreTime, AsyncCallback callback, object asyncState = null);
        TpFault EndSetGlobalCoreTimes(IAsyncResult result);
    }

    /// <summary>
    /// Synchronous members forward to Channel, and each async pair is built on its own private
    /// delegate type.
    /// </summary>
    public class WorkModelServiceClient : ClientBase<IWorkModelService>, IWorkModelService
    {
        public WorkModelServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public WorkModelDto GetWorkModel(out TpFault fault, TpAuthentication authentication, DateTime date) => Channel.GetWorkModel(out fault, authentication, date);
        private delegate WorkModelDto GetWorkModelCall(out TpFault fault, TpAuthentication authentication, DateTime date);
        /// <summary>
        /// The out argument is a discard; the delegate binds to the Channel current at Begin time,
        /// and the fault is read back only in EndGetWorkModel.
        /// </summary>
        public IAsyncResult BeginGetWorkModel(TpAuthentication authentication, DateTime date, AsyncCallback callback, object asyncState = null) => new GetWorkModelCall(Channel.GetWorkModel).BeginInvoke(out _, authentication, date, callback, asyncState);
        /// <summary>
        /// Rethrows any exception from the channel call and fills fault from the delegate's out
        /// value; any IAsyncResult not produced by BeginGetWorkModel fails the cast.
        /// </summary>
        public WorkModelDto EndGetWorkModel(out TpFault fault, IAsyncResult result) => ((GetWorkModelCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<WorkModelDto> GetWorkModels(out TpFault fault, TpAuthentication authentication) => Channel.GetWorkModels(out fault, authentication);
        private delegate List<WorkModelDto> GetWorkModelsCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginGetWorkModels(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetWorkModelsCall(Channel.GetWorkModels).BeginInvoke(out _, authentication, callback, asyncState);
        public List<WorkModelDto> EndGetWorkModels(out TpFault fault, IAsyncResult result) => ((GetWorkModelsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveWorkModels(TpAuthentication authentication, List<WorkModelDto> workModelsDto) => Channel.SaveWorkModels(authentication, workModelsDto);
        private delegate TpFault SaveWorkModelsCall(TpAuthentication authentication, List<WorkModelDto> workModelsDto);
        /// <summary>
        /// No out parameter exists, so BeginInvoke takes only the inputs, callback and state.
        /// </summary>
        public IAsyncResult BeginSaveWorkModels(TpAuthentication authentication, List<WorkModelDto> workModelsDto, AsyncCallback callback, object asyncState = null) => new SaveWorkModelsCall(Channel.SaveWorkModels).BeginInvoke(authentication, workModelsDto, callback, asyncState);
        /// <summary>
        /// The TpFault returned by SaveWorkModels comes back as EndInvoke's return value.
        /// </summary>
        public TpFault EndSaveWorkModels(IAsyncResult result) => ((SaveWorkModelsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SetGlobalCoreTimes(TpAuthentication authentication, CoreTimeDto coreTime) => Channel.SetGlobalCoreTimes(authentication, coreTime);
        private delegate TpFault SetGlobalCoreTimesCall(TpAuthentication authentication, CoreTimeDto coreTime);
        /// <summary>
        /// Binds to Channel.SetGlobalCoreTimes at Begin time and runs it on a thread-pool thread.
        /// </summary>
        public IAsyncResult BeginSetGlobalCoreTimes(TpAuthentication authentication, CoreTimeDto coreTime, AsyncCallback callback, object asyncState = null) => new SetGlobalCoreTimesCall(Channel.SetGlobalCoreTimes).BeginInvoke(authentication, coreTime, callback, asyncState);
        /// <summary>
        /// Blocks until the call ends and returns its fault, or rethrows the exception the call
        /// raised.
        /// </summary>
        public TpFault EndSetGlobalCoreTimes(IAsyncResult result) => ((SetGlobalCoreTimesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
