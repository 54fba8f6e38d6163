/*
 * Maps user mail addresses both ways between IUserMailAddress and UserMailAddressDto, copying only
 * UserId and MailAddressType. Init registers both maps, or none when TryRegister rejects this
 * class's full name, and must run before the extension methods.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Dao.Mails;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.MailingService.Mappings
{
    public static class UserMailAddressDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(UserMailAddressDtoMapping).FullName))
                return;

            //iUserMail > Dto
            Mapper.CreateMap<IUserMailAddress, UserMailAddressDto>()
                .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.MailAddressType, opt => opt.MapFrom(src => src.MailAddressType))
                .AssertConfigurationIsValid();

            //Dto > IUserMail
            Mapper.CreateMap<UserMailAddressDto, IUserMailAddress>()
                .ForMember(dto => dto.UserId, opt => opt.MapFrom(src => src.UserId))
                .ForMember(dto => dto.MailAddressType, opt => opt.MapFrom(src => src.MailAddressType))
                .AssertConfigurationIsValid(new UserMailAddressStub());
        }

        public static IUserMailAddress ToUserMailAddress(this UserMailAddressDto source)
        {
           // Each call returns a new UserMailAddressStub holding the DTO's two mapped values.
           var UserAddress =  Mapper.Map<UserMailAddressDto, IUserMailAddress>(source, new UserMailAddressStub());
           return UserAddress;
        }

        public static UserMailAddressDto ToUserMailAddressDto(this IUserMailAddress source)
        {
            // The mapper creates the UserMailAddressDto here, since no destination object is
            // supplied.
            var userMailAddressDto = Mapper.Map<IUserMailAddress, UserMailAddressDto>(source);
            return userMailAddressDto;
        }
    }
}
