/*
 * Builds the endpoint URL of each remote service by joining a base URL with a fixed ".svc" path.
 * When a tenant configuration is passed, the base comes from its ApplicationBaseUrl. When none is
 * passed, the base is the ServiceBaseUrl value stored in the registry. Every getter goes through
 * BuildPath and then GetServiceBaseUrl. Both are virtual, so a subclass can change where requests
 * go without touching the getters.
 */
using System;
using PrilaVia.Utils.Registry;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Module.Infrastructure.Config
{
    /// <summary>
    /// Satisfies two interfaces of the same name from different namespaces with one set of members,
    /// so both consumers get the same URLs.
    /// </summary>
    public class TpIntranetServiceConfiguration : ITpServiceConfiguration, TellaLin.Core.Services.Config.ITpServiceConfiguration
    {
        /// <summary>
        /// The registry the service locator binds for service configurations (section CoreServices of TellaLin.ini);
        /// none where a program binds none.
        /// </summary>
        public TpIntranetServiceConfiguration(IRegistry registry = null)
        {
            // A null registry is allowed; reading ServiceBaseUrl then yields null instead of
            // failing.
            Registry = registry;
        }

        public IRegistry Registry { get; }

        /// <summary>
        /// The address the services are published under; only an absolute URL is taken (else UriFormatException).
        /// </summary>
        public string ServiceBaseUrl
        {
            // With a registry the missing key defaults to an empty string; without one the result
            // is null, and in both cases concatenation in BuildPath leaves only the service path.
            get { return Registry?.GetValue("ServiceBaseUrl", string.Empty); }
            set { Registry.SetValue("ServiceBaseUrl", new Uri(value, UriKind.Absolute).AbsoluteUri.TrimEnd('/')); }
        }

        public string GetAuthenticationServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpAuth.svc");
        }

        public string GetWinAuthenticationServiceUrl(IMandantenConfiguration config)
        {
            // Windows authentication is served under "/WinApi" rather than "/Api", which is the
            // only getter with a different prefix.
            return BuildPath(config, "/WinApi/TpWinAuth.svc");
        }

        public string GetTimeEntryLoggingServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpLogging.svc");
        }

        public string GetProjectServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpProjects.svc");
        }

		public string GetSyncServiceUrl(IMandantenConfiguration config)
		{
			return BuildPath(config, "/Api/TpSync.svc");
		}

		public string GetSyncAsyncServiceUrl(IMandantenConfiguration config)
		{
			// The synchronous and asynchronous sync services have separate endpoints and are not
			// derived from each other.
			return BuildPath(config, "/Api/TpSyncAsync.svc");
		}

		public string GetCommonTaskServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpTasks.svc");
        }

        public string GetTimeEntryServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpTimeEntries.svc");
        }

        public string GetLicensingServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpLicensing.svc");
        }

        public string GetSummaryServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpSummary.svc");
        }

        public string GetCustomerServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpCustomers.svc");
        }

        public string GetWorkModelServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpWorkModels.svc");
        }

        public string GetUserGroupServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpUserGroups.svc");
        }

        public string GetHolidayServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpHolidays.svc");
        }

        public string GetUserProfileServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpUserProfiles.svc");
        }

        public string GetMailingServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpMailing.svc");
        }

        public string GetReportingServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpReporting.svc");
        }

        public string GetConfigurationServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpConfiguration.svc");
        }

        public string GetCustomFieldServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpCustomFields.svc");
        }

        public string GetDocumentServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpDocuments.svc");
        }

        public string GetModuleServiceUrl(IMandantenConfiguration config)
        {
            return BuildPath(config, "/Api/TpModules.svc");
        }

        /// <summary>
        /// Plain concatenation with no separator handling, so it relies on a base without a
        /// trailing slash, such as the setter stores.
        /// </summary>
        public virtual string BuildPath(IMandantenConfiguration config, string moduleServicePath)
        {
            return GetServiceBaseUrl(config) + moduleServicePath;
        }
        
        public virtual string GetServiceBaseUrl(IMandantenConfiguration mandantConfiguration)
        {
            // Without tenant configuration the URL falls back to the registry value.
            if (mandantConfiguration == null)
            {
                return ServiceBaseUrl;
            }
            // The tenant's base URL is used exactly as given; unlike the setter above, nothing
            // normalizes it here.
            return mandantConfiguration.ApplicationBaseUrl;
        }
    }
}
