/*
 * Registers maps that turn country and district model objects into CountryDto and RegionDto, and
 * provides extension methods that run those maps. Init must run before either conversion. A
 * country's Regions list is built by passing each district through ToRegionDto, so the country map
 * depends on the district map.
 */
using System.Linq;
using PrilaVia.Model.PublicHolidays;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.HolidayService.Dto;

namespace TellaLin.Core.Services.HolidayService.Mappings;

/// <summary>
/// CountryDto mapping extension
/// </summary>
public static class CountryDtoMapping
{
    /// <summary>
    /// Initialize mapping
    /// </summary>
    public static void Init()
    {
        // Init returns without creating any map whenever TryRegister rejects this class's full
        // name as the registration key.
        if (!Mapper.TryRegister(typeof(CountryDtoMapping).FullName))
            return;

        Mapper.CreateMap<IDistrict, RegionDto>()
            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.Name, opt => opt.MapFrom(src => src.Name))
            .AssertConfigurationIsValid();

        Mapper.CreateMap<ICountry, CountryDto>()
            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.Name, opt => opt.MapFrom(src => src.Name))
            .ForMember(dto => dto.Regions, opt => opt.MapFrom(src => src.Districts.Select(d => ToRegionDto(d)).ToList()))
            .AssertConfigurationIsValid();
    }

    /// <summary>
    /// Convert to DTO
    /// </summary>
    /// <param name="country">Country</param>
    /// <returns></returns>
    public static CountryDto ToCountryDto(this ICountry country)
    {
        return Mapper.Map<ICountry, CountryDto>(country);
    }


    /// <summary>
    /// Convert to DTO
    /// </summary>
    /// <param name="district">District</param>
    /// <returns></returns>
    public static RegionDto ToRegionDto(this IDistrict district)
    {
        return Mapper.Map<IDistrict, RegionDto>(district);
    }
}
