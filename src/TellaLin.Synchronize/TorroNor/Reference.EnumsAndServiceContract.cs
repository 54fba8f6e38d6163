namespace TellaLin.Synchronize.TorroNor {
    using System.Runtime.Serialization;
    using System.ServiceModel;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeEntryType", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.TimeEnt" +
        "ries")]
    public enum TimeEntryType : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        WorkTime = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        DrivingTime = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Leave = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Sickness = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TakeOvertime = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SpecialLeave = 5,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OfficialBankHoliday = 6,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weekend = 7,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Weekday = 8,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        MissingWorkday = 9,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SicknessNotPaid = 10,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Absence = 11,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        CutTime = 12,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        OnCallService = 13,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Rounding", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects" +
        "")]
    public enum Rounding : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NotRounded = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Rounded = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        RoundUp = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        RoundDown = 3,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeRestriction", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects" +
        "")]
    public enum TimeRestriction : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoRestriction = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        TargetTime = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SelfDefined = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderType", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects" +
        "")]
    public enum OrderType : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        PrivateSector = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        PublicService = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        SupplyOfTemporaryWorkers = 3,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ServiceContract = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        ContractToProduceAWork = 5,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProjectState", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects" +
        "")]
    public enum ProjectState : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Calculated = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Green = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Yellow = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Red = 3,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProjectLifeCycle", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Projects" +
        "")]
    [System.FlagsAttribute()]
    public enum ProjectLifeCycle : int {

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Undefined = 0,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Planning = 1,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Active = 2,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Done = 4,

        [System.Runtime.Serialization.EnumMemberAttribute()]
        Deleted = 8,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TorroNor.ITpSyncService")]
    public interface ITpSyncService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/MarkAsProcessed", ReplyAction="http://tempuri.org/ITpSyncService/MarkAsProcessedResponse")]
        TpSyncFault MarkAsProcessed(string accessCode);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/MarkAsProcessed", ReplyAction="http://tempuri.org/ITpSyncService/MarkAsProcessedResponse")]
        System.IAsyncResult BeginMarkAsProcessed(string accessCode, System.AsyncCallback callback, object asyncState);
        
        TpSyncFault EndMarkAsProcessed(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PushTimeEntriesResponse")]
        SyncTicketDto PushTimeEntries(out TpSyncFault fault, string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TimeEntryDto> timeEntries, System.Collections.Generic.List<ProjectDto> referencedProjects, System.Collections.Generic.List<TaskDto> referencedCommonTasks, System.Collections.Generic.List<CustomerDto> referencedCustomers);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/PushTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PushTimeEntriesResponse")]
        System.IAsyncResult BeginPushTimeEntries(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TimeEntryDto> timeEntries, System.Collections.Generic.List<ProjectDto> referencedProjects, System.Collections.Generic.List<TaskDto> referencedCommonTasks, System.Collections.Generic.List<CustomerDto> referencedCustomers, System.AsyncCallback callback, object asyncState);
        
        SyncTicketDto EndPushTimeEntries(out TpSyncFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PullTimeEntriesResponse")]
        TpSyncFault PullTimeEntries(out System.Collections.Generic.List<TimeEntryDto> timeEntries, out System.Collections.Generic.List<ProjectDto> referencedProjects, out System.Collections.Generic.List<TaskDto> referencedCommonTasks, out System.Collections.Generic.List<CustomerDto> referencedCustomers, string accessCode, string emailAdress);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/PullTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PullTimeEntriesResponse")]
        System.IAsyncResult BeginPullTimeEntries(string accessCode, string emailAdress, System.AsyncCallback callback, object asyncState);
        
        TpSyncFault EndPullTimeEntries(out System.Collections.Generic.List<TimeEntryDto> timeEntries, out System.Collections.Generic.List<ProjectDto> referencedProjects, out System.Collections.Generic.List<TaskDto> referencedCommonTasks, out System.Collections.Generic.List<CustomerDto> referencedCustomers, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushProjects", ReplyAction="http://tempuri.org/ITpSyncService/PushProjectsResponse")]
        SyncTicketDto PushProjects(out TpSyncFault fault, string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/PushProjects", ReplyAction="http://tempuri.org/ITpSyncService/PushProjectsResponse")]
        System.IAsyncResult BeginPushProjects(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.AsyncCallback callback, object asyncState);
        
        SyncTicketDto EndPushProjects(out TpSyncFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullProjects", ReplyAction="http://tempuri.org/ITpSyncService/PullProjectsResponse")]
        TpSyncFault PullProjects(out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks, string accessCode, string emailAdress);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/PullProjects", ReplyAction="http://tempuri.org/ITpSyncService/PullProjectsResponse")]
        System.IAsyncResult BeginPullProjects(string accessCode, string emailAdress, System.AsyncCallback callback, object asyncState);
        
        TpSyncFault EndPullProjects(out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PushStaticDataResponse")]
        SyncTicketDto PushStaticData(out TpSyncFault fault, string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/PushStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PushStaticDataResponse")]
        System.IAsyncResult BeginPushStaticData(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<ProjectDto> projects, System.Collections.Generic.List<TaskDto> commonTasks, System.Collections.Generic.List<CustomerDto> customers, System.AsyncCallback callback, object asyncState);
        
        SyncTicketDto EndPushStaticData(out TpSyncFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PullStaticDataResponse")]
        TpSyncFault PullStaticData(out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks, out System.Collections.Generic.List<CustomerDto> customers, string accessCode, string emailAdress);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ITpSyncService/PullStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PullStaticDataResponse")]
        System.IAsyncResult BeginPullStaticData(string accessCode, string emailAdress, System.AsyncCallback callback, object asyncState);
        
        TpSyncFault EndPullStaticData(out System.Collections.Generic.List<ProjectDto> projects, out System.Collections.Generic.List<TaskDto> commonTasks, out System.Collections.Generic.List<CustomerDto> customers, System.IAsyncResult result);
    }
}
