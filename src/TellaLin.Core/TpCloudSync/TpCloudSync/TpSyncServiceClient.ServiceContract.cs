#pragma warning disable 1591

namespace TpCloudSync {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TpCloudSync.ITpSyncService")]
    public interface ITpSyncService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/MarkAsProcessed", ReplyAction="http://tempuri.org/ITpSyncService/MarkAsProcessedResponse")]
        TpCloudSync.TpSyncFault MarkAsProcessed(string accessCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/MarkAsProcessed", ReplyAction="http://tempuri.org/ITpSyncService/MarkAsProcessedResponse")]
        System.Threading.Tasks.Task<TpCloudSync.TpSyncFault> MarkAsProcessedAsync(string accessCode);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PushTimeEntriesResponse")]
        TpCloudSync.PushTimeEntriesResponse PushTimeEntries(TpCloudSync.PushTimeEntriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PushTimeEntriesResponse")]
        System.Threading.Tasks.Task<TpCloudSync.PushTimeEntriesResponse> PushTimeEntriesAsync(TpCloudSync.PushTimeEntriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushTimeEntries2", ReplyAction="http://tempuri.org/ITpSyncService/PushTimeEntries2Response")]
        TpCloudSync.PushTimeEntries2Response PushTimeEntries2(TpCloudSync.PushTimeEntries2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushTimeEntries2", ReplyAction="http://tempuri.org/ITpSyncService/PushTimeEntries2Response")]
        System.Threading.Tasks.Task<TpCloudSync.PushTimeEntries2Response> PushTimeEntries2Async(TpCloudSync.PushTimeEntries2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PullTimeEntriesResponse")]
        TpCloudSync.PullTimeEntriesResponse PullTimeEntries(TpCloudSync.PullTimeEntriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullTimeEntries", ReplyAction="http://tempuri.org/ITpSyncService/PullTimeEntriesResponse")]
        System.Threading.Tasks.Task<TpCloudSync.PullTimeEntriesResponse> PullTimeEntriesAsync(TpCloudSync.PullTimeEntriesRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullTimeEntries2", ReplyAction="http://tempuri.org/ITpSyncService/PullTimeEntries2Response")]
        TpCloudSync.PullTimeEntries2Response PullTimeEntries2(TpCloudSync.PullTimeEntries2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullTimeEntries2", ReplyAction="http://tempuri.org/ITpSyncService/PullTimeEntries2Response")]
        System.Threading.Tasks.Task<TpCloudSync.PullTimeEntries2Response> PullTimeEntries2Async(TpCloudSync.PullTimeEntries2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushProjects", ReplyAction="http://tempuri.org/ITpSyncService/PushProjectsResponse")]
        TpCloudSync.PushProjectsResponse PushProjects(TpCloudSync.PushProjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushProjects", ReplyAction="http://tempuri.org/ITpSyncService/PushProjectsResponse")]
        System.Threading.Tasks.Task<TpCloudSync.PushProjectsResponse> PushProjectsAsync(TpCloudSync.PushProjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullProjects", ReplyAction="http://tempuri.org/ITpSyncService/PullProjectsResponse")]
        TpCloudSync.PullProjectsResponse PullProjects(TpCloudSync.PullProjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullProjects", ReplyAction="http://tempuri.org/ITpSyncService/PullProjectsResponse")]
        System.Threading.Tasks.Task<TpCloudSync.PullProjectsResponse> PullProjectsAsync(TpCloudSync.PullProjectsRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PushStaticDataResponse")]
        TpCloudSync.PushStaticDataResponse PushStaticData(TpCloudSync.PushStaticDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PushStaticDataResponse")]
        System.Threading.Tasks.Task<TpCloudSync.PushStaticDataResponse> PushStaticDataAsync(TpCloudSync.PushStaticDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushStaticData2", ReplyAction="http://tempuri.org/ITpSyncService/PushStaticData2Response")]
        TpCloudSync.PushStaticData2Response PushStaticData2(TpCloudSync.PushStaticData2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PushStaticData2", ReplyAction="http://tempuri.org/ITpSyncService/PushStaticData2Response")]
        System.Threading.Tasks.Task<TpCloudSync.PushStaticData2Response> PushStaticData2Async(TpCloudSync.PushStaticData2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PullStaticDataResponse")]
        TpCloudSync.PullStaticDataResponse PullStaticData(TpCloudSync.PullStaticDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullStaticData", ReplyAction="http://tempuri.org/ITpSyncService/PullStaticDataResponse")]
        System.Threading.Tasks.Task<TpCloudSync.PullStaticDataResponse> PullStaticDataAsync(TpCloudSync.PullStaticDataRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullStaticData2", ReplyAction="http://tempuri.org/ITpSyncService/PullStaticData2Response")]
        TpCloudSync.PullStaticData2Response PullStaticData2(TpCloudSync.PullStaticData2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/PullStaticData2", ReplyAction="http://tempuri.org/ITpSyncService/PullStaticData2Response")]
        System.Threading.Tasks.Task<TpCloudSync.PullStaticData2Response> PullStaticData2Async(TpCloudSync.PullStaticData2Request request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/RegisterDeviceConnection", ReplyAction="http://tempuri.org/ITpSyncService/RegisterDeviceConnectionResponse")]
        TpCloudSync.TpSyncFault RegisterDeviceConnection(System.Guid deviceConnectionUid, string deviceName, string culture, string emailAddress, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/RegisterDeviceConnection", ReplyAction="http://tempuri.org/ITpSyncService/RegisterDeviceConnectionResponse")]
        System.Threading.Tasks.Task<TpCloudSync.TpSyncFault> RegisterDeviceConnectionAsync(System.Guid deviceConnectionUid, string deviceName, string culture, string emailAddress, string userName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/BindClientToDevice", ReplyAction="http://tempuri.org/ITpSyncService/BindClientToDeviceResponse")]
        TpCloudSync.TpSyncFault BindClientToDevice(System.Guid clientUid, string clientName, System.Guid deviceConnectionUid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/BindClientToDevice", ReplyAction="http://tempuri.org/ITpSyncService/BindClientToDeviceResponse")]
        System.Threading.Tasks.Task<TpCloudSync.TpSyncFault> BindClientToDeviceAsync(System.Guid clientUid, string clientName, System.Guid deviceConnectionUid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/ReleaseClientFromDevice", ReplyAction="http://tempuri.org/ITpSyncService/ReleaseClientFromDeviceResponse")]
        TpCloudSync.TpSyncFault ReleaseClientFromDevice(System.Guid clientUid, System.Guid deviceConnectionUid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/ReleaseClientFromDevice", ReplyAction="http://tempuri.org/ITpSyncService/ReleaseClientFromDeviceResponse")]
        System.Threading.Tasks.Task<TpCloudSync.TpSyncFault> ReleaseClientFromDeviceAsync(System.Guid clientUid, System.Guid deviceConnectionUid);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/GetBindingState", ReplyAction="http://tempuri.org/ITpSyncService/GetBindingStateResponse")]
        GetBindingStateResponse GetBindingState(GetBindingStateRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITpSyncService/GetBindingState", ReplyAction="http://tempuri.org/ITpSyncService/GetBindingStateResponse")]
        System.Threading.Tasks.Task<GetBindingStateResponse> GetBindingStateAsync(GetBindingStateRequest request);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="OrderType", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Pr" +
        "ojects")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.FlagsAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProjectLifeCycle", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Pr" +
        "ojects")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="ProjectState", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Pr" +
        "ojects")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Rounding", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Pr" +
        "ojects")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeEntryType", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Ti" +
        "meEntries")]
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
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="TimeRestriction", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Interfaces.Pr" +
        "ojects")]
    public enum TimeRestriction : int {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        NoRestriction = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        TargetTime = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        SelfDefined = 2,
    }
}

#pragma warning restore 1591
