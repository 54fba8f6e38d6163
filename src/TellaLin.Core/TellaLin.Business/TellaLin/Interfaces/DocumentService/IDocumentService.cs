/*
 * Declares the contract for document types, folders, documents and their stored content, where
 * each call receives the caller's ITellaLinConnection. Folders are reached by path under a
 * SourceData or directly by Guid, documents by object, Guid list or search criteria, and content
 * moves as byte arrays.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.Documents;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.DocumentService
{
    /// <summary>
    /// Document and folder operations scoped by SourceData. Folder and document settings carry
    /// access and manage permission names.
    /// </summary>
    public interface IDocumentService
    {
        List<IDocumentType> GetDocumentTypes(ITellaLinConnection connection);

        List<IFolder> ListFolder(ITellaLinConnection connection, SourceData source, bool showDeleted);

        IFolder GetFolder(ITellaLinConnection connection, SourceData source, string path);

        /// <summary>
        /// Looks up by Guid alone, with no SourceData, unlike GetFolder's path lookup.
        /// </summary>
        IFolder LoadFolder(ITellaLinConnection connection, Guid folderId);

        /// <summary>
        /// Requires a document type id, while the update methods accept a nullable one.
        /// </summary>
        IFolder CreateFolder(ITellaLinConnection connection, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId);

        void RenameFolder(ITellaLinConnection connection, SourceData source, List<IFolder> folderToUpdate, string oldPath, string newPath);

        void DeleteFolder(ITellaLinConnection connection, SourceData source, List<IFolder> folderToDelete);

        /// <summary>
        /// Takes the affected documents alongside the folders, so both can receive the same
        /// permission names and document type.
        /// </summary>
        void UpdateFolderSettings(ITellaLinConnection connection, SourceData source, List<IFolder> folderToUpdate, List<IDocument> docsToUpdate,
                                   string accessPermission, string managePermission, Guid? documentTypeId);

        /// <summary>
        /// Returns the created document and hands back its path through the out parameter.
        /// </summary>
        IDocument UploadDocument(ITellaLinConnection connection, SourceData source, Guid parentId, IFolder folder, string name, string mimeType, 
                                 byte[] content, out string path);

        /// <summary>
        /// Content is fetched by its own content id, not by a document id.
        /// </summary>
        byte[] DownloadDocumentContent(ITellaLinConnection connection, SourceData source, Guid contentId);

        IDocument UpdateDocumentSettings(ITellaLinConnection connection, SourceData source, IDocument document, string name, string accessPermission,
                                          string managePermission, Guid? documentTypeId, IFolder folder);

        IDocument MoveDocument(ITellaLinConnection connection, SourceData source, IDocument document, IFolder folder);

        /// <summary>
        /// parentId must be given, though it may be null; folderId and name default to null.
        /// </summary>
        List<IDocument> ListDocuments(ITellaLinConnection connection, SourceData source, Guid? parentId, Guid? folderId = null, string name = null);

        List<IDocument> SearchDocuments(ITellaLinConnection connection, SourceData source, IDocument search);

        List<IDocument> LoadDocuments(ITellaLinConnection connection, SourceData source, List<Guid> documentIds);

        void DeleteDocuments(ITellaLinConnection connection, SourceData source, List<IDocument> documents);

        /// <summary>
        /// Deletes by a sequence of Guids instead of document objects.
        /// </summary>
        void DeleteDocuments(ITellaLinConnection connection, SourceData source, IEnumerable<Guid> sourceDataId);

        /// <summary>
        /// Names both a source and a target SourceData, each paired with its own id.
        /// </summary>
        void CopyDocuments(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, SourceData targetData, Guid targetDataId);

        IEnumerable<IFolderSize> GetFolderSizes(ITellaLinConnection connection);

        void DeleteUnreferencedDocumentContent(ITellaLinConnection connection);
    }
}
