using System;
using PrilaVia.Utils.IoC;
using TellaLin.Enums.Configuration;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// Per-tenant settings read through the server-wide settings: the values live in the
    /// IMandantenServerSettings bound by the host (030 MandantSettings); without such a binding the
    /// default applies (logon by user and password, experimental features off).
    /// </summary>
    public static class ApplicationServerSettingsExtensions
    {
        private static IMandantenServerSettings MandantenSettings()
        {
            try
            {
                return IoC.Kernel.IsRegistered<IMandantenServerSettings>() ? IoC.Kernel.Get<IMandantenServerSettings>() : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static LogonMethod GetEmployeeLogonMethod(this IApplicationServerSettings settings, string customerToken)
        {
            return MandantenSettings()?.GetEmployeeLogonMethod(customerToken) ?? LogonMethod.UserAndPassword;
        }

        /// <summary>
        /// A feature is on when the tenant has experimental features switched on and the
        /// server registry does not switch this feature off ("ExperimentalFeature.&lt;name&gt;").
        /// </summary>
        public static bool GetExperimentalFeatures(this IApplicationServerSettings settings, string feature, string customerToken)
        {
            var tenant = MandantenSettings();
            if (tenant == null || !tenant.GetExperimentalFeatures(customerToken))
                return false;
            return settings?.Registry?.GetValue("ExperimentalFeature." + feature, true, customerToken) ?? true;
        }
    }
}
