namespace TellaLin.Core.Services.DocumentService.Mappings
{
    using System;

    using PrilaVia.Utils;
    using PrilaVia.Utils.Mapping;

    using TellaLin.Core.Services.DocumentService.Dto;
    using TellaLin.Dao.Documents;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Mapping Konfiguration für Dokumenten Datentransfer Objecte.
    /// </summary>
    public static class DocumentDtoMapping
    {
        /// <summary>
        /// Initialisiert die Mapping Konfiguration für Dokumenten Datentransfer Objecte.
        /// </summary>
        public static void Init()
        {
            // Types
            if (!Mapper.TryRegister(typeof(DocumentDtoMapping).FullName))
            {
                // TryRegister returns false when this name is already registered, so later calls
                // to Init return here without creating the map a second time.
                return;
            }

            // Id is read through the IEntity cast, so every IDocumentType passed in must also
            // implement IEntity, or the cast throws during mapping. The name is translated when
            // each object is mapped, not once here.
            Mapper.CreateMap<IDocumentType, DocumentTypeDto>()
                .ForMember(
                    dest => dest.Id,
                    opt => opt.MapFrom(src => ((IEntity)src).Id))
                .ForMember(
                    dest => dest.Name,
                    opt => opt.MapFrom(src => src.TypeName.Translate()))
                .ForMember(
                    dest => dest.RetentionPeriod,
                    opt => opt.MapFrom(src => src.RetentionPeriod))

                .AssertConfigurationIsValid();
        }

        /// <summary>
        /// Mappt ein Dokumentenart auf ein Dokumentenart Datentransfer Object.
        /// </summary>
        /// <param name="documentType">
        /// Die Dokumentenart.
        /// </param>
        /// <returns>
        /// Das Dokumentenart Datentransfer Objekt.
        /// </returns>
        public static DocumentTypeDto ToDocumentTypeDto(this IDocumentType documentType)
        {
            // Init must have run before this is called, since only Init creates the map from
            // IDocumentType to DocumentTypeDto.
            return Mapper.Map<IDocumentType, DocumentTypeDto>(documentType);
        }
    }
}
