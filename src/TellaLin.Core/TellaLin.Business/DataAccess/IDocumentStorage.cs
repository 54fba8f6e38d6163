using System;
using System.Collections.Generic;
using TellaLin.Dao.Documents;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    /// <summary>
    /// Storage contract for folders, document types, stored document content and documents, each
    /// scoped to a connection and mostly to a SourceData kind. Content is kept apart from documents
    /// under its own Guid, with a hash byte array stored alongside it, so several documents can
    /// refer to one content entry. Cleanup goes through reference checks and a bulk removal of
    /// unreferenced content.
    /// </summary>
    public interface IDocumentStorage
    {
        #region Folders
        IEnumerable<IFolder> ListFolder(ITellaLinConnection connection, SourceData source);
        IFolder CreateFolder(ITellaLinConnection connection, SourceData source, String path, string accessPermission, string managePermission, Guid documentTypeId);
        IFolder GetFolder(ITellaLinConnection connection, SourceData source, String path);
        IFolder LoadFolder(ITellaLinConnection connection, Guid folderId);
        /// <summary>
        /// A params collection parameter, so callers may pass individual folders or a whole
        /// sequence; DeleteFolder and SaveDocuments accept the same forms.
        /// </summary>
        void SaveFolder(ITellaLinConnection connection, params IEnumerable<IFolder> folders);
        void DeleteFolder(ITellaLinConnection connection, params IEnumerable<IFolder> folders);
        IEnumerable<IDocumentType> GetDocumentTypes(ITellaLinConnection connection);
        IDocumentType LoadDocumentType(ITellaLinConnection connection, Guid documentTypeId);
        /// <summary>
        /// Usage check that callers can run before DeleteFolder.
        /// </summary>
        bool IsFolderInUse(ITellaLinConnection connection, Guid folderId);

        /// <summary>
        /// Finds the id of content stored under the given hash bytes, so callers can look up
        /// existing content before saving a new copy.
        /// </summary>
        Guid FindDocumentContentId(ITellaLinConnection connection, byte[] shaHash256);


        /// <summary>
        /// Stores hash and bytes together and returns the new content id that documents refer to.
        /// </summary>
        Guid SaveDocumentContent(ITellaLinConnection connection, byte[] shaHash256, byte[] content);

        byte[] DownloadDocumentContent(ITellaLinConnection connection, Guid contentId);

        void DeleteDocumentContent(ITellaLinConnection connection, Guid contentId);

        #endregion

        #region Document
        /// <summary>
        /// parentId is required but may be null; folderId and name are optional filters.
        /// </summary>
        IEnumerable<IDocument> ListDocuments(ITellaLinConnection connection, SourceData source, Guid? parentId, Guid? folderId = null, string name = null);
        IEnumerable<IDocument> SearchDocuments(ITellaLinConnection connection, SourceData source, IDocument search);
        IEnumerable<IDocument> SaveDocuments(ITellaLinConnection connection, SourceData source, params IEnumerable<IDocument> documents);
        void DeleteDocuments(ITellaLinConnection connection, SourceData source, IEnumerable<IDocument> documents);
        IDocument LoadDocument(ITellaLinConnection connection, SourceData source, Guid documentId);
        IEnumerable<IDocument> LoadDocuments(ITellaLinConnection connection, SourceData source, Guid[] documentIds);

        /// <summary>
        /// Checks whether the content id is still referenced, which callers can use before
        /// DeleteDocumentContent.
        /// </summary>
        bool CanDeleteDocumentContentReference(ITellaLinConnection connection, Guid contentId);

        /// <summary>
        /// Removes, across the connection, content that no document refers to.
        /// </summary>
        void DeleteUnreferencedDocumentContent(ITellaLinConnection connection);
        #endregion

        IEnumerable<IFolderSize> GetFolderSizes(ITellaLinConnection connection);


    }
}
