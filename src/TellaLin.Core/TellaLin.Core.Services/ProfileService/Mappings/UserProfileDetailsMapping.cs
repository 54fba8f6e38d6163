/*
 * Converts between stored user records (IUser) and the profile-details DTO in both directions,
 * then applies edited profile details back onto a user. Init registers the two maps; both
 * extension methods call Mapper.Map and so depend on those maps. The forward map leaves Country
 * and Region unset, and ToUserProfileDetailsDto resolves them from a caller-supplied country list.
 * The reverse map stores only their Ids. After mapping, UpdateWithUserProfileDetails overwrites
 * leave defaults for one contract type and rebuilds or splits the display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Core.Services.HolidayService.Mappings;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Dao.Settings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Settings;

namespace TellaLin.Core.Services.ProfileService.Mappings
{
	public static class UserProfileDetailsMapping
	{
		public static void Init()
		{
			// When TryRegister reports false for this class's full name, Init returns before
			// creating any map, so calling it more than once does not define the maps again.
			if (!Mapper.TryRegister(typeof(UserProfileDetailsMapping).FullName!)) return;

			// Most user properties with a Default prefix map to unprefixed DTO names, for example
			// DefaultIsPaidOvertimeCalculated to IsOvertimeAboveLimitPaid. Country and Region are
			// ignored because the user holds only their Ids; ToUserProfileDetailsDto fills them in
			// afterwards.
			Mapper.CreateMap<IUser, UserProfileDetailsDto>()
				.ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
				.ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
				.ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
				.ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
				.ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
				.ForMember(dto => dto.PersonnelNumber, opt => opt.MapFrom(src => src.PersonnelNumber))
				.ForMember(dto => dto.UserCode, opt => opt.MapFrom(src => src.UserCode))
				.ForMember(dto => dto.ChargingJourneyTime, opt => opt.MapFrom(src => src.DefaultChargingJourneyTime))

				.ForMember(dto => dto.Country, opt => opt.Ignore())
				.ForMember(dto => dto.Region, opt => opt.Ignore())

				.ForMember(dto => dto.WorkContract, opt => opt.MapFrom(src => src.WorkContract))
				.ForMember(dto => dto.PaidTime, opt => opt.MapFrom(src => src.DefaultPaidTime))
				.ForMember(dto => dto.WagePayment, opt => opt.MapFrom(src => src.DefaultWagePayment))
				.ForMember(dto => dto.LowerOvertimeLimit, opt => opt.MapFrom(src => src.DefaultLowerOvertimeLimit))
				.ForMember(dto => dto.OvertimeCutMode, opt => opt.MapFrom(src => src.DefaultOvertimeCutMode))
				.ForMember(dto => dto.OvertimeStartsAt, opt => opt.MapFrom(src => src.DefaultOvertimeStartsAt))
				.ForMember(dto => dto.ExceptionForMinusWorkingTimeAccount, opt => opt.MapFrom(src => src.DefaultExceptionForMinusWorkingTimeAccount))
				.ForMember(dto => dto.MaximumOvertime, opt => opt.MapFrom(src => src.DefaultMaximumOvertime))
				.ForMember(dto => dto.IsOvertimeAboveLimitPaid, opt => opt.MapFrom(src => src.DefaultIsPaidOvertimeCalculated))

				.ForMember(dto => dto.LeaveCarryForward, opt => opt.MapFrom(src => src.DefaultLeaveCarryForward))
				.ForMember(dto => dto.LeaveExpiration, opt => opt.MapFrom(src => src.DefaultLeaveExpiration))
				.ForMember(dto => dto.LeaveCalculation, opt => opt.MapFrom(src => src.DefaultLeaveCalculation))
				.ForMember(dto => dto.LeavePerDay, opt => opt.MapFrom(src => src.DefaultLeavePerDay))
				.ForMember(dto => dto.AnnualLeave, opt => opt.MapFrom(src => src.DefaultAnnualLeave))
				.ForMember(dto => dto.AnnualLeaveAsDays, opt => opt.MapFrom(src => src.DefaultAnnualLeaveAsDays))

				.ForMember(dto => dto.TimeZone, opt => opt.MapFrom(src => src.TimeZone))
				.ForMember(dto => dto.FirstName, opt => opt.MapFrom(src => src.FirstName))
				.ForMember(dto => dto.Prefix, opt => opt.MapFrom(src => src.Prefix))
				.ForMember(dto => dto.LastName, opt => opt.MapFrom(src => src.LastName))
				.ForMember(dto => dto.Title, opt => opt.MapFrom(src => src.Title))
				.ForMember(dto => dto.Suffix, opt => opt.MapFrom(src => src.Suffix))
				.ForMember(dto => dto.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
				.ForMember(dto => dto.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
				.ForMember(dto => dto.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
				.ForMember(dto => dto.RoomNumber, opt => opt.MapFrom(src => src.RoomNumber))

				.ForMember(dto => dto.OAuth2Provider, opt => opt.MapFrom(src => src.OAuth2Provider))

				.ForMember(dto => dto.HasAttendanceTimesApproval, opt => opt.MapFrom(src => src.HasAttendanceTimesApproval))
				.AssertConfigurationIsValid();

			// The reverse map has no entry for Id or SaveAsName and ignores OAuth2Provider, so
			// these values are not written back from the DTO. A null Country or Region is stored
			// as Guid.Empty. IgnoreUnmappedProperties covers the user members not listed here.
			Mapper.CreateMap<UserProfileDetailsDto, IUser>()
				.ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
				.ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
				.ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
				.ForMember(dto => dto.PersonnelNumber, opt => opt.MapFrom(src => src.PersonnelNumber))
				.ForMember(dto => dto.UserCode, opt => opt.MapFrom(src => src.UserCode))
				.ForMember(dto => dto.DefaultChargingJourneyTime, opt => opt.MapFrom(src => src.ChargingJourneyTime))
				.ForMember(dto => dto.DefaultCountryId, opt => opt.MapFrom(src => src.Country?.Id ?? Guid.Empty))
				.ForMember(dto => dto.DefaultDistrictId, opt => opt.MapFrom(src => src.Region?.Id ?? Guid.Empty))
				.ForMember(dto => dto.WorkContract, opt => opt.MapFrom(src => src.WorkContract))
				.ForMember(dto => dto.DefaultPaidTime, opt => opt.MapFrom(src => src.PaidTime))
				.ForMember(dto => dto.DefaultWagePayment, opt => opt.MapFrom(src => src.WagePayment))
				.ForMember(dto => dto.DefaultLowerOvertimeLimit, opt => opt.MapFrom(src => src.LowerOvertimeLimit))
				.ForMember(dto => dto.DefaultOvertimeCutMode, opt => opt.MapFrom(src => src.OvertimeCutMode))
				.ForMember(dto => dto.DefaultOvertimeStartsAt, opt => opt.MapFrom(src => src.OvertimeStartsAt))
				.ForMember(dto => dto.DefaultExceptionForMinusWorkingTimeAccount, opt => opt.MapFrom(src => src.ExceptionForMinusWorkingTimeAccount))
				.ForMember(dto => dto.DefaultMaximumOvertime, opt => opt.MapFrom(src => src.MaximumOvertime))
				.ForMember(dto => dto.DefaultIsPaidOvertimeCalculated, opt => opt.MapFrom(src => src.IsOvertimeAboveLimitPaid))
				.ForMember(dto => dto.DefaultLeaveCarryForward, opt => opt.MapFrom(src => src.LeaveCarryForward))
				.ForMember(dto => dto.DefaultLeaveExpiration, opt => opt.MapFrom(src => src.LeaveExpiration))
				.ForMember(dto => dto.DefaultLeaveCalculation, opt => opt.MapFrom(src => src.LeaveCalculation))
				.ForMember(dto => dto.DefaultLeavePerDay, opt => opt.MapFrom(src => src.LeavePerDay))
				.ForMember(dto => dto.DefaultAnnualLeave, opt => opt.MapFrom(src => src.AnnualLeave))
				.ForMember(dto => dto.DefaultAnnualLeaveAsDays, opt => opt.MapFrom(src => src.AnnualLeaveAsDays))
				.ForMember(dto => dto.TimeZone, opt => opt.MapFrom(src => src.TimeZone))
				.ForMember(dto => dto.FirstName, opt => opt.MapFrom(src => src.FirstName))
				.ForMember(dto => dto.Prefix, opt => opt.MapFrom(src => src.Prefix))
				.ForMember(dto => dto.LastName, opt => opt.MapFrom(src => src.LastName))
				.ForMember(dto => dto.Title, opt => opt.MapFrom(src => src.Title))
				.ForMember(dto => dto.Suffix, opt => opt.MapFrom(src => src.Suffix))
				.ForMember(dto => dto.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
				.ForMember(dto => dto.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
				.ForMember(dto => dto.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
				.ForMember(dto => dto.RoomNumber, opt => opt.MapFrom(src => src.RoomNumber))
				.ForMember(dto => dto.OAuth2Provider, opt => opt.Ignore())
				.ForMember(dto => dto.HasAttendanceTimesApproval, opt => opt.MapFrom(src => src.HasAttendanceTimesApproval))
				.IgnoreUnmappedProperties();
		}

		/// <summary>
		/// Throws ArgumentNullException from FirstOrDefault if countries is null. Country is
		/// matched on DefaultCountryId. Region is searched only within that country's Districts, so
		/// a district Id that belongs to a different country yields a null Region even when Country
		/// is set.
		/// </summary>
		public static UserProfileDetailsDto ToUserProfileDetailsDto(this IUser user, List<PrilaVia.Model.PublicHolidays.ICountry> countries)
		{
			var dto = Mapper.Map<IUser, UserProfileDetailsDto>(user);

			var country = countries.FirstOrDefault(c => c.Id == user.DefaultCountryId);
			if (country != null)
			{
				dto.Country = country.ToCountryDto();

				var region = country.Districts.FirstOrDefault(r => r.Id == user.DefaultDistrictId);
				// The null-conditional call leaves Region null when no district matches instead of
				// converting a missing region.
				dto.Region = region?.ToRegionDto();
			}
			else
			{
				// Only Country is cleared in this branch. Region keeps whatever the mapping left,
				// which the forward map ignores.
				dto.Country = null;
			}

			return dto;
		}

		public static IUser UpdateWithUserProfileDetails(this IUser user, UserProfileDetailsDto details, IUserSettings userSettings)
		{
			// The details are mapped onto the existing user, and every later step works on the
			// returned object.
			var userToSave = Mapper.Map(details, user);
			// For fixed-working-days contracts, the leave values just mapped from the details are
			// replaced with fixed defaults: no annual leave, 8 per roster day, overall
			// carry-forward and end-of-year expiry. The same is done for the previous-leave and
			// additional-leave fields, which the reverse map does not set.
			if (userToSave.WorkContract == Enums.Users.WorkContract.FixedWorkingDaysPerWeek)
			{
                userToSave.DefaultAnnualLeave = null;
				userToSave.DefaultAnnualLeaveAsDays = 0;
				userToSave.DefaultLeaveCalculation = Enums.Users.LeaveCalculation.ByRosterDay;
				userToSave.DefaultLeavePerDay = 8;
				userToSave.DefaultLeaveCarryForward = Enums.Users.LeaveCarryForward.Overall;
				userToSave.DefaultLeaveExpiration = Enums.Users.LeaveExpiration.EndOfYear;
				userToSave.DefaultPreviousLeaveCalculation = Enums.Users.LeaveCalculation.ByRosterDay;
				userToSave.DefaultPreviousLeavePerDay = 8;

				userToSave.DefaultAdditionalLeave = null;
				userToSave.DefaultAdditionalLeaveAsDays = 0;
			}

			// The name is rebuilt only when settings are present and a last name exists. Empty
			// parts leave runs of spaces, which the two Replace passes and Trim collapse. Example:
			// with only FirstName "Ann" and LastName "Berg" set, FirstnameLastname gives " Ann
			// Berg". The first pass turns the three-space run into two spaces, the second into
			// one, and Trim yields "Ann Berg". A FullNameMode outside the three listed throws
			// ArgumentOutOfRangeException.
			if (userSettings != null && !string.IsNullOrEmpty(userToSave.LastName))
			{
				userToSave.UserName = userSettings.FullNameMode switch
				{
					FullNameMode.FirstnameLastname => $"{user.Title} {user.FirstName} {user.Suffix} {user.Prefix} {user.LastName}".Replace("  ", " ").Replace("  ", " ").Trim(),
					FullNameMode.LastnameFirstname => $"{user.Title} {user.Prefix} {user.LastName}, {user.FirstName} {user.Suffix}".Replace("  ", " ").Replace("  ", " ").Trim(),
					FullNameMode.BrazilianDutchKaizer => $"{user.Prefix} {user.LastName}, {user.Title} {user.FirstName} {user.Suffix}".Replace("  ", " ").Replace("  ", " ").Trim(),
					_ => throw new ArgumentOutOfRangeException()
				};
			}
			else if (string.IsNullOrEmpty(userToSave.LastName) && !string.IsNullOrEmpty(userToSave.UserName))
			{
				// With no last name but a non-empty UserName, the name parts are derived from
				// UserName instead. When settings are null and LastName is set, neither branch
				// runs and UserName stays as mapped.
				UserStub.SplitUserName(userToSave.UserName, out string first, out string last);
				userToSave.FirstName = first;
				userToSave.LastName = last;
			}

			return userToSave;
		}
	}
}
