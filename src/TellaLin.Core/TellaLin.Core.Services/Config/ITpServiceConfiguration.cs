/*
 * Resolves endpoint URLs for the platform's services. Each service has its own getter that takes
 * an IMandantenConfiguration, so every URL is worked out per mandant configuration.
 * GetServiceBaseUrl and BuildPath also take a configuration, while the ServiceBaseUrl property
 * takes no argument.
 */
using TellaLin.Module.Infrastructure.Configuration;


namespace TellaLin.Core.Services.Config
{
    public interface ITpServiceConfiguration
    {
        /// <summary>
        /// In this getter and the ones below, the parameter is typed as a configuration object, not
        /// a URL string, whatever its name.
        /// </summary>
        string GetAuthenticationServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetWinAuthenticationServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetTimeEntryLoggingServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetProjectServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetSyncServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetSyncAsyncServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetCommonTaskServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetTimeEntryServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetLicensingServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetSummaryServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetCustomerServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetWorkModelServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetUserGroupServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetHolidayServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetUserProfileServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetMailingServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetReportingServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetConfigurationServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetCustomFieldServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetDocumentServiceUrl(IMandantenConfiguration serviceBaseUrl);
        string GetModuleServiceUrl(IMandantenConfiguration serviceBaseUrl);

        string GetServiceBaseUrl(IMandantenConfiguration mandantConfiguration);
        /// <summary>
        /// Takes the configuration together with a module service path, in contrast to the fixed
        /// per-service getters above.
        /// </summary>
        string BuildPath(IMandantenConfiguration config, string moduleServicePath);
        string ServiceBaseUrl { get; }
    }
}
