/*
 * Maps documents and folders onto one shared entry DTO and maps entries back into documents,
 * marking each entry as a document or a folder. Init registers all three maps once TryRegister
 * accepts them. The document conversion also takes the related-to data and the folder path from
 * the caller and sets them after mapping. Folders map only toward the DTO.
 */
using System;
using System.Linq;
using PrilaVia.Utils.Mapping;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Dao.Documents;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;

namespace TellaLin.Core.Services.DocumentService.Mappings
{
    /// <summary>
    /// Documents and folders travel as one kind of entry; a folder is named by the last segment
    /// of its path.
    /// </summary>
    public static class FileSystemEntryDtoMapping
    {
        public static void Init()
        {
            if (!Mapper.TryRegister(typeof(FileSystemEntryDtoMapping).FullName))
                return;

            // EntryType is always Document. ParentId is widened to a nullable Guid, and a
            // LegalHoldBy id becomes a UserProfileDto that holds only that id.
            Mapper.CreateMap<IDocument, FileSystemEntryDto>()
                .ForMember(dto => dto.EntryType, opt => opt.UseValue(FileSystemEntryType.Document))
                .ForMember(dto => dto.ParentId, opt => opt.MapFrom(src => (Guid?)src.ParentId))
                .ForMember(dto => dto.LegalHoldBy, opt => opt.MapFrom(src => src.LegalHoldBy.HasValue ? new UserProfileDto { Id = src.LegalHoldBy.Value } : null));

            // A null ParentId becomes Guid.Empty, and only the profile's Id is kept for
            // LegalHoldBy; all other profile fields are dropped.
            Mapper.CreateMap<FileSystemEntryDto, IDocument>()
                .ForMember(dest => dest.ParentId, opt => opt.MapFrom(src => src.ParentId ?? Guid.Empty))
                .ForMember(dest => dest.LegalHoldBy, opt => opt.MapFrom(src => src.LegalHoldBy == null ? (Guid?)null : src.LegalHoldBy.Id));

            // The folder name is the last non-empty path segment, splitting on both kinds of
            // slash. "Docs\Reports/" gives "Reports", "/" gives null, and a null path gives null.
            Mapper.CreateMap<IFolder, FileSystemEntryDto>()
                .ForMember(dto => dto.EntryType, opt => opt.UseValue(FileSystemEntryType.Folder))
                .ForMember(dto => dto.Name, opt => opt.MapFrom(src => src.Path == null ? null : src.Path.Split(new[] { '/', '\\' }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault()));
        }

        /// <summary>
        /// RelatedTo and Path are set after mapping, so their values come only from the arguments.
        /// </summary>
        public static FileSystemEntryDto ToFileSystemEntryDto(this IDocument document, SourceData relatedTo, string folderPath)
        {
            var dto = Mapper.Map<IDocument, FileSystemEntryDto>(document);
            dto.RelatedTo = relatedTo;
            dto.Path = folderPath;
            return dto;
        }

        /// <summary>
        /// A document carrying the entry's members, e.g. as search template.
        /// </summary>
        public static IDocument ToDocument(this FileSystemEntryDto entry)
        {
            // Maps onto a new DocumentStub on every call.
            return Mapper.Map<FileSystemEntryDto, IDocument>(entry, new DocumentStub());
        }

        public static FileSystemEntryDto ToFileSystemEntryDto(this IFolder folder)
        {
            return Mapper.Map<IFolder, FileSystemEntryDto>(folder);
        }
    }
}
