/*
 * Provides a common base for service implementations, giving them access to about twenty
 * business-logic services. The constructor can supply each service; any left null is resolved from
 * the Ninject kernel the first time its property is read, and then cached in the field. It also
 * offers helpers that render a list of users as an HTML-style list. ServiceOperationContext reads
 * request data from two operation contexts, checking the unqualified OperationContext first and
 * then the System.ServiceModel one.
 */
using TellaLin.Dao.Users;
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Interfaces.AuditTrailService;
using TellaLin.Interfaces.ChangeRequestTimeEntryService;
using TellaLin.Interfaces.ApprovalService;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.LicensingService;
using TellaLin.Interfaces.MailingService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.ReportingService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.TimeEntryFilterService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserGroupService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Core;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Ninject;
using SysSM = System.ServiceModel;

namespace TellaLin.Core.Services.Core
{
	/// <summary>
	/// Derived classes should use the protected properties rather than the private fields, because
	/// a field stays null until its property resolves it.
	/// </summary>
	public abstract class BaseServiceImpl
	{
		private IInternalAuthentication authentication;

		private IUserService userServiceBl;

		private ISummaryService summaryServiceBl;

		private ISummaryServiceCache summaryServiceCacheBl;

		private IConfigurationProvider configurationProviderBl;

		private IProjectService projectServiceBl;

		private ICustomerService customerServiceBl;

		private ICustomFieldService customFieldServiceBl;

		private IDocumentService documentServiceBl;

		private IHolidayService holidayServiceBl;

		private IMailingService mailingServiceBl;

		private ITimeEntryService timeEntryServiceBl;

		private ITimeEntryLoggingService timeEntryLoggingServiceBl;

		private IWorkModelService workModelServiceBl;

		private ITimeEntryFilterService timeEntryFilterServiceBl;

		private ISyncService syncServiceBl;

		private IAuditTrailService auditTrailServiceBl;

		private IUserGroupService userGroupServiceBl;

		private IReportingService reportingServiceBl;

		private IChangeRequestTimeEntryService changeRequestTimeEntryServiceBl;

		private IApprovalService approvalServiceBl;

		/// <summary>
		/// Each of these properties follows the same pattern: it returns the cached field if one is
		/// set, otherwise it asks IoC.Kernel for the service and stores the result for later reads.
		/// </summary>
		protected IInternalAuthentication Authentication => this.authentication ?? (this.authentication = IoC.Kernel.Get<IInternalAuthentication>());

		protected IUserService UserServiceBl => this.userServiceBl ?? (this.userServiceBl = IoC.Kernel.Get<IUserService>());

		protected ISummaryService SummaryServiceBl => this.summaryServiceBl ?? (this.summaryServiceBl = IoC.Kernel.Get<ISummaryService>());

		/// <summary>
		/// The constructor takes no parameter for this cache, so it always comes from the kernel on
		/// first access.
		/// </summary>
		protected ISummaryServiceCache SummaryServiceCacheBl => this.summaryServiceCacheBl ?? (this.summaryServiceCacheBl = IoC.Kernel.Get<ISummaryServiceCache>());

		protected IConfigurationProvider ConfigurationProviderBl => this.configurationProviderBl ?? (this.configurationProviderBl = IoC.Kernel.Get<IConfigurationProvider>());

		protected IProjectService ProjectServiceBl => this.projectServiceBl ?? (this.projectServiceBl = IoC.Kernel.Get<IProjectService>());

		protected ICustomerService CustomerServiceBl => this.customerServiceBl ?? (this.customerServiceBl = IoC.Kernel.Get<ICustomerService>());

		protected ICustomFieldService CustomFieldServiceBl => this.customFieldServiceBl ?? (this.customFieldServiceBl = IoC.Kernel.Get<ICustomFieldService>());

		protected IDocumentService DocumentServiceBl => this.documentServiceBl ?? (this.documentServiceBl = IoC.Kernel.Get<IDocumentService>());

		protected IHolidayService HolidayServiceBl => this.holidayServiceBl ?? (this.holidayServiceBl = IoC.Kernel.Get<IHolidayService>());

		protected IMailingService MailingServiceBl => this.mailingServiceBl ?? (this.mailingServiceBl = IoC.Kernel.Get<IMailingService>());

		protected ITimeEntryService TimeEntryServiceBl => this.timeEntryServiceBl ?? (this.timeEntryServiceBl = IoC.Kernel.Get<ITimeEntryService>());

		protected ITimeEntryLoggingService TimeEntryLoggingServiceBl => this.timeEntryLoggingServiceBl ?? (this.timeEntryLoggingServiceBl = IoC.Kernel.Get<ITimeEntryLoggingService>());

		protected IWorkModelService WorkModelServiceBl => this.workModelServiceBl ?? (this.workModelServiceBl = IoC.Kernel.Get<IWorkModelService>());

		protected ITimeEntryFilterService TimeEntryFilterServiceBl => this.timeEntryFilterServiceBl ?? (this.timeEntryFilterServiceBl = IoC.Kernel.Get<ITimeEntryFilterService>());

		protected ISyncService SyncServiceBl => this.syncServiceBl ?? (this.syncServiceBl = IoC.Kernel.Get<ISyncService>());

		protected IAuditTrailService AuditTrailServiceBl => this.auditTrailServiceBl ?? (this.auditTrailServiceBl = IoC.Kernel.Get<IAuditTrailService>());

		protected IUserGroupService UserGroupServiceBl => this.userGroupServiceBl ?? (this.userGroupServiceBl = IoC.Kernel.Get<IUserGroupService>());

		protected IReportingService ReportingServiceBl => this.reportingServiceBl ?? (this.reportingServiceBl = IoC.Kernel.Get<IReportingService>());

		protected IChangeRequestTimeEntryService ChangeRequestTimeEntryServiceBl => this.changeRequestTimeEntryServiceBl ?? (this.changeRequestTimeEntryServiceBl = IoC.Kernel.Get<IChangeRequestTimeEntryService>());

		protected IApprovalService ApprovalServiceBl => this.approvalServiceBl ?? (this.approvalServiceBl = IoC.Kernel.Get<IApprovalService>());

		/// <summary>
		/// The factory receives a string array and returns a licensing service; it is fixed once
		/// the constructor has run.
		/// </summary>
		protected Func<string[], ILicensingService> LicensingServiceFunc { get; }

		protected ITechLogService TechLogService { get; private set; }

		/// <summary>
		/// Every parameter defaults to null, so tests can inject only the services they need and
		/// leave the rest to the kernel.
		/// </summary>
		protected BaseServiceImpl(IInternalAuthentication internalAuthentication = null, IConfigurationProvider configurationProvider = null, ISummaryService summaryService = null, IUserService userService = null, IProjectService projectService = null, ICustomerService customerService = null, ICustomFieldService customFieldService = null, IDocumentService documentService = null, IHolidayService holidayService = null, IMailingService mailingService = null, ITimeEntryService timeEntryService = null, ITimeEntryLoggingService timeEntryLoggingService = null, IWorkModelService workModelService = null, ITimeEntryFilterService timeEntryFilterService = null, ISyncService syncService = null, IAuditTrailService auditTrailService = null, IUserGroupService userGroupService = null, IReportingService reportingService = null, Func<string[], ILicensingService> licensingServiceFunc = null, ITechLogService techLogService = null, IChangeRequestTimeEntryService changeRequestTimeEntryService = null, IApprovalService approvalService = null)
		{
			authentication = internalAuthentication;
			userServiceBl = userService;
			summaryServiceBl = summaryService;
			configurationProviderBl = configurationProvider;
			projectServiceBl = projectService;
			customerServiceBl = customerService;
			customFieldServiceBl = customFieldService;
			documentServiceBl = documentService;
			holidayServiceBl = holidayService;
			mailingServiceBl = mailingService;
			timeEntryServiceBl = timeEntryService;
			timeEntryLoggingServiceBl = timeEntryLoggingService;
			workModelServiceBl = workModelService;
			timeEntryFilterServiceBl = timeEntryFilterService;
			syncServiceBl = syncService;
			auditTrailServiceBl = auditTrailService;
			userGroupServiceBl = userGroupService;
			reportingServiceBl = reportingService;
			// Unlike the lazy services, the licensing factory and the tech log are given their
			// defaults right away here, so they are never null after construction.
			LicensingServiceFunc = licensingServiceFunc ?? LicensingServiceImpl.GetTpClientLicensingService;
			changeRequestTimeEntryServiceBl = changeRequestTimeEntryService;
			approvalServiceBl = approvalService;
			// When no tech log service is passed in, the one exposed by IoC is used.
			TechLogService = techLogService ?? IoC.TechLogService;
		}

		/// <summary>
		/// Produces markup like "&lt;ul&gt;&lt;li&gt;name&lt;/li&gt;&lt;/ul&gt;"; an empty sequence
		/// produces "&lt;ul /&gt;". XElement escapes characters such as &amp; and &lt; in each
		/// name.
		/// </summary>
		protected string BuildEmployeeList(IEnumerable<ILeadingUser> users)
		{
			XElement xElement = new XElement("ul");
			foreach (ILeadingUser user in users)
			{
				// For leading users, the name shown is the covered user's, not the leading user's
				// own.
				xElement.Add(new XElement("li", user.CoveredUser.SaveAsName));
			}
			// XElement.ToString returns indented output, so the string may contain line breaks
			// between items.
			return xElement.ToString();
		}

		/// <summary>
		/// Works the same way as the overload above, but takes the user's own SaveAsName.
		/// </summary>
		protected string BuildEmployeeList(IEnumerable<IUser> users)
		{
			XElement xElement = new XElement("ul");
			foreach (IUser user in users)
			{
				xElement.Add(new XElement("li", user.SaveAsName));
			}
			return xElement.ToString();
		}
	}
	/// <summary>
	/// Hides which operation context the current call is running under, so callers get one answer
	/// from either source.
	/// </summary>
	public static class ServiceOperationContext
	{
		/// <summary>
		/// True when either operation context is current; false outside a service request.
		/// </summary>
		public static bool IsRequestContext
		{
			get
			{
				if (OperationContext.Current == null)
				{
					return SysSM.OperationContext.Current != null;
				}
				return true;
			}
		}

		/// <summary>
		/// The null-coalescing covers the whole chain, so a missing To header in the first context
		/// also falls back to the System.ServiceModel context, and the result is null if neither
		/// has one.
		/// </summary>
		public static Uri RequestUri => OperationContext.Current?.RequestContext?.RequestMessage?.Headers?.To ?? SysSM.OperationContext.Current?.RequestContext?.RequestMessage?.Headers?.To;

		public static MessageProperties IncomingMessageProperties
		{
			get
			{
				// When the first context has properties, they are returned unchanged.
				MessageProperties messageProperties = OperationContext.Current?.IncomingMessageProperties;
				if (messageProperties != null)
				{
					return messageProperties;
				}
				// The fallback path returns null only when there is no System.ServiceModel context
				// at all.
				SysSM.Channels.MessageProperties messageProperties2 = SysSM.OperationContext.Current?.IncomingMessageProperties;
				if (messageProperties2 == null)
				{
					return null;
				}
				// A new collection is built here, so with a System.ServiceModel context the result
				// is never null, though it may be empty.
				MessageProperties messageProperties3 = new MessageProperties();
				// Only the HTTP request property is carried over, stored under the key
				// "httpRequest"; any other incoming properties are dropped. For example, a request
				// with an HTTP property and two others yields a collection with one entry.
				if (messageProperties2.TryGetValue(SysSM.Channels.HttpRequestMessageProperty.Name, out var value))
				{
					messageProperties3.Add("httpRequest", value);
				}
				return messageProperties3;
			}
		}
	}
}
