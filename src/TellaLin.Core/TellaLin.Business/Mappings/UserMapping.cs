/*
 * Copies one user's data onto another user object. Init registers an IUser-to-IUser map once,
 * under this class's full name. The map carries over default leave, overtime and work-time
 * settings, contact, address, job, wage and health insurance data. It leaves the destination's
 * identity, login credentials, audit stamps, bank details and several personal fields as they are,
 * and always sets the account type to User. UpdateUserData runs that map with an existing user as
 * the destination, so it depends on Init having run first.
 */
using PrilaVia.Utils.Mapping;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using TellaLin.Dao.Users;

namespace TellaLin.Business.Mappings
{
   /// <summary>
   /// Holds no state of its own; whether the map is registered is tracked by Mapper under the key
   /// passed in Init.
   /// </summary>
   public static class UserMapping
   {
      /// <summary>
      /// Builds and registers the user copy map. Calling it again is meant to do nothing: it
      /// returns as soon as TryRegister reports false for this class's key, before CreateMap runs a
      /// second time.
      /// </summary>
      public static void Init()
      {
#pragma warning disable CS0618 // Typ'id.Member'' ist veraltet.
         if (!Mapper.TryRegister(typeof(UserMapping).FullName))
            return;
#pragma warning restore CS0618 // Typ'id.Member'' ist veraltet.

         // Every member is set in one of three ways. MapFrom copies the member with the same name
         // from the source, Ignore leaves the destination's own value in place, and UseValue
         // writes a fixed constant. For example, copying user A onto user B gives B A's FirstName,
         // City, Salary and DefaultLeavePerDay. B keeps its own Id, LogonName, Email,
         // Sha256PassHash, InternationalBankAccountNumber and Birthday. DefaultAnnualLeaveAsDays
         // is copied, but DefaultAdditionalLeaveAsDays and DefaultRemainingLeaveAsDays keep B's
         // values. The chain ends by calling AssertConfigurationIsValid with a new UserStub, and
         // the discard drops the returned configuration.
         _ = Mapper.CreateMap<IUser, IUser>()
            .ForMember(dest => dest.DefaultPreviousLeaveCalculation, opt => opt.MapFrom(src => src.DefaultPreviousLeaveCalculation))
            .ForMember(dest => dest.DefaultPreviousLeavePerDay, opt => opt.MapFrom(src => src.DefaultPreviousLeavePerDay))
            .ForMember(dest => dest.DefaultRemainingLeave, opt => opt.MapFrom(src => src.DefaultRemainingLeave))
            .ForMember(dest => dest.DefaultAdditionalLeave, opt => opt.MapFrom(src => src.DefaultAdditionalLeave))
            .ForMember(dest => dest.DefaultLeavePerDay, opt => opt.MapFrom(src => src.DefaultLeavePerDay))
            .ForMember(dest => dest.DefaultLeaveCalculation, opt => opt.MapFrom(src => src.DefaultLeaveCalculation))
            .ForMember(dest => dest.DefaultAnnualLeave, opt => opt.MapFrom(src => src.DefaultAnnualLeave))
            .ForMember(dest => dest.DefaultAnnualLeaveAsDays, opt => opt.MapFrom(src => src.DefaultAnnualLeaveAsDays))
            .ForMember(dest => dest.DefaultBeginOfWork, opt => opt.MapFrom(src => src.DefaultBeginOfWork))
            .ForMember(dest => dest.DefaultChargingJourneyTime, opt => opt.MapFrom(src => src.DefaultChargingJourneyTime))
            .ForMember(dest => dest.DefaultCountryId, opt => opt.MapFrom(src => src.DefaultCountryId))
            .ForMember(dest => dest.DefaultDistrictId, opt => opt.MapFrom(src => src.DefaultDistrictId))
            .ForMember(dest => dest.DefaultIsPaidOvertimeCalculated, opt => opt.MapFrom(src => src.DefaultIsPaidOvertimeCalculated))
            .ForMember(dest => dest.DefaultLeaveCarryForward, opt => opt.MapFrom(src => src.DefaultLeaveCarryForward))
            .ForMember(dest => dest.DefaultLeaveExpiration, opt => opt.MapFrom(src => src.DefaultLeaveExpiration))
            .ForMember(dest => dest.DefaultMaximumOvertime, opt => opt.MapFrom(src => src.DefaultMaximumOvertime))
            .ForMember(dest => dest.DefaultOvertimeCutMode, opt => opt.MapFrom(src => src.DefaultOvertimeCutMode))
            .ForMember(dest => dest.DefaultOvertimeStartsAt, opt => opt.MapFrom(src => src.DefaultOvertimeStartsAt))
            .ForMember(dest => dest.DefaultExceptionForMinusWorkingTimeAccount, opt => opt.MapFrom(src => src.DefaultExceptionForMinusWorkingTimeAccount))
            .ForMember(dest => dest.Employed, opt => opt.Ignore())
            .ForMember(dest => dest.Rights, opt => opt.MapFrom(src => src.Rights))
            .ForMember(dto => dto.TimeZone, opt => opt.MapFrom(src => src.TimeZone))
            .ForMember(dto => dto.BirthName, opt => opt.Ignore())
            .ForMember(dto => dto.PrivatePostalAddress, opt => opt.Ignore())
            .ForMember(dto => dto.Birthday, opt => opt.Ignore())
            .ForMember(dto => dto.Birthplace, opt => opt.Ignore())
            .ForMember(dto => dto.Nationality, opt => opt.MapFrom(src => src.Nationality))
            .ForMember(dto => dto.DateOfJoining, opt => opt.Ignore())
            .ForMember(dto => dto.DateOfLeaving, opt => opt.Ignore())
            .ForMember(dto => dto.InsurancePolicyNumber, opt => opt.Ignore())
            .ForMember(dto => dto.IsMainJob, opt => opt.MapFrom(src => src.IsMainJob))
            .ForMember(dto => dto.HasOtherJobs, opt => opt.MapFrom(src => src.HasOtherJobs))
            .ForMember(dto => dto.JobDescription, opt => opt.MapFrom(src => src.JobDescription))
            .ForMember(dto => dto.BankingInstitut, opt => opt.Ignore())
            .ForMember(dto => dto.InternationalBankAccountNumber, opt => opt.Ignore())
            .ForMember(dto => dto.BankIdentifierCode, opt => opt.Ignore())
            .ForMember(dto => dto.HourlyWage, opt => opt.MapFrom(src => src.HourlyWage))
            .ForMember(dto => dto.Salary, opt => opt.MapFrom(src => src.Salary))
            .ForMember(dest => dest.Created, opt => opt.Ignore())
            .ForMember(dest => dest.CreatedBy, opt => opt.Ignore())
            .ForMember(dest => dest.DefaultAdditionalLeaveAsDays, opt => opt.Ignore())
            .ForMember(dest => dest.DefaultRemainingLeaveAsDays, opt => opt.Ignore())
            .ForMember(dest => dest.DefaultWorkModel, opt => opt.Ignore())
            .ForMember(dest => dest.Email, opt => opt.Ignore())
            .ForMember(dest => dest.Id, opt => opt.Ignore())
            .ForMember(dest => dest.IsNew, opt => opt.Ignore())
            .ForMember(dest => dest.LastSyncTime, opt => opt.Ignore())
            .ForMember(dest => dest.LastUpdate, opt => opt.Ignore())
            .ForMember(dest => dest.LastUpdateBy, opt => opt.Ignore())
            .ForMember(dest => dest.LeaveSettting, opt => opt.Ignore())
            .ForMember(dest => dest.LogonName, opt => opt.Ignore())
            .ForMember(dest => dest.Md5PassHash, opt => opt.Ignore())
            .ForMember(dest => dest.Sha256PassHash, opt => opt.Ignore())
            .ForMember(dest => dest.PasswordSalt, opt => opt.Ignore())
            .ForMember(dest => dest.PersonnelNumber, opt => opt.Ignore())
            .ForMember(dest => dest.PreviousOvertime, opt => opt.Ignore())
            .ForMember(dest => dest.PreviousSickdays, opt => opt.Ignore())
            .ForMember(dest => dest.SaveAsName, opt => opt.Ignore())
            .ForMember(dest => dest.SelfEmployed, opt => opt.Ignore())
            .ForMember(dest => dest.UserAccountType, opt => opt.UseValue(Enums.Users.UserAccountType.User))
            .ForMember(dest => dest.UserId, opt => opt.Ignore())
            .ForMember(dest => dest.UserName, opt => opt.Ignore())
            .ForMember(dest => dest.WatcherSettings, opt => opt.Ignore())
            .ForMember(dest => dest.WatcherSettingsId, opt => opt.Ignore())
            .ForMember(dest => dest.WorkModels, opt => opt.Ignore())
            .ForMember(dest => dest.WorkContract, opt => opt.MapFrom(src => src.WorkContract))
            .ForMember(dest => dest.DefaultPaidTime, opt => opt.MapFrom(src => src.DefaultPaidTime))
            .ForMember(dest => dest.DefaultWagePayment, opt => opt.MapFrom(src => src.DefaultWagePayment))
            .ForMember(dest => dest.DefaultLowerOvertimeLimit, opt => opt.MapFrom(src => src.DefaultLowerOvertimeLimit))
            .ForMember(dest => dest.UserCode, opt => opt.MapFrom(src => src.UserCode))
            .ForMember(dest => dest.FurtherUserInformation, opt => opt.MapFrom(src => src.FurtherUserInformation))
            .ForMember(dest => dest.Gender, opt => opt.MapFrom(src => src.Gender))
            .ForMember(dest => dest.FirstName, opt => opt.MapFrom(src => src.FirstName))
            .ForMember(dest => dest.Prefix, opt => opt.MapFrom(src => src.Prefix))
            .ForMember(dest => dest.LastName, opt => opt.MapFrom(src => src.LastName))
            .ForMember(dest => dest.Suffix, opt => opt.MapFrom(src => src.Suffix))
            .ForMember(dest => dest.Title, opt => opt.MapFrom(src => src.Title))
            .ForMember(dest => dest.PhoneNumber, opt => opt.MapFrom(src => src.PhoneNumber))
            .ForMember(dest => dest.FaxNumber, opt => opt.MapFrom(src => src.FaxNumber))
            .ForMember(dest => dest.MobileNumber, opt => opt.MapFrom(src => src.MobileNumber))
            .ForMember(dest => dest.Postcode, opt => opt.MapFrom(src => src.Postcode))
            .ForMember(dest => dest.City, opt => opt.MapFrom(src => src.City))
            .ForMember(dest => dest.Country, opt => opt.MapFrom(src => src.Country))
            .ForMember(dest => dest.Street, opt => opt.MapFrom(src => src.Street))
            .ForMember(dest => dest.StreetNumber, opt => opt.MapFrom(src => src.StreetNumber))
            .ForMember(dest => dest.RoomNumber, opt => opt.MapFrom(src => src.RoomNumber))
            .ForMember(dest => dest.AddressAddition, opt => opt.MapFrom(src => src.AddressAddition))
            .ForMember(dest => dest.HealthInsuranceType, opt => opt.MapFrom(src => src.HealthInsuranceType))
            .ForMember(dest => dest.HealthInsuranceId, opt => opt.MapFrom(src => src.HealthInsuranceId))
            .ForMember(dest => dest.HealthInsuranceName, opt => opt.MapFrom(src => src.HealthInsuranceName))
            .ForMember(dest => dest.HealthInsurancePolicyNumber, opt => opt.MapFrom(src => src.HealthInsurancePolicyNumber))
            .ForMember(dest => dest.RegisteredInCountry, opt => opt.MapFrom(src => src.RegisteredInCountry))
            .ForMember(dest => dest.OAuth2Provider, opt => opt.Ignore())
            .ForMember(dest => dest.OAuth2UserId, opt => opt.Ignore())
            .ForMember(dto => dto.HasAttendanceTimesApproval, opt => opt.MapFrom(src => src.HasAttendanceTimesApproval))
            .ForMember(dest => dest.CreatedByUser, opt => opt.Ignore())
            .ForMember(dest => dest.LastUpdateByUser, opt => opt.Ignore())
            .AssertConfigurationIsValid(new UserStub());
      }

      /// <summary>
      /// Extension method on the user being updated. The receiver, user, is the destination that
      /// gets overwritten, and userToCopy is the source it is read from, so swapping the arguments
      /// copies in the other direction. It relies on the IUser-to-IUser map that Init registers.
      /// </summary>
      public static IUser UpdateUserData(this IUser user, IUser userToCopy)
      {
         // Source comes first and destination second in Map, so the mapped members of user are
         // replaced by those of userToCopy. Members the map ignores keep user's earlier values,
         // and UserAccountType becomes User whatever the source holds. The method returns whatever
         // Map gives back for that destination.
         return Mapper.Map<IUser, IUser>(userToCopy, user);
      }
   }
}
