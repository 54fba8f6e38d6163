/*
 * Reads and writes two groups of settings through SettingsStorage, where each value is addressed
 * by a group key plus a setting key and has a default constant to fall back on. It also records
 * per-user tip dismissals as TipSetting rows through a mapper. The load methods gather the stored
 * values into stub objects, and the save methods write each property back as its own setting.
 * Saving user settings compares the stored name mode with the new one and, when they differ,
 * rewrites user names and invalidates the user service cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.Business.DataAccess;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Settings;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider, ITellaLinService
    {
        /// <summary>
        /// Builds the retroactive assignment settings from six stored values, using each setting's
        /// default constant when nothing is stored, and turns non-positive reminder and
        /// project-lead day counts into null.
        /// </summary>
        public IRetroactiveProjectAssignment LoadRetroactiveProjectAssignment(ITellaLinConnection connection)
        {
            // Any exception raised while loading or converting values is caught. This includes
            // Guid.Parse rejecting a malformed stored project id. The exception is logged and a
            // stub built only from the default constants is returned, so callers always receive an
            // object.
            try
            {
                var defaultAccountingProjectId = SettingsStorage.LoadSetting(connection,
                    RetroactiveProjectAssignment.GroupKey, RetroactiveProjectAssignment.DefaultAccountingProjectId,
                    RetroactiveProjectAssignment.DefaultAccountingProjectIdValue);
                var daysForRetroactiveAccounting = SettingsStorage.LoadSetting(connection,
                    RetroactiveProjectAssignment.GroupKey, RetroactiveProjectAssignment.DaysForRetroactiveAccounting,
                    RetroactiveProjectAssignment.DaysForRetroactiveAccountingValue);
                var remindUserAfterDays = SettingsStorage.LoadSetting(connection,
                    RetroactiveProjectAssignment.GroupKey, RetroactiveProjectAssignment.RemindUserAfterDays,
                    RetroactiveProjectAssignment.RemindUserAfterDaysValue);
                var informProjectLeadAfterDays = SettingsStorage.LoadSetting(connection,
                    RetroactiveProjectAssignment.GroupKey, RetroactiveProjectAssignment.InformProjectLeadAfterDays,
                    RetroactiveProjectAssignment.InformProjectLeadAfterDaysValue);
                var minimumUnassignedTimeInMinutes = SettingsStorage.LoadSetting(connection,
                    RetroactiveProjectAssignment.GroupKey, RetroactiveProjectAssignment.MinimumUnassignedTimeInMinutes,
                    RetroactiveProjectAssignment.MinimumUnassignedTimeInMinutesValue);
                var isDefaultBreakProjectAllowed = SettingsStorage.LoadSetting(
                    connection, RetroactiveProjectAssignment.GroupKey,
                    RetroactiveProjectAssignment.IsDefaultBreakProjectAllowed,
                    RetroactiveProjectAssignment.IsDefaultBreakProjectAllowedValue);

                // For example, a stored RemindUserAfterDays of 3 stays 3, while 0 or -2 becomes
                // null. InformProjectLeadAfterDays follows the same rule.
                return new RetroactiveProjectAssignmentStub
                {
                    DefaultAccountingProjectId = Guid.Parse(defaultAccountingProjectId),
                    DaysForRetroactiveAccounting = daysForRetroactiveAccounting,
                    RemindUserAfterDays = remindUserAfterDays > 0 ? remindUserAfterDays : (int?)null,
                    InformProjectLeadAfterDays =
                        informProjectLeadAfterDays > 0 ? informProjectLeadAfterDays : (int?)null,
                    MinimumUnassignedTimeInMinutes = minimumUnassignedTimeInMinutes,
                    IsDefaultBreakProjectAllowed = isDefaultBreakProjectAllowed
                };
            }
            catch (Exception ex)
            {
                LogService.LogException(GetType(), ex);

                // The fallback assigns the reminder and project-lead defaults as they are, without
                // the greater-than-zero check used above.
                return new RetroactiveProjectAssignmentStub
                {
                    DefaultAccountingProjectId =
                        Guid.Parse(RetroactiveProjectAssignment.DefaultAccountingProjectIdValue),
                    DaysForRetroactiveAccounting = RetroactiveProjectAssignment.DaysForRetroactiveAccountingValue,
                    InformProjectLeadAfterDays = RetroactiveProjectAssignment.InformProjectLeadAfterDaysValue,
                    RemindUserAfterDays = RetroactiveProjectAssignment.RemindUserAfterDaysValue,
                    MinimumUnassignedTimeInMinutes = RetroactiveProjectAssignment.MinimumUnassignedTimeInMinutesValue,
                    IsDefaultBreakProjectAllowed = RetroactiveProjectAssignment.IsDefaultBreakProjectAllowedValue
                };
            }
        }

        /// <summary>
        /// Writes every property of the assignment under the retroactive group key. Each value goes
        /// through a separate SaveSetting call, in the same order as the keys are read by
        /// LoadRetroactiveProjectAssignment.
        /// </summary>
        public void SaveRetroactiveProjectAssignment(ITellaLinConnection connection,
            IRetroactiveProjectAssignment retroactiveProjectAssignment)
        {
            // The Guid is stored as its string form because the loader reads it back as a string
            // and passes it to Guid.Parse.
            SettingsStorage.SaveSetting(connection, RetroactiveProjectAssignment.GroupKey,
                RetroactiveProjectAssignment.DefaultAccountingProjectId,
                retroactiveProjectAssignment.DefaultAccountingProjectId.ToString());

            SettingsStorage.SaveSetting(connection, RetroactiveProjectAssignment.GroupKey,
                RetroactiveProjectAssignment.DaysForRetroactiveAccounting,
                retroactiveProjectAssignment.DaysForRetroactiveAccounting);

            // A null value is stored as 0 through GetValueOrDefault. The loader maps 0 back to
            // null, so an unset reminder survives a save and load round trip.
            SettingsStorage.SaveSetting(connection, RetroactiveProjectAssignment.GroupKey,
                RetroactiveProjectAssignment.RemindUserAfterDays,
                retroactiveProjectAssignment.RemindUserAfterDays.GetValueOrDefault());

            SettingsStorage.SaveSetting(connection, RetroactiveProjectAssignment.GroupKey,
                RetroactiveProjectAssignment.InformProjectLeadAfterDays,
                retroactiveProjectAssignment.InformProjectLeadAfterDays.GetValueOrDefault());

            // Clamped to at least one minute before storing. For example, 0 or -5 is saved as 1,
            // and 15 stays 15.
            SettingsStorage.SaveSetting(connection, RetroactiveProjectAssignment.GroupKey,
                RetroactiveProjectAssignment.MinimumUnassignedTimeInMinutes,
                Math.Max(1, retroactiveProjectAssignment.MinimumUnassignedTimeInMinutes));

            SettingsStorage.SaveSetting(connection, RetroactiveProjectAssignment.GroupKey,
                RetroactiveProjectAssignment.IsDefaultBreakProjectAllowed,
                retroactiveProjectAssignment.IsDefaultBreakProjectAllowed);
        }

        /// <summary>
        /// Returns true unless a row exists for this user and tip name with TipChecked set. Having
        /// no row and having a row whose TipChecked is false both allow the tip to be shown.
        /// </summary>
        public bool IsTipAllowedToShow(ITellaLinConnection connection, Guid userId, string tipName)
        {
            LogService.LogMethodInvocation(GetType(), "IsTipAllowedToShow", tipName);

            using (var mapper = CreateMapper(connection))
            {
                // Only the number of matching rows is needed, so the mapper counts them instead of
                // loading the entities.
                var count = mapper.Count(typeof(TipSetting),
                    new ConditionList(new AndCondition(typeof(TipSetting), "UserId", userId),
                        new AndCondition(typeof(TipSetting), "TipName", tipName),
                        new AndCondition(typeof(TipSetting), "TipChecked", true)));

                return count == 0;
            }
        }

        public void HideTip(ITellaLinConnection connection, Guid userId, string tipName)
        {
            LogService.LogMethodInvocation(GetType(), "HideTip", tipName);

            using (var mapper = CreateMapper(connection))
            {
                // The lookup filters on user and tip name but not on TipChecked. An existing
                // unchecked row is therefore reused and updated instead of a second row being
                // added.
                var tipSetting = mapper.Load(typeof(TipSetting),
                    new ConditionList(new AndCondition(typeof(TipSetting), "UserId", userId),
                        new AndCondition(typeof(TipSetting), "TipName", tipName)),
                    LoadMode.FirstOrDefault) as TipSetting;

                if (tipSetting == null)
                {
                    // When no row exists, the entity is created through the mapper's object
                    // factory and given its identifying user and tip name before being marked.
                    tipSetting = (TipSetting)mapper.ObjectFactory.Create(typeof(TipSetting));
                    tipSetting.UserId = userId;
                    tipSetting.TipName = tipName;
                }

                tipSetting.TipChecked = true;

                // The save runs inside a transaction on the same mapper and is committed
                // explicitly after the save call.
                using (var transaction = new Transaction(mapper))
                {
                    mapper.Save(tipSetting);
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Reads the seven user settings, each with its default constant. Unlike
        /// LoadRetroactiveProjectAssignment, it has no try/catch, so any failure in SettingsStorage
        /// reaches the caller.
        /// </summary>
        public IUserSettings LoadUserSettings(ITellaLinConnection connection)
        {
            var isAllowedToOverwriteBreaks = SettingsStorage.LoadSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.OverwriteBreak, UserSettingsGroup.OverwriteBreakDefault);
            var isAllowedToManageProjectAccess = SettingsStorage.LoadSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.ManageProjectAccess, UserSettingsGroup.ManageProjectAccessDefault);
            var disableCreationOfMasterdataDuringImport = SettingsStorage.LoadSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.DisableCreationOfMasterdataDuringImport, UserSettingsGroup.DisableCreationOfMasterdataDuringImportDefault);
            var projectAvailabilityForNewProjects = SettingsStorage.LoadSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.ProjectAvailability, UserSettingsGroup.ProjectAvailabilityDefault);

            var fullNameMode = SettingsStorage.LoadSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.FullNameMode, UserSettingsGroup.FullNameModeDefault);
            var onboardingProjectId = SettingsStorage.LoadSetting(connection,
                UserSettingsGroup.GroupKey, UserSettingsGroup.OnboardingProjectId,
                UserSettingsGroup.OnboardingProjectIdDefault);
            var onboardingTaskId = SettingsStorage.LoadSetting(connection,
                UserSettingsGroup.GroupKey, UserSettingsGroup.OnboardingTaskId,
                UserSettingsGroup.OnboardingTaskIdDefault);

            return new UserSettingsStub
            {
                IsAllowedToOverwriteBreaks = isAllowedToOverwriteBreaks,
                IsAllowedToManageProjectAccess = isAllowedToManageProjectAccess,
                DisableCreationOfMasterdataDuringImport = disableCreationOfMasterdataDuringImport,
                ProjectAvailabilityForNewProjects = projectAvailabilityForNewProjects,
                FullNameMode = (Enums.Settings.FullNameMode)fullNameMode,
                OnboardingProjectId = onboardingProjectId,
                OnboardingTaskId = onboardingTaskId
            };
        }

        /// <summary>
        /// Writes the user settings one key at a time and, when the name mode changes, refreshes
        /// the data that depends on it.
        /// </summary>
        public void SaveUserSettings(ITellaLinConnection connection, IUserSettings settings)
        {
            SettingsStorage.SaveSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.OverwriteBreak, settings.IsAllowedToOverwriteBreaks);
            SettingsStorage.SaveSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.ManageProjectAccess, settings.IsAllowedToManageProjectAccess);
            SettingsStorage.SaveSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.DisableCreationOfMasterdataDuringImport, settings.DisableCreationOfMasterdataDuringImport);
            SettingsStorage.SaveSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.ProjectAvailability, settings.ProjectAvailabilityForNewProjects);

            // The previous mode must be read before the save below overwrites it. If this read
            // came after that save, the comparison further down would always see equal values and
            // never trigger the name update.
            var oldFullNameMode = SettingsStorage.LoadSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.FullNameMode, UserSettingsGroup.FullNameModeDefault);
            // The enum is stored as its integer value, matching the integer read by
            // LoadUserSettings and by the comparison below.
            SettingsStorage.SaveSetting(connection, 
                UserSettingsGroup.GroupKey, UserSettingsGroup.FullNameMode, (int)settings.FullNameMode);
            SettingsStorage.SaveSetting(connection,
                UserSettingsGroup.GroupKey, UserSettingsGroup.OnboardingProjectId, settings.OnboardingProjectId);
            SettingsStorage.SaveSetting(connection,
                UserSettingsGroup.GroupKey, UserSettingsGroup.OnboardingTaskId, settings.OnboardingTaskId);

            // The names are only rewritten when the mode actually changes. For example, a stored 0
            // with a new mode of 1 triggers the update, while saving the same mode again skips it.
            if (oldFullNameMode != (int)settings.FullNameMode)
            {
                // Existing user names are regenerated for the new mode. The cache is invalidated
                // afterwards so that it is not refilled from names that are still in the old form.
                SettingsStorage.UpdateUserNames(connection, settings.FullNameMode);
                
                // The cache is resolved from the IoC kernel at call time. If the lookup yields
                // null, invalidation is skipped and the name update still stands.
                var serviceCache = IoC.Kernel.Get<TellaLin.Interfaces.UserService.IUserServiceCache>();
                if (serviceCache != null)
                {
                    serviceCache.InvalidateCache(connection);
                }
            }
        }
    }
}
