namespace TpCloudSync {
    using System.Runtime.Serialization;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.Runtime.Serialization.DataContractAttribute(Name="BindingResponseDto", Namespace="http://schemas.datacontract.org/2004/07/TellaLin.Azure.Sync.Role.Dto")]
    public partial class BindingResponseDto : TpCloudSync.BindingRequestDto {
        
        private TellaLin.Enums.MobileSync.BindingState BindingStateField;
        
        private System.DateTime CreatedField;
        
        private string CultureField;
        
        private string DeviceNameField;
        
        private string SyncedMailField;
        
        private string UserNameField;
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public TellaLin.Enums.MobileSync.BindingState BindingState {
            get {
                return this.BindingStateField;
            }
            set {
                this.BindingStateField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime Created {
            get {
                return this.CreatedField;
            }
            set {
                this.CreatedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Culture {
            get {
                return this.CultureField;
            }
            set {
                this.CultureField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string DeviceName {
            get {
                return this.DeviceNameField;
            }
            set {
                this.DeviceNameField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SyncedMail {
            get {
                return this.SyncedMailField;
            }
            set {
                this.SyncedMailField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string UserName {
            get {
                return this.UserNameField;
            }
            set {
                this.UserNameField = value;
            }
        }
    }
}


namespace TpCloudSync {
    using System.Runtime.Serialization;
    using System.Collections.Generic;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushTimeEntries", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushTimeEntriesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string culture;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAdress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string sender;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string client;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.Collections.Generic.List<TpCloudSync.TimeEntryDto> timeEntries;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.Collections.Generic.List<TpCloudSync.ProjectDto> referencedProjects;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public System.Collections.Generic.List<TpCloudSync.TaskDto> referencedCommonTasks;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=7)]
        public System.Collections.Generic.List<TpCloudSync.CustomerDto> referencedCustomers;
        
        public PushTimeEntriesRequest() {
        }
        
        public PushTimeEntriesRequest(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TpCloudSync.TimeEntryDto> timeEntries, System.Collections.Generic.List<TpCloudSync.ProjectDto> referencedProjects, System.Collections.Generic.List<TpCloudSync.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TpCloudSync.CustomerDto> referencedCustomers) {
            this.culture = culture;
            this.emailAdress = emailAdress;
            this.sender = sender;
            this.client = client;
            this.timeEntries = timeEntries;
            this.referencedProjects = referencedProjects;
            this.referencedCommonTasks = referencedCommonTasks;
            this.referencedCustomers = referencedCustomers;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushTimeEntriesResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushTimeEntriesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public TpCloudSync.SyncTicketDto PushTimeEntriesResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public TpCloudSync.TpSyncFault fault;
        
        public PushTimeEntriesResponse() {
        }
        
        public PushTimeEntriesResponse(TpCloudSync.SyncTicketDto PushTimeEntriesResult, TpCloudSync.TpSyncFault fault) {
            this.PushTimeEntriesResult = PushTimeEntriesResult;
            this.fault = fault;
        }
    }
}


namespace TpCloudSync {
    using System.Collections.Generic;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushTimeEntries2", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushTimeEntries2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Collections.Generic.List<System.Guid> deviceConnectionUids;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public TpCloudSync.ActiveTimeEntryDto activeTimeEntry;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.List<TpCloudSync.TimeEntryDto> timeEntries;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.Collections.Generic.List<TpCloudSync.ProjectDto> referencedProjects;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.Collections.Generic.List<TpCloudSync.TaskDto> referencedCommonTasks;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.Collections.Generic.List<TpCloudSync.CustomerDto> referencedCustomers;
        
        public PushTimeEntries2Request() {
        }
        
        public PushTimeEntries2Request(System.Collections.Generic.List<System.Guid> deviceConnectionUids, TpCloudSync.ActiveTimeEntryDto activeTimeEntry, System.Collections.Generic.List<TpCloudSync.TimeEntryDto> timeEntries, System.Collections.Generic.List<TpCloudSync.ProjectDto> referencedProjects, System.Collections.Generic.List<TpCloudSync.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TpCloudSync.CustomerDto> referencedCustomers) {
            this.deviceConnectionUids = deviceConnectionUids;
            this.activeTimeEntry = activeTimeEntry;
            this.timeEntries = timeEntries;
            this.referencedProjects = referencedProjects;
            this.referencedCommonTasks = referencedCommonTasks;
            this.referencedCustomers = referencedCustomers;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PullTimeEntries", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PullTimeEntriesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string accessCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAdress;
        
        public PullTimeEntriesRequest() {
        }
        
        public PullTimeEntriesRequest(string accessCode, string emailAdress) {
            this.accessCode = accessCode;
            this.emailAdress = emailAdress;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PullTimeEntries2", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PullTimeEntries2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Guid clientUid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public System.Guid deviceConnectionUid;
        
        public PullTimeEntries2Request() {
        }
        
        public PullTimeEntries2Request(System.Guid clientUid, System.Guid deviceConnectionUid) {
            this.clientUid = clientUid;
            this.deviceConnectionUid = deviceConnectionUid;
        }
    }
}


namespace TpCloudSync {
    using System.Collections.Generic;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PullTimeEntries2Response", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PullTimeEntries2Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public TpCloudSync.TpSyncFault PullTimeEntries2Result;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public TpCloudSync.ActiveTimeEntryDto activeTimeEntry;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public System.Collections.Generic.List<TpCloudSync.TimeEntryDto> timeEntries;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.Collections.Generic.List<TpCloudSync.ProjectDto> referencedProjects;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.Collections.Generic.List<TpCloudSync.TaskDto> referencedCommonTasks;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.Collections.Generic.List<TpCloudSync.CustomerDto> referencedCustomers;
        
        public PullTimeEntries2Response() {
        }
        
        public PullTimeEntries2Response(TpCloudSync.TpSyncFault PullTimeEntries2Result, TpCloudSync.ActiveTimeEntryDto activeTimeEntry, System.Collections.Generic.List<TpCloudSync.TimeEntryDto> timeEntries, System.Collections.Generic.List<TpCloudSync.ProjectDto> referencedProjects, System.Collections.Generic.List<TpCloudSync.TaskDto> referencedCommonTasks, System.Collections.Generic.List<TpCloudSync.CustomerDto> referencedCustomers) {
            this.PullTimeEntries2Result = PullTimeEntries2Result;
            this.activeTimeEntry = activeTimeEntry;
            this.timeEntries = timeEntries;
            this.referencedProjects = referencedProjects;
            this.referencedCommonTasks = referencedCommonTasks;
            this.referencedCustomers = referencedCustomers;
        }
    }
}


namespace TpCloudSync {
    using System.Collections.Generic;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushProjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushProjectsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string culture;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAdress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string sender;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string client;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.Collections.Generic.List<TpCloudSync.ProjectDto> projects;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.Collections.Generic.List<TpCloudSync.TaskDto> commonTasks;
        
        public PushProjectsRequest() {
        }
        
        public PushProjectsRequest(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TpCloudSync.ProjectDto> projects, System.Collections.Generic.List<TpCloudSync.TaskDto> commonTasks) {
            this.culture = culture;
            this.emailAdress = emailAdress;
            this.sender = sender;
            this.client = client;
            this.projects = projects;
            this.commonTasks = commonTasks;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushProjectsResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushProjectsResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public TpCloudSync.SyncTicketDto PushProjectsResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public TpCloudSync.TpSyncFault fault;
        
        public PushProjectsResponse() {
        }
        
        public PushProjectsResponse(TpCloudSync.SyncTicketDto PushProjectsResult, TpCloudSync.TpSyncFault fault) {
            this.PushProjectsResult = PushProjectsResult;
            this.fault = fault;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PullProjects", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PullProjectsRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string accessCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAdress;
        
        public PullProjectsRequest() {
        }
        
        public PullProjectsRequest(string accessCode, string emailAdress) {
            this.accessCode = accessCode;
            this.emailAdress = emailAdress;
        }
    }
}


namespace TpCloudSync {
    using System.Collections.Generic;
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushStaticData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushStaticDataRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string culture;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAdress;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string sender;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public string client;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public System.Collections.Generic.List<TpCloudSync.ProjectDto> projects;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=5)]
        public System.Collections.Generic.List<TpCloudSync.TaskDto> commonTasks;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=6)]
        public System.Collections.Generic.List<TpCloudSync.CustomerDto> customers;
        
        public PushStaticDataRequest() {
        }
        
        public PushStaticDataRequest(string culture, string emailAdress, string sender, string client, System.Collections.Generic.List<TpCloudSync.ProjectDto> projects, System.Collections.Generic.List<TpCloudSync.TaskDto> commonTasks, System.Collections.Generic.List<TpCloudSync.CustomerDto> customers) {
            this.culture = culture;
            this.emailAdress = emailAdress;
            this.sender = sender;
            this.client = client;
            this.projects = projects;
            this.commonTasks = commonTasks;
            this.customers = customers;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PushStaticDataResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PushStaticDataResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public TpCloudSync.SyncTicketDto PushStaticDataResult;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public TpCloudSync.TpSyncFault fault;
        
        public PushStaticDataResponse() {
        }
        
        public PushStaticDataResponse(TpCloudSync.SyncTicketDto PushStaticDataResult, TpCloudSync.TpSyncFault fault) {
            this.PushStaticDataResult = PushStaticDataResult;
            this.fault = fault;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PullStaticData", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PullStaticDataRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public string accessCode;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public string emailAdress;
        
        public PullStaticDataRequest() {
        }
        
        public PullStaticDataRequest(string accessCode, string emailAdress) {
            this.accessCode = accessCode;
            this.emailAdress = emailAdress;
        }
    }
}


namespace TpCloudSync {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3-preview3.21351.2")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="PullStaticData2", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public partial class PullStaticData2Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public System.Guid clientUid;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public System.Guid deviceConnectionUid;
        
        public PullStaticData2Request() {
        }
        
        public PullStaticData2Request(System.Guid clientUid, System.Guid deviceConnectionUid) {
            this.clientUid = clientUid;
            this.deviceConnectionUid = deviceConnectionUid;
        }
    }
}
