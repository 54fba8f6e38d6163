namespace TellaLin.Core.Services.DocumentService.Mappings
{
    using PrilaVia.Utils;
    using PrilaVia.Utils.Mapping;
    using TellaLin.Core.Services.DocumentService.Dto;
    using TellaLin.Dao.Core;
    using TellaLin.Dao.Documents;

    public static class DocumentDtoMapping
    {
        /// <summary>
        /// Set only after the map is created, so if anything in Init throws, the flag stays false
        /// and the next call retries.
        /// </summary>
        private static bool isInitialized = false;

        public static void Init()
        {
            if (isInitialized)
                return;

            Mapper.CreateMap<IDocumentType, DocumentTypeDto>()
                .ForMember(dest => dest.Id, opt => opt.MapFrom(src => ((IEntity)src).Id))
                .ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.TypeName.Translate()))
                .ForMember(dest => dest.RetentionPeriod, opt => opt.MapFrom(src => src.RetentionPeriod))
                .AssertConfigurationIsValid();

            isInitialized = true;
        }

        public static DocumentTypeDto ToDocumentTypeDto(this IDocumentType documentType)
        {
            return Mapper.Map<IDocumentType, DocumentTypeDto>(documentType);
        }
    }
}
