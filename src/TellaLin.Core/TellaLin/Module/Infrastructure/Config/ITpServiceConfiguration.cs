/*
 * Declares one string-returning getter per backend service, each taking an
 * IMandantenConfiguration, plus a getter for the service base URL and a general path builder.
 * Callers get every service address for a given configuration through this one contract and do not
 * hold fixed addresses.
 */
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Module.Infrastructure.Config
{
    public interface ITpServiceConfiguration
    {
        /// <summary>
        /// Although the parameter is named serviceBaseUrl, it is an IMandantenConfiguration object,
        /// not a URL string. The same holds for every service getter down to GetModuleServiceUrl.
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
        /// <summary>
        /// Here the same parameter type is named mandantConfiguration. The interface does not tie
        /// this result to the per-service getters.
        /// </summary>
        string GetServiceBaseUrl(IMandantenConfiguration mandantConfiguration);
        /// <summary>
        /// Unlike the fixed getters, BuildPath receives the module service path from the caller as
        /// moduleServicePath, alongside the configuration.
        /// </summary>
        string BuildPath(IMandantenConfiguration config, string moduleServicePath);
    }
}
