/*
 * Declares the settings contract as load and save pairs, one pair per settings area: auto
 * registration, cost centers, salary export, mails, visual, recording, month end closing, logging
 * and attendance settings. Almost every member takes an ITellaLinConnection first;
 * DefaultNorneRexSettings is the only one without it. Most loads take only the connection. User
 * salary export and NorneRex settings are read for a list of user ids, and logging settings for
 * one user id.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using System.Net.Mime;
using System.ServiceModel;

using TellaLin.Dao;
using TellaLin.Dao.Documents;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.ConfigurationProvider
{
    public interface IConfigurationProvider : ITellaLinService
    {
        IAutoregistration LoadAutoRegistration(ITellaLinConnection connection);
        void SaveAutoRegistration(ITellaLinConnection connection, IAutoregistration autoregistration);
        ICostCenter LoadCostCenterSettings(ITellaLinConnection connection);
        void SaveCostCenterSettings(ITellaLinConnection connection, ICostCenter costCenter);
        /// <summary>
        /// Datev export settings travel as an IGlobalSalaryExport, so the type name and the method
        /// name differ.
        /// </summary>
        IGlobalSalaryExport LoadDatevExportSettings(ITellaLinConnection connection);
        void SaveDatevExportSettings(ITellaLinConnection connection, IGlobalSalaryExport datevExport);
        ICalculationInternals LoadCalculationInternals(ITellaLinConnection connection);
        void SaveCalculationInternals(ITellaLinConnection connection, ICalculationInternals internals);
        /// <summary>
        /// Two overloads. The list version returns a dictionary keyed by user id; the single
        /// version returns one IMergedSalaryExport. Neither returns the ICalculationInternals that
        /// LoadCalculationInternals yields.
        /// </summary>
        Dictionary<Guid, IMergedSalaryExport> LoadCalculationInternalsByUser(ITellaLinConnection connection, List<Guid> userIds);
        IMergedSalaryExport LoadCalculationInternalsByUser(ITellaLinConnection connection, Guid userId);
        IUserSettings LoadUserSettings(ITellaLinConnection connection);
        void SaveUserSettings(ITellaLinConnection connection, IUserSettings settings);
        List<IUserSalaryExport> LoadUserSalaryExport(ITellaLinConnection connection, List<Guid> userIds);
        void SaveUserSalaryExport(ITellaLinConnection connection, List<IUserSalaryExport> salaryExportSettings);
        List<INorneRexSettings> LoadNorneRexSettings(ITellaLinConnection connection, List<Guid> userIds);
        /// <summary>
        /// Unlike SaveUserSalaryExport, which takes a list and returns nothing, this saves one
        /// INorneRexSettings and returns one.
        /// </summary>
        INorneRexSettings SaveNorneRexSettings(ITellaLinConnection connection, INorneRexSettings settings);
        /// <summary>
        /// IsTipAllowedToShow and HideTip take the same key, a user id together with a tip name.
        /// </summary>
        bool IsTipAllowedToShow(ITellaLinConnection connection, Guid userId, string tipName);
        void HideTip(ITellaLinConnection connection, Guid userId, string tipName);
        INorneRexSettings DefaultNorneRexSettings();
        /// <summary>
        /// Returns generic ITpSetting records selected by an ISearchSettings, unlike the typed load
        /// methods around it.
        /// </summary>
        List<ITpSetting> SearchSettings(ITellaLinConnection connection, ISearchSettings search);
        IDocumentStoreConfiguration LoadDocumentStoreConfiguration(ITellaLinConnection connection);
        void SaveDocumentStoreConfiguration(ITellaLinConnection connection, IDocumentStoreConfiguration config);
        IAutomatedMails LoadMailSettings(ITellaLinConnection connection);
        void SaveMailSettings(ITellaLinConnection connection, IAutomatedMails automatedMails);
        IVisualSettings LoadVisualSettings(ITellaLinConnection connection);
        void SaveVisualSettings(ITellaLinConnection connection, IVisualSettings visualSettings);
        IGlobalRecordingSettings LoadGlobalRecordingSettings(ITellaLinConnection connection);
        void SaveGlobalRecordingSettings(ITellaLinConnection connection, IGlobalRecordingSettings globalRecordingSettings);
        IRetroactiveProjectAssignment LoadRetroactiveProjectAssignment(ITellaLinConnection connection);
        void SaveRetroactiveProjectAssignment(ITellaLinConnection connection, IRetroactiveProjectAssignment retroactiveProjectAssignment);
        void SaveMonthEndClosingSettings(ITellaLinConnection connection, IMonthEndClosingSettings monthEndClosingSettings);
        IMonthEndClosingSettings LoadMonthEndClosingSettings(ITellaLinConnection connection);
        /// <summary>
        /// The load takes a user id but the matching save takes only the ILoggingSettings object.
        /// </summary>
        ILoggingSettings LoadLoggingSettings(ITellaLinConnection connection, Guid userId);
        void SaveLoggingSettings(ITellaLinConnection connection, ILoggingSettings loggingSettings);
        IAttendanceSettings LoadAttendanceSettings(ITellaLinConnection connection);
        void SaveAttendanceSettings(ITellaLinConnection connection, IAttendanceSettings attendanceSettings);
    }
}
