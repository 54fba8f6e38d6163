/*
 * Defines an authentication service contract and a client proxy that calls it over a WCF channel.
 * Each operation marked OperationContract travels as a message, while the Begin/End pairs carry no
 * such attribute and are implemented inside the proxy. Each Begin/End pair wraps the matching
 * synchronous channel call in a private delegate and runs it through that delegate's BeginInvoke
 * and EndInvoke. Depending on the operation, a result comes back either as a returned TpFault or
 * as an out TpFault beside the data. An asynchronous caller keeps the IAsyncResult from a Begin
 * method and passes it to the matching End method to read the result and out values.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.LicensingService;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.AuthenticationService
{
    /// <summary>
    /// ServiceKnownType lets the serializer read and write these types where the declared type is a
    /// base type. Extending ICommunicationObject lets a holder of the interface type open, close or
    /// abort the channel without casting to the proxy class.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface ITpAuthenticationService : ICommunicationObject
    {
        /// <summary>
        /// MessageParameter names the return value fault in the message, so it matches the out
        /// fault of the other operations. ConnectWithOAuth2 has no Begin/End pair, so it can only
        /// be called synchronously.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault ConnectWithOAuth2(TpAuthentication authentication, string oAuth2UserId, string oAuth2Provider);
        /// <summary>
        /// The synchronous form takes a clientVersion, but its asynchronous pair at the end of the
        /// interface does not, and the proxy sends null for it there.
        /// </summary>
        [OperationContract]
        AutoregistrationDto GetAutoRegistration(out TpFault fault, TpAuthentication authentication, string clientVersion);
        [OperationContract]
        List<UserProfileDto> GetCoveredUserProfiles(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// Begin methods drop every out parameter of the operation. Out values, including fault,
        /// are delivered only by the matching End method, which takes the IAsyncResult as its last
        /// argument.
        /// </summary>
        IAsyncResult BeginGetCoveredUserProfiles(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<UserProfileDto> EndGetCoveredUserProfiles(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);
        IAsyncResult BeginGetLicensedUserProfiles(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null);
        List<UserProfileDto> EndGetLicensedUserProfiles(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Both the principal and the identity profile come back as out parameters next to the
        /// returned fault, so the Begin form needs only the authentication.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault GetPrincipalAndIdentityProfile(TpAuthentication authentication, out UserProfileDto principalDto, out UserProfileDto identityDto);
        IAsyncResult BeginGetPrincipalAndIdentityProfile(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        /// <summary>
        /// Out parameters come before the IAsyncResult, the same order the delegate's EndInvoke
        /// expects, so the proxy can pass them straight through.
        /// </summary>
        TpFault EndGetPrincipalAndIdentityProfile(out UserProfileDto principalDto, out UserProfileDto identityDto, IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault IsDatabaseValid(TpAuthentication authentication, List<string> moduleKeys);
        IAsyncResult BeginIsDatabaseValid(TpAuthentication authentication, List<string> moduleKeys, AsyncCallback callback, object asyncState = null);
        TpFault EndIsDatabaseValid(IAsyncResult result);
        /// <summary>
        /// Sanity takes no authentication and returns a DateTime together with an out fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveAutoRegistration(TpAuthentication authentication, AutoregistrationDto autoregistration);
        IAsyncResult BeginSaveAutoRegistration(TpAuthentication authentication, AutoregistrationDto autoregistration, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveAutoRegistration(IAsyncResult result);
        [OperationContract]
        List<UserProfileDto> SearchAuthorizedUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);
        IAsyncResult BeginSearchAuthorizedUsers(TpAuthentication authentication, UserSearchDto userSearchDto, AsyncCallback callback, object asyncState = null);
        List<UserProfileDto> EndSearchAuthorizedUsers(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserLogonDto> SearchUserLogons(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);
        IAsyncResult BeginSearchUserLogons(TpAuthentication authentication, UserSearchDto userSearchDto, AsyncCallback callback, object asyncState = null);
        List<UserLogonDto> EndSearchUserLogons(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The proxy forwards newHashedPwd exactly as given and does no hashing of its own.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SetPassword(TpAuthentication authentication, string newHashedPwd);
        IAsyncResult BeginSetPassword(TpAuthentication authentication, string newHashedPwd, AsyncCallback callback, object asyncState = null);
        TpFault EndSetPassword(IAsyncResult result);
        [OperationContract]
        ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);
        IAsyncResult BeginValidateAuthentication(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null);
        ValidatedAuthenticationDto EndValidateAuthentication(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// licensedProductLine is a second out value. In the asynchronous form it is read from
        /// EndValidateAuthenticationWithProductLine, never from Begin.
        /// </summary>
        [OperationContract]
        ValidatedAuthenticationDto ValidateAuthenticationWithProductLine(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, out ProductLine licensedProductLine);
        IAsyncResult BeginValidateAuthenticationWithProductLine(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null);
        ValidatedAuthenticationDto EndValidateAuthenticationWithProductLine(out TpFault fault, out ProductLine licensedProductLine, IAsyncResult result);
        /// <summary>
        /// Unlike the synchronous GetAutoRegistration, this pair takes no clientVersion, and the
        /// client fills that argument with null.
        /// </summary>
        IAsyncResult BeginGetAutoRegistration(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        AutoregistrationDto EndGetAutoRegistration(out TpFault fault, IAsyncResult result);
    }

    /// <summary>
    /// ClientBase supplies Channel, the typed proxy built from the binding and address. Its open,
    /// close and abort members satisfy the ICommunicationObject part of the interface.
    /// </summary>
    public class TpAuthenticationServiceClient : ClientBase<ITpAuthenticationService>, ITpAuthenticationService
    {
        /// <summary>
        /// This is the only constructor, so every client must be given both a binding and an
        /// endpoint address.
        /// </summary>
        public TpAuthenticationServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Synchronous members forward straight to Channel with the same arguments, so out values
        /// are filled by the channel call itself.
        /// </summary>
        public TpFault ConnectWithOAuth2(TpAuthentication authentication, string oAuth2UserId, string oAuth2Provider) => Channel.ConnectWithOAuth2(authentication, oAuth2UserId, oAuth2Provider);
        public AutoregistrationDto GetAutoRegistration(out TpFault fault, TpAuthentication authentication, string clientVersion) => Channel.GetAutoRegistration(out fault, authentication, clientVersion);
        public List<UserProfileDto> GetCoveredUserProfiles(out TpFault fault, TpAuthentication authentication) => Channel.GetCoveredUserProfiles(out fault, authentication);
        /// <summary>
        /// Each private delegate mirrors one synchronous signature. That delegate's BeginInvoke and
        /// EndInvoke provide the asynchronous form.
        /// </summary>
        private delegate List<UserProfileDto> GetCoveredUserProfilesCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// BeginInvoke gets out _ for the fault because out arguments passed to Begin are
        /// discarded. The channel call runs on a thread-pool thread, and callback receives
        /// asyncState when it finishes.
        /// </summary>
        public IAsyncResult BeginGetCoveredUserProfiles(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetCoveredUserProfilesCall(Channel.GetCoveredUserProfiles).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// The IAsyncResult must come from BeginGetCoveredUserProfiles. It is cast to AsyncResult
        /// and its AsyncDelegate to this delegate type, so a result from another Begin method
        /// throws InvalidCastException. EndInvoke blocks until completion, rethrows any exception
        /// from the channel call, and then fills fault.
        /// </summary>
        public List<UserProfileDto> EndGetCoveredUserProfiles(out TpFault fault, IAsyncResult result) => ((GetCoveredUserProfilesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileDto> GetLicensedUserProfiles(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys) => Channel.GetLicensedUserProfiles(out fault, authentication, applicationKeys);
        private delegate List<UserProfileDto> GetLicensedUserProfilesCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);
        /// <summary>
        /// Same pattern as above, with applicationKeys passed as the only input after the discarded
        /// fault.
        /// </summary>
        public IAsyncResult BeginGetLicensedUserProfiles(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null) => new GetLicensedUserProfilesCall(Channel.GetLicensedUserProfiles).BeginInvoke(out _, authentication, applicationKeys, callback, asyncState);
        public List<UserProfileDto> EndGetLicensedUserProfiles(out TpFault fault, IAsyncResult result) => ((GetLicensedUserProfilesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault GetPrincipalAndIdentityProfile(TpAuthentication authentication, out UserProfileDto principalDto, out UserProfileDto identityDto) => Channel.GetPrincipalAndIdentityProfile(authentication, out principalDto, out identityDto);
        private delegate TpFault GetPrincipalAndIdentityProfileCall(TpAuthentication authentication, out UserProfileDto principalDto, out UserProfileDto identityDto);
        /// <summary>
        /// Both out profiles are discarded here and are produced only by
        /// EndGetPrincipalAndIdentityProfile.
        /// </summary>
        public IAsyncResult BeginGetPrincipalAndIdentityProfile(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetPrincipalAndIdentityProfileCall(Channel.GetPrincipalAndIdentityProfile).BeginInvoke(authentication, out _, out _, callback, asyncState);
        /// <summary>
        /// The delegate's EndInvoke returns the TpFault and fills both profiles from the finished
        /// call.
        /// </summary>
        public TpFault EndGetPrincipalAndIdentityProfile(out UserProfileDto principalDto, out UserProfileDto identityDto, IAsyncResult result) => ((GetPrincipalAndIdentityProfileCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out principalDto, out identityDto, result);
        public TpFault IsDatabaseValid(TpAuthentication authentication, List<string> moduleKeys) => Channel.IsDatabaseValid(authentication, moduleKeys);
        private delegate TpFault IsDatabaseValidCall(TpAuthentication authentication, List<string> moduleKeys);
        public IAsyncResult BeginIsDatabaseValid(TpAuthentication authentication, List<string> moduleKeys, AsyncCallback callback, object asyncState = null) => new IsDatabaseValidCall(Channel.IsDatabaseValid).BeginInvoke(authentication, moduleKeys, callback, asyncState);
        /// <summary>
        /// For fault-returning operations without out parameters, EndInvoke takes only the
        /// IAsyncResult, and the fault is its return value.
        /// </summary>
        public TpFault EndIsDatabaseValid(IAsyncResult result) => ((IsDatabaseValidCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// The operation has no inputs, so the Begin form takes only a callback and state besides
        /// the discarded fault.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SaveAutoRegistration(TpAuthentication authentication, AutoregistrationDto autoregistration) => Channel.SaveAutoRegistration(authentication, autoregistration);
        private delegate TpFault SaveAutoRegistrationCall(TpAuthentication authentication, AutoregistrationDto autoregistration);
        public IAsyncResult BeginSaveAutoRegistration(TpAuthentication authentication, AutoregistrationDto autoregistration, AsyncCallback callback, object asyncState = null) => new SaveAutoRegistrationCall(Channel.SaveAutoRegistration).BeginInvoke(authentication, autoregistration, callback, asyncState);
        /// <summary>
        /// As with every End method here, calling it before completion blocks the calling thread
        /// until the channel call returns.
        /// </summary>
        public TpFault EndSaveAutoRegistration(IAsyncResult result) => ((SaveAutoRegistrationCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public List<UserProfileDto> SearchAuthorizedUsers(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto) => Channel.SearchAuthorizedUsers(out fault, authentication, userSearchDto);
        private delegate List<UserProfileDto> SearchAuthorizedUsersCall(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);
        public IAsyncResult BeginSearchAuthorizedUsers(TpAuthentication authentication, UserSearchDto userSearchDto, AsyncCallback callback, object asyncState = null) => new SearchAuthorizedUsersCall(Channel.SearchAuthorizedUsers).BeginInvoke(out _, authentication, userSearchDto, callback, asyncState);
        public List<UserProfileDto> EndSearchAuthorizedUsers(out TpFault fault, IAsyncResult result) => ((SearchAuthorizedUsersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserLogonDto> SearchUserLogons(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto) => Channel.SearchUserLogons(out fault, authentication, userSearchDto);
        private delegate List<UserLogonDto> SearchUserLogonsCall(out TpFault fault, TpAuthentication authentication, UserSearchDto userSearchDto);
        public IAsyncResult BeginSearchUserLogons(TpAuthentication authentication, UserSearchDto userSearchDto, AsyncCallback callback, object asyncState = null) => new SearchUserLogonsCall(Channel.SearchUserLogons).BeginInvoke(out _, authentication, userSearchDto, callback, asyncState);
        public List<UserLogonDto> EndSearchUserLogons(out TpFault fault, IAsyncResult result) => ((SearchUserLogonsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault SetPassword(TpAuthentication authentication, string newHashedPwd) => Channel.SetPassword(authentication, newHashedPwd);
        private delegate TpFault SetPasswordCall(TpAuthentication authentication, string newHashedPwd);
        public IAsyncResult BeginSetPassword(TpAuthentication authentication, string newHashedPwd, AsyncCallback callback, object asyncState = null) => new SetPasswordCall(Channel.SetPassword).BeginInvoke(authentication, newHashedPwd, callback, asyncState);
        public TpFault EndSetPassword(IAsyncResult result) => ((SetPasswordCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public ValidatedAuthenticationDto ValidateAuthentication(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys) => Channel.ValidateAuthentication(out fault, authentication, applicationKeys);
        private delegate ValidatedAuthenticationDto ValidateAuthenticationCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys);
        public IAsyncResult BeginValidateAuthentication(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null) => new ValidateAuthenticationCall(Channel.ValidateAuthentication).BeginInvoke(out _, authentication, applicationKeys, callback, asyncState);
        public ValidatedAuthenticationDto EndValidateAuthentication(out TpFault fault, IAsyncResult result) => ((ValidateAuthenticationCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public ValidatedAuthenticationDto ValidateAuthenticationWithProductLine(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, out ProductLine licensedProductLine) => Channel.ValidateAuthenticationWithProductLine(out fault, authentication, applicationKeys, out licensedProductLine);
        private delegate ValidatedAuthenticationDto ValidateAuthenticationWithProductLineCall(out TpFault fault, TpAuthentication authentication, List<string> applicationKeys, out ProductLine licensedProductLine);
        /// <summary>
        /// The two out _ discards stand for fault and licensedProductLine in their declared
        /// positions around the input parameters.
        /// </summary>
        public IAsyncResult BeginValidateAuthenticationWithProductLine(TpAuthentication authentication, List<string> applicationKeys, AsyncCallback callback, object asyncState = null) => new ValidateAuthenticationWithProductLineCall(Channel.ValidateAuthenticationWithProductLine).BeginInvoke(out _, authentication, applicationKeys, out _, callback, asyncState);
        /// <summary>
        /// Both out values are filled from the finished call, in the same order as the interface
        /// declares them.
        /// </summary>
        public ValidatedAuthenticationDto EndValidateAuthenticationWithProductLine(out TpFault fault, out ProductLine licensedProductLine, IAsyncResult result) => ((ValidateAuthenticationWithProductLineCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, out licensedProductLine, result);
        /// <summary>
        /// Private wrapper that calls GetAutoRegistration with a null clientVersion. This gives a
        /// two-argument shape that the asynchronous pair can wrap in a delegate.
        /// </summary>
        private AutoregistrationDto GetAutoRegistrationWithoutVersion(out TpFault fault, TpAuthentication authentication) => Channel.GetAutoRegistration(out fault, authentication, null);
        private delegate AutoregistrationDto GetAutoRegistrationWithoutVersionCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// The delegate targets the wrapper rather than Channel, so the asynchronous call always
        /// sends a null clientVersion.
        /// </summary>
        public IAsyncResult BeginGetAutoRegistration(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetAutoRegistrationWithoutVersionCall(GetAutoRegistrationWithoutVersion).BeginInvoke(out _, authentication, callback, asyncState);
        /// <summary>
        /// Casts to GetAutoRegistrationWithoutVersionCall, so it accepts only results from
        /// BeginGetAutoRegistration.
        /// </summary>
        public AutoregistrationDto EndGetAutoRegistration(out TpFault fault, IAsyncResult result) => ((GetAutoRegistrationWithoutVersionCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
    }
}
