/*
 * Runs a fixed series of health probes against the TellaLin WCF services for one client and
 * mandant and reports each outcome as a SanityCheck. EvaluateSanity steps through the probe
 * methods in turn. Each probe resolves the service base URL through GetBaseUrl, creates a typed
 * client, calls its Sanity operation and hands the raw timestamps and fault to AddSanityCheck.
 * AddSanityCheck turns these into millisecond timings and an error string and passes the record
 * back through a callback. On success or on a caught exception, every probe signals completion so
 * the loop can move on.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Wcf.Api;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.HelperClasses;
using TellaLin.Module.Infrastructure.Licensing.ErrorInfo;
using TellaLin.Module.Infrastructure.Logging;
using TellaLin.Module.Infrastructure.Messages;
using TpAuthService;
using TpConfigurationService;
using TpCustomFieldService;
using TpCustomerService;
using TpDocumentService;
using TpHolidayService;
using TpLicensingService;
using TpLoggingService;
using TpMailingService;
using TpProjectService;
using TpReportService;
using TpSummaryService;
using TpSyncService;
using TpTaskService;
using TpTimeEntryService;
using TpUserGroupService;
using TpUserProfileService;
using TpWorkModelService;

namespace TellaLin.Core.Wcf.Client.Sanity
{
	public class ApiSanityService : IApiSanityService
	{
		/// <summary>
		/// Lazy iterator: no probe runs until the caller enumerates, and each MoveNext runs exactly
		/// one probe, in list order. A probe that throws out of its own catch block ends the
		/// enumeration with that exception. A probe that never calls its result callback yields
		/// nothing for that service.
		/// </summary>
		public IEnumerable<SanityCheck> EvaluateSanity(ClientSetting client, IMandantenConfiguration mandant)
		{
			// The order of this list is the order of the yielded results; to add a service, add
			// its probe here.
			var methods = new List<SanityCheckDelegate>
			{
				SanityCheck_AuthenticationService, 
				SanityCheck_LicensingService, 
				SanityCheck_LoggingService, 
				SanityCheck_ProjectService, 
				SanityCheck_CommonTaskService, 
				SanityCheck_SyncService, 
				SanityCheck_TimeEntryService, 
				SanityCheck_SummaryService, 
				SanityCheck_CustomerService, 
				SanityCheck_WorkModelService, 
				SanityCheck_UserGroupService, 
				SanityCheck_HolidayService, 
				SanityCheck_UserProfileService, 
				SanityCheck_MailingService, 
				SanityCheck_ReportingService, 
				SanityCheck_ConfigurationService,
				SanityCheck_CustomFieldService,
				SanityCheck_DocumentService
			};
			// One AutoResetEvent is shared by all iterations; it resets itself each time WaitOne
			// lets a wait through, so a signal from one probe does not carry over to the next.
			var resetEvent = new AutoResetEvent(false);

			foreach (var method in methods)
			{
				// Declared inside the loop so each probe gets a fresh capture and a missing
				// callback cannot repeat the previous service's result.
				SanityCheck sanityResult = null;
				// The probe runs synchronously on this thread, so its callbacks have already fired
				// when it returns.
				method(client, sc =>
				{
					sanityResult = sc;
				}, () => resetEvent.Set(), mandant);
				// Because afterAction has already set the event, this wait normally returns at
				// once; the 5000 ms limit only applies if a probe returns without calling
				// afterAction, and the return value is ignored either way.
				resetEvent.WaitOne(5000);
				if (sanityResult != null)
					yield return sanityResult;
			}
		}

		/// <summary>
		/// Shape shared by all probes: sanityChecks receives the finished record and afterAction
		/// signals EvaluateSanity that the probe is done.
		/// </summary>
		private delegate void SanityCheckDelegate(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant);

		

		/// <summary>
		/// Resolves ITpServiceConfiguration from the Ninject kernel, passing the entry
		/// ServiceLocator.ClientParameter holds for this client, and asks it for the mandant's base
		/// URL. Each probe calls this again, so the configuration is resolved once per service
		/// checked.
		/// </summary>
		public string GetBaseUrl(ClientSetting client, IMandantenConfiguration mandant)
		{
			var config = IoC.Kernel.Get<ITpServiceConfiguration>(ServiceLocator.ClientParameter[client]);
			return config.GetServiceBaseUrl(mandant);
		}

		#region Sanity Checks

		/// <summary>
		/// Template for every probe below. It stamps the request time in UTC, builds a fresh
		/// TellaLinInstance on the base URL and calls Sanity. It treats the call as successful only
		/// when the response carries no fault. Any exception, including one from URL building or
		/// client creation, is wrapped in a TpFault and reported as a failure. Both paths call
		/// afterAction, so the shared event is always set.
		/// </summary>
		private void SanityCheck_AuthenticationService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var authClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateAuthenticationService();
				var response = authClient.Sanity(new TpAuthService.SanityRequest());
				var fault = response.fault;
				// response.SanityResult is passed as the server-side timestamp, which
				// AddSanityCheck uses to split the round trip into send and receive parts.
				AddSanityCheck(sanityChecks, "TellaLin Authentication Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				// No server time exists here, so both timestamps come from TimeHelper.Now(); the
				// reported timings are not a measured round trip.
				AddSanityCheck(sanityChecks, "TellaLin Authentication Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern as the authentication probe, for the licensing service.
		/// </summary>
		private void SanityCheck_LicensingService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var licenseClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateLicensingService();
				var response = licenseClient.Sanity(new TpLicensingService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Licensing Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Licensing Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the logging service.
		/// </summary>
		private void SanityCheck_LoggingService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var loggingClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateLoggingService();
				var response = loggingClient.Sanity(new TpLoggingService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Logging Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Logging Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the project service.
		/// </summary>
		private void SanityCheck_ProjectService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var projectClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateProjectService();
				var response = projectClient.Sanity(new TpProjectService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Project Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Project Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Probes the service built by CreateTaskService but reports it under the label "Common
		/// Task".
		/// </summary>
		private void SanityCheck_CommonTaskService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var taskClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateTaskService();
				var response = taskClient.Sanity(new TpTaskService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Common Task Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Common Task Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Probes the sync service; results are labelled "SyncInfo", which callers matching on
		/// Service must use.
		/// </summary>
		private void SanityCheck_SyncService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var syncClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateSyncService();
				var response = syncClient.Sanity(new TpSyncService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin SyncInfo Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin SyncInfo Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the time entry service.
		/// </summary>
		private void SanityCheck_TimeEntryService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var timeEntryClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateTimeEntryService();
				var response = timeEntryClient.Sanity(new TpTimeEntryService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin TimeEntry Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin TimeEntry Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the summary service.
		/// </summary>
		private void SanityCheck_SummaryService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var summaryClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateSummaryService();
				var response = summaryClient.Sanity(new TpSummaryService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Summary Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Summary Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the customer service.
		/// </summary>
		private void SanityCheck_CustomerService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var customerClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateCustomerService();
				var response = customerClient.Sanity(new TpCustomerService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Customer Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Customer Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the work model service.
		/// </summary>
		private void SanityCheck_WorkModelService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var workModelClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateWorkModelService();
				var response = workModelClient.Sanity(new TpWorkModelService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin WorkModel Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin WorkModel Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the user group service.
		/// </summary>
		private void SanityCheck_UserGroupService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var usergroupClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateUserGroupService();
				var response = usergroupClient.Sanity(new TpUserGroupService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin UserGroup Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin UserGroup Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the holiday service.
		/// </summary>
		private void SanityCheck_HolidayService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var holidayClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateHolidayService();
				var response = holidayClient.Sanity(new TpHolidayService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Holiday Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Holiday Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the user profile service.
		/// </summary>
		private void SanityCheck_UserProfileService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var profileClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateUserProfileService();
				var response = profileClient.Sanity(new TpUserProfileService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin UserProfile Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin UserProfile Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the mailing service.
		/// </summary>
		private void SanityCheck_MailingService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var mailingClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateMailingService();
				var response = mailingClient.Sanity(new TpMailingService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Mailing Service", response.SanityResult, requestTime, fault, fault == null, fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Mailing Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp), false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Probes the client from CreateReportingService using the TpReportService request type.
		/// </summary>
		private void SanityCheck_ReportingService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var reportingClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateReportingService();
				var response = reportingClient.Sanity(new TpReportService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Reporting Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Reporting Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp), false,
					exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the configuration service.
		/// </summary>
		private void SanityCheck_ConfigurationService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var configurationClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateConfigurationService();
				var response = configurationClient.Sanity(new TpConfigurationService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Configuration Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Configuration Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Same pattern, for the custom field service.
		/// </summary>
		private void SanityCheck_CustomFieldService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var customFieldClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateCustomFieldService();
				var response = customFieldClient.Sanity(new TpCustomFieldService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin CustomField Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin CustomField Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Last probe in the list, for the document service.
		/// </summary>
		private void SanityCheck_DocumentService(ClientSetting client, Action<SanityCheck> sanityChecks, Action afterAction, IMandantenConfiguration mandant)
		{
			try
			{
				var requestTime = TimeHelper.Now().ToUniversalTime();
				var documentClient = new TellaLinInstance(new Uri(GetBaseUrl(client, mandant))).CreateDocumentService();
				var response = documentClient.Sanity(new TpDocumentService.SanityRequest());
				var fault = response.fault;
				AddSanityCheck(sanityChecks, "TellaLin Document Service", response.SanityResult, requestTime, fault, fault == null,
					fault?.Message);
				afterAction();
			}
			catch (Exception exp)
			{
				AddSanityCheck(sanityChecks, "TellaLin Document Service", TimeHelper.Now(), TimeHelper.Now(), new TpFault(exp),
					false, exp.Message);
				afterAction();
			}
		}

		/// <summary>
		/// Computes timings against a receive time taken here, so the measured span also includes
		/// the caller's own work between the call and this method. Example: localTime 10:00:00.000,
		/// serverTime 10:00:00.120, received 10:00:00.200 gives SendTime 120, ReceiveTime 80 and
		/// OverallTime 200. Only OverallTime uses the local clock alone; the split depends on the
		/// two clocks agreeing.
		/// </summary>
		private void AddSanityCheck(Action<SanityCheck> sanityChecks, 
							string serviceName, 
							DateTime serverTime, 
							DateTime localTime, 
							TpFault fault,
							bool success,
							string error)
		{
			var receiveTime = TimeHelper.Now().ToUniversalTime();
			var sendTime = serverTime - localTime;
			var receiveTimes = receiveTime - serverTime;
			var overallTime = receiveTime - localTime;
			// Walks to the innermost fault so its details are the ones evaluated; a null fault
			// stays null and the loop does not run.
			while (fault?.InnerFault != null)
			{
				fault = fault.InnerFault;
			}
			// TotalMilliseconds is cast to int, which drops fractions toward zero. Error is empty
			// when EvaluateFault returns true. Otherwise it is the error text as left after that
			// call, which may have changed it through ref.
			sanityChecks(new SanityCheck()
			{
				Service = serviceName,
				SendTime = (int)sendTime.TotalMilliseconds,
				OverallTime = (int)overallTime.TotalMilliseconds,
				ReceiveTime = (int)receiveTimes.TotalMilliseconds,
				Error = StaticServiceCallHelper.EvaluateFault(fault, success, ref error) ? 
											string.Empty : error
			});
		}

		#endregion
	}

	/// <summary>
	/// Result record for one probed service. The three times are whole milliseconds, and an empty
	/// Error means the check counted as passed.
	/// </summary>
	public class SanityCheck
	{
		public string Service { get; set; }
		/// <summary>
		/// Full round trip measured from the request time to the moment the result was built.
		/// </summary>
		public int OverallTime { get; set; }
		/// <summary>
		/// Span from the request time to the timestamp the service returned.
		/// </summary>
		public int SendTime { get; set; }
		/// <summary>
		/// Span from the service's timestamp to the moment the result was built.
		/// </summary>
		public int ReceiveTime { get; set; }
		public string Error { get; set; }
	}
}
