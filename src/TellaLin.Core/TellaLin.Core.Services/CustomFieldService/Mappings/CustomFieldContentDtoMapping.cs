/*
 * Registers two-way maps between custom field contents and their DTO, and runs them through two
 * extension methods. Init must have run before either conversion is used.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Dao.CustomFields;

namespace TellaLin.Core.Services.CustomFieldService.Mappings
{
    public static class CustomFieldContentDtoMapping
    {
        public static void Init()
        {
            // The maps are created only when TryRegister accepts this type's full name; otherwise
            // Init returns without changing anything.
            if (!Mapper.TryRegister(typeof(CustomFieldContentDtoMapping).FullName))
                return;

            Mapper.CreateMap<ICustomFieldContent, CustomFieldContentDto>();
            // CustomFieldName is not copied back from the DTO, so the result keeps the name value
            // of the fresh stub.
            Mapper.CreateMap<CustomFieldContentDto, ICustomFieldContent>()
                .ForMember(dest => dest.CustomFieldName, opt => opt.Ignore());
        }

        public static CustomFieldContentDto ToCustomFieldContentDto(this ICustomFieldContent content)
        {
            return Mapper.Map<ICustomFieldContent, CustomFieldContentDto>(content);
        }

        public static ICustomFieldContent ToCustomFieldContent(this CustomFieldContentDto content)
        {
            // Maps onto a new CustomFieldContentStub on every call.
            return Mapper.Map<CustomFieldContentDto, ICustomFieldContent>(content, new CustomFieldContentStub());
        }
    }
}
