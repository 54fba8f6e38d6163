/*
 * Reads and writes groups of configuration values through SettingsStorage, each group under its
 * own group key: payroll export type numbers and shift times, document store size limits, global
 * recording options, per-user logging options and month-end closing approval flags. Every Save
 * method writes one setting per property against the caller's connection. Each Load method reads
 * its settings one by one, passing a fallback value for each, and packs the results into a stub
 * object. The recording, logging and month-end loads catch any exception and return fixed fallback
 * values, so callers still get settings when a read fails; only the logging and month-end loads
 * also log the exception. Logging settings are the only group here keyed by a user id.
 */
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Documents;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Configuration;
using TellaLin.Enums.Projects;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using System;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider, ITellaLinService
    {
        /// <summary>
        /// Writes every property of the export under Datev.GroupKey, one SaveSetting call per key,
        /// in the order below.
        /// </summary>
        public void SaveDatevExportSettings(ITellaLinConnection connection, IGlobalSalaryExport datevExport)
        {
            // Export type and target are stored as their enum values.
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.ExportType, datevExport.ExportType);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.ExportTarget, datevExport.ExportTarget);

            // The nine type numbers guarded like this one are saved only when non-empty. A null or
            // empty value makes no call at all, so this method does not overwrite what is already
            // stored under that key.
            if (!String.IsNullOrEmpty(datevExport.FixedSalaryTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.FixedSalaryTypeNo, datevExport.FixedSalaryTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.TemporaryHourlyWageTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.TemporaryHourlyWageTypeNo, datevExport.TemporaryHourlyWageTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.HourlyWageTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.HourlyWageTypeNo, datevExport.HourlyWageTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.LeaveTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.LeaveTypeNo, datevExport.LeaveTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.SpecialLeaveTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SpecialLeaveTypeNo, datevExport.SpecialLeaveTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.PaidOvertimeTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.PaidOvertimeTypeNo, datevExport.PaidOvertimeTypeNo);
            }

            // The property PaidOfficialBankHolidayTypeNo is stored under the key
            // Datev.PaidBankHolidayTypeNo. Keep that key when renaming, or previously stored
            // values will no longer be found.
            if (!String.IsNullOrEmpty(datevExport.PaidOfficialBankHolidayTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.PaidBankHolidayTypeNo, datevExport.PaidOfficialBankHolidayTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.SicknessTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SicknessTypeNo, datevExport.SicknessTypeNo);
            }

            if (!String.IsNullOrEmpty(datevExport.SicknessNotPaidTypeNo))
            {
                this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SicknessNotPaidTypeNo, datevExport.SicknessNotPaidTypeNo);
            }

            // From here on, every value is written without a check, so an empty or null value
            // replaces the stored one. OfficialBankHolidayTypeNo goes to Datev.BankHolidayTypeNo,
            // a key separate from the paid bank holiday key above.
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.BankHolidayTypeNo, datevExport.OfficialBankHolidayTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SaturdayWorkAmTypeNo, datevExport.SaturdayWorkAmTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SaturdayWorkPmTypeNo, datevExport.SaturdayWorkPmTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SundayWorkTypeNo, datevExport.SundayWorkTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.NightShiftTypeNo, datevExport.NightShiftTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.NightShiftCoreTypeNo, datevExport.NightShiftCoreTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.OvertimeTypeNo, datevExport.OvertimeTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.OnCallServiceTypeNo, datevExport.OnCallServiceTypeNo);
            // The property ShortTimeWorkTypeNo maps to the key Datev.ShortTimeWorkNo, whose name
            // lacks "Type".
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.ShortTimeWorkNo, datevExport.ShortTimeWorkTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.EveningShiftTypeNo, datevExport.EveningShiftTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.MorningShiftTypeNo, datevExport.MorningShiftTypeNo);

            // Shift boundaries are stored as start/end pairs.
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.MorningShiftStartTime, datevExport.MorningShiftStartTime);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.MorningShiftEndTime, datevExport.MorningShiftEndTime);

            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.EveningShiftStartTime, datevExport.EveningShiftStartTime);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.EveningShiftEndTime, datevExport.EveningShiftEndTime);

            // The night shift has one start and two end times. Saturday has a single split time,
            // stored next to the separate AM and PM Saturday type numbers saved above.
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.NightShiftStartTime, datevExport.NightShiftStartTime);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.NightShiftEndTime1, datevExport.NightShiftEndTime1);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.NightShiftEndTime2, datevExport.NightShiftEndTime2);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.SaturdaySplitTime, datevExport.SaturdaySplitTime);

            // There are four statistic type numbers here, and their Checked flags follow as
            // separate keys. The two sets are stored independently, so a type number is kept even
            // while its flag is off.
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticLeaveAsDaysTypeNo, datevExport.StatisticLeaveAsDaysTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticSickAsDaysTypeNo, datevExport.StatisticSickAsDaysTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticRemainingLeaveAsDaysTypeNo, datevExport.StatisticRemainingLeaveAsDaysTypeNo);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticWorkAccountTypeNo, datevExport.StatisticWorkAccountTypeNo);

            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticLeaveAsDaysTypeNoChecked, datevExport.StatisticLeaveAsDaysTypeNoChecked);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticSickAsDaysTypeNoChecked, datevExport.StatisticSickAsDaysTypeNoChecked);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticRemainingLeaveAsDaysTypeNoChecked, datevExport.StatisticRemainingLeaveAsDaysTypeNoChecked);
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.StatisticWorkAccountTypeNoChecked, datevExport.StatisticWorkAccountTypeNoChecked);

            // A single flag, written unconditionally like the rest of this tail.
            this.SettingsStorage.SaveSetting(connection, Datev.GroupKey, Datev.BookMissingButPaidWorkTimesToPaidOvertime, datevExport.BookMissingButPaidWorkTimesToPaidOvertime);
        }

        /// <summary>
        /// Reads two limits from the document store group, passing the group's default for each.
        /// There is no try/catch here, so an exception from storage reaches the caller, unlike the
        /// recording, logging and month-end loads.
        /// </summary>
        public IDocumentStoreConfiguration LoadDocumentStoreConfiguration(ITellaLinConnection connection)
        {
            // The logged name is "GetDocumentStoreConfiguration", not this method's name, so
            // searching the logs needs that string.
            LogService.LogMethodInvocation(GetType(), "GetDocumentStoreConfiguration");

            var maxDatabaseSizeGb = this.SettingsStorage.LoadSetting(connection, ConfigurationProvider.DocumentStoreGroup.GroupKey, ConfigurationProvider.DocumentStoreGroup.MaximumDBSize, ConfigurationProvider.DocumentStoreGroup.MaximumDBSizeDefault);
            var maxFileSizeMb = this.SettingsStorage.LoadSetting(connection, ConfigurationProvider.DocumentStoreGroup.GroupKey, ConfigurationProvider.DocumentStoreGroup.MaximumFileSize, ConfigurationProvider.DocumentStoreGroup.MaximumFileSizeDefault);

            // The stored values go into the stub unconverted.
            return new DocumentStoreConfigurationStub
            {
                MaxDatabaseSizeGB = maxDatabaseSizeGb,
                MaxFileSizeMB = maxFileSizeMb
            };
        }

        /// <summary>
        /// Writes the two limits under the same keys LoadDocumentStoreConfiguration reads, so a
        /// save followed by a load returns the same values. This method is logged as
        /// "SetDocumentStoreConfiguration".
        /// </summary>
        public void SaveDocumentStoreConfiguration(ITellaLinConnection connection, IDocumentStoreConfiguration configuration)
        {
            LogService.LogMethodInvocation(GetType(), "SetDocumentStoreConfiguration");

            this.SettingsStorage.SaveSetting(connection, ConfigurationProvider.DocumentStoreGroup.GroupKey, ConfigurationProvider.DocumentStoreGroup.MaximumDBSize, configuration.MaxDatabaseSizeGB);
            this.SettingsStorage.SaveSetting(connection, ConfigurationProvider.DocumentStoreGroup.GroupKey, ConfigurationProvider.DocumentStoreGroup.MaximumFileSize, configuration.MaxFileSizeMB);
        }

        public IGlobalRecordingSettings LoadGlobalRecordingSettings(ITellaLinConnection connection)
        {
            // An exception from either read jumps to the catch, which returns both defaults
            // together. A failure on the second read therefore also discards the first value.
            try
            {
                var isAdHocProjectCreationAllowed = SettingsStorage.LoadSetting(
                    connection,
                    GlobalRecordingGroup.GroupKey,
                    GlobalRecordingGroup.IsAdHocProjectCreationAllowed,
                    GlobalRecordingGroup.IsAdHocProjectCreationAllowedDefault);

                var projectNameTemplate = SettingsStorage.LoadSetting(
                    connection,
                    GlobalRecordingGroup.GroupKey,
                    GlobalRecordingGroup.ProjectNameTemplate,
                    GlobalRecordingGroup.ProjectNameTemplateDefault);

                // The returned template always contains the "{BARCODE}" placeholder. If it is
                // missing, "_{BARCODE}" is appended: a stored "Order" becomes "Order_{BARCODE}",
                // while "{BARCODE}-Order" stays as is. string.Contains compares ordinally, so
                // "{barcode}" does not count and gets the suffix. The appended form exists only in
                // the returned object and is never written back.
                return new GlobalRecordingSettingsStub
                {
                    IsAdHocProjectCreationAllowed = isAdHocProjectCreationAllowed,
                    ProjectNameTemplate = projectNameTemplate.Contains("{BARCODE}") ? projectNameTemplate : projectNameTemplate + "_{BARCODE}"
                };
            }
            catch (Exception)
            {
                // The exception is swallowed without logging. ProjectNameTemplateDefault is
                // returned as it is, without the placeholder check applied above.
                return new GlobalRecordingSettingsStub
                {
                    IsAdHocProjectCreationAllowed = GlobalRecordingGroup.IsAdHocProjectCreationAllowedDefault,
                    ProjectNameTemplate = GlobalRecordingGroup.ProjectNameTemplateDefault
                };
            }
        }

        /// <summary>
        /// Saves the template exactly as given. The placeholder is appended only on load, so the
        /// stored value may lack it.
        /// </summary>
        public void SaveGlobalRecordingSettings(ITellaLinConnection connection, IGlobalRecordingSettings globalRecordingSettings)
        {
            SettingsStorage.SaveSetting(
                connection,
                GlobalRecordingGroup.GroupKey,
                GlobalRecordingGroup.IsAdHocProjectCreationAllowed,
                globalRecordingSettings.IsAdHocProjectCreationAllowed);

            SettingsStorage.SaveSetting(
                connection,
                GlobalRecordingGroup.GroupKey,
                GlobalRecordingGroup.ProjectNameTemplate,
                globalRecordingSettings.ProjectNameTemplate);

        }

        /// <summary>
        /// Both settings are read for the given userId, so each user has separate values under the
        /// same group and keys.
        /// </summary>
        public ILoggingSettings LoadLoggingSettings(ITellaLinConnection connection, Guid userId)
        {
            try
            {
                // Both reads sit in one try, so a failure in either returns the fixed fallback for
                // both.
                var preventDefaultBreak = SettingsStorage.LoadSetting(
                    connection,
                    LoggingSettings.GroupKey,
                    LoggingSettings.PreventDefaultBreak,
                    LoggingSettings.PreventDefaultBreakDefault,
                    userId);

                var projectSorting = SettingsStorage.LoadSetting(
                    connection,
                    LoggingSettings.GroupKey,
                    LoggingSettings.ProjectSorting,
                    LoggingSettings.ProjectSortingDefault,
                    userId);

                // ProjectSorting is stored as an int and cast here. The cast does not validate, so
                // an int with no matching enum member passes through unchanged.
                return new LoggingSettingsStub
                {
                    UserId = userId,
                    PreventDefaultBreak = preventDefaultBreak,
                    ProjectSorting = (ProjectSorting)projectSorting
                };
            }
            catch (Exception ex)
            {
                // Logs the exception, then returns false and ProjectSorting.BarCode. These are
                // literal values, not the LoggingSettings default constants passed to the reads
                // above.
                LogService.LogException(GetType(), ex);

                return new LoggingSettingsStub
                {
                    UserId = userId,
                    PreventDefaultBreak = false,
                    ProjectSorting = ProjectSorting.BarCode
                };
            }
        }

        /// <summary>
        /// Writes under loggingSettings.UserId, so the object must carry the user it was loaded
        /// for. Otherwise the values land on a different user.
        /// </summary>
        public void SaveLoggingSettings(ITellaLinConnection connection, ILoggingSettings loggingSettings)
        {
            SettingsStorage.SaveSetting(
                connection,
                LoggingSettings.GroupKey,
                LoggingSettings.PreventDefaultBreak,
                loggingSettings.PreventDefaultBreak,
                loggingSettings.UserId);

            // The enum is cast to int to match the int that LoadLoggingSettings reads and casts
            // back.
            SettingsStorage.SaveSetting(
                connection,
                LoggingSettings.GroupKey,
                LoggingSettings.ProjectSorting,
                (int)loggingSettings.ProjectSorting,
                loggingSettings.UserId);
        }

        /// <summary>
        /// Reads two approval flags from the month-end group, using the ...Value constants as
        /// fallbacks for unset keys.
        /// </summary>
        public IMonthEndClosingSettings LoadMonthEndClosingSettings(ITellaLinConnection connection)
        {
            try
            {
                var hasGlobalAttendanceTimesApproval = SettingsStorage.LoadSetting(
                    connection,
                    MonthEndClosingSettings.GroupKey,
                    MonthEndClosingSettings.HasGlobalAttendanceTimesApproval,
                    MonthEndClosingSettings.HasGlobalAttendanceTimesApprovalValue);

                var hasGlobalProjectTimesApproval = SettingsStorage.LoadSetting(
                    connection,
                    MonthEndClosingSettings.GroupKey,
                    MonthEndClosingSettings.HasGlobalProjectTimesApproval,
                    MonthEndClosingSettings.HasGlobalProjectTimesApprovalValue);

                return new MonthEndClosingSettingsStub
                {
                    HasGlobalAttendanceTimesApproval = hasGlobalAttendanceTimesApproval,
                    HasGlobalProjectTimesApproval = hasGlobalProjectTimesApproval
                };
            }
            catch (Exception ex)
            {
                // Logs the exception and returns both flags as false, even if the first read had
                // already succeeded.
                LogService.LogException(GetType(), ex);

                return new MonthEndClosingSettingsStub
                {
                    HasGlobalAttendanceTimesApproval = false,
                    HasGlobalProjectTimesApproval = false
                };
            }
        }

        /// <summary>
        /// Writes both flags under MonthEndClosingSettings.GroupKey, the same keys
        /// LoadMonthEndClosingSettings reads. Neither is user-specific.
        /// </summary>
        public void SaveMonthEndClosingSettings(ITellaLinConnection connection, IMonthEndClosingSettings monthEndClosingSettings)
        {
            SettingsStorage.SaveSetting(
                connection,
                MonthEndClosingSettings.GroupKey,
                MonthEndClosingSettings.HasGlobalAttendanceTimesApproval,
                monthEndClosingSettings.HasGlobalAttendanceTimesApproval);

            SettingsStorage.SaveSetting(
                connection,
                MonthEndClosingSettings.GroupKey,
                MonthEndClosingSettings.HasGlobalProjectTimesApproval,
                monthEndClosingSettings.HasGlobalProjectTimesApproval);
        }
    }
}
