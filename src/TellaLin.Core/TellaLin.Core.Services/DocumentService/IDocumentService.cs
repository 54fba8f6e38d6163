/*
 * Declares the WCF contract for working with documents and folders: listing, uploading,
 * downloading, deleting, searching, and changing settings and legal hold. Every operation reports
 * failure through a leading out TpFault parameter. Every operation except Sanity takes a
 * TpAuthentication next, and most then take a SourceData. Documents are addressed by Guid ids,
 * while folders are addressed by path strings.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Core.Services.DocumentService
{
    /// <summary>
    /// Only members marked OperationContract become callable over the wire, so a new method needs
    /// the attribute as well.
    /// </summary>
    [ServiceContract]
    public interface IDocumentService
    {
        /// <summary>
        /// Sanity is the only operation that takes no authentication and no source, so it can be
        /// called before any logon.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);

        [OperationContract]
        List<DocumentTypeDto> GetDocumentTypes(out TpFault fault, TpAuthentication authentication);

        [OperationContract]
        List<FileSystemEntryDto> ListDocuments(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId);

        [OperationContract]
        FileSystemEntryDto UploadDocument(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId, Guid folderId, string name, byte[] content);

        [OperationContract]
        void DeleteDocuments(out TpFault fault, TpAuthentication authentication, SourceData source, List<Guid> documentIds);

        [OperationContract]
        DocumentContentDto DownloadDocument(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId);

        [OperationContract]
        FileSystemEntryDto UpdateDocumentSettings(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId, string name, string accessPermission, string managePermission, Guid? documentTypeId, Guid? folderId);

        [OperationContract]
        void UpdateLegalHold(out TpFault fault, TpAuthentication authentication, SourceData source, List<Guid> fileIds, bool legalHold);

        /// <summary>
        /// Unlike the other document operations, this one takes no SourceData; the search criteria
        /// travel in a FileSystemEntryDto.
        /// </summary>
        [OperationContract]
        List<FileSystemEntryDto> SearchDocuments(out TpFault fault, TpAuthentication authentication, FileSystemEntryDto searchDto);

        [OperationContract]
        List<FileSystemEntryDto> ListFolder(out TpFault fault, TpAuthentication authentication, SourceData source);

        [OperationContract]
        FileSystemEntryDto CreateFolder(out TpFault fault, TpAuthentication authentication, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId);

        /// <summary>
        /// A folder is identified by its path, so after a rename any later call for that folder
        /// must pass newPath.
        /// </summary>
        [OperationContract]
        void RenameFolder(out TpFault fault, TpAuthentication authentication, SourceData source, string oldPath, string newPath);

        [OperationContract]
        void DeleteFolder(out TpFault fault, TpAuthentication authentication, SourceData source, string path);

        /// <summary>
        /// Unlike UpdateDocumentSettings, this takes the folder by path and adds the recursive and
        /// includeFiles flags.
        /// </summary>
        [OperationContract]
        void UpdateFolderSettings(out TpFault fault, TpAuthentication authentication, SourceData source, string path, string name, string accessPermission, string managePermission, Guid? documentTypeId, bool recursive, bool includeFiles);
    }
}
