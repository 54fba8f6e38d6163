/*
 * Registers two mappings in the shared Mapper, one from ICoverPerson to CoverPersonDto and one
 * back onto an ICoverPerson, and exposes extension methods that run them. Init must run before
 * either extension method is called, because both rely on the registered maps. The reverse map
 * reads Origin and DefaultCoverPersonId through CoverPersonSaveDto, so callers of
 * ToCoverPersonStub pass that subtype.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ApprovalService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.ApprovalService.Mappings
{
    public static class CoverPersonMapping
    {
        public static void Init()
        {
            // Registration is skipped when TryRegister, keyed on this class's full name, returns
            // false, so repeated Init calls don't recreate the maps.
            if (!Mapper.TryRegister(typeof(CoverPersonMapping).FullName)) return;
            Mapper.CreateMap<ICoverPerson, CoverPersonDto>()
                .ForMember(target => target.Origin, opt =>
                {
                    return opt.MapFrom(src => src.Origin);
                })
                .ForMember(target => target.ApproverId, opt =>
                {
                    return opt.MapFrom(src => src.ApproverId);
                })
                .ForMember(target => target.DefaultCoverPersonId, opt =>
                {
                    return opt.MapFrom(src => src.DefaultCoverPersonId);
                })
                .ForMember(target => target.DefaultCoverPerson, opt =>
                {
                    // The nested user is converted with the authentication service's
                    // ToUserProfileDto extension rather than copied as is.
                    return opt.MapFrom(src => src.DefaultCoverPerson.ToUserProfileDto());
                })
                .AssertConfigurationIsValid(new CoverPersonDto());
            Mapper.CreateMap<CoverPersonDto, ICoverPerson>()
                .ForMember(target => target.Origin, opt =>
                {
                    // Origin and DefaultCoverPersonId live on CoverPersonSaveDto, so a source that
                    // is only a CoverPersonDto fails this cast with InvalidCastException.
                    return opt.MapFrom(src => ((CoverPersonSaveDto)src).Origin);
                })
                .ForMember(target => target.ApproverId, opt =>
                {
                    return opt.MapFrom(src => src.ApproverId);
                })
                .ForMember(target => target.DefaultCoverPersonId, opt =>
                {
                    return opt.MapFrom(src => ((CoverPersonSaveDto)src).DefaultCoverPersonId);
                })
                .ForMember(target => target.DefaultCoverPerson, opt =>
                {
                    // Only the cover person's id travels back; the nested profile object is not
                    // rebuilt from the DTO.
                    return opt.Ignore();
                })
                // Not carried by CoverPersonDto (or computed by the query): left at the default.
                .ForMember(d => d.Id, opt => opt.Ignore())
                .ForMember(d => d.IsNew, opt => opt.Ignore())
                .ForMember(d => d.CreatedBy, opt => opt.Ignore())
                .ForMember(d => d.Created, opt => opt.Ignore())
                .ForMember(d => d.LastUpdateBy, opt => opt.Ignore())
                .ForMember(d => d.LastUpdate, opt => opt.Ignore())
                .ForMember(d => d.CreatedByUser, opt => opt.Ignore())
                .ForMember(d => d.LastUpdateByUser, opt => opt.Ignore())
                .AssertConfigurationIsValid(new CoverPersonStub());
        }

        public static CoverPersonDto ToCoverPersonDto(this ICoverPerson source)
        {
            return Mapper.Map<ICoverPerson, CoverPersonDto>(source);
        }

        public static ICoverPerson ToCoverPersonStub(this CoverPersonDto source)
        {
            // Mapping onto a fresh CoverPersonStub means every ignored member keeps the stub's own
            // value.
            return Mapper.Map<CoverPersonDto, ICoverPerson>(source, new CoverPersonStub());
        }
    }
}
