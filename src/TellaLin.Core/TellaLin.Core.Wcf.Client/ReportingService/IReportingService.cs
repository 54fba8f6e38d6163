namespace TellaLin.Core.Wcf.Client.ReportingService
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ReportingService.IReportingService")]
    public interface IReportingService : System.ServiceModel.ICommunicationObject
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetDailySummaries", ReplyAction="http://tempuri.org/IReportingService/GetDailySummariesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> GetDailySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto);
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetDailySummaries", ReplyAction="http://tempuri.org/IReportingService/GetDailySummariesResponse")]
        System.IAsyncResult BeginGetDailySummaries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> EndGetDailySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetMonthlySummaries", ReplyAction="http://tempuri.org/IReportingService/GetMonthlySummariesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> GetMonthlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetMonthlySummaries", ReplyAction="http://tempuri.org/IReportingService/GetMonthlySummariesResponse")]
        System.IAsyncResult BeginGetMonthlySummaries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSummaryDto> EndGetMonthlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetYearlySummaries", ReplyAction="http://tempuri.org/IReportingService/GetYearlySummariesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> GetYearlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetYearlySummaries", ReplyAction="http://tempuri.org/IReportingService/GetYearlySummariesResponse")]
        System.IAsyncResult BeginGetYearlySummaries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportYearlySummaryDto> EndGetYearlySummaries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetDailySummariesAnonymized", ReplyAction="http://tempuri.org/IReportingService/GetDailySummariesAnonymizedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> GetDailySummariesAnonymized(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetDailySummariesAnonymized", ReplyAction="http://tempuri.org/IReportingService/GetDailySummariesAnonymizedResponse")]
        System.IAsyncResult BeginGetDailySummariesAnonymized(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime startDate, System.DateTime endDate, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDailySummaryDto> EndGetDailySummariesAnonymized(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportActiveTimeEntries", ReplyAction="http://tempuri.org/IReportingService/GetReportActiveTimeEntriesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> GetReportActiveTimeEntries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportActiveTimeEntries", ReplyAction="http://tempuri.org/IReportingService/GetReportActiveTimeEntriesResponse")]
        System.IAsyncResult BeginGetReportActiveTimeEntries(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportActiveTimeEntryDto> EndGetReportActiveTimeEntries(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportTimeEntriesUserBased", ReplyAction="http://tempuri.org/IReportingService/GetReportTimeEntriesUserBasedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> GetReportTimeEntriesUserBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportTimeEntriesUserBased", ReplyAction="http://tempuri.org/IReportingService/GetReportTimeEntriesUserBasedResponse")]
        System.IAsyncResult BeginGetReportTimeEntriesUserBased(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> EndGetReportTimeEntriesUserBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportTimeEntriesProjectBased", ReplyAction="http://tempuri.org/IReportingService/GetReportTimeEntriesProjectBasedResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> GetReportTimeEntriesProjectBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, out System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimes, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportTimeEntriesProjectBased", ReplyAction="http://tempuri.org/IReportingService/GetReportTimeEntriesProjectBasedResponse")]
        System.IAsyncResult BeginGetReportTimeEntriesProjectBased(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.TimeEntryService.Dto.TimeEntrySearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportTimeEntryDto> EndGetReportTimeEntriesProjectBased(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, out System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> projectTimes, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportProjectTimes", ReplyAction="http://tempuri.org/IReportingService/GetReportProjectTimesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> GetReportProjectTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportProjectTimes", ReplyAction="http://tempuri.org/IReportingService/GetReportProjectTimesResponse")]
        System.IAsyncResult BeginGetReportProjectTimes(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectTimeDto> EndGetReportProjectTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportDSGVOInfo", ReplyAction="http://tempuri.org/IReportingService/GetReportDSGVOInfoResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> GetReportDSGVOInfo(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportDSGVOInfo", ReplyAction="http://tempuri.org/IReportingService/GetReportDSGVOInfoResponse")]
        System.IAsyncResult BeginGetReportDSGVOInfo(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto userSearchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportDSGVOInfoDto> EndGetReportDSGVOInfo(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportCustomers", ReplyAction="http://tempuri.org/IReportingService/GetReportCustomersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> GetReportCustomers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportCustomers", ReplyAction="http://tempuri.org/IReportingService/GetReportCustomersResponse")]
        System.IAsyncResult BeginGetReportCustomers(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.CustomerService.Dto.CustomerSearchDto customerSearchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportCustomerDto> EndGetReportCustomers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportProjects", ReplyAction="http://tempuri.org/IReportingService/GetReportProjectsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> GetReportProjects(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportProjects", ReplyAction="http://tempuri.org/IReportingService/GetReportProjectsResponse")]
        System.IAsyncResult BeginGetReportProjects(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.ProjectService.Dto.ProjectSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportProjectDto> EndGetReportProjects(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportUsers", ReplyAction="http://tempuri.org/IReportingService/GetReportUsersResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> GetReportUsers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportUsers", ReplyAction="http://tempuri.org/IReportingService/GetReportUsersResponse")]
        System.IAsyncResult BeginGetReportUsers(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserDto> EndGetReportUsers(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetUserAttendance", ReplyAction="http://tempuri.org/IReportingService/GetUserAttendanceResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> GetUserAttendance(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetUserAttendance", ReplyAction="http://tempuri.org/IReportingService/GetUserAttendanceResponse")]
        System.IAsyncResult BeginGetUserAttendance(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAttendanceDto> EndGetUserAttendance(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetSalaryTimes", ReplyAction="http://tempuri.org/IReportingService/GetSalaryTimesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> GetSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetSalaryTimes", ReplyAction="http://tempuri.org/IReportingService/GetSalaryTimesResponse")]
        System.IAsyncResult BeginGetSalaryTimes(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, TellaLin.Core.Services.AuthenticationService.Dto.UserSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> EndGetSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/ExportSalaryTimes", ReplyAction="http://tempuri.org/IReportingService/ExportSalaryTimesResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> ExportSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/ExportSalaryTimes", ReplyAction="http://tempuri.org/IReportingService/ExportSalaryTimesResponse")]
        System.IAsyncResult BeginExportSalaryTimes(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, System.DateTime monthToExport, System.Guid userGroupId, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportSalaryTimeDto> EndExportSalaryTimes(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetReportUserGroups", ReplyAction="http://tempuri.org/IReportingService/GetReportUserGroupsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> GetReportUserGroups(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetReportUserGroups", ReplyAction="http://tempuri.org/IReportingService/GetReportUserGroupsResponse")]
        System.IAsyncResult BeginGetReportUserGroups(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.UserGroupService.Dto.UserGroupSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportUserGroupDto> EndGetReportUserGroups(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/GetAuditFieldModifications", ReplyAction="http://tempuri.org/IReportingService/GetAuditFieldModificationsResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.ValidatedAuthenticationDto))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> GetAuditFieldModifications(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/GetAuditFieldModifications", ReplyAction="http://tempuri.org/IReportingService/GetAuditFieldModificationsResponse")]
        System.IAsyncResult BeginGetAuditFieldModifications(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthentication authentication, TellaLin.Core.Services.AuditTrailService.Dto.AuditDataSearchDto searchDto, System.AsyncCallback callback, object asyncState);
        
        System.Collections.Generic.List<TellaLin.Core.Services.ReportingService.Dto.ReportAuditFieldModificationDto> EndGetAuditFieldModifications(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IReportingService/Sanity", ReplyAction="http://tempuri.org/IReportingService/SanityResponse")]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpAuthenticationFault))]
        [System.ServiceModel.ServiceKnownTypeAttribute(typeof(TellaLin.Core.Services.AuthenticationService.Dto.TpLicenseFault))]
        System.DateTime Sanity(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/IReportingService/Sanity", ReplyAction="http://tempuri.org/IReportingService/SanityResponse")]
        System.IAsyncResult BeginSanity(System.AsyncCallback callback, object asyncState);
        
        System.DateTime EndSanity(out TellaLin.Core.Services.AuthenticationService.Dto.TpFault fault, System.IAsyncResult result);
    }
}
