/*
 * Reads the web modules' OpenID Connect settings from the application configuration through one
 * shared, synchronized settings instance. The properties are read-only and application-scoped,
 * each falling back to its default value when not configured.
 */
using System.Configuration;

namespace TellaLin.Module.Infrastructure.Properties
{
    /// <summary>
    /// Azure AD (OpenID Connect) settings of the web modules, from the application configuration.
    /// </summary>
    public sealed class AzureADSettings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that concurrent requests can read settings through
        /// Default.
        /// </summary>
        public static AzureADSettings Default { get; } = (AzureADSettings)Synchronized(new AzureADSettings());

        /// <summary>
        /// Defaults to an empty string, which means not configured, when the configuration gives no
        /// value.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string ClientId => (string)this[nameof(ClientId)];

        [ApplicationScopedSetting, DefaultSettingValue("https://login.microsoftonline.com/common")]
        public string AADInstance => (string)this[nameof(AADInstance)];

        [ApplicationScopedSetting, DefaultSettingValue("https://graph.microsoft.com/")]
        public string GraphApiUrl => (string)this[nameof(GraphApiUrl)];

        [ApplicationScopedSetting, DefaultSettingValue("")]
        public string PostRedirectUrl => (string)this[nameof(PostRedirectUrl)];
    }
}
