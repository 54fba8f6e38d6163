/*
 * WCF client proxy for user-group operations: deleting groups, saving members, loading, saving and
 * searching groups, and searching leading users and group assignments. The interface marks the
 * wire operations with OperationContract and declares additional Begin/End pairs that are not
 * themselves operations. The client class forwards synchronous calls to the ClientBase channel. It
 * implements each Begin/End pair by invoking the synchronous channel method through a private
 * delegate: BeginInvoke starts it on a thread-pool thread, and EndInvoke, reached through
 * AsyncResult.AsyncDelegate, waits for it and hands back the result and fault. LoadUserGroup and
 * SearchLeadingUsers are synchronous only.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Enums.Groups;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.UserGroupService
{
    /// <summary>
    /// These known types are registered with the serializer so they can be carried where a declared
    /// type is expected in a message.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IUserGroupService : ICommunicationObject
    {
        /// <summary>
        /// The TpFault return is serialized under the name fault rather than the default operation
        /// name followed by Result.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault DeleteUserGroups(TpAuthentication authentication, List<Guid> userGroupIds);
        /// <summary>
        /// Declared without OperationContract, so it is not a wire operation; the client builds it
        /// from DeleteUserGroups.
        /// </summary>
        IAsyncResult BeginDeleteUserGroups(TpAuthentication authentication, List<Guid> userGroupIds, AsyncCallback callback, object asyncState = null);
        TpFault EndDeleteUserGroups(IAsyncResult result);
        /// <summary>
        /// Sends all member changes as one list in a single request, with one TpFault for the whole
        /// batch.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault SaveMembers(TpAuthentication authentication, List<UserGroupSaveMemberDto> members);
        IAsyncResult BeginSaveMembers(TpAuthentication authentication, List<UserGroupSaveMemberDto> members, AsyncCallback callback, object asyncState = null);
        TpFault EndSaveMembers(IAsyncResult result);
        /// <summary>
        /// Synchronous only; fault is written from the reply together with the loaded group.
        /// </summary>
        [OperationContract]
        UserGroupDto LoadUserGroup(out TpFault fault, TpAuthentication authentication, Guid groupId);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Returns a UserGroupDto from the service, so callers work with the returned group rather
        /// than the one they sent.
        /// </summary>
        [OperationContract]
        UserGroupDto SaveUserGroup(out TpFault fault, TpAuthentication authentication, UserGroupDto userGroup);
        IAsyncResult BeginSaveUserGroup(TpAuthentication authentication, UserGroupDto userGroup, AsyncCallback callback, object asyncState = null);
        UserGroupDto EndSaveUserGroup(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserGroupDto> SearchCoveredUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);
        IAsyncResult BeginSearchCoveredUserGroups(TpAuthentication authentication, UserGroupSearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<UserGroupDto> EndSearchCoveredUserGroups(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<LeadingUserDto> SearchLeadingUsers(out TpFault fault, TpAuthentication authentication, LeadingUserSearchDto searchDto);
        /// <summary>
        /// The GroupType value is sent along with the user search criteria as a separate parameter.
        /// </summary>
        [OperationContract]
        List<UserGroupAssignmentDto> SearchUserGroupAssignments(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType);
        IAsyncResult BeginSearchUserGroupAssignments(TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType, AsyncCallback callback, object asyncState = null);
        List<UserGroupAssignmentDto> EndSearchUserGroupAssignments(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<UserGroupDto> SearchUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);
        IAsyncResult BeginSearchUserGroups(TpAuthentication authentication, UserGroupSearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<UserGroupDto> EndSearchUserGroups(out TpFault fault, IAsyncResult result);
    }

    /// <summary>
    /// Keeps no fields; connection lifetime and state belong to ClientBase and its Channel.
    /// </summary>
    public class UserGroupServiceClient : ClientBase<IUserGroupService>, IUserGroupService
    {
        /// <summary>
        /// Binding and address are passed to ClientBase, so this client is configured entirely in
        /// code.
        /// </summary>
        public UserGroupServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Direct forward; a communication failure is thrown, while a service-side problem is
        /// returned as the TpFault.
        /// </summary>
        public TpFault DeleteUserGroups(TpAuthentication authentication, List<Guid> userGroupIds) => Channel.DeleteUserGroups(authentication, userGroupIds);
        /// <summary>
        /// Matches the channel signature so the generated BeginInvoke and EndInvoke line up with
        /// DeleteUserGroups.
        /// </summary>
        private delegate TpFault DeleteUserGroupsCall(TpAuthentication authentication, List<Guid> userGroupIds);
        /// <summary>
        /// Starts DeleteUserGroups on a thread-pool thread and returns immediately. The
        /// userGroupIds list is read when the request is serialized, so it should stay unchanged
        /// until the call ends.
        /// </summary>
        public IAsyncResult BeginDeleteUserGroups(TpAuthentication authentication, List<Guid> userGroupIds, AsyncCallback callback, object asyncState = null) => new DeleteUserGroupsCall(Channel.DeleteUserGroups).BeginInvoke(authentication, userGroupIds, callback, asyncState);
        /// <summary>
        /// The cast only succeeds for an IAsyncResult from BeginDeleteUserGroups. EndInvoke blocks
        /// until completion and rethrows any exception from the channel.
        /// </summary>
        public TpFault EndDeleteUserGroups(IAsyncResult result) => ((DeleteUserGroupsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault SaveMembers(TpAuthentication authentication, List<UserGroupSaveMemberDto> members) => Channel.SaveMembers(authentication, members);
        private delegate TpFault SaveMembersCall(TpAuthentication authentication, List<UserGroupSaveMemberDto> members);
        public IAsyncResult BeginSaveMembers(TpAuthentication authentication, List<UserGroupSaveMemberDto> members, AsyncCallback callback, object asyncState = null) => new SaveMembersCall(Channel.SaveMembers).BeginInvoke(authentication, members, callback, asyncState);
        /// <summary>
        /// With no out parameters, EndInvoke needs only the IAsyncResult and yields the fault as
        /// its return value.
        /// </summary>
        public TpFault EndSaveMembers(IAsyncResult result) => ((SaveMembersCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public UserGroupDto LoadUserGroup(out TpFault fault, TpAuthentication authentication, Guid groupId) => Channel.LoadUserGroup(out fault, authentication, groupId);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Sanity has no inputs; BeginInvoke gets the discarded fault slot, the callback and the
        /// state.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public UserGroupDto SaveUserGroup(out TpFault fault, TpAuthentication authentication, UserGroupDto userGroup) => Channel.SaveUserGroup(out fault, authentication, userGroup);
        private delegate UserGroupDto SaveUserGroupCall(out TpFault fault, TpAuthentication authentication, UserGroupDto userGroup);
        /// <summary>
        /// The discard fills the delegate's leading out fault slot; the real fault comes from
        /// EndSaveUserGroup.
        /// </summary>
        public IAsyncResult BeginSaveUserGroup(TpAuthentication authentication, UserGroupDto userGroup, AsyncCallback callback, object asyncState = null) => new SaveUserGroupCall(Channel.SaveUserGroup).BeginInvoke(out _, authentication, userGroup, callback, asyncState);
        /// <summary>
        /// EndInvoke writes fault and returns the saved group from the same channel call.
        /// </summary>
        public UserGroupDto EndSaveUserGroup(out TpFault fault, IAsyncResult result) => ((SaveUserGroupCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserGroupDto> SearchCoveredUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto) => Channel.SearchCoveredUserGroups(out fault, authentication, searchDto);
        private delegate List<UserGroupDto> SearchCoveredUserGroupsCall(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);
        public IAsyncResult BeginSearchCoveredUserGroups(TpAuthentication authentication, UserGroupSearchDto searchDto, AsyncCallback callback, object asyncState = null) => new SearchCoveredUserGroupsCall(Channel.SearchCoveredUserGroups).BeginInvoke(out _, authentication, searchDto, callback, asyncState);
        public List<UserGroupDto> EndSearchCoveredUserGroups(out TpFault fault, IAsyncResult result) => ((SearchCoveredUserGroupsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Both of these forward synchronously; SearchLeadingUsers has no asynchronous pair.
        /// </summary>
        public List<LeadingUserDto> SearchLeadingUsers(out TpFault fault, TpAuthentication authentication, LeadingUserSearchDto searchDto) => Channel.SearchLeadingUsers(out fault, authentication, searchDto);
        public List<UserGroupAssignmentDto> SearchUserGroupAssignments(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType) => Channel.SearchUserGroupAssignments(out fault, authentication, searchDto, groupType);
        private delegate List<UserGroupAssignmentDto> SearchUserGroupAssignmentsCall(out TpFault fault, TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType);
        /// <summary>
        /// groupType is passed through after searchDto in the same order as the delegate signature.
        /// </summary>
        public IAsyncResult BeginSearchUserGroupAssignments(TpAuthentication authentication, UserSearchDto searchDto, GroupType groupType, AsyncCallback callback, object asyncState = null) => new SearchUserGroupAssignmentsCall(Channel.SearchUserGroupAssignments).BeginInvoke(out _, authentication, searchDto, groupType, callback, asyncState);
        /// <summary>
        /// Returns the assignments and writes fault, once the call started by
        /// BeginSearchUserGroupAssignments has finished.
        /// </summary>
        public List<UserGroupAssignmentDto> EndSearchUserGroupAssignments(out TpFault fault, IAsyncResult result) => ((SearchUserGroupAssignmentsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<UserGroupDto> SearchUserGroups(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto) => Channel.SearchUserGroups(out fault, authentication, searchDto);
        private delegate List<UserGroupDto> SearchUserGroupsCall(out TpFault fault, TpAuthentication authentication, UserGroupSearchDto searchDto);
        /// <summary>
        /// Same shape as BeginSearchCoveredUserGroups but bound to a separate delegate type. An
        /// IAsyncResult from one cannot be finished by the other's End method.
        /// </summary>
        public IAsyncResult BeginSearchUserGroups(TpAuthentication authentication, UserGroupSearchDto searchDto, AsyncCallback callback, object asyncState = null) => new SearchUserGroupsCall(Channel.SearchUserGroups).BeginInvoke(out _, authentication, searchDto, callback, asyncState);
        /// <summary>
        /// Blocks until the search completes, then returns the groups and the fault.
        /// </summary>
        public List<UserGroupDto> EndSearchUserGroups(out TpFault fault, IAsyncResult result) => ((SearchUserGroupsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
    }
}
