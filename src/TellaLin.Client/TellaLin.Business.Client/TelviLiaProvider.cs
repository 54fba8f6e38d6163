/*
 * Reads and writes per-user client preferences: time-sheet column layout, form and window
 * placement, database connection strings, client and proxy settings, and print page setups. Most
 * methods build a fresh settings object such as RegTimeSheetSettings or RegDatabaseEntries on each
 * call, so the instance itself keeps only the two page-settings file paths and the blocked-report
 * list. Page setups are stored as XML files under the user's ApplicationData folder rather than
 * through those settings objects. The class also resolves the logon name and assembles the reports
 * the current user may open, using services pulled from the shared IoC kernel, which InitBinding
 * must configure before ITelviLiaProvider is resolved.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml.Serialization;
using TellaLin.Business.Client.CachedServices;
using TellaLin.Business.Client.Registry;
using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Users;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Core;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.UIDataModel.Grids;
using TellaLin.UIDataModel.Reports;
using TellaLin.UIDataModel.Settings;
using TellaLin.Utils;

namespace TellaLin.Business.Client
{
    using System.Collections.Generic;

    using Ninject;

    using TellaLin.Core.Services;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Wpf.Common.UI.Configuration;

    public class TelviLiaProvider : ClientServiceBase, ITelviLiaProvider
    {
        /// <summary>
        /// Mapper.TryRegister makes repeat calls add no bindings. Consumers of ITelviLiaProvider
        /// get the cached wrapper as a singleton. Only the wrapper itself receives this uncached
        /// class, so the wrapper is never injected with itself.
        /// </summary>
        public static void InitBinding()
        {
            if (Mapper.TryRegister(typeof(TelviLiaProvider).FullName))
            {
                IoC.Kernel.Bind<ITelviLiaProvider>().To(typeof(CachedTelviLiaProvider)).InSingletonScope();
                IoC.Kernel.Bind<ITelviLiaProvider>().To<TelviLiaProvider>().WhenInjectedInto<CachedTelviLiaProvider>().InSingletonScope();
            }
        }

        #region User sort headers

        /// <summary>
        /// The three out values come from a newly constructed RegTimeSheetSettings, so they are
        /// whatever its parameterless constructor supplies; nothing is cached between calls.
        /// </summary>
        public void GetTimeSheetColumns(out TimeSheetColumns columns, out TimeSheetColumn sortColumn, out int sortOrder)
        {
            LogService.LogMethodInvocation(GetType(), "GetTimeSheetColumns");

            var regTimeSheets = new RegTimeSheetSettings();
            columns = regTimeSheets.Columns;
            sortColumn = regTimeSheets.SortColumn;
            sortOrder = regTimeSheets.SortOrder;
        }

        public void SetTimeSheetColumns(TimeSheetColumns columns, TimeSheetColumn sortColumn, int sortOrder)
        {
            LogService.LogMethodInvocation(GetType(), "SetTimeSheetColumns");

            // Columns, sort column and sort order are saved together in one Save call, mirroring
            // the three values GetTimeSheetColumns hands back.
            var regTimeSheets = new RegTimeSheetSettings(columns, sortColumn, sortOrder);
            regTimeSheets.Save();
        }
        #endregion

        public void SaveFormPositioning(Form form)
        {

            // A maximized, minimized or hidden form returns before logging or writing, so the
            // entries from the last normal, visible state are left in place.
            if (form.WindowState != FormWindowState.Normal
                || form.Visible == false)
            {
                //Only normal visible screens are saved
                return;
            }
            LogService.LogMethodInvocation(GetType(), "SaveFormPositioning", form.Name);
            var regForm = new RegFormPositioning(form);
            regForm.WriteEntries();
        }

        public void RestoreFormPositioning(Form form)
        {
            LogService.LogMethodInvocation(GetType(), "RestoreFormPositioning", form.Name);
            var regForm = new RegFormPositioning(form);
            regForm.ReadEntries();
            // This check runs after ReadEntries, so it covers both a non-normal state applied from
            // the stored entries and a form that was already hidden; either way the form ends up
            // Normal and shown.
            if (form.WindowState != FormWindowState.Normal
                || form.Visible == false)
            {
                //Minimized forms are restored to normalsize
                form.WindowState = FormWindowState.Normal;
                form.Visible = true;
            }
        }

        public void SaveWindowPositioning(Window window)
        {
            // Unlike SaveFormPositioning, visibility is not checked here; only WindowState decides
            // whether the entries are written.
            if (window.WindowState != WindowState.Normal)
            {
                //Only normal screens are saved
                return;
            }

            LogService.LogMethodInvocation(GetType(), "SaveWindowPositioning", window.Name);
            var regWindow = new RegWindowPositioning(window);
            regWindow.WriteEntries();
        }

        public void SaveConnection(ITellaLinConnection connection)
        {
            // The connection is handed to RegDatabaseEntries with a null second argument and
            // persisted by Save; GetLastConnections and GetDefaultConnection read the stored
            // strings back.
            RegDatabaseEntries regDatabase = new RegDatabaseEntries(connection as ITellaLinConnection, null);
            regDatabase.Save();
        }

        public List<ITellaLinConnection> GetLastConnections()
        {
            RegDatabaseEntries regDatabase = new RegDatabaseEntries(null);
            // Each stored string becomes a new TellaLinConnection carrying the same fixed
            // DatabaseVersion that GetDefaultConnection uses; entries keep the order in which
            // Connections yields them.
            return regDatabase.Connections.Select(connection => new TellaLinConnection() { ConnectionString = connection, DatabaseVersion = 4.9 }).Cast<ITellaLinConnection>().ToList();
        }

        public void RestoreWindowPositioning(Window window)
        {
            LogService.LogMethodInvocation(GetType(), "RestoreWindowPositioning", window.Name);
            var regWindow = new RegWindowPositioning(window);
            regWindow.ReadEntries();
            // The WPF counterpart of RestoreFormPositioning uses IsVisible, and a hidden window is
            // made Visible as part of restoring.
            if (window.WindowState != WindowState.Normal
                || window.IsVisible == false)
            {
                //Minimized windows are restored to normalsize
                window.WindowState = WindowState.Normal;
                window.Visibility = Visibility.Visible;
            }
        }

        #region Database

        public ITellaLinConnection GetDefaultConnection()
        {
            LogService.LogMethodInvocation(GetType(), "GetDefaultConnection", null);
            // The connection string is read from a new RegDatabaseEntries each time, and the
            // version is the same fixed value GetLastConnections assigns.
            ITellaLinConnection connection = new TellaLinConnection
            {
                ConnectionString = new RegDatabaseEntries(null).Connection,
                DatabaseVersion = 4.9
            };
            // Only whether a connection string is present is written to the log.
            LogService.LogFieldContent(GetType(), "ConnectionString", String.IsNullOrEmpty(connection.ConnectionString) ? "<empty>" : "<set>");
            return connection;
        }

        /// <summary>
        /// Each read of this property constructs a new RegDatabaseEntries, so the timeout is
        /// fetched again on every access rather than cached here.
        /// </summary>
        public int DefaultSqlTimeout => new RegDatabaseEntries(null).DefaultSqlTimeout;

        #endregion

        #region RegTpClientSettings
        /// <summary>
        /// A new object is returned on every call; changes reach storage only when they are passed
        /// to SaveRegTpClientSettings.
        /// </summary>
        public IRegTpClientSettings LoadRegTpClientSettings()
        {
            var regTpClientSettings = new RegTpClientSettings();
            return regTpClientSettings;
        }

        public void SaveRegTpClientSettings(IRegTpClientSettings settings)
        {
            // The argument may be any IRegTpClientSettings implementation, so it is cloned into a
            // concrete RegTpClientSettings to get an object that has Save.
            RegTpClientSettings cloneSettings = ObjectHelper.Clone<RegTpClientSettings, IRegTpClientSettings>(settings);
            cloneSettings.Save();
        }
        #endregion

        #region RegProxySettings
        public IRegProxySettings LoadRegProxySettings()
        {
            var regProxySettings = new RegProxySettings();
            return regProxySettings;
        }

        public void SaveRegProxySettings(IRegProxySettings regProxySettings)
        {
            // Same clone-then-save pattern as SaveRegTpClientSettings, applied to proxy settings.
            RegProxySettings cloneSetting = ObjectHelper.Clone<RegProxySettings, IRegProxySettings>(regProxySettings);
            cloneSetting.Save();
        }
        #endregion

        #region Print 

        /// <summary>
        /// Landscape and portrait setups live in separate files in a TellaLin subfolder of the
        /// per-user ApplicationData folder; SavePageSettings picks the file from
        /// PageSettings.Landscape, LoadPageSettings from its isLandscape argument.
        /// </summary>
        private readonly string pageSettingsLandscapeFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"TellaLin\PageSettingsLandscape.xml");
        private readonly string pageSettingsPorttraitFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"TellaLin\PageSettingsPortrait.xml");

        // Loads the page settings from file
        public PageSettings LoadPageSettings(bool isLandscape)
        {
            PageSettings result = null;
            String settingsText = String.Empty;
            // For a given flag only one of these two branches can run; when the chosen file does
            // not exist, settingsText stays empty.
            if (isLandscape && File.Exists(pageSettingsLandscapeFile))
            {
                settingsText = File.ReadAllText(pageSettingsLandscapeFile);
            }
            if (!isLandscape && File.Exists(pageSettingsPorttraitFile))
            {
                settingsText = File.ReadAllText(pageSettingsPorttraitFile);
            }
            // An empty or missing file yields null. For example, LoadPageSettings(false) before
            // any portrait setup has been saved returns null, so callers must handle the
            // no-settings case.
            if (!String.IsNullOrEmpty(settingsText))
            {
                var sr = new StringReader(settingsText);
                var serializer = new XmlSerializer(typeof(PageSettings));
                result = (PageSettings)serializer.Deserialize(sr);
            }
            return result;
        }

        // Saves the page settings to file
        public void SavePageSettings(PageSettings pageSettings)
        {
            // File.CreateText replaces any existing file, and it throws DirectoryNotFoundException
            // if the TellaLin folder under ApplicationData does not exist yet.
            StreamWriter writer = File.CreateText(pageSettings.Landscape ? pageSettingsLandscapeFile : pageSettingsPorttraitFile);
            XmlSerializer serializer = new XmlSerializer(typeof(PageSettings));
            serializer.Serialize(writer, pageSettings);
            // Flush and then Close ensure the XML is fully written before a later LoadPageSettings
            // reads the file.
            writer.Flush();
            writer.Close();
        }
        #endregion

        public string GetLogonName()
        {
            var authentication = IoC.Kernel.Get<TpAuthentication>();
            // A non-empty TpUser from the resolved TpAuthentication wins; the environment logon
            // name is used only when authentication is null or TpUser is empty.
            if (authentication != null && String.IsNullOrEmpty(authentication.TpUser) == false)
            {
              return authentication.TpUser; 
            }

            // Only this fallback path is logged; the early return above writes no log entry.
            string logonName = EnvironmentHelper.LogonName;
            LogService.LogMethodResult(GetType(), "LogonName", logonName);
            return logonName;
        }

        public List<ReportElement> SearchReports()
        {
            var reports = new List<ReportElement>();
            var clientRegistry = IoC.Kernel.Get<IClientRegistry>();
            // Reports from the application's own uipReports section are added first, then those
            // from TpReports.config in the configured reports folder; both lists are appended, and
            // duplicates are not removed.
            var reportsSection = (ReportsSection)System.Configuration.ConfigurationManager.GetSection("uipReports");

            AddReportsfromSection(reportsSection, reports);

            // Check for external defined additional reports
            if (!string.IsNullOrWhiteSpace(clientRegistry.ReportsFolder) &&
                File.Exists(Path.Combine(clientRegistry.ReportsFolder, "TpReports.config")))
            {
                System.Configuration.ExeConfigurationFileMap configMap = new System.Configuration.ExeConfigurationFileMap();
                configMap.ExeConfigFilename = Path.Combine(clientRegistry.ReportsFolder, "TpReports.config");

                // Get the mapped configuration file.
                System.Configuration.Configuration config = System.Configuration.ConfigurationManager.OpenMappedExeConfiguration(configMap, System.Configuration.ConfigurationUserLevel.None);

                reportsSection = (ReportsSection)config.GetSection("uipReports");
                AddReportsfromSection(reportsSection, reports);
            }

            return reports;
        }

        private void AddReportsfromSection(ReportsSection section, List<ReportElement> result)
        {
            var clientRegistry = IoC.Kernel.Get<IClientRegistry>();

            // A report is kept only when all three checks pass: the user holds one of its roles,
            // its product lines include the registry's product line, and it is not blocked for
            // just-time clients.
            foreach (ReportElement report in section.Reports)
            {
                // Report requires one of these permissions/roles
                bool isVisible = false;
                // Roles are OR-ed, so a single matching permission is enough. A report whose
                // RolesArray is empty never becomes visible.
                foreach (string role in report.RolesArray)
                {
                    isVisible |= IoC.Kernel.Get<TpAuthentication>().Permissions.Contains(role);
                }

                if (isVisible)
                {
                    // Report is visible with needed permissions for specified productlines and justtime
                    isVisible &= report.ProductLines.Contains(clientRegistry.ProductLine);
                    if (isVisible)
                    {
                        // Example: a report with key Flexitime, a matching role and the right
                        // product line is added for normal clients but dropped when
                        // IsFlaggedForJustTimeTracking is true.
                        if (clientRegistry.IsFlaggedForJustTimeTracking)
                        {
                            isVisible &= !blockedReportsForJustTimeRecording.Contains(report.Key);
                        }
                        if (isVisible)
                        {
                            result.Add(report);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keys are matched against report.Key with the default string comparer, so the comparison
        /// is exact and case-sensitive.
        /// </summary>
        private readonly string[] blockedReportsForJustTimeRecording = new string[]
        {
            "UserTimeSheet",
            "SummarySheet",
            "EmployeeOverview",
            "OvertimeSheet",
            "HolidayOverviewReport",
            "PayrollAccounting", "PayrollAccountingSummary", "PayrollAccountingTable",
            "Flexitime", "FlexitimeSummary", "FlexitimeTable"
            ,"AnnualLeave", "AwaySick"
        };

        public void HideTipResource(TipResources resources)
        {
            // Both tip methods resolve IClientRegistry on each call and pass the request straight
            // through to it.
            IoC.Kernel.Get<IClientRegistry>().HideTipResource(resources);
        }

        public bool IsTipResourceVisible(TipResources resources)
        {
            return IoC.Kernel.Get<IClientRegistry>().IsTipResourceVisible(resources);
        }
    }
}
