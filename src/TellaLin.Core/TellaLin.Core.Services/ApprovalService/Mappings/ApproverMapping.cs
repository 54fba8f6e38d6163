/*
 * Registers a mapping from the data-layer IApprover to ApproverDto and exposes it as an extension
 * method. Init must have run before ToApproverDto is called, because the conversion relies on the
 * registered map.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ApprovalService.Dto;
using TellaLin.Dao.TimeEntries;

namespace TellaLin.Core.Services.ApprovalService.Mappings
{
    public static class ApproverMapping
    {
        public static void Init()
        {
            // TryRegister is keyed on this class's full name, and a false result ends Init early
            // so the map is not created a second time.
            if (!Mapper.TryRegister(typeof(ApproverMapping).FullName))
            {
                return;
            }

            // Six fields are copied one to one. LogonName is explicitly ignored, so the DTO's
            // LogonName is left unset here. The chain ends by asserting that the configuration is
            // valid.
            Mapper.CreateMap<IApprover, ApproverDto>()
                .ForMember(target => target.ApproverId, opt => opt.MapFrom(src => src.ApproverId))
                .ForMember(target => target.ApproverName, opt => opt.MapFrom(src => src.ApproverName))
                .ForMember(target => target.UserId, opt => opt.MapFrom(src => src.UserId))
                .ForMember(target => target.UserName, opt => opt.MapFrom(src => src.UserName))
                .ForMember(target => target.GroupName, opt => opt.MapFrom(src => src.GroupName))
                .ForMember(target => target.Origin, opt => opt.MapFrom(src => src.Origin))
                .ForMember(target => target.LogonName, opt => opt.Ignore())
                .AssertConfigurationIsValid();
        }

        public static ApproverDto ToApproverDto(this IApprover source)
        {
            return Mapper.Map<IApprover, ApproverDto>(source);
        }
    }
}
