/*
 * Reads and writes the calculation settings and the cost-center settings as separate key/value
 * entries through the injected settings storage. Calculation settings sit under the Calculations
 * group key and cost centers under the Datev group key. Each load fills a stub field by field from
 * a stored value or its default, and the matching save writes the same keys back, so a new setting
 * must be added to both. Optional values have no null in storage, so loading and saving translate
 * between null and a sentinel. The per-user loader goes through the IoC container, which
 * InitBindings wires so callers receive a cached wrapper that delegates to this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    /// <summary>
    ///     Verwaltet die Konfigurationen der Anwendung und der Lizenz.
    /// </summary>
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider
    {
        #region --- Constructors ---

        /// <summary>
        /// Takes the storage every load and save in this file uses; the base constructor is given
        /// null for both of its arguments.
        /// </summary>
        public ConfigurationProvider(DataAccess.ISettingsStorage settingsStorage)
            : base(null, null)
        {
            SettingsStorage = settingsStorage;
        }

        #endregion

        #region --- Interface Properties ---

        /// <summary>
        /// Every read, write and search in this file goes through this instance.
        /// </summary>
        public DataAccess.ISettingsStorage SettingsStorage { get; }

        #endregion

        #region --- Interface Members ---

        /// <summary>
        /// Builds a CalculationInternalsStub from seventeen separate reads, one per setting, all
        /// under Calculations.GroupKey. A key that is not stored yields its Default constant, so
        /// the result is always fully populated.
        /// </summary>
        public ICalculationInternals LoadCalculationInternals(ITellaLinConnection connection)
        {
            // Each read passes the group key, the setting key and a default whose type matches the
            // local it is assigned to; the five trailing nulls are identical for every LoadSetting
            // call in this file.
            ContinuedPayment leavePayout =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.LeavePayout,
                    Calculations.DefaultLeavePayout,
                    null,
                    null,
                    null,
                    null,
                    null);
            ContinuedPayment sickPayout =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.SickPayout,
                    Calculations.DefaultSickPayout,
                    null,
                    null,
                    null,
                    null,
                    null);
            ContinuedPayment bankholidayPayout =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.BankHolidayPayout,
                    Calculations.DefaultBankHolidayPayout,
                    null,
                    null,
                    null,
                    null,
                    null);
            // The local name differs from the setting: it holds ProhibitPaymentBelowRegularTime
            // and is assigned to that property below.
            bool dayMustBeCredited =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.ProhibitPaymentBelowRegularTime,
                    Calculations.DefaultProhibitPaymentBelowRegularTime,
                    null,
                    null,
                    null,
                    null,
                    null);
            bool dataPreview =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.DataPreview,
                    Calculations.DefaultDataPreview,
                    null,
                    null,
                    null,
                    null,
                    null);
            // Read as a DateTime because DateTime.MinValue stands for "not set" here; the stub
            // converts it to null.
            var dateOverbooking =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.OverbookingIsAllowedSince,
                    Calculations.DefaultOverbookingIsAllowedSince,
                    null,
                    null,
                    null,
                    null,
                    null);
            OvertimeSurcharge surchargeDaily =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.DailyOvertimeSurcharge,
                    Calculations.DefaultDailyOvertimeSurcharge,
                    null,
                    null,
                    null,
                    null,
                    null);
            // A stored 0 means no start threshold; the stub turns it into null, and the monthly
            // start below follows the same rule.
            double surchargeStartDaily =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.DailyOvertimeSurchargeStart,
                    Calculations.DefaultDailyOvertimeSurchargeStart,
                    null,
                    null,
                    null,
                    null,
                    null);
            OvertimeSurcharge surchargeMonthly =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.MonthlyOvertimeSurcharge,
                    Calculations.DefaultMonthlyOvertimeSurcharge,
                    null,
                    null,
                    null,
                    null,
                    null);
            double surchargeStartMonthly =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.MonthlyOvertimeSurchargeStart,
                    Calculations.DefaultMonthlyOvertimeSurchargeStart,
                    null,
                    null,
                    null,
                    null,
                    null);
            OvernightEntries overnightHandling =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.OvernightEntries,
                    Calculations.DefaultOvernightEntries,
                    null,
                    null,
                    null,
                    null,
                    null);
            SurchargePayment surcharge =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.SurchargePayment,
                    Calculations.DefaultSurchargePayment,
                    null,
                    null,
                    null,
                    null,
                    null);
            bool isDayPartRounded =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.DayPartCalculationRounded,
                    Calculations.DefaultDayPartCalculationRounded,
                    null,
                    null,
                    null,
                    null,
                    null);
            bool userCanOnlyBookInBetweenJoiningAndLeaving =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.UserCanOnlyBookInBetweenJoiningAndLeaving,
                    Calculations.DefaultUserCanOnlyBookInBetweenJoiningAndLeaving,
                    null,
                    null,
                    null,
                    null,
                    null);
            bool userCanNotBookOnPlannedAbsence =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.UserCanNotBookOnPlannedAbsence,
                    Calculations.DefaultUserCanNotBookOnPlannedAbsence,
                    null,
                    null,
                    null,
                    null,
                    null);
            bool userCanOnlyBookOnRegularWorkdays =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.UserCanOnlyBookOnRegularWorkdays,
                    Calculations.DefaultUserCanOnlyBookOnRegularWorkdays,
                    null,
                    null,
                    null,
                    null,
                    null);
            // Unlike the surcharge starts, this double gets no sentinel translation, so 0 is
            // passed on as 0.
            double periodForSeparateDays =
                SettingsStorage.LoadSetting(
                    connection,
                    Calculations.GroupKey,
                    Calculations.PeriodForSeparatingDays,
                    Calculations.DefaultPeriodForSeparatingDays,
                    null,
                    null,
                    null,
                    null,
                    null);

            // Sentinel values become null here. For example, if DailyOvertimeSurchargeStart was
            // saved as null, storage holds 0, and this line yields null again. A start explicitly
            // saved as 0 also comes back as null, because the two cannot be told apart.
            var result = new CalculationInternalsStub
                         {
                             LeavePayoutCalculation = leavePayout,
                             SickPayoutCalculation = sickPayout,
                             BankHolidayPayoutCalculation = bankholidayPayout,
                             ProhibitPaymentBelowRegularTime = dayMustBeCredited,
                             IsDataPreview = dataPreview,
                             OverbookingIsAllowedSince = dateOverbooking == DateTime.MinValue ? (DateTime?)null : dateOverbooking,
                             DailyOvertimeSurcharge = surchargeDaily,
                             DailyOvertimeSurchargeStart = surchargeStartDaily == 0 ? (double?)null : surchargeStartDaily,
                             MonthlyOvertimeSurcharge = surchargeMonthly,
                             MonthlyOvertimeSurchargeStart = surchargeStartMonthly == 0 ? (double?)null : surchargeStartMonthly,
                             OvernightEntries = overnightHandling,
                             SurchargePayment = surcharge,
                             IsDayPartRounded = isDayPartRounded,
                             UserCanOnlyBookInBetweenJoiningAndLeaving = userCanOnlyBookInBetweenJoiningAndLeaving,
                             UserCanNotBookOnPlannedAbsence = userCanNotBookOnPlannedAbsence,
                             UserCanOnlyBookOnRegularWorkdays = userCanOnlyBookOnRegularWorkdays,
                             PeriodForSeparatingDays = periodForSeparateDays
                         };

            return result;
        }


        /// <summary>
        /// Writes the same seventeen keys that LoadCalculationInternals reads, one SaveSetting call
        /// each, in the same order. An exception from any call stops the remaining writes, and the
        /// earlier calls have already been issued on the connection.
        /// </summary>
        public void SaveCalculationInternals(ITellaLinConnection connection, ICalculationInternals internals)
        {
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.LeavePayout, internals.LeavePayoutCalculation);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.SickPayout, internals.SickPayoutCalculation);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.BankHolidayPayout, internals.BankHolidayPayoutCalculation);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.ProhibitPaymentBelowRegularTime, internals.ProhibitPaymentBelowRegularTime);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.DataPreview, internals.IsDataPreview);
            // A null date is stored as DateTime.MinValue, which the loader maps back to null.
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.OverbookingIsAllowedSince, internals.OverbookingIsAllowedSince ?? DateTime.MinValue);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.DailyOvertimeSurcharge, internals.DailyOvertimeSurcharge);
            // Null becomes 0 in storage; both the daily and the monthly start use this rule,
            // mirroring the == 0 check in the loader.
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.DailyOvertimeSurchargeStart, internals.DailyOvertimeSurchargeStart ?? 0);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.MonthlyOvertimeSurcharge, internals.MonthlyOvertimeSurcharge);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.MonthlyOvertimeSurchargeStart, internals.MonthlyOvertimeSurchargeStart ?? 0);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.OvernightEntries, internals.OvernightEntries);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.SurchargePayment, internals.SurchargePayment);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.DayPartCalculationRounded, internals.IsDayPartRounded);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.UserCanOnlyBookInBetweenJoiningAndLeaving, internals.UserCanOnlyBookInBetweenJoiningAndLeaving);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.UserCanNotBookOnPlannedAbsence, internals.UserCanNotBookOnPlannedAbsence);
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.UserCanOnlyBookOnRegularWorkdays, internals.UserCanOnlyBookOnRegularWorkdays);
            // Written as is, with no null mapping, matching the plain read in the loader.
            SettingsStorage.SaveSetting(connection, Calculations.GroupKey, Calculations.PeriodForSeparatingDays, internals.PeriodForSeparatingDays);
        }


        /// <summary>
        /// Returns one merged export per requested user. Each entry combines the global calculation
        /// settings with either the user's own salary-export record, merged with the global DATEV
        /// settings, or the global DATEV settings alone when the user has no record.
        /// </summary>
        public Dictionary<Guid, IMergedSalaryExport> LoadCalculationInternalsByUser(ITellaLinConnection connection, List<Guid> userIds)
        {
            // The loads below are resolved through the container instead of this instance. Once
            // InitBindings has run, that resolution yields the cached wrapper, so the three loads
            // can be served from its cache.
            IConfigurationProvider provider = IoC.Kernel.Get<IConfigurationProvider>();
            ICalculationInternals calcInternals = provider.LoadCalculationInternals(connection);
            IGlobalSalaryExport datevSettings = provider.LoadDatevExportSettings(connection);
            List<IUserSalaryExport> userSalaryExports = provider.LoadUserSalaryExport(connection, userIds);
            Dictionary<Guid, IMergedSalaryExport> result = new();

            // Users that have a record get it merged with the global defaults by
            // UserSalaryExportHelper.MergeDefaults. Dictionary.Add throws if two records share a
            // UserId.
            foreach (IUserSalaryExport export in userSalaryExports)
            {
                MergedSalaryExportStub cal =
                    new(export.UserId, UserSalaryExportHelper.MergeDefaults(export, datevSettings), calcInternals);
                result.Add(export.UserId, cal);
            }

            // Every requested id that got no entry above falls back to the plain global settings.
            // ToList evaluates the filter before any Add, so an id listed twice without a record
            // passes the filter twice, and the second Add throws.
            foreach (Guid userId in userIds.Where(userId => result.ContainsKey(userId) == false).ToList())
            {
                result.Add(userId, new MergedSalaryExportStub(userId, datevSettings, calcInternals));
            }

            return result;
        }


        /// <summary>
        /// Wraps the id in a one-element list and takes the value of the first dictionary entry.
        /// The list overload adds an entry for each requested id, so First always finds one.
        /// </summary>
        public IMergedSalaryExport LoadCalculationInternalsByUser(ITellaLinConnection connection, Guid userId)
        {
            return IoC.Kernel.Get<IConfigurationProvider>().LoadCalculationInternalsByUser(connection, new List<Guid> { userId }).First().Value;
        }


        /// <summary>
        /// Reads the five DATEV cost-center keys, each with an empty-string default, and packs them
        /// into a CostCenterStub.
        /// </summary>
        public ICostCenter LoadCostCenterSettings(ITellaLinConnection connection)
        {
            string leaveCostCenter = SettingsStorage.LoadSetting(
                connection,
                Datev.GroupKey,
                Datev.LeaveCostCenter,
                string.Empty, null,
                null,
                null,
                null,
                null);
            string bankholidayCostCenter = SettingsStorage.LoadSetting(
                connection,
                Datev.GroupKey,
                Datev.BankHolidayCostCenter,
                string.Empty,
                null,
                null,
                null,
                null,
                null);
            string sicknessCostCenter = SettingsStorage.LoadSetting(
                connection,
                Datev.GroupKey,
                Datev.SicknessCostCenter,
                string.Empty,
                null,
                null,
                null,
                null,
                null);
            string specialLeaveCostCenter = SettingsStorage.LoadSetting(
                connection,
                Datev.GroupKey,
                Datev.SpecialLeaveCostCenter,
                string.Empty,
                null,
                null,
                null,
                null,
                null);
            string correctionCostCenter = SettingsStorage.LoadSetting(
                connection,
                Datev.GroupKey,
                Datev.CorrectionCostCenter,
                string.Empty,
                null,
                null,
                null,
                null,
                null);
            // The stub's property names differ from the keys in places: BankHolidayCostCenter
            // feeds OfficialBankHolidayCostCenter, and the leave and sickness properties are
            // spelled "Costcenter".
            return
                new CostCenterStub
                {
                    LeaveCostcenter = leaveCostCenter,
                    OfficialBankHolidayCostCenter = bankholidayCostCenter,
                    SicknessCostcenter = sicknessCostCenter,
                    SpecialLeaveCostCenter = specialLeaveCostCenter,
                    CorrectionCostCenter = correctionCostCenter
                };
        }

        #endregion

        #region --- Class Methods ---

        /// <summary>
        ///     Registriert die Bindungen des Konfigurations-Providers im IoC-Container.
        /// </summary>
        public static void InitBindings()
        {
            // TryRegister returns false when this class's full name has already been registered,
            // so repeated calls return early and add no duplicate bindings.
            if (Mapper.TryRegister(typeof(ConfigurationProvider).FullName) == false)
            {
                return;
            }

            // Every ordinary request for IConfigurationProvider receives one shared
            // CachedConfigurationProvider.
            IoC.Kernel.Bind<IConfigurationProvider>()
               .To<CachedServices.CachedConfigurationProvider>()
               .InSingletonScope();
            // This contextual binding applies only when the cached wrapper itself asks for an
            // IConfigurationProvider: it gets this uncached class rather than the singleton
            // binding above.
            IoC.Kernel.Bind<IConfigurationProvider>()
               .To<ConfigurationProvider>()
               .WhenInjectedInto<CachedServices.CachedConfigurationProvider>();
        }


        /// <summary>
        /// Writes the five cost-center strings back under the same Datev keys that
        /// LoadCostCenterSettings reads. OfficialBankHolidayCostCenter goes to
        /// BankHolidayCostCenter, and an exception stops the remaining writes.
        /// </summary>
        public void SaveCostCenterSettings(
            ITellaLinConnection connection,
            ICostCenter costCenter)
        {
            SettingsStorage.SaveSetting(
                connection,
                Datev.GroupKey,
                Datev.LeaveCostCenter,
                costCenter.LeaveCostcenter);
            SettingsStorage.SaveSetting(
                connection,
                Datev.GroupKey,
                Datev.BankHolidayCostCenter,
                costCenter.OfficialBankHolidayCostCenter);
            SettingsStorage.SaveSetting(
                connection,
                Datev.GroupKey,
                Datev.SicknessCostCenter,
                costCenter.SicknessCostcenter);
            SettingsStorage.SaveSetting(
                connection,
                Datev.GroupKey,
                Datev.SpecialLeaveCostCenter,
                costCenter.SpecialLeaveCostCenter);
            SettingsStorage.SaveSetting(
                connection,
                Datev.GroupKey,
                Datev.CorrectionCostCenter,
                costCenter.CorrectionCostCenter);
        }

        #endregion


        /// <summary>
        /// Hands the search criteria straight to the settings storage and returns its list
        /// unchanged.
        /// </summary>
        public List<ITpSetting> SearchSettings(ITellaLinConnection connection, ISearchSettings search)
        {
            return SettingsStorage.SearchSettings(connection, search);
        }
    }
}
