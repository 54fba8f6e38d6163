/*
 * Maps an audit search DTO onto an IAuditDataSearch by filling a new AuditDataSearchStub. ObjectId
 * is copied explicitly, and every other unmapped property is ignored.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuditTrailService.Dto;
using TellaLin.Dao.AuditTrail;

namespace TellaLin.Core.Services.AuditTrailService.Mappings
{
    public static class AuditDataSearchMapping
    {
        public static void Init()
        {
            // already registered?
            if (!Mapper.TryRegister(typeof(AuditDataSearchMapping).FullName))
            {
                return;
            }

            // Because IAuditDataSearch is an interface, the stub passed to the assertion supplies
            // a concrete target for checking the map.
            Mapper.CreateMap<AuditDataSearchDto, IAuditDataSearch>()
                .ForMember(dest => dest.ObjectId, opt => opt.MapFrom(src => src.ObjectId))
                .IgnoreUnmappedProperties().AssertConfigurationIsValid(new AuditDataSearchStub());
        }

        public static IAuditDataSearch ToAuditDataSearch(this AuditDataSearchDto dto)
        {
            // Each call maps into a fresh stub, so separate results share no state.
            return Mapper.Map<AuditDataSearchDto, IAuditDataSearch>(dto, new AuditDataSearchStub());        
        }
    }
}
