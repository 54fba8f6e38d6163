// Message contracts of the cloud sync service that the generated proxy names but does not contain,
// shaped like the generated ones in Reference.cs.
namespace TpCloudSync
{
    using System.ServiceModel;

    [MessageContract(WrapperName = "PushTimeEntries2Response", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PushTimeEntries2Response
    {
        /// <summary>
        /// IsWrapped puts the body members inside one element named by WrapperName. Each field's
        /// own name is its element name, so fields such as PushTimeEntries2Result and fault must
        /// keep their exact spelling and casing. Order fixes the body sequence, and in this reply
        /// the ticket list comes before the fault.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<SyncTicketDto> PushTimeEntries2Result;

        /// <summary>
        /// The fault is an ordinary body member beside the tickets, so a single reply can carry
        /// both tickets and a fault at once.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public TpSyncFault fault;

        /// <summary>
        /// Leaves both members null; they are filled only by deserialization or by the other
        /// constructor.
        /// </summary>
        public PushTimeEntries2Response()
        {
        }

        /// <summary>
        /// The parameters share the fields' names, which is why each assignment needs this. The
        /// lists are stored as given, not copied.
        /// </summary>
        public PushTimeEntries2Response(System.Collections.Generic.List<SyncTicketDto> PushTimeEntries2Result, TpSyncFault fault)
        {
            this.PushTimeEntries2Result = PushTimeEntries2Result;
            this.fault = fault;
        }
    }

    [MessageContract(WrapperName = "PullTimeEntriesResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PullTimeEntriesResponse
    {
        /// <summary>
        /// Unlike the push replies, the pull replies put the fault first, in the Result slot, with
        /// the entity lists after it.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpSyncFault PullTimeEntriesResult;

        /// <summary>
        /// Entries and the referenced projects, common tasks and customers arrive as separate
        /// lists, read in Order 1 to 4.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Collections.Generic.List<TimeEntryDto> timeEntries;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public System.Collections.Generic.List<ProjectDto> referencedProjects;

        /// <summary>
        /// referencedCommonTasks is a list apart from each project's own TaskList.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)]
        public System.Collections.Generic.List<TaskDto> referencedCommonTasks;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 4)]
        public System.Collections.Generic.List<CustomerDto> referencedCustomers;

        /// <summary>
        /// The parameterless form leaves all five members null.
        /// </summary>
        public PullTimeEntriesResponse()
        {
        }

        /// <summary>
        /// The arguments follow the body Order: the fault first, then the four lists.
        /// </summary>
        public PullTimeEntriesResponse(TpSyncFault PullTimeEntriesResult, System.Collections.Generic.List<TimeEntryDto> timeEntries, System.Collections.Generic.List<ProjectDto> referencedProjects, System.Collections.Generic.List<TaskDto> referencedCommonTasks, System.Collections.Generic.List<CustomerDto> referencedCustomers)
        {
            this.PullTimeEntriesResult = PullTimeEntriesResult;
            this.timeEntries = timeEntries;
            this.referencedProjects = referencedProjects;
            this.referencedCommonTasks = referencedCommonTasks;
            this.referencedCustomers = referencedCustomers;
        }
    }

    [MessageContract(WrapperName = "PullProjectsResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PullProjectsResponse
    {
        /// <summary>
        /// Carries projects and common tasks but no customers; the fault again comes first.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpSyncFault PullProjectsResult;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Collections.Generic.List<ProjectDto> projects;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public System.Collections.Generic.List<TaskDto> commonTasks;

        /// <summary>
        /// The parameterless form leaves the fault and both lists null.
        /// </summary>
        public PullProjectsResponse()
        {
        }

        public PullProjectsResponse(TpSyncFault PullProjectsResult, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks)
        {
            this.PullProjectsResult = PullProjectsResult;
            this.projects = projects;
            this.commonTasks = commonTasks;
        }
    }

    [MessageContract(WrapperName = "PushStaticData2", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PushStaticData2Request
    {
        /// <summary>
        /// A request, not a reply, so its wrapper is named after the operation itself. It lists the
        /// device connection ids first, then projects, common tasks and customers.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<System.Guid> deviceConnectionUids;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Collections.Generic.List<ProjectDto> projects;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public System.Collections.Generic.List<TaskDto> commonTasks;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)]
        public System.Collections.Generic.List<CustomerDto> customers;

        public PushStaticData2Request()
        {
        }

        /// <summary>
        /// Stores the four lists as given, with the device ids first to match Order 0.
        /// </summary>
        public PushStaticData2Request(System.Collections.Generic.List<System.Guid> deviceConnectionUids, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers)
        {
            this.deviceConnectionUids = deviceConnectionUids;
            this.projects = projects;
            this.commonTasks = commonTasks;
            this.customers = customers;
        }
    }

    [MessageContract(WrapperName = "PushStaticData2Response", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PushStaticData2Response
    {
        /// <summary>
        /// Same shape as PushTimeEntries2Response, tickets then fault; only the wrapper and result
        /// names tell the two apart.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<SyncTicketDto> PushStaticData2Result;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public TpSyncFault fault;

        public PushStaticData2Response()
        {
        }

        public PushStaticData2Response(System.Collections.Generic.List<SyncTicketDto> PushStaticData2Result, TpSyncFault fault)
        {
            this.PushStaticData2Result = PushStaticData2Result;
            this.fault = fault;
        }
    }

    [MessageContract(WrapperName = "PullStaticDataResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PullStaticDataResponse
    {
        /// <summary>
        /// PullStaticDataResponse and PullStaticData2Response hold the same members in the same
        /// order: a fault and then three lists.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpSyncFault PullStaticDataResult;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Collections.Generic.List<ProjectDto> projects;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public System.Collections.Generic.List<TaskDto> commonTasks;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)]
        public System.Collections.Generic.List<CustomerDto> customers;

        public PullStaticDataResponse()
        {
        }

        /// <summary>
        /// Fills the fault and the lists in body order, keeping the caller's lists themselves.
        /// </summary>
        public PullStaticDataResponse(TpSyncFault PullStaticDataResult, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers)
        {
            this.PullStaticDataResult = PullStaticDataResult;
            this.projects = projects;
            this.commonTasks = commonTasks;
            this.customers = customers;
        }
    }

    [MessageContract(WrapperName = "PullStaticData2Response", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class PullStaticData2Response
    {
        /// <summary>
        /// The result field is named differently from PullStaticDataResult. Because field names are
        /// element names, and the wrapper names also differ, neither class reads the other's reply.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpSyncFault PullStaticData2Result;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Collections.Generic.List<ProjectDto> projects;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 2)]
        public System.Collections.Generic.List<TaskDto> commonTasks;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 3)]
        public System.Collections.Generic.List<CustomerDto> customers;

        public PullStaticData2Response()
        {
        }

        public PullStaticData2Response(TpSyncFault PullStaticData2Result, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers)
        {
            this.PullStaticData2Result = PullStaticData2Result;
            this.projects = projects;
            this.commonTasks = commonTasks;
            this.customers = customers;
        }
    }

    [MessageContract(WrapperName = "GetBindingState", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class GetBindingStateRequest
    {
        /// <summary>
        /// The request body is a single list of BindingRequestDto items under the element name
        /// request.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public System.Collections.Generic.List<BindingRequestDto> request;

        public GetBindingStateRequest()
        {
        }

        /// <summary>
        /// Stores the caller's list without copying it, so changes made to that list before sending
        /// show up in the message.
        /// </summary>
        public GetBindingStateRequest(System.Collections.Generic.List<BindingRequestDto> request)
        {
            this.request = request;
        }
    }

    [MessageContract(WrapperName = "GetBindingStateResponse", WrapperNamespace = "http://tempuri.org/", IsWrapped = true)]
    public partial class GetBindingStateResponse
    {
        /// <summary>
        /// The fault comes first and the list of BindingResponseDto after it, as in the other
        /// pull-style replies.
        /// </summary>
        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 0)]
        public TpSyncFault GetBindingStateResult;

        [MessageBodyMember(Namespace = "http://tempuri.org/", Order = 1)]
        public System.Collections.Generic.List<BindingResponseDto> response;

        /// <summary>
        /// The parameterless form leaves both the fault and response null.
        /// </summary>
        public GetBindingStateResponse()
        {
        }

        public GetBindingStateResponse(TpSyncFault GetBindingStateResult, System.Collections.Generic.List<BindingResponseDto> response)
        {
            this.GetBindingStateResult = GetBindingStateResult;
            this.response = response;
        }
    }
}
