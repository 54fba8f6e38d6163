/*
 * Describes a module to the web host through its key, state checks and addresses. It also gives
 * its icons, version and type. Its name and menu entries depend on a culture, and its setup
 * operations come through ModuleSetup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TellaLin.Enums.Modules;

namespace TellaLin.Web.Infrastructure
{
    public interface IModuleInformation
    {
        #region Properties

        string ModuleKey { get; }

        bool IsConfigurationRequired { get; }

        /// <summary>
        /// Reports whether the module is faulty and passes the reason back through errorMessage.
        /// </summary>
        bool IsFaulty(out string errorMessage);

        bool IsDeactivated { get; }
        
        Uri ConfigurationUri { get; }

        Uri StartupUri { get; }

        Uri AlternativeInstaller { get; }

        Uri DirectLoginUri { get; }

        Uri LicensingUri { get; }

        Uri ModuleIcon32X32 { get; }

        Uri ModuleIcon64X64 { get; }

        VersionInfo ModuleVersion { get; }

        #endregion

        string GetModuleName(CultureInfo culture);

        /// <summary>
        /// Each entry pairs a string with a Uri, and the list may depend on whether the user is
        /// signed in.
        /// </summary>
        List<Tuple<string, Uri>> GetMenuEntries(CultureInfo culture, bool isAuthenticated);

        IModuleSetup ModuleSetup { get; }

        ModuleType ModuleType { get; }
    }
}
