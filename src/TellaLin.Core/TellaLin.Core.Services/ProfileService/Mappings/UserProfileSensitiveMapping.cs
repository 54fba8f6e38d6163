/*
 * Registers mappings in both directions between an IUser and a UserProfileSensitiveDto, and offers
 * extension methods that use them. Init must run before either extension method, because both rely
 * on the maps it builds. ToUserProfileSensitiveDto copies every listed user field into a new DTO.
 * UpdateWithUserProfileSensitive copies DTO fields back onto a user, then rebuilds the postal
 * address text from the updated fields. The reverse map omits Id, SaveAsName, LogonName, UserName
 * and Email, so an update never carries those from the DTO onto the user.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ProfileService.Dto;
using TellaLin.Dao.Users;

namespace TellaLin.Core.Services.ProfileService.Mappings
{
   public static class UserProfileSensitiveMapping
   {
      /// <summary>
      /// The maps are built only when TryRegister accepts this class's full type name; otherwise
      /// Init returns at once without touching the mapper.
      /// </summary>
      public static void Init()
      {
         if(!Mapper.TryRegister(typeof(UserProfileSensitiveMapping).FullName))
         {
            return;
         }

         // The IUser-to-DTO map lists each member explicitly, including the identity fields Id,
         // SaveAsName, LogonName, UserName and Email. It ends with AssertConfigurationIsValid, so
         // the configuration check runs here in Init, before any mapping is done.
         Mapper
            .CreateMap<IUser, UserProfileSensitiveDto>()
            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.SaveAsName, opt => opt.MapFrom(src => src.SaveAsName))
            .ForMember(dto => dto.LogonName, opt => opt.MapFrom(src => src.LogonName))
            .ForMember(dto => dto.UserName, opt => opt.MapFrom(src => src.UserName))
            .ForMember(dto => dto.Email, opt => opt.MapFrom(src => src.Email))
            .ForMember(dto => dto.BirthName, opt => opt.MapFrom(src => src.BirthName))
            .ForMember(dto => dto.PrivatePostalAddress, opt => opt.MapFrom(src => src.PrivatePostalAddress))
            .ForMember(dto => dto.Birthday, opt => opt.MapFrom(src => src.Birthday))
            .ForMember(dto => dto.Birthplace, opt => opt.MapFrom(src => src.Birthplace))
            .ForMember(dto => dto.Nationality, opt => opt.MapFrom(src => src.Nationality))
            .ForMember(dto => dto.DateOfJoining, opt => opt.MapFrom(src => src.DateOfJoining))
            .ForMember(dto => dto.DateOfLeaving, opt => opt.MapFrom(src => src.DateOfLeaving))
            .ForMember(dto => dto.InsurancePolicyNumber, opt => opt.MapFrom(src => src.InsurancePolicyNumber))            
            .ForMember(dto => dto.IsMainJob, opt => opt.MapFrom(src => src.IsMainJob))
            .ForMember(dto => dto.HasOtherJobs, opt => opt.MapFrom(src => src.HasOtherJobs))
            .ForMember(dto => dto.JobDescription, opt => opt.MapFrom(src => src.JobDescription))
            .ForMember(dto => dto.BankingInstitut, opt => opt.MapFrom(src => src.BankingInstitut))
            .ForMember(dto => dto.InternationalBankAccountNumber, opt => opt.MapFrom(src => src.InternationalBankAccountNumber))
            .ForMember(dto => dto.BankIdentifierCode, opt => opt.MapFrom(src => src.BankIdentifierCode))
            .ForMember(dto => dto.HourlyWage, opt => opt.MapFrom(src => src.HourlyWage))
            .ForMember(dto => dto.Salary, opt => opt.MapFrom(src => src.Salary))
            .ForMember(dto => dto.FurtherUserInformation, opt => opt.MapFrom(src => src.FurtherUserInformation))
            .ForMember(dto => dto.Gender, opt => opt.MapFrom(src => src.Gender))
            .ForMember(dto => dto.Postcode, opt => opt.MapFrom(src => src.Postcode))
            .ForMember(dto => dto.City, opt => opt.MapFrom(src => src.City))
            .ForMember(dto => dto.Country, opt => opt.MapFrom(src => src.Country))
            .ForMember(dto => dto.Street, opt => opt.MapFrom(src => src.Street))
            .ForMember(dto => dto.StreetNumber, opt => opt.MapFrom(src => src.StreetNumber))
            .ForMember(dto => dto.AddressAddition, opt => opt.MapFrom(src => src.AddressAddition))
            .ForMember(dto => dto.HealthInsuranceType, opt => opt.MapFrom(src => src.HealthInsuranceType))
            .ForMember(dto => dto.HealthInsuranceId, opt => opt.MapFrom(src => src.HealthInsuranceId))
            .ForMember(dto => dto.HealthInsuranceName, opt => opt.MapFrom(src => src.HealthInsuranceName))
            .ForMember(dto => dto.HealthInsurancePolicyNumber, opt => opt.MapFrom(src => src.HealthInsurancePolicyNumber))
            .ForMember(dto => dto.RegisteredInCountry, opt => opt.MapFrom(src => src.RegisteredInCountry))
            .AssertConfigurationIsValid();


         // The DTO-to-IUser map leaves out the five identity fields, so a DTO cannot change them
         // on an existing user. The explicit generic argument on each ForMember gives the member's
         // type, such as DateTime? for Birthday or double for Salary. This map ends with
         // IgnoreUnmappedProperties rather than the assertion used by the forward map.
         Mapper
            .CreateMap<UserProfileSensitiveDto, IUser>()
            .ForMember<string>(dto => dto.BirthName, opt => opt.MapFrom(src => src.BirthName))
            .ForMember<string>(dto => dto.PrivatePostalAddress, opt => opt.MapFrom(src => src.PrivatePostalAddress))
            .ForMember<System.DateTime?>(dto => dto.Birthday, opt => opt.MapFrom(src => src.Birthday))
            .ForMember<string>(dto => dto.Birthplace, opt => opt.MapFrom(src => src.Birthplace))
            .ForMember<string>(dto => dto.Nationality, opt => opt.MapFrom(src => src.Nationality))
            .ForMember<System.DateTime?>(dto => dto.DateOfJoining, opt => opt.MapFrom(src => src.DateOfJoining))
            .ForMember<System.DateTime?>(dto => dto.DateOfLeaving, opt => opt.MapFrom(src => src.DateOfLeaving))
            .ForMember<string>(dto => dto.InsurancePolicyNumber, opt => opt.MapFrom(src => src.InsurancePolicyNumber))
            .ForMember<bool>(dto => dto.IsMainJob, opt => opt.MapFrom(src => src.IsMainJob))
            .ForMember<bool>(dto => dto.HasOtherJobs, opt => opt.MapFrom(src => src.HasOtherJobs))
            .ForMember<string>(dto => dto.JobDescription, opt => opt.MapFrom(src => src.JobDescription))
            .ForMember<string>(dto => dto.BankingInstitut, opt => opt.MapFrom(src => src.BankingInstitut))
            .ForMember<string>(dto => dto.InternationalBankAccountNumber, opt => opt.MapFrom(src => src.InternationalBankAccountNumber))
            .ForMember<string>(dto => dto.BankIdentifierCode, opt => opt.MapFrom(src => src.BankIdentifierCode))
            .ForMember<double>(dto => dto.HourlyWage, opt => opt.MapFrom(src => src.HourlyWage))
            .ForMember<double>(dto => dto.Salary, opt => opt.MapFrom(src => src.Salary))
            .ForMember<string>(dto => dto.FurtherUserInformation, opt => opt.MapFrom(src => src.FurtherUserInformation))
            .ForMember<Enums.Users.Gender>(dto => dto.Gender, opt => opt.MapFrom(src => src.Gender))
            .ForMember<string>(dto => dto.Postcode, opt => opt.MapFrom(src => src.Postcode))
            .ForMember<string>(dto => dto.City, opt => opt.MapFrom(src => src.City))
            .ForMember<string>(dto => dto.Country, opt => opt.MapFrom(src => src.Country))
            .ForMember<string>(dto => dto.Street, opt => opt.MapFrom(src => src.Street))
            .ForMember<string>(dto => dto.StreetNumber, opt => opt.MapFrom(src => src.StreetNumber))
            .ForMember<string>(dto => dto.AddressAddition, opt => opt.MapFrom(src => src.AddressAddition))
            .ForMember<Enums.Users.HealthInsuranceType>(dto => dto.HealthInsuranceType, opt => opt.MapFrom(src => src.HealthInsuranceType))
            .ForMember<string>(dto => dto.HealthInsuranceId, opt => opt.MapFrom(src => src.HealthInsuranceId))
            .ForMember<string>(dto => dto.HealthInsuranceName, opt => opt.MapFrom(src => src.HealthInsuranceName))
            .ForMember<string>(dto => dto.HealthInsurancePolicyNumber, opt => opt.MapFrom(src => src.HealthInsurancePolicyNumber))
            .ForMember<string>(dto => dto.RegisteredInCountry, opt => opt.MapFrom(src => src.RegisteredInCountry))
            .IgnoreUnmappedProperties();

      }

      /// <summary>
      /// Extension form of the forward map, giving a fresh DTO built from the user's current
      /// values.
      /// </summary>
      public static UserProfileSensitiveDto ToUserProfileSensitiveDto(this IUser user) => Mapper.Map<IUser, UserProfileSensitiveDto>(user);

      /// <summary>
      /// Applies a DTO onto an existing user and returns the object that the mapper produced.
      /// </summary>
      public static IUser UpdateWithUserProfileSensitive(this IUser user, UserProfileSensitiveDto sensitive)
      {
         // A null DTO leaves the user untouched: no mapping is done and the address is not
         // rebuilt.
         if(sensitive == null)
         {
            return user;
         }

         // The two-argument Map call maps onto the given user. Everything after this works on the
         // returned object, so the result should be used rather than the argument.
         var updatedUser = Mapper.Map(sensitive, user);
         // An empty or null Country gives an empty country line. For a code the lookup does not
         // resolve, the null-conditional gives null, which interpolates as empty text as well.
         var countryFullName = string.IsNullOrEmpty(updatedUser.Country) ? string.Empty : RegionInfoExtension.GetRegionInfoByTwoLetterIso(updatedUser.Country)?.DisplayName;
         // PrivatePostalAddress is always recomputed here, replacing any value the DTO just mapped
         // in. The lines are joined with CRLF, and UserName comes from the existing user, since
         // the reverse map never sets it.
         if(string.IsNullOrEmpty(updatedUser.AddressAddition))
         {
            // Without an address addition, there are four lines. For example, UserName "A. Smith",
            // Street "Main St", StreetNumber "5", Postcode "12345", City "Town" and an empty
            // Country give "A. Smith\r\nMain St 5\r\n12345 Town\r\n", ending with an empty last
            // line.
            updatedUser.PrivatePostalAddress= $"{updatedUser.UserName}\r\n{updatedUser.Street} {updatedUser.StreetNumber}\r\n{updatedUser.Postcode} {updatedUser.City}\r\n{countryFullName}";
         }
         else
         {
            // With an address addition, it becomes a second line between the name and the street.
            // The other lines stay the same as in the four-line form.
            updatedUser.PrivatePostalAddress= $"{updatedUser.UserName}\r\n{updatedUser.AddressAddition}\r\n{updatedUser.Street} {updatedUser.StreetNumber}\r\n{updatedUser.Postcode} {updatedUser.City}\r\n{countryFullName}";
         }

         return updatedUser;
      }
   }
}
