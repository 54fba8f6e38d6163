/*
 * Converts public holidays between the IPublicHoliday entity form and PublicHolidayDto in both
 * directions. Init registers one map per direction, copying each field by name and checking each
 * map's configuration as soon as it is built. The two extension methods depend on those maps, so
 * Init has to run before either is called. A referenced holiday is converted by calling the same
 * extension methods again, so a chain of references is mapped level by level until a null
 * reference ends it.
 */
using System;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.HolidayService.Dto;
using TellaLin.Dao.Holidays;
using TellaLin.Enums.PublicHolidays;

namespace TellaLin.Core.Services.HolidayService.Mappings;

public static class PublicHolidayDtoMapping
{
    /// <summary>
    /// Builds both maps. The entity-to-DTO map is checked on its own, while the DTO-to-entity map
    /// is checked against a PublicHolidayStub, because the target is an interface and needs a
    /// concrete instance.
    /// </summary>
    public static void Init()
    {
        // When TryRegister returns false for this class's full name, Init returns without creating
        // the maps again, so later calls leave the existing configuration as it is.
        if (!Mapper.TryRegister(typeof(PublicHolidayDtoMapping).FullName))
            return;

        // Entity to DTO mapping
        Mapper
            .CreateMap<IPublicHoliday, PublicHolidayDto>()
            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.Country, opt => opt.MapFrom(src => src.Country))
            .ForMember(dto => dto.CountryId, opt => opt.MapFrom(src => src.CountryId))
            .ForMember(dto => dto.Region, opt => opt.MapFrom(src => src.Region))
            .ForMember(dto => dto.RegionId, opt => opt.MapFrom(src => src.RegionId))
            .ForMember(dto => dto.Name, opt => opt.MapFrom(src => src.Name))
            .ForMember(dto => dto.ValidSinceYear, opt => opt.MapFrom(src => src.ValidSinceYear))
            .ForMember(dto => dto.ValidUntilYear, opt => opt.MapFrom(src => src.ValidUntilYear))
            .ForMember(dto => dto.IsHalfDay, opt => opt.MapFrom(src => src.IsHalfDay))
            .ForMember(dto => dto.PublicHolidayType, opt => opt.MapFrom(src => src.PublicHolidayType))
            .ForMember(dto => dto.Date, opt => opt.MapFrom(src => src.Date))
            .ForMember(dto => dto.Reverse, opt => opt.MapFrom(src => src.Reverse))
            .ForMember(dto => dto.Number, opt => opt.MapFrom(src => src.Number))
            .ForMember(dto => dto.Weekday, opt => opt.MapFrom(src => src.Weekday))
            .ForMember(dto => dto.ReferencedHoliday, opt => opt.MapFrom(src => src.ReferencedHoliday == null ? null : src.ReferencedHoliday.ToPublicHolidayDto()))
            .ForMember(dto => dto.ValidationInformation, opt => opt.MapFrom(src => src.ValidationInformation))
            .ForMember(dto => dto.ManuelSetDate, opt => opt.MapFrom(src => src.ManuelSetDate))
            // Validate mapping at startup
            .AssertConfigurationIsValid();

        // DTO to Entity mapping
        Mapper
            .CreateMap<PublicHolidayDto, IPublicHoliday>()
            .ForMember(dto => dto.Id, opt => opt.MapFrom(src => src.Id))
            .ForMember(dto => dto.IsNew, opt => opt.UseValue(false))    // 'IsNew' must be set explicitly!
            .ForMember(dto => dto.Country, opt => opt.MapFrom(src => src.Country))
            .ForMember(dto => dto.CountryId, opt => opt.MapFrom(src => src.CountryId))
            .ForMember(dto => dto.Region, opt => opt.MapFrom(src => src.Region))
            .ForMember(dto => dto.RegionId, opt => opt.MapFrom(src => src.RegionId))
            .ForMember(dto => dto.Name, opt => opt.MapFrom(src => src.Name))
            .ForMember(dto => dto.ValidSinceYear, opt => opt.MapFrom(src => src.ValidSinceYear))
            .ForMember(dto => dto.ValidUntilYear, opt => opt.MapFrom(src => src.ValidUntilYear))
            .ForMember(dto => dto.IsHalfDay, opt => opt.MapFrom(src => src.IsHalfDay))
            .ForMember(dto => dto.PublicHolidayType, opt => opt.MapFrom(src => src.PublicHolidayType))
            .ForMember(dto => dto.Date, opt => opt.MapFrom(src => src.Date))
            .ForMember(dto => dto.Reverse, opt => opt.MapFrom(src => src.Reverse))
            .ForMember(dto => dto.Number, opt => opt.MapFrom(src => src.Number))
            .ForMember(dto => dto.Weekday, opt => opt.MapFrom(src => src.Weekday))
            .ForMember(dto => dto.ReferencedHoliday, opt => opt.MapFrom(src => src.ReferencedHoliday == null ? null : src.ReferencedHoliday.ToPublicHoliday()))
            .ForMember(dto => dto.ValidationInformation, opt => opt.MapFrom(src => src.ValidationInformation))
            .ForMember(dto => dto.ManuelSetDate, opt => opt.MapFrom(src => src.ManuelSetDate))
            // Validate mapping at startup
            .AssertConfigurationIsValid(new PublicHolidayStub());
    }

    /// <summary>
    /// Maps the DTO into a fresh PublicHolidayStub on every call, so callers never receive a shared
    /// instance. IsNew on the result is false whatever the DTO holds. A nested ReferencedHoliday
    /// becomes its own new stub through this same method.
    /// </summary>
    public static IPublicHoliday ToPublicHoliday(this PublicHolidayDto holiday)
    {
        return Mapper.Map(holiday, (IPublicHoliday)new PublicHolidayStub());
    }

    /// <summary>
    /// Uses the entity-to-DTO map registered by Init. A non-null ReferencedHoliday is converted by
    /// calling this method again, so a holiday that references a second holiday yields a DTO nested
    /// one level deep.
    /// </summary>
    public static PublicHolidayDto ToPublicHolidayDto(this IPublicHoliday holiday)
    {
        return Mapper.Map<IPublicHoliday, PublicHolidayDto>(holiday);
    }
}
