/*
 * Maps plain mail addresses both ways between IPlainMailAddress and PlainMailAddressDto, copying
 * the display name, address and address type. Init registers both maps at once and skips
 * everything when TryRegister rejects this class's full name. The extension methods depend on
 * those maps, so Init must run before either one is used.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Dao.Mails;
using TellaLin.Enums.Mails;

namespace TellaLin.Core.Services.MailingService.Mappings
{
    public static class PlainMailAddressDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(PlainMailAddressDtoMapping).FullName))
                return;

            //iPlainMail > Dto
            Mapper.CreateMap<IPlainMailAddress, PlainMailAddressDto>()
                .ForMember(dto => dto.DisplayName, opt => opt.MapFrom(src => src.DisplayName))
                .ForMember(dto => dto.MailAddress, opt => opt.MapFrom(src => src.MailAddress))
                .ForMember(dto => dto.MailAddressType, opt => opt.MapFrom(src => src.MailAddressType))
                .AssertConfigurationIsValid();

            //Dto > IPlainMail
            Mapper.CreateMap<PlainMailAddressDto, IPlainMailAddress>()
                .ForMember(dto => dto.DisplayName, opt => opt.MapFrom(src => src.DisplayName))
                .ForMember(dto => dto.MailAddress, opt => opt.MapFrom(src => src.MailAddress))
                .ForMember(dto => dto.MailAddressType, opt => opt.MapFrom(src => src.MailAddressType))
                .AssertConfigurationIsValid(new PlainMailAddressStub());
        }

        public static IPlainMailAddress ToPlainMailAddress(this PlainMailAddressDto source)
        {
           // Fills a new PlainMailAddressStub, because the mapper cannot create an instance of the
           // interface itself.
           var plainAddress =  Mapper.Map<PlainMailAddressDto, IPlainMailAddress>(source, new PlainMailAddressStub());
           return plainAddress;
        }

        public static PlainMailAddressDto ToPlainMailAddressDto(this IPlainMailAddress source)
        {
            // No destination is passed here, so the mapper creates the concrete
            // PlainMailAddressDto itself.
            var plainMailAddressDto = Mapper.Map<IPlainMailAddress, PlainMailAddressDto>(source);
            return plainMailAddressDto;
        }
    }
}
