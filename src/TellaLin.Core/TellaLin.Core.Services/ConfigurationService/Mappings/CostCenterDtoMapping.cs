/*
 * Converts cost center settings between the ICostCenter interface and CostCenterDto, in both
 * directions, through the shared static Mapper. Init creates both maps once, guarded by
 * TryRegister with this class's full name as the key. The two extension methods then depend on
 * those maps, so Init has to run before either of them is called.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.ConfigurationService.Dto;
using TellaLin.Dao.Settings;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class CostCenterDtoMapping
    {
        public static void Init()
        {
            // If TryRegister returns false for this key, Init returns before creating any map.
            if (!Mapper.TryRegister(typeof(CostCenterDtoMapping).FullName))
            {
                return;
            }

            Mapper.CreateMap<ICostCenter, CostCenterDto>()
                .ForMember(dto => dto.SicknessCostcenter, opt => opt.MapFrom(src => src.SicknessCostcenter))
                .ForMember(dto => dto.LeaveCostcenter, opt => opt.MapFrom(src => src.LeaveCostcenter))
                .ForMember(dto => dto.OfficialBankHolidayCostcenter, opt => opt.MapFrom(src => src.OfficialBankHolidayCostCenter))
                .ForMember(dto => dto.SpecialLeaveCostCenter, opt => opt.MapFrom(src => src.SpecialLeaveCostCenter))
                .ForMember(dto => dto.CorrectionCostCenter, opt => opt.MapFrom(src => src.CorrectionCostCenter))
                .AssertConfigurationIsValid();

            Mapper.CreateMap<CostCenterDto, ICostCenter>()
                .ForMember(dto => dto.SicknessCostcenter, opt => opt.MapFrom(src => src.SicknessCostcenter))
                .ForMember(dto => dto.LeaveCostcenter, opt => opt.MapFrom(src => src.LeaveCostcenter))
                .ForMember(dto => dto.OfficialBankHolidayCostCenter, opt => opt.MapFrom(src => src.OfficialBankHolidayCostcenter))
                .ForMember(dto => dto.SpecialLeaveCostCenter, opt => opt.MapFrom(src => src.SpecialLeaveCostCenter))
                .ForMember(dto => dto.CorrectionCostCenter, opt => opt.MapFrom(src => src.CorrectionCostCenter))
                .AssertConfigurationIsValid(new CostCenterStub());
        }

        public static CostCenterDto ToCostCenterDto(this ICostCenter registration)
        {
            return Mapper.Map<ICostCenter, CostCenterDto>(registration);
        }

        public static ICostCenter ToCostCenter(this CostCenterDto registration)
        {
            // Each call passes a newly created stub as the destination, because ICostCenter itself
            // cannot be instantiated.
            return Mapper.Map<CostCenterDto, ICostCenter>(registration, new CostCenterStub());
        }
    }
}
