/*
 * Client-side contract and proxy for the project service. It covers creating, loading, saving and
 * searching projects, importing projects, tasks and user relations, marking projects done, setting
 * their life cycle, and reading project users and total times. Each synchronous method forwards
 * straight to the WCF channel and reports service errors as a TpFault, either in an out parameter
 * or as the return value. Most operations have a Begin/End pair, built locally and never sent over
 * the wire. Begin wraps the synchronous channel call in a private delegate and starts it with
 * BeginInvoke. End recovers that delegate from the returned AsyncResult and calls EndInvoke. An
 * IAsyncResult passed to the wrong End throws InvalidCastException.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Enums.Projects;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.ProjectService
{
    /// <summary>
    /// These known types let the serializer accept the listed concrete types when they arrive in
    /// place of a declared base type.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IProjectService : ICommunicationObject
    {
        /// <summary>
        /// parentProjectId is nullable, so null is sent as a missing parent id.
        /// </summary>
        [OperationContract]
        ProjectDto CreateProject(out TpFault fault, TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId);
        IAsyncResult BeginCreateProject(TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId, AsyncCallback callback, object asyncState = null);
        ProjectDto EndCreateProject(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Returns the relations matching searchDto, along with the fault as an out value.
        /// </summary>
        [OperationContract]
        List<ProjectUserRelationDto> ExportProjectUserRelations(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);
        IAsyncResult BeginExportProjectUserRelations(TpAuthentication authentication, ProjectSearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<ProjectUserRelationDto> EndExportProjectUserRelations(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// This operation has no Begin/End pair, and neither do GetTotalProjectTimes and
        /// SearchReportingProjects. Only synchronous calls are possible for them.
        /// </summary>
        [OperationContract]
        List<ProjectUserDto> GetProjectUsers(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds);
        /// <summary>
        /// Takes two id lists, projects and users, in that order, and passes both to the service
        /// unchanged.
        /// </summary>
        [OperationContract]
        List<ProjectTimeDto> GetTotalProjectTimes(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds, List<Guid> userIds);
        /// <summary>
        /// The fault is the return value, and without a MessageParameter attribute the reply
        /// carries it under the default return name.
        /// </summary>
        [OperationContract]
        TpFault ImportProjectTasks(TpAuthentication authentication, List<ProjectTaskDto> tasks);
        IAsyncResult BeginImportProjectTasks(TpAuthentication authentication, List<ProjectTaskDto> tasks, AsyncCallback callback, object asyncState = null);
        TpFault EndImportProjectTasks(IAsyncResult result);
        [OperationContract]
        TpFault ImportProjectUserRelations(TpAuthentication authentication, List<ProjectUserRelationDto> relations);
        IAsyncResult BeginImportProjectUserRelations(TpAuthentication authentication, List<ProjectUserRelationDto> relations, AsyncCallback callback, object asyncState = null);
        TpFault EndImportProjectUserRelations(IAsyncResult result);
        [OperationContract]
        TpFault ImportProjects(TpAuthentication authentication, List<ProjectDto> projects);
        IAsyncResult BeginImportProjects(TpAuthentication authentication, List<ProjectDto> projects, AsyncCallback callback, object asyncState = null);
        TpFault EndImportProjects(IAsyncResult result);
        [OperationContract]
        ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId);
        IAsyncResult BeginLoadProject(TpAuthentication authentication, Guid projectId, AsyncCallback callback, object asyncState = null);
        ProjectDto EndLoadProject(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Takes a batch of project ids and returns one fault for the whole call, not one per
        /// project.
        /// </summary>
        [OperationContract]
        TpFault MarkProjectsAsDone(TpAuthentication authentication, List<Guid> projectIds);
        IAsyncResult BeginMarkProjectsAsDone(TpAuthentication authentication, List<Guid> projectIds, AsyncCallback callback, object asyncState = null);
        TpFault EndMarkProjectsAsDone(IAsyncResult result);
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        [OperationContract]
        ProjectDto SaveProject(out TpFault fault, TpAuthentication authentication, ProjectDto project);
        IAsyncResult BeginSaveProject(TpAuthentication authentication, ProjectDto project, AsyncCallback callback, object asyncState = null);
        ProjectDto EndSaveProject(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The active, authorized, plain and reporting searches share the same DTO type and fault
        /// pattern. Which projects each one returns is decided by the service.
        /// </summary>
        [OperationContract]
        List<ProjectDto> SearchActiveProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria);
        IAsyncResult BeginSearchActiveProjects(TpAuthentication authentication, ProjectSearchDto searchCriteria, AsyncCallback callback, object asyncState = null);
        List<ProjectDto> EndSearchActiveProjects(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<ProjectDto> SearchAuthorizedProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);
        IAsyncResult BeginSearchAuthorizedProjects(TpAuthentication authentication, ProjectSearchDto searchDto, AsyncCallback callback, object asyncState = null);
        List<ProjectDto> EndSearchAuthorizedProjects(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria);
        IAsyncResult BeginSearchProjects(TpAuthentication authentication, ProjectSearchDto searchCriteria, AsyncCallback callback, object asyncState = null);
        List<ProjectDto> EndSearchProjects(out TpFault fault, IAsyncResult result);
        [OperationContract]
        List<ProjectDto> SearchReportingProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);
        /// <summary>
        /// The one life cycle value applies to every id in projectIds.
        /// </summary>
        [OperationContract]
        TpFault SetProjectLifeCycle(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle);
        IAsyncResult BeginSetProjectLifeCycle(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle, AsyncCallback callback, object asyncState = null);
        TpFault EndSetProjectLifeCycle(IAsyncResult result);
    }

    /// <summary>
    /// Implements every contract member. Each synchronous method is a one-line forward to Channel,
    /// and each asynchronous pair is backed by a private delegate with the same signature.
    /// </summary>
    public class ProjectServiceClient : ClientBase<IProjectService>, IProjectService
    {
        /// <summary>
        /// The binding and address come from the caller, so this client reads no endpoint from
        /// configuration.
        /// </summary>
        public ProjectServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public ProjectDto CreateProject(out TpFault fault, TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId) => Channel.CreateProject(out fault, authentication, projectName, projectDescription, projectCode, parentProjectId);
        /// <summary>
        /// Mirrors CreateProject exactly, including the nullable parent id and the out fault, so
        /// EndInvoke can return both result and fault.
        /// </summary>
        private delegate ProjectDto CreateProjectCall(out TpFault fault, TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId);
        /// <summary>
        /// Starts CreateProject on a thread-pool thread, and the callback runs there when it
        /// completes. The out fault is discarded because it only exists after the call and is
        /// returned by EndCreateProject.
        /// </summary>
        public IAsyncResult BeginCreateProject(TpAuthentication authentication, string projectName, string projectDescription, string projectCode, Guid? parentProjectId, AsyncCallback callback, object asyncState = null) => new CreateProjectCall(Channel.CreateProject).BeginInvoke(out _, authentication, projectName, projectDescription, projectCode, parentProjectId, callback, asyncState);
        /// <summary>
        /// EndInvoke blocks until the call finishes and rethrows any exception the channel raised.
        /// It should be called once for each BeginCreateProject.
        /// </summary>
        public ProjectDto EndCreateProject(out TpFault fault, IAsyncResult result) => ((CreateProjectCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<ProjectUserRelationDto> ExportProjectUserRelations(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto) => Channel.ExportProjectUserRelations(out fault, authentication, searchDto);
        private delegate List<ProjectUserRelationDto> ExportProjectUserRelationsCall(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);
        /// <summary>
        /// Works the same way as BeginCreateProject: the fault is discarded here and recovered in
        /// the End method.
        /// </summary>
        public IAsyncResult BeginExportProjectUserRelations(TpAuthentication authentication, ProjectSearchDto searchDto, AsyncCallback callback, object asyncState = null) => new ExportProjectUserRelationsCall(Channel.ExportProjectUserRelations).BeginInvoke(out _, authentication, searchDto, callback, asyncState);
        public List<ProjectUserRelationDto> EndExportProjectUserRelations(out TpFault fault, IAsyncResult result) => ((ExportProjectUserRelationsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Synchronous only. This forwards the id list unchanged.
        /// </summary>
        public List<ProjectUserDto> GetProjectUsers(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds) => Channel.GetProjectUsers(out fault, authentication, projectIds);
        /// <summary>
        /// Synchronous only. Both id lists are passed through as given.
        /// </summary>
        public List<ProjectTimeDto> GetTotalProjectTimes(out TpFault fault, TpAuthentication authentication, List<Guid> projectIds, List<Guid> userIds) => Channel.GetTotalProjectTimes(out fault, authentication, projectIds, userIds);
        public TpFault ImportProjectTasks(TpAuthentication authentication, List<ProjectTaskDto> tasks) => Channel.ImportProjectTasks(authentication, tasks);
        /// <summary>
        /// This delegate has no out parameter because ImportProjectTasks returns its fault as the
        /// value. Its EndInvoke therefore takes only the IAsyncResult.
        /// </summary>
        private delegate TpFault ImportProjectTasksCall(TpAuthentication authentication, List<ProjectTaskDto> tasks);
        /// <summary>
        /// Since there is no out value to discard, BeginInvoke receives just the payload, callback
        /// and state.
        /// </summary>
        public IAsyncResult BeginImportProjectTasks(TpAuthentication authentication, List<ProjectTaskDto> tasks, AsyncCallback callback, object asyncState = null) => new ImportProjectTasksCall(Channel.ImportProjectTasks).BeginInvoke(authentication, tasks, callback, asyncState);
        /// <summary>
        /// The TpFault from the worker thread is the EndInvoke return value. Only a result from
        /// BeginImportProjectTasks passes the delegate cast.
        /// </summary>
        public TpFault EndImportProjectTasks(IAsyncResult result) => ((ImportProjectTasksCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault ImportProjectUserRelations(TpAuthentication authentication, List<ProjectUserRelationDto> relations) => Channel.ImportProjectUserRelations(authentication, relations);
        /// <summary>
        /// Same fault-as-return shape as the task import, so there is no out argument.
        /// </summary>
        private delegate TpFault ImportProjectUserRelationsCall(TpAuthentication authentication, List<ProjectUserRelationDto> relations);
        /// <summary>
        /// The relations list is handed to the worker thread as is. Changing it before the call is
        /// serialized changes what is sent.
        /// </summary>
        public IAsyncResult BeginImportProjectUserRelations(TpAuthentication authentication, List<ProjectUserRelationDto> relations, AsyncCallback callback, object asyncState = null) => new ImportProjectUserRelationsCall(Channel.ImportProjectUserRelations).BeginInvoke(authentication, relations, callback, asyncState);
        public TpFault EndImportProjectUserRelations(IAsyncResult result) => ((ImportProjectUserRelationsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        /// <summary>
        /// The synchronous import returns the fault directly, so a non-null value is the only sign
        /// of an error.
        /// </summary>
        public TpFault ImportProjects(TpAuthentication authentication, List<ProjectDto> projects) => Channel.ImportProjects(authentication, projects);
        private delegate TpFault ImportProjectsCall(TpAuthentication authentication, List<ProjectDto> projects);
        /// <summary>
        /// Works like the other import Begin methods: only payload, callback and state go to
        /// BeginInvoke.
        /// </summary>
        public IAsyncResult BeginImportProjects(TpAuthentication authentication, List<ProjectDto> projects, AsyncCallback callback, object asyncState = null) => new ImportProjectsCall(Channel.ImportProjects).BeginInvoke(authentication, projects, callback, asyncState);
        public TpFault EndImportProjects(IAsyncResult result) => ((ImportProjectsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        /// <summary>
        /// The Guid is passed through unchanged. Whether the project exists is decided by the
        /// service.
        /// </summary>
        public ProjectDto LoadProject(out TpFault fault, TpAuthentication authentication, Guid projectId) => Channel.LoadProject(out fault, authentication, projectId);
        private delegate ProjectDto LoadProjectCall(out TpFault fault, TpAuthentication authentication, Guid projectId);
        /// <summary>
        /// The out fault is discarded at Begin and returned by EndLoadProject.
        /// </summary>
        public IAsyncResult BeginLoadProject(TpAuthentication authentication, Guid projectId, AsyncCallback callback, object asyncState = null) => new LoadProjectCall(Channel.LoadProject).BeginInvoke(out _, authentication, projectId, callback, asyncState);
        /// <summary>
        /// Only an IAsyncResult from BeginLoadProject fits the LoadProjectCall cast.
        /// </summary>
        public ProjectDto EndLoadProject(out TpFault fault, IAsyncResult result) => ((LoadProjectCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault MarkProjectsAsDone(TpAuthentication authentication, List<Guid> projectIds) => Channel.MarkProjectsAsDone(authentication, projectIds);
        /// <summary>
        /// The batch call returns its fault as the value, so this delegate takes no out parameter.
        /// </summary>
        private delegate TpFault MarkProjectsAsDoneCall(TpAuthentication authentication, List<Guid> projectIds);
        public IAsyncResult BeginMarkProjectsAsDone(TpAuthentication authentication, List<Guid> projectIds, AsyncCallback callback, object asyncState = null) => new MarkProjectsAsDoneCall(Channel.MarkProjectsAsDone).BeginInvoke(authentication, projectIds, callback, asyncState);
        /// <summary>
        /// EndInvoke returns the TpFault directly. An exception thrown by the channel call is
        /// rethrown here.
        /// </summary>
        public TpFault EndMarkProjectsAsDone(IAsyncResult result) => ((MarkProjectsAsDoneCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        /// <summary>
        /// Sanity takes no arguments besides the out fault, so the delegate has only that.
        /// </summary>
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Only the fault discard, callback and state reach BeginInvoke.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// The project is sent and a ProjectDto is returned. The returned object, not the argument,
        /// holds the service's version.
        /// </summary>
        public ProjectDto SaveProject(out TpFault fault, TpAuthentication authentication, ProjectDto project) => Channel.SaveProject(out fault, authentication, project);
        private delegate ProjectDto SaveProjectCall(out TpFault fault, TpAuthentication authentication, ProjectDto project);
        /// <summary>
        /// The out fault is discarded here and retrieved in EndSaveProject along with the saved
        /// project.
        /// </summary>
        public IAsyncResult BeginSaveProject(TpAuthentication authentication, ProjectDto project, AsyncCallback callback, object asyncState = null) => new SaveProjectCall(Channel.SaveProject).BeginInvoke(out _, authentication, project, callback, asyncState);
        public ProjectDto EndSaveProject(out TpFault fault, IAsyncResult result) => ((SaveProjectCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Returns the matching projects, with the fault as an out value.
        /// </summary>
        public List<ProjectDto> SearchActiveProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria) => Channel.SearchActiveProjects(out fault, authentication, searchCriteria);
        private delegate List<ProjectDto> SearchActiveProjectsCall(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria);
        /// <summary>
        /// The search runs on a thread-pool thread. End returns the list and the fault together.
        /// </summary>
        public IAsyncResult BeginSearchActiveProjects(TpAuthentication authentication, ProjectSearchDto searchCriteria, AsyncCallback callback, object asyncState = null) => new SearchActiveProjectsCall(Channel.SearchActiveProjects).BeginInvoke(out _, authentication, searchCriteria, callback, asyncState);
        public List<ProjectDto> EndSearchActiveProjects(out TpFault fault, IAsyncResult result) => ((SearchActiveProjectsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<ProjectDto> SearchAuthorizedProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto) => Channel.SearchAuthorizedProjects(out fault, authentication, searchDto);
        private delegate List<ProjectDto> SearchAuthorizedProjectsCall(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto);
        /// <summary>
        /// Works like BeginSearchActiveProjects, with searchDto as the only payload besides
        /// authentication.
        /// </summary>
        public IAsyncResult BeginSearchAuthorizedProjects(TpAuthentication authentication, ProjectSearchDto searchDto, AsyncCallback callback, object asyncState = null) => new SearchAuthorizedProjectsCall(Channel.SearchAuthorizedProjects).BeginInvoke(out _, authentication, searchDto, callback, asyncState);
        public List<ProjectDto> EndSearchAuthorizedProjects(out TpFault fault, IAsyncResult result) => ((SearchAuthorizedProjectsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<ProjectDto> SearchProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria) => Channel.SearchProjects(out fault, authentication, searchCriteria);
        private delegate List<ProjectDto> SearchProjectsCall(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchCriteria);
        /// <summary>
        /// The fault is discarded at Begin and read back through EndSearchProjects.
        /// </summary>
        public IAsyncResult BeginSearchProjects(TpAuthentication authentication, ProjectSearchDto searchCriteria, AsyncCallback callback, object asyncState = null) => new SearchProjectsCall(Channel.SearchProjects).BeginInvoke(out _, authentication, searchCriteria, callback, asyncState);
        public List<ProjectDto> EndSearchProjects(out TpFault fault, IAsyncResult result) => ((SearchProjectsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// Synchronous only. The reporting search has no Begin/End pair.
        /// </summary>
        public List<ProjectDto> SearchReportingProjects(out TpFault fault, TpAuthentication authentication, ProjectSearchDto searchDto) => Channel.SearchReportingProjects(out fault, authentication, searchDto);
        public TpFault SetProjectLifeCycle(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle) => Channel.SetProjectLifeCycle(authentication, projectIds, lifeCycle);
        /// <summary>
        /// Returns the fault as its value, so the delegate passes ids, life cycle and
        /// authentication with no out argument.
        /// </summary>
        private delegate TpFault SetProjectLifeCycleCall(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle);
        public IAsyncResult BeginSetProjectLifeCycle(TpAuthentication authentication, List<Guid> projectIds, ProjectLifeCycle lifeCycle, AsyncCallback callback, object asyncState = null) => new SetProjectLifeCycleCall(Channel.SetProjectLifeCycle).BeginInvoke(authentication, projectIds, lifeCycle, callback, asyncState);
        /// <summary>
        /// Only an IAsyncResult from BeginSetProjectLifeCycle passes the cast. EndInvoke waits for
        /// the call and returns its fault.
        /// </summary>
        public TpFault EndSetProjectLifeCycle(IAsyncResult result) => ((SetProjectLifeCycleCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
    }
}
