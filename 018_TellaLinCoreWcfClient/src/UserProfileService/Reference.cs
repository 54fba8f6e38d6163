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
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IUserProfileService : ICommunicationObject
    {
        [OperationContract]
        UserProfileRightsDto CreateNewUserProfile(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, out List<string> permissions);
        IAsyncResult BeginCreateNewUserProfile(TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, AsyncCallback callback, object asyncState = null);
        UserProfileRightsDto EndCreateNewUserProfile(out TpFault fault, out List<string> permissions, IAsyncResult result);
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault DeleteUserProfileDataOlderThan(TpAuthentication authentication, int olderThanYears, List<Guid> userIds);
        [OperationContract]
        List<UserProfileImageDto> DownloadProfileImages(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds);
        IAsyncResult BeginDownloadProfileImages(TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds, AsyncCallback callback, object asyncState = null);
        List<UserProfileImageDto> EndDownloadProfileImages(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileDetailsDto> LoadUserProfileDetails(out TpFault fault, TpAuthentication authentication, Guid[] userIds);
        IAsyncResult BeginLoadUserProfileDetails(TpAuthentication authentication, List<Guid> userIds, AsyncCallback callback, object asyncState = null);
        List<UserProfileDetailsDto> EndLoadUserProfileDetails(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileRightsDto> LoadUserProfileRights(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        [OperationContract]
        List<UserProfileSensitiveDto> LoadUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserProfileRightsDto> SaveUserProfileRights(out TpFault fault, TpAuthentication authentication, List<UserProfileRightsDto> rights);
        IAsyncResult BeginDeleteDSGVOData(TpAuthentication authentication, Guid[] userIds, int years, AsyncCallback callback, object asyncState = null);
        TpFault EndDeleteDSGVOData(IAsyncResult result);
    }

    public class UserProfileServiceClient : ClientBase<IUserProfileService>, IUserProfileService
    {
        public UserProfileServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public UserProfileRightsDto CreateNewUserProfile(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, out List<string> permissions) => Channel.CreateNewUserProfile(out fault, authentication, userName, copyFromUserId, teamId, departmentId, branchId, applicationKeys, directLogon, out permissions);
        private delegate UserProfileRightsDto CreateNewUserProfileCall(out TpFault fault, TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, out List<string> permissions);
        public IAsyncResult BeginCreateNewUserProfile(TpAuthentication authentication, string userName, Guid? copyFromUserId, Guid? teamId, Guid? departmentId, Guid? branchId, List<string> applicationKeys, bool directLogon, AsyncCallback callback, object asyncState = null) => new CreateNewUserProfileCall(Channel.CreateNewUserProfile).BeginInvoke(out _, authentication, userName, copyFromUserId, teamId, departmentId, branchId, applicationKeys, directLogon, out _, callback, asyncState);
        public UserProfileRightsDto EndCreateNewUserProfile(out TpFault fault, out List<string> permissions, IAsyncResult result) => ((CreateNewUserProfileCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, out permissions, result);
        public TpFault DeleteUserProfileDataOlderThan(TpAuthentication authentication, int olderThanYears, List<Guid> userIds) => Channel.DeleteUserProfileDataOlderThan(authentication, olderThanYears, userIds);
        public List<UserProfileImageDto> DownloadProfileImages(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds) => Channel.DownloadProfileImages(out fault, authentication, imageFormat, userIds);
        private delegate List<UserProfileImageDto> DownloadProfileImagesCall(out TpFault fault, TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds);
        public IAsyncResult BeginDownloadProfileImages(TpAuthentication authentication, ImageFormat imageFormat, List<Guid> userIds, AsyncCallback callback, object asyncState = null) => new DownloadProfileImagesCall(Channel.DownloadProfileImages).BeginInvoke(out _, authentication, imageFormat, userIds, callback, asyncState);
        public List<UserProfileImageDto> EndDownloadProfileImages(out TpFault fault, IAsyncResult result) => ((DownloadProfileImagesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileDetailsDto> LoadUserProfileDetails(out TpFault fault, TpAuthentication authentication, Guid[] userIds) => Channel.LoadUserProfileDetails(out fault, authentication, userIds);
        private List<UserProfileDetailsDto> LoadUserProfileDetailsWithLists(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileDetails(out fault, authentication, userIds.ToArray());
        private delegate List<UserProfileDetailsDto> LoadUserProfileDetailsCall(out TpFault fault, TpAuthentication authentication, List<Guid> userIds);
        public IAsyncResult BeginLoadUserProfileDetails(TpAuthentication authentication, List<Guid> userIds, AsyncCallback callback, object asyncState = null) => new LoadUserProfileDetailsCall(LoadUserProfileDetailsWithLists).BeginInvoke(out _, authentication, userIds, callback, asyncState);
        public List<UserProfileDetailsDto> EndLoadUserProfileDetails(out TpFault fault, IAsyncResult result) => ((LoadUserProfileDetailsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileRightsDto> LoadUserProfileRights(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileRights(out fault, authentication, userIds);
        public List<UserProfileSensitiveDto> LoadUserProfileSensitive(out TpFault fault, TpAuthentication authentication, List<Guid> userIds) => Channel.LoadUserProfileSensitive(out fault, authentication, userIds);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserProfileRightsDto> SaveUserProfileRights(out TpFault fault, TpAuthentication authentication, List<UserProfileRightsDto> rights) => Channel.SaveUserProfileRights(out fault, authentication, rights);
        private TpFault DeleteDSGVOData(TpAuthentication authentication, Guid[] userIds, int years) => Channel.DeleteUserProfileDataOlderThan(authentication, years, userIds.ToList());
        private delegate TpFault DeleteDSGVODataCall(TpAuthentication authentication, Guid[] userIds, int years);
        public IAsyncResult BeginDeleteDSGVOData(TpAuthentication authentication, Guid[] userIds, int years, AsyncCallback callback, object asyncState = null) => new DeleteDSGVODataCall(DeleteDSGVOData).BeginInvoke(authentication, userIds, years, callback, asyncState);
        public TpFault EndDeleteDSGVOData(IAsyncResult result) => ((DeleteDSGVODataCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
