/*
 * Converts MailAttachementDto objects into IMailAttachement, one way only, copying the file name,
 * content and MIME type. IMailAttachement is an interface, so a concrete MailAttachementStub is
 * passed both when checking the map and when mapping. Init must run before ToMailAttachement.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Dao.Mails;

namespace TellaLin.Core.Services.MailingService.Mappings
{
  public static class MailAttachementDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(MailAttachementDtoMapping).FullName))
                return;

            Mapper.CreateMap<MailAttachementDto, IMailAttachement>()
                .ForMember(dest => dest.FileName, opt => opt.MapFrom(src => src.FileName))
                .ForMember(dest => dest.Content, opt => opt.MapFrom(src => src.Content))
                .ForMember(dest => dest.MimeType, opt => opt.MapFrom(src => src.MimeType))
                .AssertConfigurationIsValid(new MailAttachementStub());
        }

        public static IMailAttachement ToMailAttachement(this MailAttachementDto source)
        {
            // Each call fills a new stub, so the caller receives a MailAttachementStub behind the
            // interface.
            var mailAttachement = Mapper.Map<MailAttachementDto, IMailAttachement>(source, new MailAttachementStub());
            return mailAttachement;
        }
    }
}
