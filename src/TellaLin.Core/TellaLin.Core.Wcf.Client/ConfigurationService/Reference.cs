/*
 * Gives callers the configuration service's operations. Load operations return a settings DTO with
 * an out TpFault, and save operations return the TpFault itself. Blocking methods forward to the
 * channel from ClientBase. Begin methods run that blocking call through a private delegate's
 * BeginInvoke, and End methods take the delegate back out of the AsyncResult to call EndInvoke.
 * LoadRetroactiveProjectAssignment is blocking only. Calculation internals are reached
 * asynchronously only through the LoadCalculationSettings pair, while DATEV export settings have
 * their own pair plus a LoadDatevSettings pair, each backed by a private wrapper. Every End method
 * must receive the result of its own Begin method.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Dto;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.ConfigurationService
{
    /// <summary>
    /// The known types are registered for every operation of the contract, so requests and replies
    /// may carry them where a related declared type appears.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IConfigurationService : ICommunicationObject
    {
        /// <summary>
        /// No Begin/End pair carries this name. BeginLoadCalculationSettings and
        /// EndLoadCalculationSettings reach this same operation through a private wrapper in the
        /// client.
        /// </summary>
        [OperationContract]
        CalculationInternalsDto LoadCalculationInternals(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        CostCenterDto LoadCostCenterSettings(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginLoadCostCenterSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        CostCenterDto EndLoadCostCenterSettings(out TpFault fault, IAsyncResult result);
        [OperationContract]
        GlobalSalaryExportDto LoadDatevExportSettings(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginLoadDatevExportSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        GlobalSalaryExportDto EndLoadDatevExportSettings(out TpFault fault, IAsyncResult result);
        [OperationContract]
        DocumentStoreConfigurationDto LoadDocumentStoreConfiguration(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginLoadDocumentStoreConfiguration(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        DocumentStoreConfigurationDto EndLoadDocumentStoreConfiguration(out TpFault fault, IAsyncResult result);
        [OperationContract]
        AutomatedMailsDto LoadMailSettings(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginLoadMailSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        AutomatedMailsDto EndLoadMailSettings(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Neither the interface nor the client offers an asynchronous form of this operation.
        /// </summary>
        [OperationContract]
        RetroactiveProjectAssignmentDto LoadRetroactiveProjectAssignment(out TpFault fault, TpAuthentication authentication);
        [OperationContract]
        List<UserSalaryExportDto> LoadUserSalaryExportDto(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        IAsyncResult BeginLoadUserSalaryExportDto(TpAuthentication authentication, List<Guid> userIds, AsyncCallback callback, object asyncState = null);
        List<UserSalaryExportDto> EndLoadUserSalaryExportDto(out TpFault fault, IAsyncResult result);
        [OperationContract]
        UserSettingsDto LoadUserSettings(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginLoadUserSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        UserSettingsDto EndLoadUserSettings(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Sanity takes no authentication and returns only a DateTime and the fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Save operations have no out parameter. MessageParameter maps the reply's return value to
        /// "fault", so the TpFault comes back as the method result.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveCalculationInternals(TpAuthentication authentication, CalculationInternalsDto calculationInternals);
        IAsyncResult BeginSaveCalculationInternals(TpAuthentication authentication, CalculationInternalsDto calculationInternals, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveCalculationInternals(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveCostCenterSettings(TpAuthentication authentication, CostCenterDto costCenter);
        IAsyncResult BeginSaveCostCenterSettings(TpAuthentication authentication, CostCenterDto costCenter, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveCostCenterSettings(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveDatevExportSettings(TpAuthentication authentication, GlobalSalaryExportDto datevExport);
        IAsyncResult BeginSaveDatevExportSettings(TpAuthentication authentication, GlobalSalaryExportDto datevExport, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveDatevExportSettings(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveMailSettings(TpAuthentication authentication, AutomatedMailsDto mailSettings);
        IAsyncResult BeginSaveMailSettings(TpAuthentication authentication, AutomatedMailsDto mailSettings, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveMailSettings(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveUserSalaryExportDto(TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos);
        IAsyncResult BeginSaveUserSalaryExportDto(TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveUserSalaryExportDto(IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveUserSettings(TpAuthentication authentication, UserSettingsDto userSettings);
        IAsyncResult BeginSaveUserSettings(TpAuthentication authentication, UserSettingsDto userSettings, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveUserSettings(IAsyncResult result);
        /// <summary>
        /// No operation of these names exists in the contract. The client sends
        /// LoadCalculationSettings to LoadCalculationInternals and LoadDatevSettings to
        /// LoadDatevExportSettings.
        /// </summary>
        IAsyncResult BeginLoadCalculationSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        CalculationInternalsDto EndLoadCalculationSettings(out TpFault fault, IAsyncResult result);
        IAsyncResult BeginLoadDatevSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        GlobalSalaryExportDto EndLoadDatevSettings(out TpFault fault, IAsyncResult result);
    }

    /// <summary>
    /// All methods share the one Channel inherited from ClientBase. Several Begin calls in flight
    /// therefore use that same channel from different thread-pool threads.
    /// </summary>
    public class ConfigurationServiceClient : ClientBase<IConfigurationService>, IConfigurationService
    {
        /// <summary>
        /// The channel itself is not created here. ClientBase creates it from this binding and
        /// address when Channel is first used or the client is opened.
        /// </summary>
        public ConfigurationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// This operation has only a blocking form under this name; its asynchronous form is the
        /// LoadCalculationSettings pair at the end of the class.
        /// </summary>
        public CalculationInternalsDto LoadCalculationInternals(out TpFault fault, TpAuthentication authentication) => Channel.LoadCalculationInternals(out fault, authentication);
        public CostCenterDto LoadCostCenterSettings(out TpFault fault, TpAuthentication authentication) => Channel.LoadCostCenterSettings(out fault, authentication);
        /// <summary>
        /// The delegate mirrors the operation, out fault included, so that EndInvoke can hand the
        /// fault back.
        /// </summary>
        private delegate CostCenterDto LoadCostCenterSettingsCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// The method group binds the channel that is current when Begin runs. BeginInvoke queues
        /// the blocking call to the thread pool, and the callback runs on that pool thread once the
        /// call finishes. The out argument is discarded because BeginInvoke returns no value for
        /// it.
        /// </summary>
        public IAsyncResult BeginLoadCostCenterSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadCostCenterSettingsCall(Channel.LoadCostCenterSettings).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// Delegate BeginInvoke returns a System.Runtime.Remoting.Messaging.AsyncResult whose
        /// AsyncDelegate is the delegate that started the call. Casting that delegate to
        /// LoadCostCenterSettingsCall throws InvalidCastException for a result from any other Begin
        /// method. EndInvoke waits for completion, fills fault and rethrows any exception from the
        /// call.
        /// </summary>
        public CostCenterDto EndLoadCostCenterSettings(out TpFault fault, IAsyncResult result) => ((LoadCostCenterSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public GlobalSalaryExportDto LoadDatevExportSettings(out TpFault fault, TpAuthentication authentication) => Channel.LoadDatevExportSettings(out fault, authentication);
        private delegate GlobalSalaryExportDto LoadDatevExportSettingsCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginLoadDatevExportSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadDatevExportSettingsCall(Channel.LoadDatevExportSettings).BeginInvoke(out _, authentication, callback, asyncState);
        public GlobalSalaryExportDto EndLoadDatevExportSettings(out TpFault fault, IAsyncResult result) => ((LoadDatevExportSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public DocumentStoreConfigurationDto LoadDocumentStoreConfiguration(out TpFault fault, TpAuthentication authentication) => Channel.LoadDocumentStoreConfiguration(out fault, authentication);
        private delegate DocumentStoreConfigurationDto LoadDocumentStoreConfigurationCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginLoadDocumentStoreConfiguration(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadDocumentStoreConfigurationCall(Channel.LoadDocumentStoreConfiguration).BeginInvoke(out _, authentication, callback, asyncState);
        public DocumentStoreConfigurationDto EndLoadDocumentStoreConfiguration(out TpFault fault, IAsyncResult result) => ((LoadDocumentStoreConfigurationCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public AutomatedMailsDto LoadMailSettings(out TpFault fault, TpAuthentication authentication) => Channel.LoadMailSettings(out fault, authentication);
        private delegate AutomatedMailsDto LoadMailSettingsCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginLoadMailSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadMailSettingsCall(Channel.LoadMailSettings).BeginInvoke(out _, authentication, callback, asyncState);
        public AutomatedMailsDto EndLoadMailSettings(out TpFault fault, IAsyncResult result) => ((LoadMailSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Blocking only; callers who need it off the UI thread must arrange that themselves.
        /// </summary>
        public RetroactiveProjectAssignmentDto LoadRetroactiveProjectAssignment(out TpFault fault, TpAuthentication authentication) => Channel.LoadRetroactiveProjectAssignment(out fault, authentication);
        public List<UserSalaryExportDto> LoadUserSalaryExportDto(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserSalaryExportDto(out fault, authentication, userIds);
        private delegate List<UserSalaryExportDto> LoadUserSalaryExportDtoCall(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        /// <summary>
        /// Only the reference to userIds is passed, and the list is serialized later on the worker
        /// thread. Changing it between Begin and End can change what is sent.
        /// </summary>
        public IAsyncResult BeginLoadUserSalaryExportDto(TpAuthentication authentication, List<Guid> userIds, AsyncCallback callback, object asyncState = null) => new LoadUserSalaryExportDtoCall(Channel.LoadUserSalaryExportDto).BeginInvoke(out _, authentication, userIds, callback, asyncState);
        public List<UserSalaryExportDto> EndLoadUserSalaryExportDto(out TpFault fault, IAsyncResult result) => ((LoadUserSalaryExportDtoCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public UserSettingsDto LoadUserSettings(out TpFault fault, TpAuthentication authentication) => Channel.LoadUserSettings(out fault, authentication);
        private delegate UserSettingsDto LoadUserSettingsCall(out TpFault fault, TpAuthentication authentication);
        public IAsyncResult BeginLoadUserSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadUserSettingsCall(Channel.LoadUserSettings).BeginInvoke(out _, authentication, callback, asyncState);
        public UserSettingsDto EndLoadUserSettings(out TpFault fault, IAsyncResult result) => ((LoadUserSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Sanity follows the same pattern without authentication, so BeginInvoke receives only the
        /// discarded out, the callback and the state.
        /// </summary>
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveCalculationInternals(TpAuthentication authentication, CalculationInternalsDto calculationInternals) => Channel.SaveCalculationInternals(authentication, calculationInternals);
        private delegate TpFault SaveCalculationInternalsCall(TpAuthentication authentication, CalculationInternalsDto calculationInternals);
        /// <summary>
        /// With no out parameter, BeginInvoke receives just the authentication, the DTO, the
        /// callback and the state.
        /// </summary>
        public IAsyncResult BeginSaveCalculationInternals(TpAuthentication authentication, CalculationInternalsDto calculationInternals, AsyncCallback callback, object asyncState = null) => new SaveCalculationInternalsCall(Channel.SaveCalculationInternals).BeginInvoke(authentication, calculationInternals, callback, asyncState);
        /// <summary>
        /// EndInvoke yields the TpFault as its return value; there is no out argument to fill.
        /// </summary>
        public TpFault EndSaveCalculationInternals(IAsyncResult result) => ((SaveCalculationInternalsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveCostCenterSettings(TpAuthentication authentication, CostCenterDto costCenter) => Channel.SaveCostCenterSettings(authentication, costCenter);
        private delegate TpFault SaveCostCenterSettingsCall(TpAuthentication authentication, CostCenterDto costCenter);
        public IAsyncResult BeginSaveCostCenterSettings(TpAuthentication authentication, CostCenterDto costCenter, AsyncCallback callback, object asyncState = null) => new SaveCostCenterSettingsCall(Channel.SaveCostCenterSettings).BeginInvoke(authentication, costCenter, callback, asyncState);
        public TpFault EndSaveCostCenterSettings(IAsyncResult result) => ((SaveCostCenterSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveDatevExportSettings(TpAuthentication authentication, GlobalSalaryExportDto datevExport) => Channel.SaveDatevExportSettings(authentication, datevExport);
        private delegate TpFault SaveDatevExportSettingsCall(TpAuthentication authentication, GlobalSalaryExportDto datevExport);
        public IAsyncResult BeginSaveDatevExportSettings(TpAuthentication authentication, GlobalSalaryExportDto datevExport, AsyncCallback callback, object asyncState = null) => new SaveDatevExportSettingsCall(Channel.SaveDatevExportSettings).BeginInvoke(authentication, datevExport, callback, asyncState);
        public TpFault EndSaveDatevExportSettings(IAsyncResult result) => ((SaveDatevExportSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveMailSettings(TpAuthentication authentication, AutomatedMailsDto mailSettings) => Channel.SaveMailSettings(authentication, mailSettings);
        private delegate TpFault SaveMailSettingsCall(TpAuthentication authentication, AutomatedMailsDto mailSettings);
        public IAsyncResult BeginSaveMailSettings(TpAuthentication authentication, AutomatedMailsDto mailSettings, AsyncCallback callback, object asyncState = null) => new SaveMailSettingsCall(Channel.SaveMailSettings).BeginInvoke(authentication, mailSettings, callback, asyncState);
        public TpFault EndSaveMailSettings(IAsyncResult result) => ((SaveMailSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveUserSalaryExportDto(TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos) => Channel.SaveUserSalaryExportDto(authentication, salaryExportDtos);
        private delegate TpFault SaveUserSalaryExportDtoCall(TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos);
        /// <summary>
        /// The list reference is captured, just as with userIds above, and is read only when the
        /// call runs on the worker thread.
        /// </summary>
        public IAsyncResult BeginSaveUserSalaryExportDto(TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos, AsyncCallback callback, object asyncState = null) => new SaveUserSalaryExportDtoCall(Channel.SaveUserSalaryExportDto).BeginInvoke(authentication, salaryExportDtos, callback, asyncState);
        public TpFault EndSaveUserSalaryExportDto(IAsyncResult result) => ((SaveUserSalaryExportDtoCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveUserSettings(TpAuthentication authentication, UserSettingsDto userSettings) => Channel.SaveUserSettings(authentication, userSettings);
        private delegate TpFault SaveUserSettingsCall(TpAuthentication authentication, UserSettingsDto userSettings);
        public IAsyncResult BeginSaveUserSettings(TpAuthentication authentication, UserSettingsDto userSettings, AsyncCallback callback, object asyncState = null) => new SaveUserSettingsCall(Channel.SaveUserSettings).BeginInvoke(authentication, userSettings, callback, asyncState);
        public TpFault EndSaveUserSettings(IAsyncResult result) => ((SaveUserSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        /// <summary>
        /// This private wrapper gives the LoadCalculationSettings pair a call target. Unlike the
        /// Begin methods that bind Channel directly on the caller's thread, it reads Channel when
        /// it runs on the worker thread.
        /// </summary>
        private CalculationInternalsDto LoadCalculationSettings(out TpFault fault, TpAuthentication authentication) => Channel.LoadCalculationInternals(out fault, authentication);
        /// <summary>
        /// This delegate type differs from all others, so only EndLoadCalculationSettings accepts a
        /// result from BeginLoadCalculationSettings.
        /// </summary>
        private delegate CalculationInternalsDto LoadCalculationSettingsCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// Trace: BeginLoadCalculationSettings(auth, cb) queues LoadCalculationSettings, which
        /// calls Channel.LoadCalculationInternals on a pool thread. When that returns, cb fires,
        /// and EndLoadCalculationSettings(out fault, r) yields the CalculationInternalsDto.
        /// </summary>
        public IAsyncResult BeginLoadCalculationSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadCalculationSettingsCall(LoadCalculationSettings).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// Same recovery as the other End methods: a cast to this pair's delegate, then EndInvoke
        /// fills fault and returns the DTO.
        /// </summary>
        public CalculationInternalsDto EndLoadCalculationSettings(out TpFault fault, IAsyncResult result) => ((LoadCalculationSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// This wrapper forwards to LoadDatevExportSettings, so two asynchronous pairs end in the
        /// same service operation.
        /// </summary>
        private GlobalSalaryExportDto LoadDatevSettings(out TpFault fault, TpAuthentication authentication) => Channel.LoadDatevExportSettings(out fault, authentication);
        private delegate GlobalSalaryExportDto LoadDatevSettingsCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// A result from this method must go to EndLoadDatevSettings. EndLoadDatevExportSettings
        /// casts to a different delegate type and would throw, even though both pairs reach the
        /// same operation.
        /// </summary>
        public IAsyncResult BeginLoadDatevSettings(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new LoadDatevSettingsCall(LoadDatevSettings).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// EndInvoke returns the GlobalSalaryExportDto from the wrapped call and copies its fault
        /// into the out parameter.
        /// </summary>
        public GlobalSalaryExportDto EndLoadDatevSettings(out TpFault fault, IAsyncResult result) => ((LoadDatevSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
    }
}
