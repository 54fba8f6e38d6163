/*
 * Turns user profile records into rows of text cells and rebuilds records from such rows, in
 * whatever column order the caller passes. ExportToLine and ImportFromLine walk the same
 * UserProfileColumn set, so a row written by one can be read by the other when the header list is
 * the same, and GetHeaderValue supplies the caption for each column. Enumerated settings travel as
 * localized display text through five lists of enum/text pairs: export reads them from enum to
 * text, and import reads them from text back to enum. Numbers are written and parsed with the
 * current culture. InitBinding registers the service in the Ninject kernel as one shared instance.
 */
#region Usings

using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;

using Newtonsoft.Json;

using Ninject.Syntax;

using System;
using System.Collections.Generic;
using System.Linq;

using TellaLin.Business.Client.Resources;
using TellaLin.ClientInterfaces.ExportService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.UIDataModel.Grids;
#endregion

namespace TellaLin.Business.Client
{
	/// <inheritdoc cref="IUserProfileExportImportService" />
	/// <summary>
	///     This class provides export and import of the <see cref="UserProfileColumn" /> rows in CSV format.
	/// </summary>
	public class UserProfileExportImportService : BaseExportImportService<UserProfileColumn, UserProfileDataDto>, IUserProfileExportImportService
	{
		/// <summary>
		/// Binds the service as a singleton.
		/// </summary>
		public static void InitBinding()
		{
			// The kernel binding is made only when TryRegister returns true for this type's full
			// name. When it returns false, the method returns without touching the kernel.
			if (!Mapper.TryRegister(typeof(UserProfileExportImportService).FullName))
			{
				return;
			}

			// InSingletonScope makes the kernel return one instance for every request of
			// IUserProfileExportImportService.
			IoC.Kernel
				.Bind<IUserProfileExportImportService>()
				.To(typeof(UserProfileExportImportService))
				.InSingletonScope();
		}

		/// <summary>
		/// Produces one cell for each entry of userProfileColumns, in the same order, so the result
		/// lines up with a header row built from the same list. Profile, Details, Rights and
		/// Defaults on userProfileData are read without null checks, so each one must be set for
		/// every column that reads it.
		/// </summary>
		public override List<string> ExportToLine(IEnumerable<UserProfileColumn> userProfileColumns, UserProfileDataDto userProfileData, ViewingSystem viewingSystem)
		{
			if (userProfileColumns == null)
			{
				throw new ArgumentNullException("userProfileColumns");
			}

			if (userProfileData == null)
			{
				throw new ArgumentNullException("userProfileData");
			}

			List<string> rtn = new List<string>();

			// Add members to the array in the order of the header columns
			foreach (UserProfileColumn userProfileColumn in userProfileColumns)
			{
				// Each case ends in continue, which moves on to the next column. An enum value
				// with no case reaches default, which throws and abandons the whole row.
				switch (userProfileColumn)
				{
					case UserProfileColumn.LogonName:
						rtn.Add(userProfileData.Profile.LogonName);
						continue;
					case UserProfileColumn.Md5PassHash:
						// Only a yes/no marker goes into the cell, never a password or hash value.
						rtn.Add(userProfileData.IsPasswordSet ? CoreResource.Yes : CoreResource.NoLined);
						continue;
					case UserProfileColumn.UserName:
						rtn.Add(userProfileData.Profile.UserName);
						continue;
					case UserProfileColumn.Email:
						rtn.Add(userProfileData.Details.Email);
						continue;
					case UserProfileColumn.Rights:
						// First throws InvalidOperationException when the value has no pair in
						// userRightsList. The work contract, overtime cut mode, leave
						// carry-forward and leave expiration lookups below behave the same way.
						// The text comes from resources, so it follows the current UI culture.
						rtn.Add(userRightsList.First(ur => ur.Item1 == userProfileData.Rights.UserRights).Item2);
						continue;
					case UserProfileColumn.PersonnelNumber:
						rtn.Add(userProfileData.Details.PersonnelNumber);
						continue;
					case UserProfileColumn.UserCode:
						rtn.Add(userProfileData.Details.UserCode);
						continue;
					case UserProfileColumn.ChargingJourneyTime:
						// N2 gives two decimals plus the culture's group separator, so 1234.5
						// becomes "1,234.50" under en-US. Double.TryParse on import accepts that
						// form in the same culture.
						rtn.Add(userProfileData.Details.ChargingJourneyTime.ToString("N2"));
						continue;
					case UserProfileColumn.Country:
						// A missing country or region is written as an empty cell, and import
						// skips empty cells.
						rtn.Add(userProfileData.Details.Country != null ? userProfileData.Details.Country.Name : string.Empty);
						continue;
					case UserProfileColumn.Region:
						rtn.Add(userProfileData.Details.Region != null ? userProfileData.Details.Region.Name : string.Empty);
						continue;
					case UserProfileColumn.WorkContract:
						rtn.Add(workContractList.First(ur => ur.Item1 == userProfileData.Details.WorkContract).Item2);
						continue;
					case UserProfileColumn.OvertimeCutMode:
						rtn.Add(overtimeCutModeList.First(ur => ur.Item1 == userProfileData.Details.OvertimeCutMode).Item2);
						continue;
					case UserProfileColumn.OvertimeStartsAt:
						rtn.Add(userProfileData.Details.OvertimeStartsAt.ToString("N2"));
						continue;
					case UserProfileColumn.MaximumOvertime:
						rtn.Add(userProfileData.Details.MaximumOvertime.ToString("N2"));
						continue;
					case UserProfileColumn.IsOvertimeAboveLimitPaid:
						rtn.Add(userProfileData.Details.IsOvertimeAboveLimitPaid ? CoreResource.Yes : CoreResource.NoLined);
						continue;
					case UserProfileColumn.LeaveCarryForward:
						rtn.Add(leaveCarryForwardList.First(ur => ur.Item1 == userProfileData.Details.LeaveCarryForward).Item2);
						continue;
					case UserProfileColumn.LeaveExpiration:
						rtn.Add(leaveExpirationList.First(ur => ur.Item1 == userProfileData.Details.LeaveExpiration).Item2);
						continue;
					case UserProfileColumn.AnnualLeaveAsDays:
						// G writes the value without group separators or fixed decimals, so 30
						// gives "30" and 2.5 gives "2.5".
						rtn.Add(userProfileData.Details.AnnualLeaveAsDays.ToString("G"));
						continue;
					case UserProfileColumn.PreviousOvertime:
						rtn.Add(userProfileData.Defaults.PreviousOvertime.ToString("N2"));
						continue;
					case UserProfileColumn.PreviousSickDays:
						rtn.Add(userProfileData.Defaults.PreviousSickdays.ToString("N2"));
						continue;
					case UserProfileColumn.PreviousLeaveAsDays:
						// With LeaveSettting.None the cell holds annual plus additional leave, so
						// 30 + 5 writes "35". Any other setting writes RemainingLeaveAsDays as it
						// stands. ImportFromLine splits this single number back into the two
						// cases.
						rtn.Add((userProfileData.Defaults.LeaveSettting == LeaveSettting.None ? userProfileData.Details.AnnualLeaveAsDays + userProfileData.Defaults.AdditionalLeaveAsDays : userProfileData.Defaults.RemainingLeaveAsDays).ToString("G"));
						continue;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			return rtn;
		}

		/// <summary>
		/// Builds a new UserProfileDataDto from one row, pairing the i-th header with the i-th
		/// value. Cells that are empty, unparsable or unmatched leave the defaults set below, so a
		/// partial row still yields a complete object.
		/// </summary>
		public override UserProfileDataDto ImportFromLine(IEnumerable<UserProfileColumn> headerColumns, IEnumerable<string> valueColumns)
		{
			if (headerColumns == null)
			{
				throw new ArgumentNullException("headerColumns");
			}

			if (valueColumns == null)
			{
				throw new ArgumentNullException("valueColumns");
			}

			// Both inputs are copied to arrays so they can be indexed, and each is enumerated only
			// once.
			UserProfileColumn[] userProfileColumnsEnum = headerColumns.ToArray();
			string[] values = valueColumns.ToArray();

			// Headers or values past the end of the shorter list are ignored. For example, 5
			// headers and 3 values read only the first 3 pairs.
			int lengthsMin = Math.Min(userProfileColumnsEnum.Length, values.Length);

			// Country and Region are created empty so that their Name can be assigned directly.
			// The enum and number fields get the values that stay in place when a cell is missing,
			// such as 30 annual leave days and View rights.
			UserProfileDataDto rtn = new UserProfileDataDto
			{
				Profile = new UserProfileDto(),
				Details = new UserProfileDetailsDto
				{
					Country = new Core.Services.HolidayService.Dto.CountryDto(),
					Region = new Core.Services.HolidayService.Dto.RegionDto(),
					LeaveCarryForward = LeaveCarryForward.BeginOfJanuary,
					AnnualLeaveAsDays = 30,
					ChargingJourneyTime = 0,
					IsOvertimeAboveLimitPaid = false,
					LeaveExpiration = LeaveExpiration.Never,
					OvertimeCutMode = OvertimeCutMode.NoCut,
					OvertimeStartsAt = 0,
					WorkContract = WorkContract.Employee
				},
				Defaults = new UserProfileDefaultsDto
				{
					LeaveSettting = LeaveSettting.None,
					AdditionalLeaveAsDays = 0,
				},
				Rights = new UserProfileRightsDto
				{
					UserRights = UserRights.View
				}
			};

			for (int i = 0; i < lengthsMin; i++)
			{
				double doubleParsed;

				// If the cell is empty, then go on
				if (string.IsNullOrEmpty(values[i]))
				{
					continue;
				}

				switch (userProfileColumnsEnum[i])
				{
					case UserProfileColumn.LogonName:
						rtn.Profile.LogonName = values[i];
						continue;
					case UserProfileColumn.Md5PassHash:
						// The cell counts as a password only when its upper-cased text is in
						// neither TrueStrings nor FalseStrings. A yes or no marker leaves
						// IsPasswordSet false and sets no password.
						if (!TrueStrings.Contains(values[i].ToUpperInvariant()) && !FalseStrings.Contains(values[i].ToUpperInvariant()))
						{
							rtn.PasswordWriteOnly = values[i];
							rtn.IsPasswordSet = true;
						}
						continue;
					case UserProfileColumn.UserName:
						rtn.Profile.UserName = values[i];
						continue;
					case UserProfileColumn.Email:
						rtn.Details.Email = values[i];
						continue;
					case UserProfileColumn.Rights:
						// The cell is matched against the localized text, ignoring case under the
						// current culture. When nothing matches, FirstOrDefault returns null, ?.
						// turns that into a null enum, and ?? supplies View, the same as the
						// default. The other enum columns follow this pattern with their own
						// fallbacks.
						rtn.Rights.UserRights = userRightsList.FirstOrDefault(ur => String.Equals(ur.Item2, values[i], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? UserRights.View;
						continue;
					case UserProfileColumn.PersonnelNumber:
						rtn.Details.PersonnelNumber = values[i];
						continue;
					case UserProfileColumn.UserCode:
						rtn.Details.UserCode = values[i];
						continue;
					case UserProfileColumn.ChargingJourneyTime:
						// The number is parsed with the current culture. Text that does not parse
						// leaves the earlier value, here 0.
						if (Double.TryParse(values[i], out doubleParsed))
						{
							rtn.Details.ChargingJourneyTime = doubleParsed;
						}
						continue;
					case UserProfileColumn.Country:
						rtn.Details.Country.Name = values[i];
						continue;
					case UserProfileColumn.Region:
						rtn.Details.Region.Name = values[i];
						continue;
					case UserProfileColumn.WorkContract:
						rtn.Details.WorkContract = workContractList.FirstOrDefault(ur => String.Equals(ur.Item2, values[i], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? WorkContract.Employee;
						continue;
					case UserProfileColumn.OvertimeCutMode:
						rtn.Details.OvertimeCutMode = overtimeCutModeList.FirstOrDefault(ur => String.Equals(ur.Item2, values[i], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? OvertimeCutMode.NoCut;
						continue;
					case UserProfileColumn.OvertimeStartsAt:
						if (Double.TryParse(values[i], out doubleParsed))
						{
							rtn.Details.OvertimeStartsAt = doubleParsed;
						}
						continue;
					case UserProfileColumn.MaximumOvertime:
						if (Double.TryParse(values[i], out doubleParsed))
						{
							rtn.Details.MaximumOvertime = doubleParsed;
						}
						continue;
					case UserProfileColumn.IsOvertimeAboveLimitPaid:
						// Any text that is not in TrueStrings after upper-casing gives false.
						rtn.Details.IsOvertimeAboveLimitPaid = TrueStrings.Contains(values[i].ToUpperInvariant());
						continue;
					case UserProfileColumn.LeaveCarryForward:
						rtn.Details.LeaveCarryForward = leaveCarryForwardList.FirstOrDefault(ur => String.Equals(ur.Item2, values[i], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? LeaveCarryForward.BeginOfJanuary;
						continue;
					case UserProfileColumn.LeaveExpiration:
						rtn.Details.LeaveExpiration = leaveExpirationList.FirstOrDefault(ur => String.Equals(ur.Item2, values[i], StringComparison.CurrentCultureIgnoreCase))?.Item1 ?? LeaveExpiration.Never;
						continue;
					case UserProfileColumn.AnnualLeaveAsDays:
						if (Double.TryParse(values[i], out doubleParsed))
						{
							rtn.Details.AnnualLeaveAsDays = doubleParsed;
						}
						continue;
					case UserProfileColumn.PreviousOvertime:
						if (Double.TryParse(values[i], out doubleParsed))
						{
							rtn.Defaults.PreviousOvertime = doubleParsed;
						}
						continue;
					case UserProfileColumn.PreviousSickDays:
						if (Double.TryParse(values[i], out doubleParsed))
						{
							rtn.Defaults.PreviousSickdays = doubleParsed;
						}
						continue;
					case UserProfileColumn.PreviousLeaveAsDays:
						if (Double.TryParse(values[i], out doubleParsed))
						{
							// Reverses the export of PreviousLeaveAsDays, using whatever
							// AnnualLeaveAsDays holds at this point. If the AnnualLeaveAsDays
							// column comes after this one in the header, its value is not applied
							// yet and the default 30 is used. With annual leave at 30, a cell of
							// 35 gives None with 5 additional days, and a cell of 12 gives Custom
							// with 12 remaining. An annual value of 0 or less always leads to
							// Custom.
							if (rtn.Details.AnnualLeaveAsDays > 0 && doubleParsed >= rtn.Details.AnnualLeaveAsDays)
							{
								rtn.Defaults.LeaveSettting = LeaveSettting.None;
								rtn.Defaults.AdditionalLeaveAsDays = doubleParsed - rtn.Details.AnnualLeaveAsDays;
								rtn.Defaults.RemainingLeaveAsDays = 0;
							}
							else
							{
								rtn.Defaults.LeaveSettting = LeaveSettting.Custom;
								rtn.Defaults.AdditionalLeaveAsDays = 0;
								rtn.Defaults.RemainingLeaveAsDays = doubleParsed;
							}
						}
						continue;
					default:
						throw new ArgumentOutOfRangeException();
				}
			}

			return rtn;
		}

		/// <summary>
		/// Gives the localized caption for a column. Every value handled by ExportToLine and
		/// ImportFromLine has a case here, and any other value throws with the parameter name and
		/// the value.
		/// </summary>
		protected override string GetHeaderValue(UserProfileColumn columnEnum)
		{
			switch (columnEnum)
					{
						case UserProfileColumn.LogonName:
							return UserResource.LogonName;
						case UserProfileColumn.Md5PassHash:
							return UserResource.Md5PassHash;
						case UserProfileColumn.UserName:
							return UserResource.UserName;
						case UserProfileColumn.Email:
							return UserResource.Email;
						case UserProfileColumn.Rights:
							return UserResource.Rights;
						case UserProfileColumn.PersonnelNumber:
							return UserResource.PersonnelNumber;
						case UserProfileColumn.UserCode:
							return UserResource.UserCode;
						case UserProfileColumn.ChargingJourneyTime:
							return UserResource.ChargingJourneyTime;
						case UserProfileColumn.Country:
							return UserResource.Country;
						case UserProfileColumn.Region:
							return UserResource.Region;
						case UserProfileColumn.WorkContract:
							return UserResource.WorkContract;
						case UserProfileColumn.OvertimeCutMode:
							return UserResource.OvertimeCutMode;
						case UserProfileColumn.OvertimeStartsAt:
							return UserResource.OvertimeStartsAt;
						case UserProfileColumn.MaximumOvertime:
							return UserResource.MaximumOvertime;
						case UserProfileColumn.IsOvertimeAboveLimitPaid:
							return UserResource.IsOvertimeAboveLimitPaid;
						case UserProfileColumn.LeaveCarryForward:
							return UserResource.LeaveCarryForward;
						case UserProfileColumn.LeaveExpiration:
							return UserResource.LeaveExpiration;
						case UserProfileColumn.AnnualLeaveAsDays:
							return UserResource.AnnualLeaveAsDays;
						case UserProfileColumn.PreviousOvertime:
							return UserResource.PreviousOvertime;
						case UserProfileColumn.PreviousSickDays:
							return UserResource.PreviousSickDays;
						case UserProfileColumn.PreviousLeaveAsDays:
							return UserResource.PreviousLeaveAsDays;
						default:
							throw new ArgumentOutOfRangeException("columnEnum", columnEnum, null);
					}
		}

		/// <summary>
		/// Each list pairs an enum value with its display text. Export looks up by enum with First,
		/// and import looks up by text with FirstOrDefault, so the earliest pair wins when texts
		/// repeat. The list is public and static, so other code can read it without an instance.
		/// </summary>
		public static readonly List<Tuple<UserRights, string>> userRightsList = new List<Tuple<UserRights, string>>
		{
			new Tuple<UserRights, string>(UserRights.None, UserRightsRes.None),
			new Tuple<UserRights, string>(UserRights.Fired, UserRightsRes.Fired),
			new Tuple<UserRights, string>(UserRights.View, UserRightsRes.View),
			new Tuple<UserRights, string>(UserRights.Edit, UserRightsRes.Edit),
			new Tuple<UserRights, string>(UserRights.Full, UserRightsRes.Full),
			new Tuple<UserRights, string>(UserRights.HumanResourceAndProjectManager, UserRightsRes.HumanResourceAndProjectManager),
			new Tuple<UserRights, string>(UserRights.HumanResource, UserRightsRes.HumanResource),
			new Tuple<UserRights, string>(UserRights.PrivacyOfficer, UserRightsRes.PrivacyOfficer),
			new Tuple<UserRights, string>(UserRights.Admin, UserRightsRes.Admin)
		};

		public static readonly List<Tuple<WorkContract, string>> workContractList = new List<Tuple<WorkContract, string>>
		{
			new Tuple<WorkContract, string>(WorkContract.Employee,UserResource.Employee),
			new Tuple<WorkContract, string>(WorkContract.Freelancer,UserResource.Freelancer),
			new Tuple<WorkContract, string>(WorkContract.Shiftworker,UserResource.Shiftworker),
			new Tuple<WorkContract, string>(WorkContract.Wageworker,UserResource.Wageworker)
		};

		public static readonly List<Tuple<OvertimeCutMode, string>> overtimeCutModeList = new List<Tuple<OvertimeCutMode, string>>
		{
			new Tuple<OvertimeCutMode, string>(OvertimeCutMode.Cumulative,UserResource.Cumulative),
			new Tuple<OvertimeCutMode, string>(OvertimeCutMode.Monthly,UserResource.Monthly),
			new Tuple<OvertimeCutMode, string>(OvertimeCutMode.NoCut,UserResource.NoCut)
		};

		/// <summary>
		/// This list and leaveExpirationList are private instance fields rather than static ones,
		/// so each service instance builds its own copy.
		/// </summary>
		private readonly List<Tuple<LeaveCarryForward, string>> leaveCarryForwardList = new List<Tuple<LeaveCarryForward, string>>
		{
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfJanuary,LeaveCarryForwardRes.BeginOfJanuary),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfFebruary,LeaveCarryForwardRes.BeginOfFebruary),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfMarch,LeaveCarryForwardRes.BeginOfMarch),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfApril,LeaveCarryForwardRes.BeginOfApril),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfMay,LeaveCarryForwardRes.BeginOfMay),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfJune,LeaveCarryForwardRes.BeginOfJune),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfJuly,LeaveCarryForwardRes.BeginOfJuly),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfAugust,LeaveCarryForwardRes.BeginOfAugust),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfSeptember,LeaveCarryForwardRes.BeginOfSeptember),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfOctober,LeaveCarryForwardRes.BeginOfOctober),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfNovember,LeaveCarryForwardRes.BeginOfNovember),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.BeginOfDecember,LeaveCarryForwardRes.BeginOfDecember),
			new Tuple<LeaveCarryForward, string>(LeaveCarryForward.Never,LeaveCarryForwardRes.Never)
		};

		/// <summary>
		/// Runs from Instantly to Never. Import falls back to Never when the cell text matches none
		/// of these entries.
		/// </summary>
		private readonly List<Tuple<LeaveExpiration, string>> leaveExpirationList = new List<Tuple<LeaveExpiration, string>>
		{
			new Tuple<LeaveExpiration, string>(LeaveExpiration.Instantly,LeaveExpirationRes.Instantly),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfJanuary,LeaveExpirationRes.EndOfJanuary),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfFebruary,LeaveExpirationRes.EndOfFebruary),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfMarch,LeaveExpirationRes.EndOfMarch),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfApril,LeaveExpirationRes.EndOfApril),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfMay,LeaveExpirationRes.EndOfMay),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfJune,LeaveExpirationRes.EndOfJune),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfJuly,LeaveExpirationRes.EndOfJuly),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfAugust,LeaveExpirationRes.EndOfAugust),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfSeptember,LeaveExpirationRes.EndOfSeptember),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfOctober,LeaveExpirationRes.EndOfOctober),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfNovember,LeaveExpirationRes.EndOfNovember),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.EndOfDecember,LeaveExpirationRes.EndOfDecember),
			new Tuple<LeaveExpiration, string>(LeaveExpiration.Never,LeaveExpirationRes.Never)
		};
	}
}
