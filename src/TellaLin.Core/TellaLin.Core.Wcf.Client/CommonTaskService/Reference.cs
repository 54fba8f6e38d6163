/*
 * Gives callers the five common-task service operations in two forms, blocking and Begin/End. Each
 * blocking method forwards to the WCF channel that ClientBase builds from the binding and address
 * given to the constructor. Each Begin method wraps that same blocking call in a private delegate
 * type and starts it with BeginInvoke. The matching End method takes the delegate back out of the
 * AsyncResult and calls EndInvoke, so a Begin result may only go to the End method of the same
 * operation on the same client.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.CommonTaskService
{
    /// <summary>
    /// Only members marked OperationContract become service operations. The listed known types are
    /// registered with the serializer, so messages may carry them where a more general type is
    /// declared.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ICommonTaskService : ICommunicationObject
    {
        /// <summary>
        /// Operations that return data hand the service's TpFault back through the out parameter,
        /// next to the result, so callers check both.
        /// </summary>
        [OperationContract]
        List<TaskDto> GetActiveCommonTasks(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// Begin/End pairs have no OperationContract, so they are never sent to the service as
        /// operations. The client class implements them locally, and the out fault appears only on
        /// the End side.
        /// </summary>
        IAsyncResult BeginGetActiveCommonTasks(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<TaskDto> EndGetActiveCommonTasks(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<TaskDto> GetAllCommonTasks(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetAllCommonTasks(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<TaskDto> EndGetAllCommonTasks(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<TaskDto> ImportTasks(out TpFault fault, TpAuthentication authentication, List<TaskDto> tasks);
        IAsyncResult BeginImportTasks(TpAuthentication authentication, List<TaskDto> tasks, AsyncCallback callback, object asyncState = null);
        List<TaskDto> EndImportTasks(out TpFault fault, IAsyncResult result);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// MessageParameter names the reply's return value "fault", so this operation returns the
        /// TpFault directly instead of through an out parameter.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveCommonTasks(TpAuthentication authentication, IEnumerable<TaskDto> tasks);
        IAsyncResult BeginSaveCommonTasks(TpAuthentication authentication, IEnumerable<TaskDto> tasks, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveCommonTasks(IAsyncResult result);
    }

    public class CommonTaskServiceClient : ClientBase<ICommonTaskService>, ICommonTaskService
    {
        public CommonTaskServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public List<TaskDto> GetActiveCommonTasks(out TpFault fault, TpAuthentication authentication) => Channel.GetActiveCommonTasks(out fault, authentication);
        /// <summary>
        /// The delegate copies the operation's signature, out parameter included, so EndInvoke has
        /// an out fault to fill.
        /// </summary>
        private delegate List<TaskDto> GetActiveCommonTasksCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// Channel is read on the calling thread and bound into the delegate, and BeginInvoke then
        /// runs the blocking call on a thread-pool thread. The out argument is a discard because
        /// its value exists only after EndInvoke.
        /// </summary>
        public IAsyncResult BeginGetActiveCommonTasks(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetActiveCommonTasksCall(Channel.GetActiveCommonTasks).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// Casting to this delegate type throws InvalidCastException for a result from another
        /// operation's Begin method. EndInvoke blocks until the call ends, fills fault, and
        /// rethrows any exception the call raised.
        /// </summary>
        public List<TaskDto> EndGetActiveCommonTasks(out TpFault fault, IAsyncResult result) => ((GetActiveCommonTasksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<TaskDto> GetAllCommonTasks(out TpFault fault, TpAuthentication authentication) => Channel.GetAllCommonTasks(out fault, authentication);
        private delegate List<TaskDto> GetAllCommonTasksCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginGetAllCommonTasks(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetAllCommonTasksCall(Channel.GetAllCommonTasks).BeginInvoke(out _, authentication, callback, asyncState);
        public List<TaskDto> EndGetAllCommonTasks(out TpFault fault, IAsyncResult result) => ((GetAllCommonTasksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<TaskDto> ImportTasks(out TpFault fault, TpAuthentication authentication, List<TaskDto> tasks) => Channel.ImportTasks(out fault, authentication, tasks);
        private delegate List<TaskDto> ImportTasksCall(out TpFault fault, TpAuthentication authentication, List<TaskDto> tasks);
        public IAsyncResult BeginImportTasks(TpAuthentication authentication, List<TaskDto> tasks, AsyncCallback callback, object asyncState = null) => new ImportTasksCall(Channel.ImportTasks).BeginInvoke(out _, authentication, tasks, callback, asyncState);
        public List<TaskDto> EndImportTasks(out TpFault fault, IAsyncResult result) => ((ImportTasksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveCommonTasks(TpAuthentication authentication, IEnumerable<TaskDto> tasks) => Channel.SaveCommonTasks(authentication, tasks);
        private delegate TpFault SaveCommonTasksCall(TpAuthentication authentication, IEnumerable<TaskDto> tasks);
        public IAsyncResult BeginSaveCommonTasks(TpAuthentication authentication, IEnumerable<TaskDto> tasks, AsyncCallback callback, object asyncState = null) => new SaveCommonTasksCall(Channel.SaveCommonTasks).BeginInvoke(authentication, tasks, callback, asyncState);
        /// <summary>
        /// EndInvoke takes only the result here, since the fault is the return value and there is
        /// no out parameter to fill.
        /// </summary>
        public TpFault EndSaveCommonTasks(IAsyncResult result) => ((SaveCommonTasksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
