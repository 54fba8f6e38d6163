/*
 * Loads salary-export settings for a list of users with a single settings search, groups the
 * returned rows by user, and builds one export object for each user that has rows. Each property
 * comes from the first row whose Parameter matches a UserSettingsGroup key, passed through
 * SettingsStorage.Convert. Type numbers read with a null second argument are then normalized, so
 * that a value of "-1" becomes an empty string. The caller's connection is used as given, and
 * SettingsStorage is shared with the rest of the partial ConfigurationProvider class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TellaLin.Dao.Settings;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class ConfigurationProvider : BusinessServiceBase, IConfigurationProvider
    {
        /// <summary>
        /// A user gets an entry only if at least one row of the salary export group is stored for
        /// them. The result can therefore be shorter than userIds, and no default object is made
        /// for a user without rows.
        /// </summary>
        public List<IUserSalaryExport> LoadUserSalaryExport(ITellaLinConnection connection, List<Guid> userIds) {
            // One search is limited to the salary export group key and all requested users,
            // instead of querying each user separately.
            var search = new SearchSettingsStub {
                GroupKey = UserSettingsGroup.SalaryExportGroupKey,
                UserIds = userIds
            };
            // Grouping by UserId gives each group one user's parameters. The grouping is evaluated
            // when the foreach below enumerates it, and groups come out in the order each user
            // first appears in the search results.
            var userSettings = SettingsStorage.SearchSettings(connection, search).GroupBy(s => s.UserId);

            var result = new List<IUserSalaryExport>();
            foreach (var userSetting in userSettings) {
                // Rows with a null UserId are gathered into one group with a null key. That group
                // is skipped because reading Key.Value on it would throw.
                if (userSetting.Key == null) {
                    continue;
                }
                // FirstOrDefault takes the first row with a matching Parameter, so later
                // duplicates are ignored; when no row matches, null is passed to Convert. The
                // first block passes string.Empty as the second argument and the second block
                // passes a null string, while the TimeSpan? fields use the generic overload with
                // no second argument. Some property and parameter names differ:
                // OfficialBankHolidayTypeNo reads BankHolidayTypeNo, and ShortTimeWorkTypeNo reads
                // ShortTimeWorkNo.
                var salaryExport = new UserSalaryExportStub{
                    UserId = userSetting.Key.Value,
                    FixedSalaryTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.FixedSalaryTypeNo), string.Empty),
                    HourlyWageTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.HourlyWageTypeNo), string.Empty),
                    TemporaryHourlyWageTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.TemporaryHourlyWageTypeNo), string.Empty),
                    LeaveTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.LeaveTypeNo), string.Empty),
                    SicknessNotPaidTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SicknessNotPaidTypeNo), string.Empty),
                    SpecialLeaveTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SpecialLeaveTypeNo), string.Empty),
                    PaidOvertimeTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.PaidOvertimeTypeNo), string.Empty),
                    PaidOfficialBankHolidayTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.PaidBankHolidayTypeNo), string.Empty),
                    SicknessTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SicknessTypeNo), string.Empty),
                    OnCallServiceTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.OnCallServiceTypeNo), string.Empty),
                    ShortTimeWorkTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.ShortTimeWorkNo), string.Empty),
                    OfficialBankHolidayTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.BankHolidayTypeNo), (string)null),
                    SaturdayWorkAmTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SaturdayWorkAmTypeNo), (string)null),
                    SaturdayWorkPmTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SaturdayWorkPmTypeNo), (string)null),
                    SundayWorkTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SundayWorkTypeNo), (string)null),
                    NightShiftTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.NightShiftTypeNo), (string)null),
                    NightShiftCoreTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.NightShiftCoreTypeNo), (string)null),
                    OvertimeTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.OvertimeTypeNo), (string)null),

                    NightShiftStartTime = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.NightShiftStartTime)),
                    NightShiftEndTime1 = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.NightShiftEndTime1)),
                    NightShiftEndTime2 = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.NightShiftEndTime2)),
                    SaturdaySplitTime = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.SaturdaySplitTime)),
                    EveningShiftStartTime = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.EveningShiftStartTime)),
                    EveningShiftEndTime = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.EveningShiftEndTime)),
                    EveningShiftTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.EveningShiftTypeNo), (string)null),
                    MorningShiftStartTime = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.MorningShiftStartTime)),
                    MorningShiftEndTime = SettingsStorage.Convert<TimeSpan?>(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.MorningShiftEndTime)),
                    MorningShiftTypeNo = SettingsStorage.Convert(userSetting.FirstOrDefault(s => s.Parameter == UserSettingsGroup.MorningShiftTypeNo), (string)null)
                };

                // Each of the nine type numbers read with a null second argument is checked for
                // "-1", which is replaced with an empty string. Example: if Convert returns "-1"
                // for BankHolidayTypeNo, OfficialBankHolidayTypeNo becomes "". The type numbers
                // read with string.Empty are not checked and keep "-1" as is.
                if (salaryExport.OfficialBankHolidayTypeNo == "-1") {
                    salaryExport.OfficialBankHolidayTypeNo = string.Empty;
                }

                if (salaryExport.SaturdayWorkAmTypeNo == "-1") {
                    salaryExport.SaturdayWorkAmTypeNo = string.Empty;
                }

                // The Saturday morning and afternoon values are checked separately, so one can be
                // blanked while the other keeps its number.
                if (salaryExport.SaturdayWorkPmTypeNo == "-1") {
                    salaryExport.SaturdayWorkPmTypeNo = string.Empty;
                }

                if (salaryExport.SundayWorkTypeNo == "-1") {
                    salaryExport.SundayWorkTypeNo = string.Empty;
                }

                if (salaryExport.NightShiftTypeNo == "-1") {
                    salaryExport.NightShiftTypeNo = string.Empty;
                }

                // NightShiftCoreTypeNo is normalized independently of NightShiftTypeNo, even
                // though both relate to the night shift window.
                if (salaryExport.NightShiftCoreTypeNo == "-1") {
                    salaryExport.NightShiftCoreTypeNo = string.Empty;
                }

                if (salaryExport.OvertimeTypeNo == "-1") {
                    salaryExport.OvertimeTypeNo = string.Empty;
                }

                if (salaryExport.EveningShiftTypeNo == "-1") {
                    salaryExport.EveningShiftTypeNo = string.Empty;
                }

                if (salaryExport.MorningShiftTypeNo == "-1") {
                    salaryExport.MorningShiftTypeNo = string.Empty;
                }

                // The object is added only after all replacements, so callers see the normalized
                // values.
                result.Add(salaryExport);
            }

            // If the search returned no rows with a user id, this is an empty list and not null.
            return result;
        }
    }
}
