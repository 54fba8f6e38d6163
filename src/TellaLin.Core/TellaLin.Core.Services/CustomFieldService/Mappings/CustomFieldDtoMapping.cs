/*
 * Registers two-way maps between custom field records and their DTO, converting ListValues between
 * JSON text and a string dictionary with Json.NET. The extension methods depend on Init having
 * registered the maps first.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Dao.CustomFields;

namespace TellaLin.Core.Services.CustomFieldService.Mappings
{
    using CustomField = TellaLin.Dao.CustomFields.CustomField;
    using ICustomField = TellaLin.Dao.CustomFields.ICustomField;

    /// <summary>
    /// ListValues is stored as a JSON object (stored key to label) and travels as a dictionary.
    /// </summary>
    public static class CustomFieldDtoMapping
    {
        public static void Init()
        {
            // When TryRegister refuses this type's full name, no map is created and Init returns.
            if (!Mapper.TryRegister(typeof(CustomFieldDtoMapping).FullName))
                return;

            // Null or empty stored text gives a null dictionary, while {"a":"Alpha"} gives one
            // entry, a to Alpha. Text that is not valid JSON makes Json.NET throw during mapping.
            Mapper.CreateMap<ICustomField, CustomFieldDto>()
                .ForMember(dto => dto.ListValues, opt => opt.MapFrom(src => string.IsNullOrEmpty(src.ListValues) ? null : JsonConvert.DeserializeObject<Dictionary<string, string>>(src.ListValues)));

            // A null dictionary stays null instead of becoming the text "null". An empty
            // dictionary becomes {}, so an empty stored string returns as null after a round trip.
            Mapper.CreateMap<CustomFieldDto, ICustomField>()
                .ForMember(dest => dest.ListValues, opt => opt.MapFrom(src => src.ListValues == null ? null : JsonConvert.SerializeObject(src.ListValues)));
        }

        public static CustomFieldDto ToCustomFieldDto(this ICustomField field)
        {
            return Mapper.Map<ICustomField, CustomFieldDto>(field);
        }

        public static ICustomField ToCustomField(this CustomFieldDto field)
        {
            // Maps onto a new CustomField instance on every call.
            return Mapper.Map<CustomFieldDto, ICustomField>(field, new CustomField());
        }
    }
}
