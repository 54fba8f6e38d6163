/*
 * Declares the client-side WCF contract for the user profile service and a ClientBase proxy that
 * implements it. Each contract operation hands back a TpFault next to its data, either as an out
 * parameter or as the return value itself. The Begin/End pairs are not wire operations: the client
 * wraps the synchronous channel call in a private delegate, starts it with BeginInvoke on a
 * thread-pool thread, and in End gets the delegate back from the Remoting AsyncResult to call
 * EndInvoke, which returns the result and fills the out fault. Each End method must get the
 * IAsyncResult from its own Begin method, because it casts the stored delegate to its own delegate
 * type.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Enums.Users;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.UserProfileService
{
    /// <summary>
    /// The known types let the data contract serializer accept these types where an operation
    /// declares a base parameter or return type.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IUserProfileService : ICommunicationObject
    {
        /// <summary>
        /// The fault comes first and the permissions list last among the out parameters; the
        /// nullable Guid ids may be sent as null.
        /// </summary>
        [OperationContract]
        UserProfileRightsDto CreateNewUserProfile(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, out List<string> permissions);
        /// <summary>
        /// Takes none of the out parameters; fault and permissions come back only through
        /// EndCreateNewUserProfile.
        /// </summary>
        IAsyncResult BeginCreateNewUserProfile(TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, AsyncCallback callback, object asyncState = null);
        /// <summary>
        /// Both out parameters come before the IAsyncResult, the order the delegate's EndInvoke
        /// requires.
        /// </summary>
        UserProfileRightsDto EndCreateNewUserProfile(out TpFault fault, out List<string> permissions, IAsyncResult result);
        /// <summary>
        /// The fault is the return value here, and MessageParameter names its reply element "fault"
        /// instead of the default result name. This contract declares no Begin/End pair for this
        /// operation; BeginDeleteDSGVOData reaches it through a wrapper.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault DeleteUserProfileDataOlderThan(TpAuthentication authentication, int olderThanYears, List<Guid> userIds);
        [OperationContract]
        List<UserProfileImageDto> DownloadProfileImages(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds);
        IAsyncResult BeginDownloadProfileImages(TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds, AsyncCallback callback, object asyncState = null);
        List<UserProfileImageDto> EndDownloadProfileImages(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The synchronous call takes a Guid array, while BeginLoadUserProfileDetails takes a
        /// List&lt;Guid&gt;.
        /// </summary>
        [OperationContract]
        List<UserProfileDetailsDto> LoadUserProfileDetails(out TpFault fault, TpAuthentication authentication, Guid[] userIds);
        IAsyncResult BeginLoadUserProfileDetails(TpAuthentication authentication, List<Guid> userIds, AsyncCallback callback, object asyncState = null);
        List<UserProfileDetailsDto> EndLoadUserProfileDetails(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// LoadUserProfileRights, LoadUserProfileSensitive and LoadUserProfileDefaults have only
        /// synchronous forms in this contract.
        /// </summary>
        [OperationContract]
        List<UserProfileRightsDto> LoadUserProfileRights(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        [OperationContract]
        List<UserProfileSensitiveDto> LoadUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        /// <summary>
        /// Takes no authentication and returns only a DateTime plus the fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileRightsDto> SaveUserProfileRights(out TpFault fault, TpAuthentication authentication, List<UserProfileRightsDto> rights);
        IAsyncResult BeginSaveUserProfileRights(TpAuthentication authentication, List<UserProfileRightsDto> rights, AsyncCallback callback, object asyncState = null);
        List<UserProfileRightsDto> EndSaveUserProfileRights(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileDetailsDto> SaveUserProfileDetails(out TpFault fault, TpAuthentication authentication, List<UserProfileDetailsDto> details);
        IAsyncResult BeginSaveUserProfileDetails(TpAuthentication authentication, List<UserProfileDetailsDto> details, AsyncCallback callback, object asyncState = null);
        List<UserProfileDetailsDto> EndSaveUserProfileDetails(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileSensitiveDto> SaveUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<UserProfileSensitiveDto> sensitive);
        IAsyncResult BeginSaveUserProfileSensitive(TpAuthentication authentication, List<UserProfileSensitiveDto> sensitive, AsyncCallback callback, object asyncState = null);
        List<UserProfileSensitiveDto> EndSaveUserProfileSensitive(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileDefaultsDto> SaveUserProfileDefaults(out TpFault fault, TpAuthentication authentication, List<UserProfileDefaultsDto> defaults);
        IAsyncResult BeginSaveUserProfileDefaults(TpAuthentication authentication, List<UserProfileDefaultsDto> defaults, AsyncCallback callback, object asyncState = null);
        List<UserProfileDefaultsDto> EndSaveUserProfileDefaults(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileDefaultsDto> LoadUserProfileDefaults(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        /// <summary>
        /// olderThanYears and the UserSearchDto filter are sent to the service as given.
        /// </summary>
        [OperationContract]
        List<UserDSGVOInfoDto> SearchUserProfilesToDelete(out TpFault fault, TpAuthentication authentication, int olderThanYears, UserSearchDto userSearchDto);
        IAsyncResult BeginSearchUserProfilesToDelete(TpAuthentication authentication, int olderThanYears, UserSearchDto userSearchDto, AsyncCallback callback, object asyncState = null);
        List<UserDSGVOInfoDto> EndSearchUserProfilesToDelete(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Despite the singular name, this takes a list of images and, like
        /// DeleteUserProfileDataOlderThan, returns its fault as the reply element "fault".
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault UploadProfileImage(TpAuthentication authentication, List<UserProfileImageDto> profileImages);
        IAsyncResult BeginUploadProfileImage(TpAuthentication authentication, List<UserProfileImageDto> profileImages, AsyncCallback callback, object asyncState = null);
        TpFault EndUploadProfileImage(IAsyncResult result);
        /// <summary>
        /// Has no matching OperationContract; it takes an array and puts years after the ids, and
        /// the client maps this onto DeleteUserProfileDataOlderThan.
        /// </summary>
        IAsyncResult BeginDeleteDSGVOData(TpAuthentication authentication, Guid[] userIds, int years, AsyncCallback callback, object asyncState = null);
        TpFault EndDeleteDSGVOData(IAsyncResult result);
    }

    /// <summary>
    /// Synchronous members forward straight to Channel; each async pair pairs a private delegate
    /// type with Begin and End methods built on it.
    /// </summary>
    public class UserProfileServiceClient : ClientBase<IUserProfileService>, IUserProfileService
    {
        /// <summary>
        /// Matches the (binding, address) arguments WcfServiceProvider passes through
        /// Activator.CreateInstance.
        /// </summary>
        public UserProfileServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public UserProfileRightsDto CreateNewUserProfile(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, out List<string> permissions) => Channel.CreateNewUserProfile(out fault, authentication, userName, copyFromUserId, teamId, departmentId, branchId, applicationKeys, directLogon, out permissions);
        /// <summary>
        /// Mirrors the operation's signature, including both out parameters, so the delegate's
        /// generated BeginInvoke and EndInvoke carry the same shape.
        /// </summary>
        private delegate UserProfileRightsDto CreateNewUserProfileCall(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, out List<string> permissions);
        /// <summary>
        /// The out arguments to BeginInvoke are discarded placeholders; the method group binds to
        /// the Channel read now, and the call runs later on a thread-pool thread.
        /// </summary>
        public IAsyncResult BeginCreateNewUserProfile(TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, AsyncCallback callback, object asyncState = null) => new CreateNewUserProfileCall(Channel.CreateNewUserProfile).BeginInvoke(out _, authentication, userName, copyFromUserId, teamId, departmentId, branchId, applicationKeys, directLogon, out _, callback, asyncState);
        /// <summary>
        /// Blocks until the call finishes, rethrows any exception the channel call raised, and
        /// fills fault and permissions from the delegate's out values.
        /// </summary>
        public UserProfileRightsDto EndCreateNewUserProfile(out TpFault fault, out List<string> permissions, IAsyncResult result) => ((CreateNewUserProfileCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, out permissions, result);
        public TpFault DeleteUserProfileDataOlderThan(TpAuthentication authentication, int olderThanYears, List<Guid> userIds) => Channel.DeleteUserProfileDataOlderThan(authentication, olderThanYears, userIds);
        public List<UserProfileImageDto> DownloadProfileImages(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds) => Channel.DownloadProfileImages(out fault, authentication, imageFormat, userIds);
        private delegate List<UserProfileImageDto> DownloadProfileImagesCall(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds);
        public IAsyncResult BeginDownloadProfileImages(TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds, AsyncCallback callback, object asyncState = null) => new DownloadProfileImagesCall(Channel.DownloadProfileImages).BeginInvoke(out _, authentication, imageFormat, userIds, callback, asyncState);
        public List<UserProfileImageDto> EndDownloadProfileImages(out TpFault fault, IAsyncResult result) => ((DownloadProfileImagesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileDetailsDto> LoadUserProfileDetails(out TpFault fault, TpAuthentication authentication, Guid[] userIds) => Channel.LoadUserProfileDetails(out fault, authentication, userIds);
        /// <summary>
        /// Adapts the List&lt;Guid&gt; of the async form to the array the operation takes; a null
        /// list throws here, on the worker thread, and the exception surfaces from
        /// EndLoadUserProfileDetails.
        /// </summary>
        private List<UserProfileDetailsDto> LoadUserProfileDetailsWithLists(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileDetails(out fault, authentication, userIds.ToArray());
        /// <summary>
        /// Uses the list shape of BeginLoadUserProfileDetails, not the array shape of the
        /// operation.
        /// </summary>
        private delegate List<UserProfileDetailsDto> LoadUserProfileDetailsCall(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        /// <summary>
        /// Binds the private wrapper rather than Channel, so Channel is read only when the wrapper
        /// runs on the worker thread.
        /// </summary>
        public IAsyncResult BeginLoadUserProfileDetails(TpAuthentication authentication, List<Guid> userIds, AsyncCallback callback, object asyncState = null) => new LoadUserProfileDetailsCall(LoadUserProfileDetailsWithLists).BeginInvoke(out _, authentication, userIds, callback, asyncState);
        public List<UserProfileDetailsDto> EndLoadUserProfileDetails(out TpFault fault, IAsyncResult result) => ((LoadUserProfileDetailsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileRightsDto> LoadUserProfileRights(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileRights(out fault, authentication, userIds);
        public List<UserProfileSensitiveDto> LoadUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileSensitive(out fault, authentication, userIds);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        /// <summary>
        /// Has only the out fault, so BeginSanity passes just one discard before callback and
        /// state.
        /// </summary>
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileRightsDto> SaveUserProfileRights(out TpFault fault, TpAuthentication authentication, List<UserProfileRightsDto> rights) => Channel.SaveUserProfileRights(out fault, authentication, rights);
        private delegate List<UserProfileRightsDto> SaveUserProfileRightsCall(out TpFault fault, TpAuthentication authentication, List<UserProfileRightsDto> rights);
        public IAsyncResult BeginSaveUserProfileRights(TpAuthentication authentication, List<UserProfileRightsDto> rights, AsyncCallback callback, object asyncState = null) => new SaveUserProfileRightsCall(Channel.SaveUserProfileRights).BeginInvoke(out _, authentication, rights, callback, asyncState);
        public List<UserProfileRightsDto> EndSaveUserProfileRights(out TpFault fault, IAsyncResult result) => ((SaveUserProfileRightsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileDetailsDto> SaveUserProfileDetails(out TpFault fault, TpAuthentication authentication, List<UserProfileDetailsDto> details) => Channel.SaveUserProfileDetails(out fault, authentication, details);
        private delegate List<UserProfileDetailsDto> SaveUserProfileDetailsCall(out TpFault fault, TpAuthentication authentication, List<UserProfileDetailsDto> details);
        public IAsyncResult BeginSaveUserProfileDetails(TpAuthentication authentication, List<UserProfileDetailsDto> details, AsyncCallback callback, object asyncState = null) => new SaveUserProfileDetailsCall(Channel.SaveUserProfileDetails).BeginInvoke(out _, authentication, details, callback, asyncState);
        public List<UserProfileDetailsDto> EndSaveUserProfileDetails(out TpFault fault, IAsyncResult result) => ((SaveUserProfileDetailsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileSensitiveDto> SaveUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<UserProfileSensitiveDto> sensitive) => Channel.SaveUserProfileSensitive(out fault, authentication, sensitive);
        private delegate List<UserProfileSensitiveDto> SaveUserProfileSensitiveCall(out TpFault fault, TpAuthentication authentication, List<UserProfileSensitiveDto> sensitive);
        public IAsyncResult BeginSaveUserProfileSensitive(TpAuthentication authentication, List<UserProfileSensitiveDto> sensitive, AsyncCallback callback, object asyncState = null) => new SaveUserProfileSensitiveCall(Channel.SaveUserProfileSensitive).BeginInvoke(out _, authentication, sensitive, callback, asyncState);
        public List<UserProfileSensitiveDto> EndSaveUserProfileSensitive(out TpFault fault, IAsyncResult result) => ((SaveUserProfileSensitiveCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileDefaultsDto> SaveUserProfileDefaults(out TpFault fault, TpAuthentication authentication, List<UserProfileDefaultsDto> defaults) => Channel.SaveUserProfileDefaults(out fault, authentication, defaults);
        private delegate List<UserProfileDefaultsDto> SaveUserProfileDefaultsCall(out TpFault fault, TpAuthentication authentication, List<UserProfileDefaultsDto> defaults);
        public IAsyncResult BeginSaveUserProfileDefaults(TpAuthentication authentication, List<UserProfileDefaultsDto> defaults, AsyncCallback callback, object asyncState = null) => new SaveUserProfileDefaultsCall(Channel.SaveUserProfileDefaults).BeginInvoke(out _, authentication, defaults, callback, asyncState);
        public List<UserProfileDefaultsDto> EndSaveUserProfileDefaults(out TpFault fault, IAsyncResult result) => ((SaveUserProfileDefaultsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileDefaultsDto> LoadUserProfileDefaults(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileDefaults(out fault, authentication, userIds);
        public List<UserDSGVOInfoDto> SearchUserProfilesToDelete(out TpFault fault, TpAuthentication authentication, int olderThanYears, UserSearchDto userSearchDto) => Channel.SearchUserProfilesToDelete(out fault, authentication, olderThanYears, userSearchDto);
        private delegate List<UserDSGVOInfoDto> SearchUserProfilesToDeleteCall(out TpFault fault, TpAuthentication authentication, int olderThanYears, UserSearchDto userSearchDto);
        public IAsyncResult BeginSearchUserProfilesToDelete(TpAuthentication authentication, int olderThanYears, UserSearchDto userSearchDto, AsyncCallback callback, object asyncState = null) => new SearchUserProfilesToDeleteCall(Channel.SearchUserProfilesToDelete).BeginInvoke(out _, authentication, olderThanYears, userSearchDto, callback, asyncState);
        public List<UserDSGVOInfoDto> EndSearchUserProfilesToDelete(out TpFault fault, IAsyncResult result) => ((SearchUserProfilesToDeleteCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault UploadProfileImage(TpAuthentication authentication, List<UserProfileImageDto> profileImages) => Channel.UploadProfileImage(authentication, profileImages);
        /// <summary>
        /// Has no out parameter, so the fault comes back only as EndInvoke's return value.
        /// </summary>
        private delegate TpFault UploadProfileImageCall(TpAuthentication authentication, List<UserProfileImageDto> profileImages);
        /// <summary>
        /// No discards are needed, since the delegate declares no out parameters.
        /// </summary>
        public IAsyncResult BeginUploadProfileImage(TpAuthentication authentication, List<UserProfileImageDto> profileImages, AsyncCallback callback, object asyncState = null) => new UploadProfileImageCall(Channel.UploadProfileImage).BeginInvoke(authentication, profileImages, callback, asyncState);
        public TpFault EndUploadProfileImage(IAsyncResult result) => ((UploadProfileImageCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        /// <summary>
        /// Converts the array with LINQ ToList and swaps the argument order. Example: ids {a, b}
        /// and years 3 become DeleteUserProfileDataOlderThan(authentication, 3, [a, b]). A null
        /// array throws from ToList, and the exception surfaces in EndDeleteDSGVOData.
        /// </summary>
        private TpFault DeleteDSGVOData(TpAuthentication authentication, Guid[] userIds, int years) => Channel.DeleteUserProfileDataOlderThan(authentication, years, userIds.ToList());
        private delegate TpFault DeleteDSGVODataCall(TpAuthentication authentication, Guid[] userIds, int years);
        /// <summary>
        /// Like BeginLoadUserProfileDetails, it binds a private wrapper, so Channel is read when
        /// the call runs.
        /// </summary>
        public IAsyncResult BeginDeleteDSGVOData(TpAuthentication authentication, Guid[] userIds, int years, AsyncCallback callback, object asyncState = null) => new DeleteDSGVODataCall(DeleteDSGVOData).BeginInvoke(authentication, userIds, years, callback, asyncState);
        /// <summary>
        /// The cast succeeds only for a result from BeginDeleteDSGVOData; EndInvoke returns the
        /// fault of DeleteUserProfileDataOlderThan.
        /// </summary>
        public TpFault EndDeleteDSGVOData(IAsyncResult result) => ((DeleteDSGVODataCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
