/*
 * Stores and reads three kinds of configuration: per-user salary export settings, global visual
 * settings for time entry, and per-user NorneRex settings reached through the user's
 * WatcherSettings link. SaveUserSalaryExport fetches the existing salary export rows for the given
 * users. It then turns each input object into one row per parameter and hands both lists to
 * SettingsStorage.SaveSettings. LoadVisualSettings and SaveVisualSettings read and write three
 * values under one group key, and loading falls back to defaults on SqlCoreException.
 * LoadNorneRexSettings takes a batch path for several users and a join path for one user, and
 * SaveNorneRexSettings writes a cloned copy onto the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Queries;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Users;
using User = TellaLin.Dao.Users.User;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Enums.Settings;
using TellaLin.Business.DataAccess;
using TellaLin.Dao.Settings;

namespace TellaLin.Business
{
	public partial class ConfigurationProvider :
		BusinessServiceBase, IConfigurationProvider
	{
		/// <summary>
		/// Groups the attendance setting keys, each parameter name paired with the default its
		/// caller should use when the setting is absent; GroupKey is the group shared by both
		/// parameters.
		/// </summary>
		public class AttendanceSettings
		{
			public static string GroupKey
			{
				get { return "ATTENDANCE_SETTINGS"; }
			}
			public static string ShowStaffOnlyInCoverage
			{
				get { return "SHOW_COVERED_STAFF"; }
			}
			public static bool ShowStaffOnlyInCoverageDefault
			{
				get { return false; }
			}

			public static string FinishWorkByManuallyBooking
			{
				get { return "FINISH_WORK_MANUALLY"; }
			}
			public static bool FinishWorkByManuallyBookingDefault
			{
				get { return false; }
			}
		}

		public partial class AutomatedMailsGroup
		{

		}

		/// <summary>
		/// Each input object becomes 28 rows under the salary export group: 20 string-valued type
		/// numbers and 8 time-of-day values in TimeSpanValue.
		/// </summary>
		public void SaveUserSalaryExport(ITellaLinConnection connection, List<IUserSalaryExport> salaryExportSettings)
		{
			// A null or empty list returns before any storage call, so nothing is searched or
			// saved.
			if (salaryExportSettings == null || salaryExportSettings.Count == 0)
			{
				return;
			}

			// The search is limited to the salary export group and to the users in the input list,
			// so rows of other groups or users are not fetched.
			ISearchSettings settingsToSearch = new SearchSettingsStub()
			{
				GroupKey = UserSettingsGroup.SalaryExportGroupKey,
				UserIds = salaryExportSettings.Select(e => e.UserId).ToList()
			};

			// The existing rows are read before the new ones are built and are passed with them to
			// SaveSettings.
			var oldSettings = SettingsStorage.SearchSettings(connection, settingsToSearch);

			var newSettings = new List<ITpSetting>();

			foreach (var setting in salaryExportSettings)
			{
				// Only exact empty strings are replaced, and only for these nine fields. A null
				// value stays null, and the other type numbers such as FixedSalaryTypeNo are
				// stored as given. For example, SundayWorkTypeNo "" is stored as "-1", while null
				// is stored as null. The replacement writes into the caller's objects, so they
				// hold "-1" after the call.
				if (setting.OfficialBankHolidayTypeNo == string.Empty)
				{
					setting.OfficialBankHolidayTypeNo = "-1";
				}
				if (setting.SaturdayWorkAmTypeNo == string.Empty)
				{
					setting.SaturdayWorkAmTypeNo = "-1";
				}
				if (setting.SaturdayWorkPmTypeNo == string.Empty)
				{
					setting.SaturdayWorkPmTypeNo = "-1";
				}
				if (setting.SundayWorkTypeNo == string.Empty)
				{
					setting.SundayWorkTypeNo = "-1";
				}
				if (setting.NightShiftTypeNo == string.Empty)
				{
					setting.NightShiftTypeNo = "-1";
				}
				if (setting.NightShiftCoreTypeNo == string.Empty)
				{
					setting.NightShiftCoreTypeNo = "-1";
				}
				if (setting.OvertimeTypeNo == string.Empty)
				{
					setting.OvertimeTypeNo = "-1";
				}
				if (setting.EveningShiftTypeNo == string.Empty)
				{
					setting.EveningShiftTypeNo = "-1";
				}
				if (setting.MorningShiftTypeNo == string.Empty)
				{
					setting.MorningShiftTypeNo = "-1";
				}
				
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.FixedSalaryTypeNo,
					StringValue = setting.FixedSalaryTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.HourlyWageTypeNo,
					StringValue = setting.HourlyWageTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.TemporaryHourlyWageTypeNo,
					StringValue = setting.TemporaryHourlyWageTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.LeaveTypeNo,
					StringValue = setting.LeaveTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SicknessNotPaidTypeNo,
					StringValue = setting.SicknessNotPaidTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SpecialLeaveTypeNo,
					StringValue = setting.SpecialLeaveTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.PaidOvertimeTypeNo,
					StringValue = setting.PaidOvertimeTypeNo
				});
				// The parameter key is PaidBankHolidayTypeNo but the value comes from
				// PaidOfficialBankHolidayTypeNo, so the key and property names do not match one to
				// one.
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.PaidBankHolidayTypeNo,
					StringValue = setting.PaidOfficialBankHolidayTypeNo 
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SicknessTypeNo,
					StringValue = setting.SicknessTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.OnCallServiceTypeNo,
					StringValue = setting.OnCallServiceTypeNo
				});
				// The key ShortTimeWorkNo receives the property ShortTimeWorkTypeNo.
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.ShortTimeWorkNo,
					StringValue = setting.ShortTimeWorkTypeNo
				});
				// BankHolidayTypeNo is filled from OfficialBankHolidayTypeNo, which already had
				// its empty-to-"-1" replacement applied above.
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.BankHolidayTypeNo,
					StringValue = setting.OfficialBankHolidayTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SaturdayWorkAmTypeNo,
					StringValue = setting.SaturdayWorkAmTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SaturdayWorkPmTypeNo,
					StringValue = setting.SaturdayWorkPmTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SundayWorkTypeNo,
					StringValue = setting.SundayWorkTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.NightShiftTypeNo,
					StringValue = setting.NightShiftTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.NightShiftCoreTypeNo,
					StringValue = setting.NightShiftCoreTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.OvertimeTypeNo,
					StringValue = setting.OvertimeTypeNo
				});
				// Time-of-day parameters go into TimeSpanValue rather than StringValue. The night
				// shift has one start time and two end times, while the evening and morning shifts
				// have one start and one end each.
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.NightShiftStartTime,
					TimeSpanValue = setting.NightShiftStartTime
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.NightShiftEndTime1,
					TimeSpanValue = setting.NightShiftEndTime1
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.NightShiftEndTime2,
					TimeSpanValue = setting.NightShiftEndTime2
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.SaturdaySplitTime,
					TimeSpanValue = setting.SaturdaySplitTime
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.EveningShiftStartTime,
					TimeSpanValue = setting.EveningShiftStartTime
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.EveningShiftEndTime,
					TimeSpanValue = setting.EveningShiftEndTime
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.EveningShiftTypeNo,
					StringValue = setting.EveningShiftTypeNo
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.MorningShiftStartTime,
					TimeSpanValue = setting.MorningShiftStartTime
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.MorningShiftEndTime,
					TimeSpanValue = setting.MorningShiftEndTime
				});
				newSettings.Add(new TpSetting
				{
					UserId = setting.UserId,
					GroupKey = UserSettingsGroup.SalaryExportGroupKey,
					Parameter = UserSettingsGroup.MorningShiftTypeNo,
					StringValue = setting.MorningShiftTypeNo
				});
			}

			// All rows for all users are saved in a single call, together with the rows read
			// before the loop.
			SettingsStorage.SaveSettings(connection, newSettings, oldSettings);
		}

		public IVisualSettings LoadVisualSettings(ITellaLinConnection connection)
		{
			try
			{
				// The checkbox flags are stored as an int, so the default enum value is cast to
				// int to match the requested type.
				var timeEntryCheckBoxes = SettingsStorage.LoadSetting<int>(connection, 
					VisualSettingsGroup.GroupKey, 
					VisualSettingsGroup.Checkboxes, 
					(int)VisualSettingsGroup.CheckboxesDefault);

				var showAccountingDetails = SettingsStorage.LoadSetting<bool>(connection, 
					VisualSettingsGroup.GroupKey, 
					VisualSettingsGroup.ShowAccounting, 
					VisualSettingsGroup.ShowAccountingDefault);

				var isDescriptionMandatory = SettingsStorage.LoadSetting<bool>(connection, 
					VisualSettingsGroup.GroupKey, 
					VisualSettingsGroup.DescriptionIsMandatory, 
					VisualSettingsGroup.DescriptionIsMandatoryDefault);

				// The stored flags are ANDed with the default mask, so any bit that is not set in
				// CheckboxesDefault is dropped. For example, a default of 0b0111 and a stored
				// 0b1101 give 0b0101.
				var tpCbs = (TimeEntryCheckbox)(timeEntryCheckBoxes & (int)VisualSettingsGroup.CheckboxesDefault);

				return new VisualSettingsStub
				{
					TimeEntryCheckboxes = tpCbs,
					DefaultShowAccountingDetails = showAccountingDetails,
					DefaultIsDescriptionMandatory = isDescriptionMandatory
				};
			}
			catch (SqlCoreException)
			{
				// On a SqlCoreException only two properties get defaults, and
				// DefaultIsDescriptionMandatory is left as the stub initializes it.
				return new VisualSettingsStub
				{
					TimeEntryCheckboxes = VisualSettingsGroup.CheckboxesDefault,
					DefaultShowAccountingDetails = VisualSettingsGroup.ShowAccountingDefault
				};
			}
		}

		public void SaveVisualSettings(ITellaLinConnection connection, IVisualSettings visualSettings)
		{
			// The flags are written as an int so that LoadVisualSettings can read them back with
			// LoadSetting<int>.
			SettingsStorage.SaveSetting(connection, 
										VisualSettingsGroup.GroupKey, 
										VisualSettingsGroup.Checkboxes, 
										(int)visualSettings.TimeEntryCheckboxes);
			SettingsStorage.SaveSetting(connection, 
										VisualSettingsGroup.GroupKey, 
										VisualSettingsGroup.ShowAccounting, 
										visualSettings.DefaultShowAccountingDetails);
			SettingsStorage.SaveSetting(connection, 
										VisualSettingsGroup.GroupKey, 
										VisualSettingsGroup.DescriptionIsMandatory, 
										visualSettings.DefaultIsDescriptionMandatory);
		}

		/// <summary>
		/// An empty list returns an empty list. More than one id takes the LinqProvider batch path,
		/// and exactly one id takes the mapper join path.
		/// </summary>
		public List<INorneRexSettings> LoadNorneRexSettings(ITellaLinConnection connection, List<Guid> userIds)
		{
			IsNotNull(connection, "connection");

			LogService.LogMethodInvocation(GetType(), "LoadNorneRexSettings");

			if (!userIds.Any())
			{
				return new List<INorneRexSettings>();
			}

			if (userIds.Count > 1)
			{
				using (var linqProvider = new LinqProvider(connection))
				{
					// The default project id is fetched once, before the loop, and used for every
					// loaded setting that lacks a project.
					var defaultProjectId = Factory.ProjectService.GetDefaultProjectId(connection);

					// Each requested user is projected to its id and the id of its
					// WatcherSettings, which is the link used to match settings back to users.
					var usersData = linqProvider.Users
						                      .Where(u => userIds.Contains(u.Id))
						                      .Select(u => new {userId = u.Id, settingsId = u.WatcherSettings.Id})
						                      .ToList();

					var settingsIds = usersData.Select(u => u.settingsId).ToList();
                    // Only settings that exist are returned. A user without a matching settings
                    // row gets no entry here, unlike the single-user path, which substitutes
                    // DefaultSetting. The result follows the query order, not the order of
                    // userIds.
                    var settings = linqProvider.NorneRexSettings.Where(ws => settingsIds.Contains(ws.Id)).ToList();

					foreach (var setting in settings)
					{
                        // If several users share one settings id, the first match in usersData
                        // supplies the UserId.
                        var us = usersData.FirstOrDefault(e => e.settingsId == setting.Id);
                        if(us != null)
                        {
                            setting.UserId = us.userId;
                        }

						// A settings row with Guid.Empty as its project gets the system default
						// project in the returned object.
						if (setting.DefaultProjectId == Guid.Empty)
						{
							setting.DefaultProjectId = defaultProjectId;
						}
					}
					return settings.Cast<INorneRexSettings>().ToList();
				}
			}

			{
				// On this path the list always has exactly one element, so First picks the only
				// id.
				var userId = userIds.First();
				using (var mapper = CreateMapper(connection))
				{
					ICondition condition = new ConditionList(
						new AndCondition(typeof(User), "Id", userId),
						new Join(typeof(User), "WatcherSettings", typeof(NorneRexSettings))
					);

					// The condition joins User to NorneRexSettings through WatcherSettings for
					// this user id. If the load yields nothing usable as INorneRexSettings,
					// DefaultSetting is used instead, so this path always returns one entry.
					var settings = mapper.FlatLoad(typeof(NorneRexSettings), condition) as INorneRexSettings ?? NorneRexSettings.DefaultSetting();

					if (settings.DefaultProjectId == Guid.Empty)
					{
						// The default project id is looked up only when the loaded or default
						// settings have no project.
						settings.DefaultProjectId = Factory.ProjectService.GetDefaultProjectId(connection);
					}

					// UserId is set even on the fallback default so that callers can tell which
					// user the entry belongs to.
					settings.UserId = userId;
					return new List<INorneRexSettings> { settings };
				}
			}
		}

		public INorneRexSettings SaveNorneRexSettings(ITellaLinConnection connection, INorneRexSettings settings)
		{
			IsNotNull(connection, "connection");
			IsNotNull(settings, "settings");

			LogService.LogMethodInvocation(GetType(), "SaveNorneRexSettings");

			// A copy of type NorneRexSettings is made because WatcherSettings is assigned this
			// concrete object. The copy, not the input, is saved and returned.
			var newSettings = ObjectHelper.Clone<NorneRexSettings, INorneRexSettings>(settings);

			using (var mapper = CreateMapper(connection))
			using(var transaction = new Transaction(mapper))
			{
				// If no user exists for settings.UserId, nothing is saved, but the transaction
				// still commits and the copy is still returned.
				var user = mapper.Load(typeof(User), settings.UserId) as User;

				if (user != null)
				{
					// Assigning the copy to WatcherSettings creates the link that
					// LoadNorneRexSettings later follows.
					user.WatcherSettings = newSettings;
					mapper.Save(user);
				}

				transaction.Commit();
			}

			return newSettings;
		}

		/// <summary>
		/// Returns the same DefaultSetting that the single-user load uses when the user has no
		/// settings.
		/// </summary>
		public INorneRexSettings DefaultNorneRexSettings()
		{
			return NorneRexSettings.DefaultSetting();
		}
    }
}
