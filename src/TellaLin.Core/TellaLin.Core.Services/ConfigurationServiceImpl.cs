/*
 * Exposes a WCF configuration service whose operations each load or save one group of global
 * settings, plus a time probe. Every operation follows the same path. Authentication.Evaluate
 * checks the caller against a named permission and yields a connection, and a non-null fault ends
 * the call early. The real work then runs inside ServiceHelper.ExecuteSafeCall, whose exception
 * callback logs to TechLogService and whose returned fault becomes the caller's out parameter.
 * Loads read settings through ConfigurationProviderBl and map them to DTOs, while saves map DTOs
 * back and store them, some then recalculating summaries through UserServiceBl and
 * SummaryServiceBl.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using JetBrains.Annotations;
using TellaLin.Core.Services.ConfigurationService;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ConfigurationService.Mappings;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Dao.Users;
using TellaLin.Dao.Settings;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using PrilaVia.Utils;
using TellaLin.Enums.Users;

namespace TellaLin.Core.Services
{
    /// <summary>
    /// WCF serves all clients with this one instance and lets calls run concurrently, so no
    /// per-call data may live in fields; each operation keeps its state in locals captured by its
    /// lambdas.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple, AddressFilterMode = AddressFilterMode.Any)]
    public class ConfigurationServiceImpl : BaseServiceImpl, IConfigurationService
    {
        /// <summary>
        /// Only used for monitoring
        /// </summary>
        [ExcludeFromCodeCoverage]
        public ConfigurationServiceImpl()
            : this(null, null, null, null, null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationServiceImpl"/> class.
        /// </summary>
        public ConfigurationServiceImpl([NotNull]IInternalAuthentication internalAuthentication, [NotNull]IConfigurationProvider configurationProvider, [NotNull]ISummaryService summaryService, [NotNull]IUserService userService, [NotNull]ITechLogService techLogService)
            : base(internalAuthentication, configurationProvider, summaryService, userService,
                   null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                   techLogService, null, null) { }

        #region members of IConfigurationService

        /// <summary>
        /// Reading needs only the "core@logon" permission, while saving the same settings needs
        /// "salary@export".
        /// </summary>
        public CostCenterDto LoadCostCenterSettings(out TpFault fault, TpAuthentication authentication)
        {
            // The out fault is first set here; on the early return it is the authentication fault
            // and the result is null.
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            // Stays null if the provider or the mapping throws, because it is assigned only after
            // both succeed inside the lambda, so a faulted call returns null together with the
            // fault.
            CostCenterDto costCenter = null;

            // Replaces the fault from authentication, which is null at this point, with the
            // outcome of the wrapped call; the first lambda logs any exception under this class's
            // type.
            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    // Here the profile region sits inside the safe call, so it measures only the
                    // load and the mapping, not the exception logging.
                    using (new ProfileRegion("LoadCostCenterSettings"))
                    {
                        var costCenterSettings = ConfigurationProviderBl.LoadCostCenterSettings(connection);
                        costCenter = CostCenterDtoMapping.ToCostCenterDto(costCenterSettings);
                    }
                });

            // Null when the wrapped call failed; callers must check the fault before using it.
            return costCenter;
        }

        /// <summary>
        /// Unlike most saves here, which need "core@administrate", this one is authorized with
        /// "salary@export".
        /// </summary>
        public void SaveCostCenterSettings(out TpFault fault, TpAuthentication authentication, CostCenterDto costCenter)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "salary@export");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    // The DTO is mapped before the provider is called, so a mapping failure is
                    // reported as a fault and nothing is stored.
                    using (new ProfileRegion("SaveCostCenterSettings"))
                        ConfigurationProviderBl.SaveCostCenterSettings(connection, CostCenterDtoMapping.ToCostCenter(costCenter));
                });
        }

        /// <summary>
        /// Same load pattern as LoadCostCenterSettings, mapped through
        /// GlobalSalaryExportDtoMapping; null on any fault.
        /// </summary>
        public GlobalSalaryExportDto LoadDatevExportSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            GlobalSalaryExportDto datevExport = null;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("LoadDatevExportSettings"))
                    {
                        var datevExportSettings = ConfigurationProviderBl.LoadDatevExportSettings(connection);
                        datevExport = GlobalSalaryExportDtoMapping.ToDatevExportDto(datevExportSettings);
                    }
                });

            return datevExport;
        }

        public void SaveDatevExportSettings(out TpFault fault, TpAuthentication authentication, GlobalSalaryExportDto datevExport)
        {
            // Saving the export settings needs "core@administrate", since it also triggers summary
            // recalculation for all active users.
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("SaveDatevExportSettings"))
                    {
                        // The settings are stored before any recalculation, so the summaries below
                        // are computed with the new export settings; if the save throws, no
                        // summary is touched.
                        ConfigurationProviderBl.SaveDatevExportSettings(connection, GlobalSalaryExportDtoMapping.ToDatevExport(datevExport));
                        // Only users that are not deleted, not system accounts and active
                        // participants are recalculated.
                        var users = UserServiceBl.SearchUsers(connection, new UserSearchStub() { IsUserDeleted = false, UserAccountType = UserAccountType.NoSystemUser, UserFiltering = UserFiltering.ActiveParticipants });
                        // Runs one user after another; an exception for one user ends the loop, so
                        // later users are not recalculated while the settings stay saved, and the
                        // exception becomes the returned fault.
                        foreach (var user in users)
                        {
                            // Only the current month and year are recalculated via
                            // CalculateSummary; earlier months keep their previous results.
                            SummaryServiceBl.CalculateSummary(connection, user.Id, TimeHelper.Today.Month, TimeHelper.Today.Year);
                        }
                    }
                });
        }

        public CalculationInternalsDto LoadCalculationInternals(out TpFault fault, TpAuthentication authentication)
		{

            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            CalculationInternalsDto calculationInternals = null;

            // Here the profile region wraps ExecuteSafeCall itself, so the measured time also
            // includes exception logging when the call fails.
            using (new ProfileRegion("LoadCalculationInternals"))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                    {
                        var calculationInternalsSettings = ConfigurationProviderBl.LoadCalculationInternals(connection);
                        calculationInternals = CalculationInternalsDtoMapping.ToCalculationInternalsDto(calculationInternalsSettings);
                    });
            }
            return calculationInternals;
        }

        public void SaveCalculationInternals(out TpFault fault, TpAuthentication authentication, CalculationInternalsDto calculationInternals)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("SaveCalculationInternals"))
                    {
                        // The stored values are read before the save below because they are
                        // compared field by field with the new ones to decide how much to
                        // recalculate; reading them after the save would show no change.
                        var calculationInternalsOld = ConfigurationProviderBl.LoadCalculationInternals(connection);
                        var calculationInternalsNew = CalculationInternalsDtoMapping.ToCalculationInternals(calculationInternals);
						// Accepts 6 to 16 inclusive: 6 and 16 pass, 5 or 17 throw. The check runs
						// before saving, so an out-of-range value stores nothing and reaches the
						// caller as a fault carrying the resource message.
						if (calculationInternalsNew.PeriodForSeparatingDays < 6 || calculationInternalsNew.PeriodForSeparatingDays > 16)
						{
							throw new Exception(Resources.SettingsRes.PeriodForSeparatingDaysException);
						}

                        ConfigurationProviderBl.SaveCalculationInternals(connection, calculationInternalsNew);
                        // Holds the date whose month is recalculated for every active user; stays
                        // null when neither IsDataPreview nor OverbookingIsAllowedSince changed.
                        DateTime? recalculate = null;
                        // If any of these nine calculation rules differs, all summaries are
                        // recalculated; the empty branch means all nine match and only the
                        // narrower month-based checks below apply.
                        if (calculationInternalsOld.LeavePayoutCalculation == calculationInternalsNew.LeavePayoutCalculation
                            && calculationInternalsOld.SickPayoutCalculation == calculationInternalsNew.SickPayoutCalculation
                            && calculationInternalsOld.BankHolidayPayoutCalculation == calculationInternalsNew.BankHolidayPayoutCalculation
                            && calculationInternalsOld.ProhibitPaymentBelowRegularTime == calculationInternalsNew.ProhibitPaymentBelowRegularTime
                            && calculationInternalsOld.MonthlyOvertimeSurcharge == calculationInternalsNew.MonthlyOvertimeSurcharge
                            && calculationInternalsOld.MonthlyOvertimeSurchargeStart == calculationInternalsNew.MonthlyOvertimeSurchargeStart
                            && calculationInternalsOld.IsDayPartRounded == calculationInternalsNew.IsDayPartRounded
                            && calculationInternalsOld.OvernightEntries == calculationInternalsNew.OvernightEntries
							&& calculationInternalsOld.PeriodForSeparatingDays == calculationInternalsNew.PeriodForSeparatingDays
							)
                        {
                            // Nothing to do, brevity is best
                        }
                        else
                        {
                            // The return leaves the lambda, skipping the preview and overbooking
                            // checks, since a full recalculation already covers what they would
                            // recompute.
                            SummaryServiceBl.ReCalculateAllSummaries(connection);
                            return;
                        }

                        // A change of preview mode only reaches back to the current month, so its
                        // first day is used.
                        if (calculationInternalsOld.IsDataPreview != calculationInternalsNew.IsDataPreview)
                            recalculate = TimeHelper.FirstDateInMonth(TimeHelper.Today);

                        // Checked after the preview change and overwrites that date when both
                        // changed, so the overbooking date wins.
                        if (calculationInternalsOld.OverbookingIsAllowedSince != calculationInternalsNew.OverbookingIsAllowedSince)
                        {
                            // With both dates set, the earlier is taken by comparing Ticks; e.g.
                            // moving the date from one month to a later month recalculates the
                            // earlier month. The DateTime built from ticks has an unspecified
                            // Kind.
                            if (calculationInternalsOld.OverbookingIsAllowedSince != null && calculationInternalsNew.OverbookingIsAllowedSince != null)
                                recalculate = new DateTime(Math.Min(calculationInternalsOld.OverbookingIsAllowedSince.Value.Ticks, calculationInternalsNew.OverbookingIsAllowedSince.Value.Ticks));
                            else
                            {
                                // When only one side has a date, that date is used, whether the
                                // setting was cleared (old value) or newly set (new value).
                                if (calculationInternalsOld.OverbookingIsAllowedSince != null)
                                    recalculate = calculationInternalsOld.OverbookingIsAllowedSince;
                                else if (calculationInternalsNew.OverbookingIsAllowedSince != null)
                                    recalculate = calculationInternalsNew.OverbookingIsAllowedSince;
                                else
                                    recalculate = TimeHelper.FirstDateInMonth(TimeHelper.Today);
                            }
                        }

                        // Only the single month and year of this date are recalculated, not the
                        // months after it.
                        if (recalculate != null)
                        {
                            // Same user filter as in SaveDatevExportSettings: not deleted, no
                            // system accounts, active participants.
                            var users = UserServiceBl.SearchUsers(connection, new UserSearchStub() { IsUserDeleted = false, UserAccountType = UserAccountType.NoSystemUser, UserFiltering = UserFiltering.ActiveParticipants });
                            // Users are processed in parallel with the same connection; an
                            // exception in any iteration surfaces as an AggregateException after
                            // the loop, which ExecuteSafeCall turns into the fault after the
                            // settings were already saved.
                            Parallel.ForEach(users,
                                user =>
                                    {
                                        // Uses CalculateMonthlySummary, whereas
                                        // SaveDatevExportSettings calls CalculateSummary.
                                        SummaryServiceBl.CalculateMonthlySummary(connection, user.Id, recalculate.Value.Month,
                                                                                 recalculate.Value.Year);
                                    });
                        }
                    }
                });
        }

        public GlobalRecordingSettingsDto LoadGlobalRecordingSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            GlobalRecordingSettingsDto globalRecordingSettings = null;

            using (new ProfileRegion("LoadGlobalRecordingSettings"))
            {
                // The result stays null when the provider or mapping throws, as in the other
                // loads.
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                    {
                        var globalRecordingSettingsSettings = ConfigurationProviderBl.LoadGlobalRecordingSettings(connection);
                        globalRecordingSettings = GlobalRecordingSettingsDtoMapping.ToGlobalRecordingSettingsDto(globalRecordingSettingsSettings);
                    });
            }
            return globalRecordingSettings;
        }

        public void SaveGlobalRecordingSettings(out TpFault fault, TpAuthentication authentication, GlobalRecordingSettingsDto globalRecordingSettings)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    // Stored without any recalculation of summaries.
                    using (new ProfileRegion("SaveGlobalRecordingSettings"))
                        ConfigurationProviderBl.SaveGlobalRecordingSettings(connection,
                                                                            GlobalRecordingSettingsDtoMapping.ToGlobalRecordingSettings(globalRecordingSettings));
                });
        }

        /// <summary>
        /// Takes no user id; the provider receives only the connection, so these are the settings
        /// it resolves for that connection.
        /// </summary>
        public UserSettingsDto LoadUserSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            UserSettingsDto userSettings = null;

            using (new ProfileRegion("LoadUserSettings"))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                    {
                        var userSettingsSettings = ConfigurationProviderBl.LoadUserSettings(connection);
                        userSettings = UserSettingsDtoMapping.ToUserSettingsDto(userSettingsSettings);
                    });
            }
            return userSettings;
        }

        public void SaveUserSettings(out TpFault fault, TpAuthentication authentication, UserSettingsDto userSettings)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    // Mapping and save run inside the safe call, so a mapping error becomes a
                    // fault and nothing is stored.
                    using (new ProfileRegion("SaveUserSettings"))
                        ConfigurationProviderBl.SaveUserSettings(
                            connection, UserSettingsDtoMapping.ToUserSettings(userSettings));
                });
        }

        public List<UserSalaryExportDto> LoadUserSalaryExportDto(out TpFault fault, TpAuthentication authentication, List<Guid> userIds)
        {
            // Needs "salaryExport@access" rather than "core@logon", unlike most loads here.
            var connection = Authentication.Evaluate(authentication, out fault, "salaryExport@access");
            if (fault != null)
                return null;

            List<UserSalaryExportDto> exportUsers = null;

            using (new ProfileRegion("LoadUserSalaryExportDto"))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                    {
                        // Only the UserId values of the ApplyCoverage result are passed to the
                        // provider, so the load covers exactly the users it returns for these
                        // requested ids.
                        var users = Authentication.ApplyCoverage(connection, out TpFault coverageFault, userIds);
                        var exportSettings = ConfigurationProviderBl.LoadUserSalaryExport(connection, users.Select(u => u.UserId).ToList());
                        // One DTO per settings entry from the provider, in the provider's order.
                        exportUsers = exportSettings.Select(e => UserSalaryExportDtoMapping.ToUserSalaryExportDto(e)).ToList();
                    });
            }
            return exportUsers;
         }

        public void SaveUserSalaryExportDto(out TpFault fault, TpAuthentication authentication, List<UserSalaryExportDto> salaryExportDtos)
        {
            // Saving needs "salaryExport@manage", a separate permission from the one used for
            // loading.
            var connection = Authentication.Evaluate(authentication, out fault, "salaryExport@manage");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("SaveUserSalaryExportDto"))
                    {
                        // Materialized once with ToList because the entries are used twice: in the
                        // join and in the recalculation loop.
                        var userExportSalaries = Authentication.ApplyCoverage(connection, out TpFault coverageFault, salaryExportDtos.Select(e => e.UserId)).ToList();
                        // A coverage fault is turned into an exception so ExecuteSafeCall reports
                        // it with the coverage message; nothing is saved or recalculated.
                        if (coverageFault != null)
                            throw new Exception(coverageFault.Message);
                        // The inner join keeps only DTOs whose UserId appears in the ApplyCoverage
                        // result, emitting a DTO once per matching entry. E.g. DTOs for ids A, B
                        // and C with a result of A and C save A and C only; an id repeated on
                        // either side yields repeated entries.
                        var userSalaryExports = salaryExportDtos.Join(userExportSalaries, e => e.UserId, u => u.UserId, (e, u) => e).Select(UserSalaryExportDtoMapping.ToUserSalaryExport).ToList();
                        ConfigurationProviderBl.SaveUserSalaryExport(connection, userSalaryExports);
                        // Runs after the save, in parallel, for the current month only, and passes
                        // each returned entry's Id rather than its UserId.
                        Parallel.ForEach(userExportSalaries, user => SummaryServiceBl.CalculateMonthlySummary(connection, user.Id, TimeHelper.Today.Month, TimeHelper.Today.Year));
                    }
                });
        }

        public AutomatedMailsDto LoadMailSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            AutomatedMailsDto mailSettings = null;

            using (new ProfileRegion("LoadMailSettings"))
            {
                // Profiled around the safe call, so logging of a failure is included in the
                // measured time.
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                    {
                        var mailSettingsSettings = ConfigurationProviderBl.LoadMailSettings(connection);
                        mailSettings = AutomatedMailsDtoMapping.ToAutomatedMailsDto(mailSettingsSettings);
                    });
            }

            return mailSettings;
        }

        public void SaveMailSettings(out TpFault fault, TpAuthentication authentication, AutomatedMailsDto mailSettings)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    // The mail settings are stored as mapped, with no recalculation.
                    using (new ProfileRegion("SaveMailSettings"))
                        ConfigurationProviderBl.SaveMailSettings(connection, AutomatedMailsDtoMapping.ToAutomatedMails(mailSettings));
                });
        }

        public DocumentStoreConfigurationDto LoadDocumentStoreConfiguration(out TpFault fault, TpAuthentication authentication)
        {
            // Guarded by "documentStore@access" instead of "core@logon", as is its save by
            // "documentStore@manage".
            var connection = Authentication.Evaluate(authentication, out fault, "documentStore@access");
            if (fault != null)
                return null;

            DocumentStoreConfigurationDto configuration = null;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("LoadDocumentStoreConfiguration"))
                    {
                        var configurationSettings = ConfigurationProviderBl.LoadDocumentStoreConfiguration(connection);
                        configuration = DocumentStoreConfigurationDtoMapping.ToDocumentStoreConfigurationDto(configurationSettings);
                    }
                });
            return configuration;
        }

        public void SaveDocumentStoreConfiguration(out TpFault fault, TpAuthentication authentication, DocumentStoreConfigurationDto configuration)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "documentStore@manage");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    using (new ProfileRegion("SaveDocumentStoreConfiguration"))
                    {
                        // The DTO is mapped first inside the safe call, so a failing mapping
                        // leaves the stored configuration unchanged.
                        var configurationSettings = DocumentStoreConfigurationDtoMapping.ToDocumentStoreConfiguration(configuration);
                        ConfigurationProviderBl.SaveDocumentStoreConfiguration(connection, configurationSettings);
                    }
                });
        }

        public VisualSettingsDto LoadVisualSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;
            VisualSettingsDto visualSettings = null;

            using (new ProfileRegion("LoadVisualSettings"))
            {
                // The result stays null if loading or mapping throws.
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                        {
                            var visualSettingsSettings = ConfigurationProviderBl.LoadVisualSettings(connection);
                            visualSettings = VisualSettingsDtoMapping.ToVisualSettingsDto(visualSettingsSettings);
                        });
            }

            return visualSettings;
        }

        public void SaveVisualSettings(out TpFault fault, TpAuthentication authentication, VisualSettingsDto visualSettings)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                    {
                        // Only stores the mapped settings; nothing is recalculated.
                        using (new ProfileRegion("SaveVisualSettings"))
                            ConfigurationProviderBl.SaveVisualSettings(
                                connection, VisualSettingsDtoMapping.ToVisualSettings(visualSettings));
                    });
        }

        /// <summary>
        /// gets the retroactive proejct assignment
        /// </summary>
        /// <param name="fault">Faults</param>
        /// <param name="authentication">Authentication information</param>
        public RetroactiveProjectAssignmentDto LoadRetroactiveProjectAssignment(out TpFault fault, TpAuthentication authentication)
        {
            // Any logged-on caller may read this setting; changing it needs "core@administrate".
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            RetroactiveProjectAssignmentDto retroactiveProjectAssignment = null;

            using (new ProfileRegion("LoadRetroactiveProjectAssignment"))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                    () =>
                    {
                        var retroactiveProjectAssignmentSettings = ConfigurationProviderBl.LoadRetroactiveProjectAssignment(connection);
                        retroactiveProjectAssignment = RetroactiveProjectAssignmentDtoMapping.ToRetroactiveProjectAssignmentDto(retroactiveProjectAssignmentSettings);
                    });
            }
            return retroactiveProjectAssignment;
        }


        /// <summary>
        /// save the retroactive proejct assignment
        /// </summary>
        /// <param name="fault">Faults</param>
        /// <param name="authentication">Authentication information</param>
        /// <param name="retroactiveProjectAssignment">The retroactive project assignment you want to save</param>
        public void SaveRetroactiveProjectAssignment(out TpFault fault, TpAuthentication authentication, RetroactiveProjectAssignmentDto retroactiveProjectAssignment)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                {
                    // Stored as mapped; summaries are not recalculated here.
                    using (new ProfileRegion("SaveRetroactiveProjectAssignment"))
                      ConfigurationProviderBl.SaveRetroactiveProjectAssignment(connection, RetroactiveProjectAssignmentDtoMapping.ToRetroactiveProjectAssignment(retroactiveProjectAssignment));
                });
        }


        public AttendanceSettingsDto LoadAttendanceSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            AttendanceSettingsDto attendanceSettings = null;

            using (new ProfileRegion("LoadAttendanceSettings"))
            {
                // The result is set only if both the load and the mapping succeed.
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof (ConfigurationServiceImpl), exc),
                    () =>
                        {
                            var attendanceSettingsSettings = ConfigurationProviderBl.LoadAttendanceSettings(connection);
                            attendanceSettings =
                                AttendanceSettingsDtoMapping.ToAttendanceSettingsDto(attendanceSettingsSettings);
                        });
            }

            return attendanceSettings;
        }

        public void SaveAttendanceSettings(out TpFault fault, TpAuthentication authentication, AttendanceSettingsDto attendanceSettings)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                        {
                            // Only the attendance settings are stored; no summary is touched.
                            using (new ProfileRegion("SaveAttendanceSettings"))
                                ConfigurationProviderBl.SaveAttendanceSettings(
                                    connection, AttendanceSettingsDtoMapping.ToAttendanceSettings(attendanceSettings));
                        });
        }

        public MonthEndClosingSettingsDto LoadMonthEndClosingSettings(out TpFault fault, TpAuthentication authentication)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault != null)
                return null;

            MonthEndClosingSettingsDto monthEndClosing = null;

            using (new ProfileRegion("LoadMonthEndClosingSettings"))
            {
                fault = ServiceHelper.ExecuteSafeCall(
                    exc => TechLogService.LogException(typeof (ConfigurationServiceImpl), exc),
                    () =>
                        {
                            // MonthEndClosingDtoMapping converts the stored settings; null is
                            // returned on any fault.
                            var monthEndClosingSettings = ConfigurationProviderBl.LoadMonthEndClosingSettings(connection);
                            monthEndClosing = MonthEndClosingDtoMapping.ToMonthEndClosingSettingsDto(monthEndClosingSettings);
                        });
            }

            return monthEndClosing;
        }

        public void SaveMonthEndClosingSettings(out TpFault fault, TpAuthentication authentication, MonthEndClosingSettingsDto monthEndClosing)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@administrate");
            if (fault != null)
                return;

            fault = ServiceHelper.ExecuteSafeCall(
                exc => TechLogService.LogException(typeof(ConfigurationServiceImpl), exc),
                () =>
                        {
                            // The mapped settings are saved without any recalculation.
                            using (new ProfileRegion("SaveMonthEndClosingSettings"))
                                ConfigurationProviderBl.SaveMonthEndClosingSettings(
                                    connection, MonthEndClosingDtoMapping.ToMonthEndClosingSettings(monthEndClosing));
                        });

        }

        /// <summary>
        /// Needs no authentication and touches none of the injected services, so it also works on
        /// an instance from the parameterless constructor; the fault is always null.
        /// </summary>
        public virtual DateTime Sanity(out TpFault fault)
        {
            fault = null;
            // ToUniversalTime treats a local or unspecified value as local time, so callers always
            // receive a UTC timestamp.
            return TimeHelper.Now().ToUniversalTime();
        }

        #endregion
    }
}
