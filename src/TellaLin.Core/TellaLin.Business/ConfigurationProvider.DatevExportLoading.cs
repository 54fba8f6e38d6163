/*
 * Reads every salary-export setting stored under one settings group, falling back to a default for
 * each key that has no stored value, and returns them all as one settings object. The single
 * method works on the caller's connection and makes one lookup per setting, in sequence. Some
 * defaults are values loaded earlier in the same call, so those lookups depend on order: paid
 * overtime and paid bank holiday fall back to the hourly wage type number, and Saturday afternoon
 * falls back to Saturday morning. Loaded values go into the result as they are.
 */
using System;
using System.Net.Mail;
using System.Net.Mime;
using System.ServiceModel;
using TellaLin.Business.DataAccess;
using TellaLin.Common;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Configuration;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using ConvertLibrary = System.Convert;
using TellaLin.Dao;
using TellaLin.Enums;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure;

namespace TellaLin.Business
{
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider
    {
        /// <summary>
        /// Makes one LoadSetting call per setting, all with Datev.GroupKey, on the connection the
        /// caller passes in. The method does not open or dispose that connection. Each call builds
        /// a new result, and nothing is cached between calls.
        /// </summary>
        public IGlobalSalaryExport LoadDatevExportSettings(ITellaLinConnection connection)
        {
            // The string literals here are fixed default type numbers. They apply only when the
            // key has no stored value.
            var fixedSalaryTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.FixedSalaryTypeNo, "2000");
            var hourlyWageTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.HourlyWageTypeNo, "1000");
            var temporaryHourlyWageTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.TemporaryHourlyWageTypeNo, "2200");
            var leaveTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.LeaveTypeNo, "1600");
            var specialLeaveTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.SpecialLeaveTypeNo, "1051");
            // Must run after the hourly wage lookup because that result is its default. If hourly
            // wage is stored as "1100" and paid overtime is not stored, paid overtime becomes
            // "1100". If neither is stored, both are "1000".
            var paidOvertimeTypeNo =
                SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.PaidOvertimeTypeNo, hourlyWageTypeNo);
            // Uses the same fallback as paid overtime. It is loaded from the PaidBankHolidayTypeNo
            // key and later assigned to PaidOfficialBankHolidayTypeNo. Keep it separate from the
            // official bank holiday number below, which uses the BankHolidayTypeNo key.
            var paidBankHolidayTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.PaidBankHolidayTypeNo, hourlyWageTypeNo);
            var sicknessTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.SicknessTypeNo, "1650");
            var sicknessNotPaidTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.SicknessNotPaidTypeNo, "3310");
            var onCallServiceTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.OnCallServiceTypeNo, "1800");
            // The key is named ShortTimeWorkNo, but the result goes to ShortTimeWorkTypeNo.
            // Renaming one does not rename the other.
            var shortTimeWorkTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.ShortTimeWorkNo, "5000");
            // Unlike the type numbers above, this setting has no numeric default. It stays an
            // empty string until a value is stored.
            var officialBankHolidayTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.BankHolidayTypeNo, string.Empty);

            var saturdayWorkAmTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.SaturdayWorkAmTypeNo, string.Empty);
            // Falls back to the morning value loaded on the line above, so that lookup must come
            // first. If only the morning number is stored, both halves of Saturday get it. If
            // neither is stored, both are empty strings.
            var saturdayWorkPmTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.SaturdayWorkPmTypeNo, saturdayWorkAmTypeNo);
            var sundayWorkTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.SundayWorkTypeNo, string.Empty);

            // All five shift and overtime type numbers default to an empty string when not stored.
            var nightShiftTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.NightShiftTypeNo, string.Empty);
            var nightShiftCoreTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.NightShiftCoreTypeNo, string.Empty);
            var eveningShiftTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.EveningShiftTypeNo, string.Empty);
            var morningShiftTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.MorningShiftTypeNo, string.Empty);
            var overtimeTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.OvertimeTypeNo, string.Empty);

            // The defaults for export type and target come from constants on Datev rather than
            // literals. Changing those constants changes the result for every installation that
            // has stored no value.
            var exportType = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.ExportType, Datev.DefaultExportType);
            var exportTarget = SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.ExportTarget, Datev.DefaultExportTarget);

            // Each of the four statistic type numbers pairs with a Checked flag loaded below under
            // a matching key name.
            var statisticLeaveAsDaysTypeNo =
                SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.StatisticLeaveAsDaysTypeNo, "8560");
            var statisticSickAsDaysTypeNo =
                SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.StatisticSickAsDaysTypeNo, "8570");
            var statisticRemainingLeaveAsDaysTypeNo =
                SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.StatisticRemainingLeaveAsDaysTypeNo,
                    "8580");
            var statisticWorkAccountTypeNo = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.StatisticWorkAccountTypeNo, "8600");
            // These four flags default to true, so each is on unless a stored value turns it off.
            var statisticLeaveAsDaysTypeNoChecked = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.StatisticLeaveAsDaysTypeNoChecked, true);
            var statisticSickAsDaysTypeNoChecked =
                SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.StatisticSickAsDaysTypeNoChecked, true);
            var statisticRemainingLeaveAsDaysTypeNoChecked = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.StatisticRemainingLeaveAsDaysTypeNoChecked, true);
            var statisticWorkAccountTypeNoChecked = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.StatisticWorkAccountTypeNoChecked, true);

            // Start and end times take their defaults from Datev constants. Night shift has two
            // end times, each with its own key and default, and Saturday has a single split time.
            var morningShiftStartTime = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.MorningShiftStartTime, Datev.DefaultMorningShiftStartTime);
            var morningShiftEndTime = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.MorningShiftEndTime, Datev.DefaultMorningShiftEndTime);
            var eveningShiftStartTime = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.EveningShiftStartTime, Datev.DefaultEveningShiftStartTime);
            var eveningShiftEndTime = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.EveningShiftEndTime, Datev.DefaultEveningShiftEndTime);
            var nightShiftStartTime = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.NightShiftStartTime, Datev.DefaultNightShiftStartTime);
            var nightShiftEndTime1 = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.NightShiftEndTime1, Datev.DefaultNightShiftEndTime1);
            var nightShiftEndTime2 = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.NightShiftEndTime2, Datev.DefaultNightShiftEndTime2);
            var saturdaySplitTime = SettingsStorage.LoadSetting(connection, Datev.GroupKey,
                Datev.SaturdaySplitTime, Datev.DefaultSaturdaySplitTime);

            // The default for this flag also comes from a Datev constant rather than a literal.
            var bookMissingButPaidWorkTimesToPaidOvertime =
                SettingsStorage.LoadSetting(connection, Datev.GroupKey, Datev.BookMissingButPaidWorkTimesToPaidOvertime, Datev.DefaultBookMissingButPaidWorkTimesToPaidOvertime);

            // Most properties share the name of the key they were loaded from. The exceptions are
            // PaidBankHolidayTypeNo, BankHolidayTypeNo and ShortTimeWorkNo, which feed
            // PaidOfficialBankHolidayTypeNo, OfficialBankHolidayTypeNo and ShortTimeWorkTypeNo. A
            // new setting needs both a lookup above and an assignment here, otherwise the property
            // keeps its initial value.
            var result = new GlobalSalaryExportStub
            {
                ExportType = exportType,
                ExportTarget = exportTarget,
                FixedSalaryTypeNo = fixedSalaryTypeNo,
                HourlyWageTypeNo = hourlyWageTypeNo,
                TemporaryHourlyWageTypeNo = temporaryHourlyWageTypeNo,
                LeaveTypeNo = leaveTypeNo,
                PaidOvertimeTypeNo = paidOvertimeTypeNo,
                PaidOfficialBankHolidayTypeNo = paidBankHolidayTypeNo,
                SicknessTypeNo = sicknessTypeNo,
                SicknessNotPaidTypeNo = sicknessNotPaidTypeNo,
                SpecialLeaveTypeNo = specialLeaveTypeNo,
                OnCallServiceTypeNo = onCallServiceTypeNo,
                ShortTimeWorkTypeNo = shortTimeWorkTypeNo,

                NightShiftTypeNo = nightShiftTypeNo,
                NightShiftCoreTypeNo = nightShiftCoreTypeNo,
                NightShiftStartTime = nightShiftStartTime,
                NightShiftEndTime1 = nightShiftEndTime1,
                NightShiftEndTime2 = nightShiftEndTime2,
                OfficialBankHolidayTypeNo = officialBankHolidayTypeNo,
                SaturdayWorkAmTypeNo = saturdayWorkAmTypeNo,
                SaturdayWorkPmTypeNo = saturdayWorkPmTypeNo,
                SaturdaySplitTime = saturdaySplitTime,
                SundayWorkTypeNo = sundayWorkTypeNo,
                OvertimeTypeNo = overtimeTypeNo,

                StatisticLeaveAsDaysTypeNo = statisticLeaveAsDaysTypeNo,
                StatisticSickAsDaysTypeNo = statisticSickAsDaysTypeNo,
                StatisticRemainingLeaveAsDaysTypeNo = statisticRemainingLeaveAsDaysTypeNo,
                StatisticWorkAccountTypeNo = statisticWorkAccountTypeNo,
                StatisticLeaveAsDaysTypeNoChecked = statisticLeaveAsDaysTypeNoChecked,
                StatisticSickAsDaysTypeNoChecked = statisticSickAsDaysTypeNoChecked,
                StatisticRemainingLeaveAsDaysTypeNoChecked = statisticRemainingLeaveAsDaysTypeNoChecked,
                StatisticWorkAccountTypeNoChecked = statisticWorkAccountTypeNoChecked,

                BookMissingButPaidWorkTimesToPaidOvertime = bookMissingButPaidWorkTimesToPaidOvertime,

                MorningShiftTypeNo = morningShiftTypeNo,
                MorningShiftEndTime = morningShiftEndTime,
                MorningShiftStartTime = morningShiftStartTime,
                EveningShiftTypeNo = eveningShiftTypeNo,
                EveningShiftStartTime = eveningShiftStartTime,
                EveningShiftEndTime = eveningShiftEndTime
            };

            // The caller gets this newly built object. Later changes to stored settings show up
            // only on the next call.
            return result;
        }
    }
}
