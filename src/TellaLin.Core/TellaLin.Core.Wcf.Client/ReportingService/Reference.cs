namespace TellaLin.Core.Wcf.Client.ReportingService {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DailySummariesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class DailySummariesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public System.DateTime startDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=2)]
        public System.DateTime endDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=3)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto;
        
        /// <remarks/>
        public DailySummariesRequest() {
        }
        
        /// <remarks/>
        public DailySummariesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.authentication = authentication;
            this.startDate = startDate;
            this.endDate = endDate;
            this.userSearchDto = userSearchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DailySummariesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class DailySummariesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportDailySummaryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> dailySummarys;
        
        /// <remarks/>
        public DailySummariesResponse() {
        }
        
        /// <remarks/>
        public DailySummariesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> dailySummarys) {
            this.fault = fault;
            this.dailySummarys = dailySummarys;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MonthlySummariesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class MonthlySummariesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public System.DateTime startDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=2)]
        public System.DateTime endDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=3)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto;
        
        /// <remarks/>
        public MonthlySummariesRequest() {
        }
        
        /// <remarks/>
        public MonthlySummariesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.authentication = authentication;
            this.startDate = startDate;
            this.endDate = endDate;
            this.userSearchDto = userSearchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="MonthlySummariesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class MonthlySummariesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportSummaryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> monthlySummaries;
        
        /// <remarks/>
        public MonthlySummariesResponse() {
        }
        
        /// <remarks/>
        public MonthlySummariesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> monthlySummaries) {
            this.fault = fault;
            this.monthlySummaries = monthlySummaries;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="YearlySummariesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class YearlySummariesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public System.DateTime startDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=2)]
        public System.DateTime endDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=3)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto;
        
        /// <remarks/>
        public YearlySummariesRequest() {
        }
        
        /// <remarks/>
        public YearlySummariesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.authentication = authentication;
            this.startDate = startDate;
            this.endDate = endDate;
            this.userSearchDto = userSearchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="YearlySummariesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class YearlySummariesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportYearlySummaryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> yearlySummaries;
        
        /// <remarks/>
        public YearlySummariesResponse() {
        }
        
        /// <remarks/>
        public YearlySummariesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> yearlySummaries) {
            this.fault = fault;
            this.yearlySummaries = yearlySummaries;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DailySummariesAnonymizedRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class DailySummariesAnonymizedRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public System.DateTime startDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=2)]
        public System.DateTime endDate;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=3)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto;
        
        /// <remarks/>
        public DailySummariesAnonymizedRequest() {
        }
        
        /// <remarks/>
        public DailySummariesAnonymizedRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.authentication = authentication;
            this.startDate = startDate;
            this.endDate = endDate;
            this.userSearchDto = userSearchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DailySummariesAnonymizedResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class DailySummariesAnonymizedResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportDailySummaryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> dailySummarys;
        
        /// <remarks/>
        public DailySummariesAnonymizedResponse() {
        }
        
        /// <remarks/>
        public DailySummariesAnonymizedResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> dailySummarys) {
            this.fault = fault;
            this.dailySummarys = dailySummarys;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportActiveTimeEntriesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportActiveTimeEntriesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto;
        
        /// <remarks/>
        public GetReportActiveTimeEntriesRequest() {
        }
        
        /// <remarks/>
        public GetReportActiveTimeEntriesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportActiveTimeEntriesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportActiveTimeEntriesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportActiveTimeEntryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> timeEntryReports;
        
        /// <remarks/>
        public GetReportActiveTimeEntriesResponse() {
        }
        
        /// <remarks/>
        public GetReportActiveTimeEntriesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> timeEntryReports) {
            this.fault = fault;
            this.timeEntryReports = timeEntryReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportTimeEntriesUserBasedRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportTimeEntriesUserBasedRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto;
        
        /// <remarks/>
        public GetReportTimeEntriesUserBasedRequest() {
        }
        
        /// <remarks/>
        public GetReportTimeEntriesUserBasedRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportTimeEntriesUserBasedResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportTimeEntriesUserBasedResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportTimeEntryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> timeEntryReports;
        
        /// <remarks/>
        public GetReportTimeEntriesUserBasedResponse() {
        }
        
        /// <remarks/>
        public GetReportTimeEntriesUserBasedResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> timeEntryReports) {
            this.fault = fault;
            this.timeEntryReports = timeEntryReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportTimeEntriesProjectBasedRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportTimeEntriesProjectBasedRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto;
        
        /// <remarks/>
        public GetReportTimeEntriesProjectBasedRequest() {
        }
        
        /// <remarks/>
        public GetReportTimeEntriesProjectBasedRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportTimeEntriesProjectBasedResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportTimeEntriesProjectBasedResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportProjectTimeDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimeReports;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportTimeEntryDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> timeEntryReports;
        
        /// <remarks/>
        public GetReportTimeEntriesProjectBasedResponse() {
        }
        
        /// <remarks/>
        public GetReportTimeEntriesProjectBasedResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimeReports, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> timeEntryReports) {
            this.fault = fault;
            this.projectTimeReports = projectTimeReports;
            this.timeEntryReports = timeEntryReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportProjectTimesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportProjectTimesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto;
        
        /// <remarks/>
        public GetReportProjectTimesRequest() {
        }
        
        /// <remarks/>
        public GetReportProjectTimesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportProjectTimesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportProjectTimesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportProjectTimeDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimeReports;
        
        /// <remarks/>
        public GetReportProjectTimesResponse() {
        }
        
        /// <remarks/>
        public GetReportProjectTimesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimeReports) {
            this.fault = fault;
            this.projectTimeReports = projectTimeReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportDSGVOInfoRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportDSGVOInfoRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto;
        
        /// <remarks/>
        public GetReportDSGVOInfoRequest() {
        }
        
        /// <remarks/>
        public GetReportDSGVOInfoRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.authentication = authentication;
            this.userSearchDto = userSearchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportDSGVOInfoResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportDSGVOInfoResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportDSGVOInfoDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> timeEntryReports;
        
        /// <remarks/>
        public GetReportDSGVOInfoResponse() {
        }
        
        /// <remarks/>
        public GetReportDSGVOInfoResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> timeEntryReports) {
            this.fault = fault;
            this.timeEntryReports = timeEntryReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportCustomersRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportCustomersRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto;
        
        /// <remarks/>
        public GetReportCustomersRequest() {
        }
        
        /// <remarks/>
        public GetReportCustomersRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto) {
            this.authentication = authentication;
            this.customerSearchDto = customerSearchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportCustomersResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportCustomersResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportCustomerDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> customerReports;
        
        /// <remarks/>
        public GetReportCustomersResponse() {
        }
        
        /// <remarks/>
        public GetReportCustomersResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> customerReports) {
            this.fault = fault;
            this.customerReports = customerReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportProjectsRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportProjectsRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto;
        
        /// <remarks/>
        public GetReportProjectsRequest() {
        }
        
        /// <remarks/>
        public GetReportProjectsRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportProjectsResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportProjectsResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportProjectDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> projectReports;
        
        /// <remarks/>
        public GetReportProjectsResponse() {
        }
        
        /// <remarks/>
        public GetReportProjectsResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> projectReports) {
            this.fault = fault;
            this.projectReports = projectReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportUsersRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportUsersRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto;
        
        /// <remarks/>
        public GetReportUsersRequest() {
        }
        
        /// <remarks/>
        public GetReportUsersRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportUsersResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportUsersResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportUserDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> userReports;
        
        /// <remarks/>
        public GetReportUsersResponse() {
        }
        
        /// <remarks/>
        public GetReportUsersResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> userReports) {
            this.fault = fault;
            this.userReports = userReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserAttendanceRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetUserAttendanceRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto;
        
        /// <remarks/>
        public GetUserAttendanceRequest() {
        }
        
        /// <remarks/>
        public GetUserAttendanceRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetUserAttendanceResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetUserAttendanceResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportAttendanceDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> attendanceReports;
        
        /// <remarks/>
        public GetUserAttendanceResponse() {
        }
        
        /// <remarks/>
        public GetUserAttendanceResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> attendanceReports) {
            this.fault = fault;
            this.attendanceReports = attendanceReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSalaryTimesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetSalaryTimesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public System.DateTime monthToExport;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=2)]
        public TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto;
        
        /// <remarks/>
        public GetSalaryTimesRequest() {
        }
        
        /// <remarks/>
        public GetSalaryTimesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.authentication = authentication;
            this.monthToExport = monthToExport;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetSalaryTimesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetSalaryTimesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportSalaryTimeDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> salaryReports;
        
        /// <remarks/>
        public GetSalaryTimesResponse() {
        }
        
        /// <remarks/>
        public GetSalaryTimesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> salaryReports) {
            this.fault = fault;
            this.salaryReports = salaryReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExportSalaryTimesRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class ExportSalaryTimesRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public System.DateTime monthToExport;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=2)]
        public System.Guid userGroupId;
        
        /// <remarks/>
        public ExportSalaryTimesRequest() {
        }
        
        /// <remarks/>
        public ExportSalaryTimesRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId) {
            this.authentication = authentication;
            this.monthToExport = monthToExport;
            this.userGroupId = userGroupId;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="ExportSalaryTimesResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class ExportSalaryTimesResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportSalaryTimeDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> exportReports;
        
        /// <remarks/>
        public ExportSalaryTimesResponse() {
        }
        
        /// <remarks/>
        public ExportSalaryTimesResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> exportReports) {
            this.fault = fault;
            this.exportReports = exportReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportUserGroupsRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportUserGroupsRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto;
        
        /// <remarks/>
        public GetReportUserGroupsRequest() {
        }
        
        /// <remarks/>
        public GetReportUserGroupsRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetReportUserGroupsResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetReportUserGroupsResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportUserGroupDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> userGroupReports;
        
        /// <remarks/>
        public GetReportUserGroupsResponse() {
        }
        
        /// <remarks/>
        public GetReportUserGroupsResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> userGroupReports) {
            this.fault = fault;
            this.userGroupReports = userGroupReports;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuditFieldModificationsRequest", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetAuditFieldModificationsRequest {
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=1)]
        public TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto;
        
        /// <remarks/>
        public GetAuditFieldModificationsRequest() {
        }
        
        /// <remarks/>
        public GetAuditFieldModificationsRequest(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto) {
            this.authentication = authentication;
            this.searchDto = searchDto;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="GetAuditFieldModificationsResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class GetAuditFieldModificationsResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        [System.Xml.Serialization.XmlArrayItemAttribute("ReportAuditFieldModificationDto", Namespace="", IsNullable=false)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> auditEntries;
        
        /// <remarks/>
        public GetAuditFieldModificationsResponse() {
        }
        
        /// <remarks/>
        public GetAuditFieldModificationsResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> auditEntries) {
            this.fault = fault;
            this.auditEntries = auditEntries;
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(WrapperName="SanityResponse", WrapperNamespace="http://webgateway.example/Reporting", IsWrapped=true)]
    public partial class SanityResponse {
        /// <remarks/>
        [System.ServiceModel.MessageHeaderAttribute(Namespace="http://webgateway.example/Reporting")]
        public TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault;
        
        /// <remarks/>
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://webgateway.example/Reporting", Order=0)]
        public System.DateTime SanityResult;
        
        /// <remarks/>
        public SanityResponse() {
        }
        
        /// <remarks/>
        public SanityResponse(TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.DateTime SanityResult) {
            this.fault = fault;
            this.SanityResult = SanityResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ReportingServiceClient : System.ServiceModel.ClientBase<IReportingService>, IReportingService {
        
        private BeginOperationDelegate onBeginGetDailySummariesDelegate;
        
        private EndOperationDelegate onEndGetDailySummariesDelegate;
        
        private System.Threading.SendOrPostCallback onGetDailySummariesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetMonthlySummariesDelegate;
        
        private EndOperationDelegate onEndGetMonthlySummariesDelegate;
        
        private System.Threading.SendOrPostCallback onGetMonthlySummariesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetYearlySummariesDelegate;
        
        private EndOperationDelegate onEndGetYearlySummariesDelegate;
        
        private System.Threading.SendOrPostCallback onGetYearlySummariesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetDailySummariesAnonymizedDelegate;
        
        private EndOperationDelegate onEndGetDailySummariesAnonymizedDelegate;
        
        private System.Threading.SendOrPostCallback onGetDailySummariesAnonymizedCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportActiveTimeEntriesDelegate;
        
        private EndOperationDelegate onEndGetReportActiveTimeEntriesDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportActiveTimeEntriesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportTimeEntriesUserBasedDelegate;
        
        private EndOperationDelegate onEndGetReportTimeEntriesUserBasedDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportTimeEntriesUserBasedCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportTimeEntriesProjectBasedDelegate;
        
        private EndOperationDelegate onEndGetReportTimeEntriesProjectBasedDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportTimeEntriesProjectBasedCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportProjectTimesDelegate;
        
        private EndOperationDelegate onEndGetReportProjectTimesDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportProjectTimesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportDSGVOInfoDelegate;
        
        private EndOperationDelegate onEndGetReportDSGVOInfoDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportDSGVOInfoCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportCustomersDelegate;
        
        private EndOperationDelegate onEndGetReportCustomersDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportCustomersCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportProjectsDelegate;
        
        private EndOperationDelegate onEndGetReportProjectsDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportProjectsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportUsersDelegate;
        
        private EndOperationDelegate onEndGetReportUsersDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportUsersCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetUserAttendanceDelegate;
        
        private EndOperationDelegate onEndGetUserAttendanceDelegate;
        
        private System.Threading.SendOrPostCallback onGetUserAttendanceCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetSalaryTimesDelegate;
        
        private EndOperationDelegate onEndGetSalaryTimesDelegate;
        
        private System.Threading.SendOrPostCallback onGetSalaryTimesCompletedDelegate;
        
        private BeginOperationDelegate onBeginExportSalaryTimesDelegate;
        
        private EndOperationDelegate onEndExportSalaryTimesDelegate;
        
        private System.Threading.SendOrPostCallback onExportSalaryTimesCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetReportUserGroupsDelegate;
        
        private EndOperationDelegate onEndGetReportUserGroupsDelegate;
        
        private System.Threading.SendOrPostCallback onGetReportUserGroupsCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetAuditFieldModificationsDelegate;
        
        private EndOperationDelegate onEndGetAuditFieldModificationsDelegate;
        
        private System.Threading.SendOrPostCallback onGetAuditFieldModificationsCompletedDelegate;
        
        private BeginOperationDelegate onBeginSanityDelegate;
        
        private EndOperationDelegate onEndSanityDelegate;
        
        private System.Threading.SendOrPostCallback onSanityCompletedDelegate;
        
        public ReportingServiceClient() {
        }
        
        public ReportingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ReportingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReportingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReportingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetDailySummariesCompletedEventArgs> GetDailySummariesCompleted;
        
        public event System.EventHandler<GetMonthlySummariesCompletedEventArgs> GetMonthlySummariesCompleted;
        
        public event System.EventHandler<GetYearlySummariesCompletedEventArgs> GetYearlySummariesCompleted;
        
        public event System.EventHandler<GetDailySummariesAnonymizedCompletedEventArgs> GetDailySummariesAnonymizedCompleted;
        
        public event System.EventHandler<GetReportActiveTimeEntriesCompletedEventArgs> GetReportActiveTimeEntriesCompleted;
        
        public event System.EventHandler<GetReportTimeEntriesUserBasedCompletedEventArgs> GetReportTimeEntriesUserBasedCompleted;
        
        public event System.EventHandler<GetReportTimeEntriesProjectBasedCompletedEventArgs> GetReportTimeEntriesProjectBasedCompleted;
        
        public event System.EventHandler<GetReportProjectTimesCompletedEventArgs> GetReportProjectTimesCompleted;
        
        public event System.EventHandler<GetReportDSGVOInfoCompletedEventArgs> GetReportDSGVOInfoCompleted;
        
        public event System.EventHandler<GetReportCustomersCompletedEventArgs> GetReportCustomersCompleted;
        
        public event System.EventHandler<GetReportProjectsCompletedEventArgs> GetReportProjectsCompleted;
        
        public event System.EventHandler<GetReportUsersCompletedEventArgs> GetReportUsersCompleted;
        
        public event System.EventHandler<GetUserAttendanceCompletedEventArgs> GetUserAttendanceCompleted;
        
        public event System.EventHandler<GetSalaryTimesCompletedEventArgs> GetSalaryTimesCompleted;
        
        public event System.EventHandler<ExportSalaryTimesCompletedEventArgs> ExportSalaryTimesCompleted;
        
        public event System.EventHandler<GetReportUserGroupsCompletedEventArgs> GetReportUserGroupsCompleted;
        
        public event System.EventHandler<GetAuditFieldModificationsCompletedEventArgs> GetAuditFieldModificationsCompleted;
        
        public event System.EventHandler<SanityCompletedEventArgs> SanityCompleted;
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> GetDailySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            return base.Channel.GetDailySummaries(out fault, authentication, startDate, endDate, userSearchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDailySummaries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDailySummaries(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> EndGetDailySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetDailySummaries(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetDailySummaries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.DateTime startDate = ((System.DateTime)(inValues[1]));
            System.DateTime endDate = ((System.DateTime)(inValues[2]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[3]));
            return this.BeginGetDailySummaries(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        private object[] OnEndGetDailySummaries(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> retVal = this.EndGetDailySummaries(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetDailySummariesCompleted(object state) {
            if ((this.GetDailySummariesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDailySummariesCompleted(this, new GetDailySummariesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDailySummariesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.GetDailySummariesAsync(authentication, startDate, endDate, userSearchDto, null);
        }
        
        public void GetDailySummariesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, object userState) {
            if ((this.onBeginGetDailySummariesDelegate == null)) {
                this.onBeginGetDailySummariesDelegate = new BeginOperationDelegate(this.OnBeginGetDailySummaries);
            }
            if ((this.onEndGetDailySummariesDelegate == null)) {
                this.onEndGetDailySummariesDelegate = new EndOperationDelegate(this.OnEndGetDailySummaries);
            }
            if ((this.onGetDailySummariesCompletedDelegate == null)) {
                this.onGetDailySummariesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDailySummariesCompleted);
            }
            base.InvokeAsync(this.onBeginGetDailySummariesDelegate, new object[] {
                        authentication,
                        startDate,
                        endDate,
                        userSearchDto}, this.onEndGetDailySummariesDelegate, this.onGetDailySummariesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> GetMonthlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            return base.Channel.GetMonthlySummaries(out fault, authentication, startDate, endDate, userSearchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetMonthlySummaries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetMonthlySummaries(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> EndGetMonthlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetMonthlySummaries(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetMonthlySummaries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.DateTime startDate = ((System.DateTime)(inValues[1]));
            System.DateTime endDate = ((System.DateTime)(inValues[2]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[3]));
            return this.BeginGetMonthlySummaries(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        private object[] OnEndGetMonthlySummaries(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> retVal = this.EndGetMonthlySummaries(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetMonthlySummariesCompleted(object state) {
            if ((this.GetMonthlySummariesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetMonthlySummariesCompleted(this, new GetMonthlySummariesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetMonthlySummariesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.GetMonthlySummariesAsync(authentication, startDate, endDate, userSearchDto, null);
        }
        
        public void GetMonthlySummariesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, object userState) {
            if ((this.onBeginGetMonthlySummariesDelegate == null)) {
                this.onBeginGetMonthlySummariesDelegate = new BeginOperationDelegate(this.OnBeginGetMonthlySummaries);
            }
            if ((this.onEndGetMonthlySummariesDelegate == null)) {
                this.onEndGetMonthlySummariesDelegate = new EndOperationDelegate(this.OnEndGetMonthlySummaries);
            }
            if ((this.onGetMonthlySummariesCompletedDelegate == null)) {
                this.onGetMonthlySummariesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMonthlySummariesCompleted);
            }
            base.InvokeAsync(this.onBeginGetMonthlySummariesDelegate, new object[] {
                        authentication,
                        startDate,
                        endDate,
                        userSearchDto}, this.onEndGetMonthlySummariesDelegate, this.onGetMonthlySummariesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> GetYearlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            return base.Channel.GetYearlySummaries(out fault, authentication, startDate, endDate, userSearchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetYearlySummaries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetYearlySummaries(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> EndGetYearlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetYearlySummaries(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetYearlySummaries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.DateTime startDate = ((System.DateTime)(inValues[1]));
            System.DateTime endDate = ((System.DateTime)(inValues[2]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[3]));
            return this.BeginGetYearlySummaries(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        private object[] OnEndGetYearlySummaries(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> retVal = this.EndGetYearlySummaries(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetYearlySummariesCompleted(object state) {
            if ((this.GetYearlySummariesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetYearlySummariesCompleted(this, new GetYearlySummariesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetYearlySummariesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.GetYearlySummariesAsync(authentication, startDate, endDate, userSearchDto, null);
        }
        
        public void GetYearlySummariesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, object userState) {
            if ((this.onBeginGetYearlySummariesDelegate == null)) {
                this.onBeginGetYearlySummariesDelegate = new BeginOperationDelegate(this.OnBeginGetYearlySummaries);
            }
            if ((this.onEndGetYearlySummariesDelegate == null)) {
                this.onEndGetYearlySummariesDelegate = new EndOperationDelegate(this.OnEndGetYearlySummaries);
            }
            if ((this.onGetYearlySummariesCompletedDelegate == null)) {
                this.onGetYearlySummariesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetYearlySummariesCompleted);
            }
            base.InvokeAsync(this.onBeginGetYearlySummariesDelegate, new object[] {
                        authentication,
                        startDate,
                        endDate,
                        userSearchDto}, this.onEndGetYearlySummariesDelegate, this.onGetYearlySummariesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> GetDailySummariesAnonymized(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            return base.Channel.GetDailySummariesAnonymized(out fault, authentication, startDate, endDate, userSearchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetDailySummariesAnonymized(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetDailySummariesAnonymized(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> EndGetDailySummariesAnonymized(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetDailySummariesAnonymized(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetDailySummariesAnonymized(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.DateTime startDate = ((System.DateTime)(inValues[1]));
            System.DateTime endDate = ((System.DateTime)(inValues[2]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[3]));
            return this.BeginGetDailySummariesAnonymized(authentication, startDate, endDate, userSearchDto, callback, asyncState);
        }
        
        private object[] OnEndGetDailySummariesAnonymized(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> retVal = this.EndGetDailySummariesAnonymized(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetDailySummariesAnonymizedCompleted(object state) {
            if ((this.GetDailySummariesAnonymizedCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetDailySummariesAnonymizedCompleted(this, new GetDailySummariesAnonymizedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetDailySummariesAnonymizedAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.GetDailySummariesAnonymizedAsync(authentication, startDate, endDate, userSearchDto, null);
        }
        
        public void GetDailySummariesAnonymizedAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, object userState) {
            if ((this.onBeginGetDailySummariesAnonymizedDelegate == null)) {
                this.onBeginGetDailySummariesAnonymizedDelegate = new BeginOperationDelegate(this.OnBeginGetDailySummariesAnonymized);
            }
            if ((this.onEndGetDailySummariesAnonymizedDelegate == null)) {
                this.onEndGetDailySummariesAnonymizedDelegate = new EndOperationDelegate(this.OnEndGetDailySummariesAnonymized);
            }
            if ((this.onGetDailySummariesAnonymizedCompletedDelegate == null)) {
                this.onGetDailySummariesAnonymizedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetDailySummariesAnonymizedCompleted);
            }
            base.InvokeAsync(this.onBeginGetDailySummariesAnonymizedDelegate, new object[] {
                        authentication,
                        startDate,
                        endDate,
                        userSearchDto}, this.onEndGetDailySummariesAnonymizedDelegate, this.onGetDailySummariesAnonymizedCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> GetReportActiveTimeEntries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            return base.Channel.GetReportActiveTimeEntries(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportActiveTimeEntries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportActiveTimeEntries(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> EndGetReportActiveTimeEntries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportActiveTimeEntries(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportActiveTimeEntries(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[1]));
            return this.BeginGetReportActiveTimeEntries(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportActiveTimeEntries(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> retVal = this.EndGetReportActiveTimeEntries(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportActiveTimeEntriesCompleted(object state) {
            if ((this.GetReportActiveTimeEntriesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportActiveTimeEntriesCompleted(this, new GetReportActiveTimeEntriesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportActiveTimeEntriesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.GetReportActiveTimeEntriesAsync(authentication, searchDto, null);
        }
        
        public void GetReportActiveTimeEntriesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, object userState) {
            if ((this.onBeginGetReportActiveTimeEntriesDelegate == null)) {
                this.onBeginGetReportActiveTimeEntriesDelegate = new BeginOperationDelegate(this.OnBeginGetReportActiveTimeEntries);
            }
            if ((this.onEndGetReportActiveTimeEntriesDelegate == null)) {
                this.onEndGetReportActiveTimeEntriesDelegate = new EndOperationDelegate(this.OnEndGetReportActiveTimeEntries);
            }
            if ((this.onGetReportActiveTimeEntriesCompletedDelegate == null)) {
                this.onGetReportActiveTimeEntriesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportActiveTimeEntriesCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportActiveTimeEntriesDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportActiveTimeEntriesDelegate, this.onGetReportActiveTimeEntriesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> GetReportTimeEntriesUserBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto) {
            return base.Channel.GetReportTimeEntriesUserBased(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportTimeEntriesUserBased(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportTimeEntriesUserBased(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> EndGetReportTimeEntriesUserBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportTimeEntriesUserBased(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportTimeEntriesUserBased(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto = ((TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto)(inValues[1]));
            return this.BeginGetReportTimeEntriesUserBased(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportTimeEntriesUserBased(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> retVal = this.EndGetReportTimeEntriesUserBased(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportTimeEntriesUserBasedCompleted(object state) {
            if ((this.GetReportTimeEntriesUserBasedCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportTimeEntriesUserBasedCompleted(this, new GetReportTimeEntriesUserBasedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportTimeEntriesUserBasedAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto) {
            this.GetReportTimeEntriesUserBasedAsync(authentication, searchDto, null);
        }
        
        public void GetReportTimeEntriesUserBasedAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto, object userState) {
            if ((this.onBeginGetReportTimeEntriesUserBasedDelegate == null)) {
                this.onBeginGetReportTimeEntriesUserBasedDelegate = new BeginOperationDelegate(this.OnBeginGetReportTimeEntriesUserBased);
            }
            if ((this.onEndGetReportTimeEntriesUserBasedDelegate == null)) {
                this.onEndGetReportTimeEntriesUserBasedDelegate = new EndOperationDelegate(this.OnEndGetReportTimeEntriesUserBased);
            }
            if ((this.onGetReportTimeEntriesUserBasedCompletedDelegate == null)) {
                this.onGetReportTimeEntriesUserBasedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportTimeEntriesUserBasedCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportTimeEntriesUserBasedDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportTimeEntriesUserBasedDelegate, this.onGetReportTimeEntriesUserBasedCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> GetReportTimeEntriesProjectBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, out System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimes, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto) {
            return base.Channel.GetReportTimeEntriesProjectBased(out fault, out projectTimes, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportTimeEntriesProjectBased(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportTimeEntriesProjectBased(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> EndGetReportTimeEntriesProjectBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, out System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimes, System.IAsyncResult result) {
            return base.Channel.EndGetReportTimeEntriesProjectBased(out fault, out projectTimes, result);
        }
        
        private System.IAsyncResult OnBeginGetReportTimeEntriesProjectBased(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto = ((TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto)(inValues[1]));
            return this.BeginGetReportTimeEntriesProjectBased(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportTimeEntriesProjectBased(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimes = this.GetDefaultValueForInitialization<System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto>>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> retVal = this.EndGetReportTimeEntriesProjectBased(out fault, out projectTimes, result);
            return new object[] {
                    fault,
                    projectTimes,
                    retVal};
        }
        
        private void OnGetReportTimeEntriesProjectBasedCompleted(object state) {
            if ((this.GetReportTimeEntriesProjectBasedCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportTimeEntriesProjectBasedCompleted(this, new GetReportTimeEntriesProjectBasedCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportTimeEntriesProjectBasedAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto) {
            this.GetReportTimeEntriesProjectBasedAsync(authentication, searchDto, null);
        }
        
        public void GetReportTimeEntriesProjectBasedAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto, object userState) {
            if ((this.onBeginGetReportTimeEntriesProjectBasedDelegate == null)) {
                this.onBeginGetReportTimeEntriesProjectBasedDelegate = new BeginOperationDelegate(this.OnBeginGetReportTimeEntriesProjectBased);
            }
            if ((this.onEndGetReportTimeEntriesProjectBasedDelegate == null)) {
                this.onEndGetReportTimeEntriesProjectBasedDelegate = new EndOperationDelegate(this.OnEndGetReportTimeEntriesProjectBased);
            }
            if ((this.onGetReportTimeEntriesProjectBasedCompletedDelegate == null)) {
                this.onGetReportTimeEntriesProjectBasedCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportTimeEntriesProjectBasedCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportTimeEntriesProjectBasedDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportTimeEntriesProjectBasedDelegate, this.onGetReportTimeEntriesProjectBasedCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> GetReportProjectTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto) {
            return base.Channel.GetReportProjectTimes(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportProjectTimes(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportProjectTimes(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> EndGetReportProjectTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportProjectTimes(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportProjectTimes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto = ((TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto)(inValues[1]));
            return this.BeginGetReportProjectTimes(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportProjectTimes(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> retVal = this.EndGetReportProjectTimes(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportProjectTimesCompleted(object state) {
            if ((this.GetReportProjectTimesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportProjectTimesCompleted(this, new GetReportProjectTimesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportProjectTimesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto) {
            this.GetReportProjectTimesAsync(authentication, searchDto, null);
        }
        
        public void GetReportProjectTimesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto, object userState) {
            if ((this.onBeginGetReportProjectTimesDelegate == null)) {
                this.onBeginGetReportProjectTimesDelegate = new BeginOperationDelegate(this.OnBeginGetReportProjectTimes);
            }
            if ((this.onEndGetReportProjectTimesDelegate == null)) {
                this.onEndGetReportProjectTimesDelegate = new EndOperationDelegate(this.OnEndGetReportProjectTimes);
            }
            if ((this.onGetReportProjectTimesCompletedDelegate == null)) {
                this.onGetReportProjectTimesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportProjectTimesCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportProjectTimesDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportProjectTimesDelegate, this.onGetReportProjectTimesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> GetReportDSGVOInfo(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            return base.Channel.GetReportDSGVOInfo(out fault, authentication, userSearchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportDSGVOInfo(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportDSGVOInfo(authentication, userSearchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> EndGetReportDSGVOInfo(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportDSGVOInfo(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportDSGVOInfo(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[1]));
            return this.BeginGetReportDSGVOInfo(authentication, userSearchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportDSGVOInfo(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> retVal = this.EndGetReportDSGVOInfo(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportDSGVOInfoCompleted(object state) {
            if ((this.GetReportDSGVOInfoCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportDSGVOInfoCompleted(this, new GetReportDSGVOInfoCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportDSGVOInfoAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto) {
            this.GetReportDSGVOInfoAsync(authentication, userSearchDto, null);
        }
        
        public void GetReportDSGVOInfoAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, object userState) {
            if ((this.onBeginGetReportDSGVOInfoDelegate == null)) {
                this.onBeginGetReportDSGVOInfoDelegate = new BeginOperationDelegate(this.OnBeginGetReportDSGVOInfo);
            }
            if ((this.onEndGetReportDSGVOInfoDelegate == null)) {
                this.onEndGetReportDSGVOInfoDelegate = new EndOperationDelegate(this.OnEndGetReportDSGVOInfo);
            }
            if ((this.onGetReportDSGVOInfoCompletedDelegate == null)) {
                this.onGetReportDSGVOInfoCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportDSGVOInfoCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportDSGVOInfoDelegate, new object[] {
                        authentication,
                        userSearchDto}, this.onEndGetReportDSGVOInfoDelegate, this.onGetReportDSGVOInfoCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> GetReportCustomers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto) {
            return base.Channel.GetReportCustomers(out fault, authentication, customerSearchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportCustomers(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportCustomers(authentication, customerSearchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> EndGetReportCustomers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportCustomers(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportCustomers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto = ((TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto)(inValues[1]));
            return this.BeginGetReportCustomers(authentication, customerSearchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportCustomers(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> retVal = this.EndGetReportCustomers(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportCustomersCompleted(object state) {
            if ((this.GetReportCustomersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportCustomersCompleted(this, new GetReportCustomersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportCustomersAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto) {
            this.GetReportCustomersAsync(authentication, customerSearchDto, null);
        }
        
        public void GetReportCustomersAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto, object userState) {
            if ((this.onBeginGetReportCustomersDelegate == null)) {
                this.onBeginGetReportCustomersDelegate = new BeginOperationDelegate(this.OnBeginGetReportCustomers);
            }
            if ((this.onEndGetReportCustomersDelegate == null)) {
                this.onEndGetReportCustomersDelegate = new EndOperationDelegate(this.OnEndGetReportCustomers);
            }
            if ((this.onGetReportCustomersCompletedDelegate == null)) {
                this.onGetReportCustomersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportCustomersCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportCustomersDelegate, new object[] {
                        authentication,
                        customerSearchDto}, this.onEndGetReportCustomersDelegate, this.onGetReportCustomersCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> GetReportProjects(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto) {
            return base.Channel.GetReportProjects(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportProjects(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportProjects(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> EndGetReportProjects(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportProjects(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportProjects(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto = ((TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto)(inValues[1]));
            return this.BeginGetReportProjects(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportProjects(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> retVal = this.EndGetReportProjects(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportProjectsCompleted(object state) {
            if ((this.GetReportProjectsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportProjectsCompleted(this, new GetReportProjectsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportProjectsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto) {
            this.GetReportProjectsAsync(authentication, searchDto, null);
        }
        
        public void GetReportProjectsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto, object userState) {
            if ((this.onBeginGetReportProjectsDelegate == null)) {
                this.onBeginGetReportProjectsDelegate = new BeginOperationDelegate(this.OnBeginGetReportProjects);
            }
            if ((this.onEndGetReportProjectsDelegate == null)) {
                this.onEndGetReportProjectsDelegate = new EndOperationDelegate(this.OnEndGetReportProjects);
            }
            if ((this.onGetReportProjectsCompletedDelegate == null)) {
                this.onGetReportProjectsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportProjectsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportProjectsDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportProjectsDelegate, this.onGetReportProjectsCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> GetReportUsers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            return base.Channel.GetReportUsers(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportUsers(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportUsers(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> EndGetReportUsers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportUsers(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportUsers(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[1]));
            return this.BeginGetReportUsers(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportUsers(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> retVal = this.EndGetReportUsers(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportUsersCompleted(object state) {
            if ((this.GetReportUsersCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportUsersCompleted(this, new GetReportUsersCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportUsersAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.GetReportUsersAsync(authentication, searchDto, null);
        }
        
        public void GetReportUsersAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, object userState) {
            if ((this.onBeginGetReportUsersDelegate == null)) {
                this.onBeginGetReportUsersDelegate = new BeginOperationDelegate(this.OnBeginGetReportUsers);
            }
            if ((this.onEndGetReportUsersDelegate == null)) {
                this.onEndGetReportUsersDelegate = new EndOperationDelegate(this.OnEndGetReportUsers);
            }
            if ((this.onGetReportUsersCompletedDelegate == null)) {
                this.onGetReportUsersCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportUsersCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportUsersDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportUsersDelegate, this.onGetReportUsersCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> GetUserAttendance(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            return base.Channel.GetUserAttendance(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetUserAttendance(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetUserAttendance(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> EndGetUserAttendance(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetUserAttendance(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetUserAttendance(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[1]));
            return this.BeginGetUserAttendance(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetUserAttendance(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> retVal = this.EndGetUserAttendance(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetUserAttendanceCompleted(object state) {
            if ((this.GetUserAttendanceCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetUserAttendanceCompleted(this, new GetUserAttendanceCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetUserAttendanceAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.GetUserAttendanceAsync(authentication, searchDto, null);
        }
        
        public void GetUserAttendanceAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, object userState) {
            if ((this.onBeginGetUserAttendanceDelegate == null)) {
                this.onBeginGetUserAttendanceDelegate = new BeginOperationDelegate(this.OnBeginGetUserAttendance);
            }
            if ((this.onEndGetUserAttendanceDelegate == null)) {
                this.onEndGetUserAttendanceDelegate = new EndOperationDelegate(this.OnEndGetUserAttendance);
            }
            if ((this.onGetUserAttendanceCompletedDelegate == null)) {
                this.onGetUserAttendanceCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetUserAttendanceCompleted);
            }
            base.InvokeAsync(this.onBeginGetUserAttendanceDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetUserAttendanceDelegate, this.onGetUserAttendanceCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> GetSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            return base.Channel.GetSalaryTimes(out fault, authentication, monthToExport, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetSalaryTimes(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetSalaryTimes(authentication, monthToExport, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> EndGetSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetSalaryTimes(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetSalaryTimes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.DateTime monthToExport = ((System.DateTime)(inValues[1]));
            TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto = ((TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto)(inValues[2]));
            return this.BeginGetSalaryTimes(authentication, monthToExport, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetSalaryTimes(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> retVal = this.EndGetSalaryTimes(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetSalaryTimesCompleted(object state) {
            if ((this.GetSalaryTimesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetSalaryTimesCompleted(this, new GetSalaryTimesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetSalaryTimesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto) {
            this.GetSalaryTimesAsync(authentication, monthToExport, searchDto, null);
        }
        
        public void GetSalaryTimesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, object userState) {
            if ((this.onBeginGetSalaryTimesDelegate == null)) {
                this.onBeginGetSalaryTimesDelegate = new BeginOperationDelegate(this.OnBeginGetSalaryTimes);
            }
            if ((this.onEndGetSalaryTimesDelegate == null)) {
                this.onEndGetSalaryTimesDelegate = new EndOperationDelegate(this.OnEndGetSalaryTimes);
            }
            if ((this.onGetSalaryTimesCompletedDelegate == null)) {
                this.onGetSalaryTimesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetSalaryTimesCompleted);
            }
            base.InvokeAsync(this.onBeginGetSalaryTimesDelegate, new object[] {
                        authentication,
                        monthToExport,
                        searchDto}, this.onEndGetSalaryTimesDelegate, this.onGetSalaryTimesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> ExportSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId) {
            return base.Channel.ExportSalaryTimes(out fault, authentication, monthToExport, userGroupId);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginExportSalaryTimes(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginExportSalaryTimes(authentication, monthToExport, userGroupId, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> EndExportSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndExportSalaryTimes(out fault, result);
        }
        
        private System.IAsyncResult OnBeginExportSalaryTimes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            System.DateTime monthToExport = ((System.DateTime)(inValues[1]));
            System.Guid userGroupId = ((System.Guid)(inValues[2]));
            return this.BeginExportSalaryTimes(authentication, monthToExport, userGroupId, callback, asyncState);
        }
        
        private object[] OnEndExportSalaryTimes(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> retVal = this.EndExportSalaryTimes(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnExportSalaryTimesCompleted(object state) {
            if ((this.ExportSalaryTimesCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.ExportSalaryTimesCompleted(this, new ExportSalaryTimesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void ExportSalaryTimesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId) {
            this.ExportSalaryTimesAsync(authentication, monthToExport, userGroupId, null);
        }
        
        public void ExportSalaryTimesAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId, object userState) {
            if ((this.onBeginExportSalaryTimesDelegate == null)) {
                this.onBeginExportSalaryTimesDelegate = new BeginOperationDelegate(this.OnBeginExportSalaryTimes);
            }
            if ((this.onEndExportSalaryTimesDelegate == null)) {
                this.onEndExportSalaryTimesDelegate = new EndOperationDelegate(this.OnEndExportSalaryTimes);
            }
            if ((this.onExportSalaryTimesCompletedDelegate == null)) {
                this.onExportSalaryTimesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnExportSalaryTimesCompleted);
            }
            base.InvokeAsync(this.onBeginExportSalaryTimesDelegate, new object[] {
                        authentication,
                        monthToExport,
                        userGroupId}, this.onEndExportSalaryTimesDelegate, this.onExportSalaryTimesCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> GetReportUserGroups(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto) {
            return base.Channel.GetReportUserGroups(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetReportUserGroups(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetReportUserGroups(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> EndGetReportUserGroups(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetReportUserGroups(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetReportUserGroups(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto = ((TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto)(inValues[1]));
            return this.BeginGetReportUserGroups(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetReportUserGroups(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> retVal = this.EndGetReportUserGroups(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetReportUserGroupsCompleted(object state) {
            if ((this.GetReportUserGroupsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetReportUserGroupsCompleted(this, new GetReportUserGroupsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetReportUserGroupsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto) {
            this.GetReportUserGroupsAsync(authentication, searchDto, null);
        }
        
        public void GetReportUserGroupsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto, object userState) {
            if ((this.onBeginGetReportUserGroupsDelegate == null)) {
                this.onBeginGetReportUserGroupsDelegate = new BeginOperationDelegate(this.OnBeginGetReportUserGroups);
            }
            if ((this.onEndGetReportUserGroupsDelegate == null)) {
                this.onEndGetReportUserGroupsDelegate = new EndOperationDelegate(this.OnEndGetReportUserGroups);
            }
            if ((this.onGetReportUserGroupsCompletedDelegate == null)) {
                this.onGetReportUserGroupsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetReportUserGroupsCompleted);
            }
            base.InvokeAsync(this.onBeginGetReportUserGroupsDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetReportUserGroupsDelegate, this.onGetReportUserGroupsCompletedDelegate, userState);
        }
        
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> GetAuditFieldModifications(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto) {
            return base.Channel.GetAuditFieldModifications(out fault, authentication, searchDto);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginGetAuditFieldModifications(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetAuditFieldModifications(authentication, searchDto, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> EndGetAuditFieldModifications(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndGetAuditFieldModifications(out fault, result);
        }
        
        private System.IAsyncResult OnBeginGetAuditFieldModifications(object[] inValues, System.AsyncCallback callback, object asyncState) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication = ((TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication)(inValues[0]));
            TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto = ((TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto)(inValues[1]));
            return this.BeginGetAuditFieldModifications(authentication, searchDto, callback, asyncState);
        }
        
        private object[] OnEndGetAuditFieldModifications(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> retVal = this.EndGetAuditFieldModifications(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnGetAuditFieldModificationsCompleted(object state) {
            if ((this.GetAuditFieldModificationsCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetAuditFieldModificationsCompleted(this, new GetAuditFieldModificationsCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetAuditFieldModificationsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto) {
            this.GetAuditFieldModificationsAsync(authentication, searchDto, null);
        }
        
        public void GetAuditFieldModificationsAsync(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto, object userState) {
            if ((this.onBeginGetAuditFieldModificationsDelegate == null)) {
                this.onBeginGetAuditFieldModificationsDelegate = new BeginOperationDelegate(this.OnBeginGetAuditFieldModifications);
            }
            if ((this.onEndGetAuditFieldModificationsDelegate == null)) {
                this.onEndGetAuditFieldModificationsDelegate = new EndOperationDelegate(this.OnEndGetAuditFieldModifications);
            }
            if ((this.onGetAuditFieldModificationsCompletedDelegate == null)) {
                this.onGetAuditFieldModificationsCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetAuditFieldModificationsCompleted);
            }
            base.InvokeAsync(this.onBeginGetAuditFieldModificationsDelegate, new object[] {
                        authentication,
                        searchDto}, this.onEndGetAuditFieldModificationsDelegate, this.onGetAuditFieldModificationsCompletedDelegate, userState);
        }
        
        public System.DateTime Sanity(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault) {
            return base.Channel.Sanity(out fault);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.IAsyncResult BeginSanity(System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSanity(callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        public System.DateTime EndSanity(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result) {
            return base.Channel.EndSanity(out fault, result);
        }
        
        private System.IAsyncResult OnBeginSanity(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginSanity(callback, asyncState);
        }
        
        private object[] OnEndSanity(System.IAsyncResult result) {
            TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault = this.GetDefaultValueForInitialization<TellaLin.Core.Services.AuthenticationService.Dto.TpFault>();
            System.DateTime retVal = this.EndSanity(out fault, result);
            return new object[] {
                    fault,
                    retVal};
        }
        
        private void OnSanityCompleted(object state) {
            if ((this.SanityCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.SanityCompleted(this, new SanityCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SanityAsync() {
            this.SanityAsync(null);
        }
        
        public void SanityAsync(object userState) {
            if ((this.onBeginSanityDelegate == null)) {
                this.onBeginSanityDelegate = new BeginOperationDelegate(this.OnBeginSanity);
            }
            if ((this.onEndSanityDelegate == null)) {
                this.onEndSanityDelegate = new EndOperationDelegate(this.OnEndSanity);
            }
            if ((this.onSanityCompletedDelegate == null)) {
                this.onSanityCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSanityCompleted);
            }
            base.InvokeAsync(this.onBeginSanityDelegate, null, this.onEndSanityDelegate, this.onSanityCompletedDelegate, userState);
        }
    }
}
