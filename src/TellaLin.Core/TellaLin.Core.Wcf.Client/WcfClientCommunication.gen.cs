using System;
using System.ServiceModel;

using Ninject;

using TellaLin.Module.Infrastructure.Core;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.ConfigurationService;
using TellaLin.Core.Wcf.Client.CustomFieldService;
using TellaLin.Core.Wcf.Client.CustomerService;
using TellaLin.Core.Wcf.Client.DocumentService;
using TellaLin.Core.Wcf.Client.HolidayService;
using TellaLin.Core.Wcf.Client.LicensingService;
using TellaLin.Core.Wcf.Client.MailingService;
using TellaLin.Core.Wcf.Client.ModuleService;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.ReportingService;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Core.Wcf.Client.CommonTaskService;
using TellaLin.Core.Wcf.Client.SyncService;
using TellaLin.Core.Wcf.Client.SyncAsyncService;
using TellaLin.Core.Wcf.Client.UserGroupService;
using TellaLin.Core.Wcf.Client.TimeEntryService;
using TellaLin.Core.Wcf.Client.UserProfileService;
using TellaLin.Core.Wcf.Client.WinAuthenticationService;
using TellaLin.Core.Wcf.Client.WorkModelService;

namespace TellaLin.Core.Wcf.Client
{
	/// <summary>
	/// Function delegate to create a <see cref="AuthenticationServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ITpAuthenticationService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void AuthenticationServiceDelegate(Action<ITpAuthenticationService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="TimeEntryLoggingService.TpTimeEntryLoggingServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ITimeEntryLoggingService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void TimeEntryLoggingServiceDelegate(Action<ITimeEntryLoggingService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="ConfigurationServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IConfigurationService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void ConfigurationServiceDelegate(Action<IConfigurationService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="CustomFieldServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ICustomFieldService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void CustomFieldServiceDelegate(Action<ICustomFieldService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="CustomerServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ICustomerService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void CustomerServiceDelegate(Action<ICustomerService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="DocumentServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IDocumentService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void DocumentServiceDelegate(Action<IDocumentService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="HolidayServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IHolidayService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void HolidayServiceDelegate(Action<IHolidayService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="LicensingServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ILicensingService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void LicensingServiceDelegate(Action<ILicensingService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="MailingServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IMailingService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void MailingServiceDelegate(Action<IMailingService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="ModuleServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IModuleService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void ModuleServiceDelegate(Action<IModuleService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="ProjectServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IProjectService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void ProjectServiceDelegate(Action<IProjectService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="ReportingServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IReportingService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void ReportingServiceDelegate(Action<IReportingService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="SummaryServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ISummaryService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void SummaryServiceDelegate(Action<ISummaryService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="TpSyncAsyncServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ITpSyncAsyncService"/></param>
	/// <param name="callback">Callback to notify asynchronous called functions</param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void SyncAsyncServiceDelegate(Action<ITpSyncAsyncService> serviceCall,  ITpSyncAsyncServiceCallback callback, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="SyncServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ITpSyncService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void SyncServiceDelegate(Action<ITpSyncService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="CommonTaskServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ICommonTaskService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void CommonTaskServiceDelegate(Action<ICommonTaskService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="TimeEntryServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ITimeEntryService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void TimeEntryServiceDelegate(Action<ITimeEntryService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="UserGroupServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IUserGroupService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void UserGroupServiceDelegate(Action<IUserGroupService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="UserProfileServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IUserProfileService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void UserProfileServiceDelegate(Action<IUserProfileService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="TpWinAuthenticationServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="ITpWinAuthenticationService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void WinAuthenticationServiceDelegate(Action<ITpWinAuthenticationService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

	/// <summary>
	/// Function delegate to create a <see cref="WorkModelServiceClient"/> instance and invoke the service call on it
	/// </summary>
	/// <param name="serviceCall">A service call implemented as Lambda Expression executing on <see cref="IWorkModelService"/></param>
	/// <param name="client">client selection se <see cref="ClientSetting"/></param>
	/// <param name="throwException">allow client excpetion overrule or handle it</param>
	public delegate void WorkModelServiceDelegate(Action<IWorkModelService> serviceCall, ClientSetting client = ClientSetting.Auto, bool throwException = false);

}
