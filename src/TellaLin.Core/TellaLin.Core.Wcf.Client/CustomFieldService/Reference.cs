/*
 * Exposes the custom-field WCF service to client code through a service contract and a proxy class
 * built on ClientBase. Each remote operation is a synchronous method marked OperationContract, and
 * each has a Begin/End pair beside it. CustomFieldServiceClient forwards every synchronous call
 * straight to Channel. For the Begin/End pairs, it wraps the same Channel method in a private
 * delegate and runs it with BeginInvoke/EndInvoke, so the asynchronous path reuses the synchronous
 * operation. Every operation hands back a TpFault, either as its return value or as an out
 * parameter, next to any data.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Enums.CustomFields;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.CustomFieldService
{
    /// <summary>
    /// WCF builds the contract only from methods marked OperationContract, so the Begin/End members
    /// are not sent to the service. The ServiceKnownType entries let the serializer accept these
    /// three types wherever a declared parameter or result type allows them. Without them, a
    /// response carrying one of these types could not be read. Extending ICommunicationObject means
    /// the open, close and state members are part of the contract, and ClientBase already supplies
    /// them.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ICustomFieldService : ICommunicationObject
    {
        /// <summary>
        /// The fault comes first as an out parameter and the list is the return value. Parameter
        /// names and order shape the message parts, so renaming or reordering them changes what the
        /// service receives.
        /// </summary>
        [OperationContract]
        List<CustomFieldDto> LoadCustomFieldDefinitions(out TpFault fault, TpAuthentication authentication, SourceData sourceData);
        /// <summary>
        /// This has no OperationContract attribute, so it is a plain interface member and not a
        /// second remote operation. The client class implements it by running the synchronous call
        /// on a delegate.
        /// </summary>
        IAsyncResult BeginLoadCustomFieldDefinitions(TpAuthentication authentication, SourceData sourceData, AsyncCallback callback, object asyncState = null);
        List<CustomFieldDto> EndLoadCustomFieldDefinitions(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The MessageParameter attribute names the return value "fault" in the response message.
        /// The two lists come back as out parameters, so one call returns the content, the
        /// definitions and the fault together.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault LoadCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields);
        IAsyncResult BeginLoadCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, AsyncCallback callback, object asyncState = null);
        TpFault EndLoadCustomFields(out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields, IAsyncResult result);
        /// <summary>
        /// This has the same response shape as LoadCustomFields, but the request carries a list of
        /// Guids instead of a single sourceDataId.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault ReportCustomFields(TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields);
        IAsyncResult BeginReportCustomFields(TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds, AsyncCallback callback, object asyncState = null);
        TpFault EndReportCustomFields(out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields, IAsyncResult result);
        /// <summary>
        /// This is the only operation here that takes no TpAuthentication or SourceData. It returns
        /// a DateTime, and the fault comes back through an out parameter.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Only a fault comes back, so a caller that needs the saved definitions must load them
        /// again.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveCustomFieldDefinitions(TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields);
        IAsyncResult BeginSaveCustomFieldDefinitions(TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveCustomFieldDefinitions(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent);
        IAsyncResult BeginSaveCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveCustomFields(IAsyncResult result);
    }

    /// <summary>
    /// The class implements the contract twice over. Synchronous methods forward to Channel, and
    /// each asynchronous pair goes through a private delegate whose signature matches the
    /// operation.
    /// </summary>
    public class CustomFieldServiceClient : ClientBase<ICustomFieldService>, ICustomFieldService
    {
        /// <summary>
        /// The binding and address are passed straight to ClientBase, so no endpoint configuration
        /// is read from the application config.
        /// </summary>
        public CustomFieldServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public List<CustomFieldDto> LoadCustomFieldDefinitions(out TpFault fault, TpAuthentication authentication, SourceData sourceData) => Channel.LoadCustomFieldDefinitions(out fault, authentication, sourceData);
        /// <summary>
        /// This mirrors the operation's exact signature, out parameter included, so the compiler
        /// generates BeginInvoke/EndInvoke methods with matching out slots.
        /// </summary>
        private delegate List<CustomFieldDto> LoadCustomFieldDefinitionsCall(out TpFault fault, TpAuthentication authentication, SourceData sourceData);
        /// <summary>
        /// BeginInvoke runs the synchronous Channel call on a thread-pool thread. The out argument
        /// is discarded here because its value exists only after completion, and EndInvoke returns
        /// it. Any exception from the call is held and surfaces at the End method, not here.
        /// </summary>
        public IAsyncResult BeginLoadCustomFieldDefinitions(TpAuthentication authentication, SourceData sourceData, AsyncCallback callback, object asyncState = null) => new LoadCustomFieldDefinitionsCall(Channel.LoadCustomFieldDefinitions).BeginInvoke(out _, authentication, sourceData, callback, asyncState);
        /// <summary>
        /// The IAsyncResult is cast to AsyncResult to recover the delegate that started the call,
        /// and EndInvoke then blocks until that call finishes. The result must come from
        /// BeginLoadCustomFieldDefinitions. For example, passing the IAsyncResult from BeginSanity
        /// would fail the cast to LoadCustomFieldDefinitionsCall and throw InvalidCastException.
        /// </summary>
        public List<CustomFieldDto> EndLoadCustomFieldDefinitions(out TpFault fault, IAsyncResult result) => ((LoadCustomFieldDefinitionsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault LoadCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields) => Channel.LoadCustomFields(authentication, sourceData, sourceDataId, out customFieldContent, out customFields);
        private delegate TpFault LoadCustomFieldsCall(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields);
        /// <summary>
        /// Both out lists are discarded at Begin, and EndLoadCustomFields fills them from
        /// EndInvoke. The sourceDataId is captured when the call starts.
        /// </summary>
        public IAsyncResult BeginLoadCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, AsyncCallback callback, object asyncState = null) => new LoadCustomFieldsCall(Channel.LoadCustomFields).BeginInvoke(authentication, sourceData, sourceDataId, out _, out _, callback, asyncState);
        /// <summary>
        /// EndInvoke writes the two lists into the caller's out parameters and returns the fault.
        /// Any exception raised by the channel is rethrown here.
        /// </summary>
        public TpFault EndLoadCustomFields(out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields, IAsyncResult result) => ((LoadCustomFieldsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out customFieldContent, out customFields, result);
        public TpFault ReportCustomFields(TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields) => Channel.ReportCustomFields(authentication, sourceData, sourceDataIds, out customFieldContent, out customFields);
        private delegate TpFault ReportCustomFieldsCall(TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds, out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields);
        public IAsyncResult BeginReportCustomFields(TpAuthentication authentication, SourceData sourceData, List<Guid> sourceDataIds, AsyncCallback callback, object asyncState = null) => new ReportCustomFieldsCall(Channel.ReportCustomFields).BeginInvoke(authentication, sourceData, sourceDataIds, out _, out _, callback, asyncState);
        public TpFault EndReportCustomFields(out List<CustomFieldContentDto> customFieldContent, out List<CustomFieldDto> customFields, IAsyncResult result) => ((ReportCustomFieldsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out customFieldContent, out customFields, result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveCustomFieldDefinitions(TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields) => Channel.SaveCustomFieldDefinitions(authentication, sourceData, customFields);
        private delegate TpFault SaveCustomFieldDefinitionsCall(TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields);
        /// <summary>
        /// The customFields list is handed to the delegate by reference. Changing it before the
        /// call finishes may change what gets serialized.
        /// </summary>
        public IAsyncResult BeginSaveCustomFieldDefinitions(TpAuthentication authentication, SourceData sourceData, List<CustomFieldDto> customFields, AsyncCallback callback, object asyncState = null) => new SaveCustomFieldDefinitionsCall(Channel.SaveCustomFieldDefinitions).BeginInvoke(authentication, sourceData, customFields, callback, asyncState);
        /// <summary>
        /// There are no out parameters on this operation, so EndInvoke only needs the result and
        /// returns the fault.
        /// </summary>
        public TpFault EndSaveCustomFieldDefinitions(IAsyncResult result) => ((SaveCustomFieldDefinitionsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent) => Channel.SaveCustomFields(authentication, sourceData, sourceDataId, customFieldContent);
        private delegate TpFault SaveCustomFieldsCall(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent);
        public IAsyncResult BeginSaveCustomFields(TpAuthentication authentication, SourceData sourceData, Guid sourceDataId, List<CustomFieldContentDto> customFieldContent, AsyncCallback callback, object asyncState = null) => new SaveCustomFieldsCall(Channel.SaveCustomFields).BeginInvoke(authentication, sourceData, sourceDataId, customFieldContent, callback, asyncState);
        /// <summary>
        /// The IAsyncResult must come from BeginSaveCustomFields on this same class, or the
        /// delegate cast throws.
        /// </summary>
        public TpFault EndSaveCustomFields(IAsyncResult result) => ((SaveCustomFieldsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
