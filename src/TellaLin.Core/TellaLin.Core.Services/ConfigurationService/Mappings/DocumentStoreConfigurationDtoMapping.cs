/*
 * Copies the document store size limits, MaxDatabaseSizeGB and MaxFileSizeMB, between
 * IDocumentStoreConfiguration and DocumentStoreConfigurationDto. Init creates the maps for both
 * directions once. The two extension methods rely on those maps, so Init must already have run
 * when they are called.
 */
using PrilaVia.Utils.Mapping;
using TellaLin.Dao.Documents;
using TellaLin.Core.Services.ConfigurationService.Dto;

namespace TellaLin.Core.Services.ConfigurationService.Mappings
{
    public static class DocumentStoreConfigurationDtoMapping
    {
        public static void Init()
        {
            // The key is this class's full name, which keeps it separate from the other mapping
            // classes. A false result skips map creation entirely.
            if (!Mapper.TryRegister(typeof(DocumentStoreConfigurationDtoMapping).FullName))
            {
                return;
            }

            Mapper.CreateMap<IDocumentStoreConfiguration, DocumentStoreConfigurationDto>()
                .ForMember(dest => dest.MaxDatabaseSizeGB, opt => opt.MapFrom(src => src.MaxDatabaseSizeGB))
                .ForMember(dest => dest.MaxFileSizeMB, opt => opt.MapFrom(src => src.MaxFileSizeMB))
                .AssertConfigurationIsValid();

            Mapper.CreateMap<DocumentStoreConfigurationDto, IDocumentStoreConfiguration>()
                .ForMember(dest => dest.MaxDatabaseSizeGB, opt => opt.MapFrom(src => src.MaxDatabaseSizeGB))
                .ForMember(dest => dest.MaxFileSizeMB, opt => opt.MapFrom(src => src.MaxFileSizeMB))
                .AssertConfigurationIsValid(new DocumentStoreConfigurationStub());
        }

        public static DocumentStoreConfigurationDto ToDocumentStoreConfigurationDto(this IDocumentStoreConfiguration config)
        {
            return Mapper.Map<IDocumentStoreConfiguration, DocumentStoreConfigurationDto>(config);
        }

        public static IDocumentStoreConfiguration ToDocumentStoreConfiguration(this DocumentStoreConfigurationDto config)
        {
            // Each call uses a fresh stub as the destination object, because the interface type
            // cannot be instantiated.
            return Mapper.Map<DocumentStoreConfigurationDto, IDocumentStoreConfiguration>(config, new DocumentStoreConfigurationStub());
        }
    }
}
