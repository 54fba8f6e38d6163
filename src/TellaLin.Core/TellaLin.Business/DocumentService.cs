/*
 * Manages folders and the documents stored in them for each SourceData area, checking arguments,
 * logging each call and handing persistence to IDocumentStorage. Folders are looked up by path,
 * and a folder that is in use is soft-deleted (IsDeleted) rather than removed. A later create or
 * rename to the same path revives it. Uploads are checked against the file-size and database-size
 * limits from IConfigurationProvider, and the bytes are hashed with SHA-256 so identical content
 * is stored once and shared by reference. Deleting documents therefore also checks each content id
 * before its content is removed. Retention dates come from a document type's RetentionPeriod in
 * months, and multi-step writes run inside a transaction from the base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DataAccess;
using TellaLin.Common;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Documents;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    /// <summary>
    /// Stateless apart from its two injected collaborators, so a single instance can serve every
    /// caller, as InitBinding's singleton scope assumes.
    /// </summary>
    public class DocumentService : BusinessServiceBase, IDocumentService
    {
        /// <summary>
        /// Storage back end for every folder, document, content and size query; each public method
        /// passes its connection straight through.
        /// </summary>
        public IDocumentStorage DocumentStorage { get; }
        /// <summary>
        /// Supplies the document store limits that UploadDocument checks on every call.
        /// </summary>
        public IConfigurationProvider ConfigurationProvider { get; }

        /// <summary>
        /// When Mapper.TryRegister returns false for this type's full name, nothing is bound.
        /// Otherwise IDocumentService resolves to one shared DocumentService for the kernel's
        /// lifetime.
        /// </summary>
        public static void InitBinding()
        {
            if (!Mapper.TryRegister(typeof(DocumentService).FullName))
                return;

            IoC.Kernel.Bind<IDocumentService>().To<DocumentService>().InSingletonScope();
        }

        [ExcludeFromCodeCoverage]
        public DocumentService(IDocumentStorage documentStorage, IConfigurationProvider configurationProvider, ITechLogService techLogService) :
            base(techLogService, null)
        {
            // A null argument falls back to resolving the dependency from the IoC kernel, so
            // callers may pass null for either service.
            DocumentStorage = documentStorage ?? IoC.Kernel.Get<IDocumentStorage>();
            ConfigurationProvider = configurationProvider ?? IoC.Kernel.Get<IConfigurationProvider>();
        }

        /// <summary>
        /// The storage sequence is materialised with ToList, so the caller gets an independent
        /// list.
        /// </summary>
        public List<IDocumentType> GetDocumentTypes(ITellaLinConnection connection)
        {
            LogService.LogMethodInvocation(typeof(DocumentService), nameof(GetDocumentTypes));

            return DocumentStorage.GetDocumentTypes(connection).ToList();
        }

        /// <summary>
        /// Soft-deleted folders are returned only when showDeleted is true. The Where filter runs
        /// lazily and takes effect when ToList enumerates.
        /// </summary>
        public List<IFolder> ListFolder(ITellaLinConnection connection, SourceData source, bool showDeleted)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(ListFolder), source);

            IEnumerable<IFolder> res = DocumentStorage.ListFolder(connection, source);

            if (!showDeleted)
                res = res.Where(f => !f.IsDeleted);

            return res.ToList();
        }

        /// <summary>
        /// The result is passed through unchanged. CreateFolder and RenameFolder treat a null
        /// result as meaning no folder exists at that path.
        /// </summary>
        public IFolder GetFolder(ITellaLinConnection connection, SourceData source, string path)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (string.IsNullOrEmpty(path))
                throw new ArgumentException(@"path is empty", nameof(path));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(GetFolder), source, path);

            return DocumentStorage.GetFolder(connection, source, path);
        }

        /// <summary>
        /// Guid.Empty is rejected before storage is queried.
        /// </summary>
        public IFolder LoadFolder(ITellaLinConnection connection, Guid folderId)
        {
            if (folderId == Guid.Empty)
                throw new ArgumentException(@"folderId is undefined", nameof(folderId));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(LoadFolder), folderId);

            return DocumentStorage.LoadFolder(connection, folderId);
        }

        /// <summary>
        /// Resolves a path to one of three outcomes. If there is no folder, a new one is created.
        /// If a soft-deleted folder is there, it is revived with the new settings. If a live folder
        /// is there, FolderExistsException is thrown.
        /// </summary>
        public IFolder CreateFolder(ITellaLinConnection connection, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (string.IsNullOrEmpty(path))
                throw new ArgumentException(@"path is empty", nameof(path));

            if (string.IsNullOrEmpty(accessPermission))
                throw new ArgumentException(@"accessPermission is empty", nameof(accessPermission));

            if (string.IsNullOrEmpty(managePermission))
                throw new ArgumentException(@"managePermission is empty", nameof(managePermission));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(CreateFolder), source, path, accessPermission, managePermission, documentTypeId);

            // The lookup includes soft-deleted folders, which is what allows the revive branch
            // below.
            IFolder res = DocumentStorage.GetFolder(connection, source, path);
            if (res == null)
            {
                res = DocumentStorage.CreateFolder(connection, source, path, accessPermission, managePermission, documentTypeId);
            }
            else if (res.IsDeleted)
            {
                // The revived folder keeps its existing Id, and its old permissions and type are
                // overwritten by the arguments.
                res.IsDeleted = false;
                res.AccessPermission = accessPermission;
                res.ManagePermission = managePermission;
                res.DocumentTypeId = documentTypeId;
                DocumentStorage.SaveFolder(connection, res);
            }
            else
            {
                throw new FolderExistsException(path);
            }

            return res;
        }

        /// <summary>
        /// Moves a folder subtree from oldPath to newPath by rewriting the path prefixes of the
        /// folders in folderToUpdate. A live folder already at newPath blocks the rename.
        /// </summary>
        public void RenameFolder(ITellaLinConnection connection, SourceData source, List<IFolder> folderToUpdate, string oldPath, string newPath)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (string.IsNullOrEmpty(oldPath))
                throw new ArgumentException(@"oldPath is empty", nameof(oldPath));

            if (string.IsNullOrEmpty(newPath))
                throw new ArgumentException(@"newPath is empty", nameof(newPath));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(RenameFolder), source, oldPath, newPath);

            IFolder existingFolder = DocumentStorage.GetFolder(connection, source, newPath);
            if (existingFolder != null && !existingFolder.IsDeleted)
            {
                throw new FolderExistsException(newPath);
            }

            // When a soft-deleted folder sits at newPath, it is revived and takes over the
            // settings of the folder at oldPath. The oldPath folder is soft-deleted in its place,
            // so the renamed folder ends up with the revived folder's Id.
            if (existingFolder != null && existingFolder.IsDeleted)
            {
                IFolder folderToDeactivate = DocumentStorage.GetFolder(connection, source, oldPath);
                folderToDeactivate.IsDeleted = true;
                existingFolder.IsDeleted = false;
                existingFolder.AccessPermission = folderToDeactivate.AccessPermission;
                existingFolder.ManagePermission = folderToDeactivate.ManagePermission;
                existingFolder.DocumentTypeId = folderToDeactivate.DocumentTypeId;

                // Both folders are saved in a single storage call, so the swap of IsDeleted flags
                // is written together.
                DocumentStorage.SaveFolder(connection, folderToDeactivate, existingFolder);
                // Both swapped folders are dropped from the list so the prefix rewrite below
                // neither renames the deactivated folder nor saves either one a second time.
                folderToUpdate.RemoveAll(r => r.Id == folderToDeactivate.Id);
                folderToUpdate.RemoveAll(r => r.Id == existingFolder.Id);
            }

            foreach (IFolder folder in folderToUpdate)
            {
                // Only a leading oldPath prefix is rewritten. With oldPath "A" and newPath "B",
                // the path "A/A2" becomes "B/A2".
                if (folder.Path != null && folder.Path.StartsWith(oldPath, StringComparison.Ordinal))
                    folder.Path = newPath + folder.Path.Substring(oldPath.Length);
            }

            // Every remaining folder is saved, including any whose path did not start with oldPath
            // and so kept its path.
            DocumentStorage.SaveFolder(connection, folderToUpdate);
        }

        /// <summary>
        /// Hard-deletes folders that storage reports as unused and soft-deletes the rest, so
        /// folders still in use keep their row.
        /// </summary>
        public void DeleteFolder(ITellaLinConnection connection, SourceData source, List<IFolder> folderToDelete)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            // The null-conditional means an empty list logs a null path instead of throwing, and
            // the loop then does nothing.
            LogService.LogMethodInvocation(typeof(DocumentService), nameof(DeleteFolder), source, folderToDelete.FirstOrDefault()?.Path);

            using (ITransaction tx = Transaction(connection))
            {
                foreach (IFolder folder in folderToDelete)
                {
                    if (!DocumentStorage.IsFolderInUse(connection, folder.Id))
                    {
                        DocumentStorage.DeleteFolder(connection, folder);
                    }
                    else
                    {
                        folder.IsDeleted = true;
                        DocumentStorage.SaveFolder(connection, folder);
                    }
                }

                // Commit runs only after every folder in the list has been handled without an
                // exception.
                tx.Commit();
            }
        }

        /// <summary>
        /// Applies new settings to a set of folders and their documents. A null or empty permission
        /// leaves that permission unchanged, and a null documentTypeId leaves the type unchanged.
        /// </summary>
        public void UpdateFolderSettings(ITellaLinConnection connection, SourceData source, List<IFolder> folderToUpdate, List<IDocument> docsToUpdate,
                                          string accessPermission, string managePermission, Guid? documentTypeId)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(UpdateFolderSettings), source, folderToUpdate.FirstOrDefault()?.Path, accessPermission, managePermission, documentTypeId);

            // Folder settings are changed in memory before the transaction opens. They are written
            // by the SaveFolder call inside it.
            foreach (IFolder folder in folderToUpdate)
            {
                if (!string.IsNullOrEmpty(accessPermission))
                    folder.AccessPermission = accessPermission;
                if (!string.IsNullOrEmpty(managePermission))
                    folder.ManagePermission = managePermission;
                if (documentTypeId.HasValue)
                    folder.DocumentTypeId = documentTypeId.Value;
            }

            using (ITransaction tx = Transaction(connection))
            {
                DocumentStorage.SaveFolder(connection, folderToUpdate);

                IDocumentType documentType = null;
                // A documentTypeId of Guid.Empty is still assigned to folders and documents, but
                // no document type is loaded, so no retention date is computed for that case.
                if (documentTypeId.HasValue &&
                    documentTypeId != Guid.Empty)
                {
                    documentType = DocumentStorage.LoadDocumentType(connection, documentTypeId.Value);
                }

                foreach (IDocument doc in docsToUpdate)
                {
                    // Each value is assigned only when it differs from the current one.
                    if (!string.IsNullOrEmpty(accessPermission) &&
                        doc.AccessPermission != accessPermission)
                        doc.AccessPermission = accessPermission;

                    if (!string.IsNullOrEmpty(managePermission) &&
                        doc.ManagePermission != managePermission)
                        doc.ManagePermission = managePermission;

                    // A change of type clears the old retention date and resets the state to
                    // TemporarilyStored before any new date is computed.
                    if (documentTypeId.HasValue && doc.DocumentTypeId != documentTypeId.Value)
                    {
                        doc.DocumentTypeId = documentTypeId.Value;
                        doc.EstimatedDeleteDate = null;
                        doc.DocumentState = DocumentState.TemporarilyStored;
                    }

                    // This runs for every document whenever a type was loaded, even if its type
                    // did not change. For example, a document created on the 31st of January with
                    // RetentionPeriod 1 gets the last day of February, because AddMonths clamps to
                    // the month's end.
                    if (documentType != null)
                    {
                        doc.EstimatedDeleteDate = doc.Created.AddMonths(documentType.RetentionPeriod);
                        doc.DocumentState = DocumentState.TemporarilyStored;
                    }
                }

                // Documents are saved in the same transaction as the folders, so folder and
                // document settings are committed together.
                DocumentStorage.SaveDocuments(connection, source, docsToUpdate);

                tx.Commit();
            }
        }

        /// <summary>
        /// Checks run in this order: arguments, per-file size limit, total database quota, then
        /// name uniqueness in the target folder. Only after these pass are the bytes hashed and
        /// stored, with content deduplicated by hash. The out path is the folder's path.
        /// </summary>
        public IDocument UploadDocument(ITellaLinConnection connection, SourceData source, Guid parentId, IFolder folder, string name,
                                        string mimeType, byte[] content, out string path)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (string.IsNullOrEmpty(name))
                throw new ArgumentException(@"name is empty", nameof(name));

            if (string.IsNullOrEmpty(mimeType))
                throw new ArgumentException(@"mimeType is empty", nameof(mimeType));

            // An empty array is rejected with ArgumentNullException just like null.
            if (content == null || content.Length == 0)
                throw new ArgumentNullException(nameof(content));

            if (parentId == Guid.Empty)
                throw new ArgumentNullException(nameof(parentId));

            if (folder == null)
                throw new ArgumentNullException(nameof(folder));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(UploadDocument), source, parentId, folder.Path, name,  mimeType);

            long size = content.Length;
            IDocumentStoreConfiguration cfg = ConfigurationProvider.LoadDocumentStoreConfiguration(connection);
            
            // The megabyte limit is converted to bytes. With MaxFileSizeMB 10 the limit is
            // 10,485,760 bytes, and one byte more throws.
            if (size > cfg.MaxFileSizeMB * 1024 * 1024)
            {
                throw new MaxFileSizeExceededException(cfg.MaxFileSizeMB);
            }

            // Existing folder sizes and the new file are converted from bytes to GB and summed.
            // For example, 4.5 GB already stored plus a 600 MB file (600/1024 = 0.5859375 GB)
            // gives about 5.086 GB, which fails against MaxDatabaseSizeGB 5.
            if (GetFolderSizes(connection).Sum(f => f.FileSize / 1024d / 1024d /1024d) + size / 1024d / 1024d / 1024d > cfg.MaxDatabaseSizeGB)
            {
                throw new MaxDatabaseStorageExceededException(cfg.MaxDatabaseSizeGB);
            }

            // A document is a duplicate when the same parentId, folder and name already exist.
            IEnumerable<IDocument> existing = DocumentStorage.ListDocuments(connection, source, parentId, folder.Id, name);
            if (existing != null && existing.Any())
            {
                throw new DocumentExistsException(name);
            }

            // hash it and try to find a matching content
            byte[] hash = null;
            // The 32-byte SHA-256 digest is the key used to find stored content with the same
            // bytes.
            using (SHA256Managed hasher = new SHA256Managed())
            {
                hash = hasher.ComputeHash(content);
            }

            IDocumentType documentType = null;
            if (folder.DocumentTypeId != Guid.Empty)
            {
                documentType = DocumentStorage.LoadDocumentType(connection, folder.DocumentTypeId);
            }

            IDocument res = null;
            using (ITransaction tx = Transaction(connection))
            {
                // Storage returns Guid.Empty when no content has this hash. In that case new
                // content is saved; otherwise the new document points at the existing content, so
                // several documents can share one ContentId.
                Guid contentId = DocumentStorage.FindDocumentContentId(connection, hash);
                if (contentId == Guid.Empty)
                {
                    // nothing matching found
                    contentId = DocumentStorage.SaveDocumentContent(connection, hash, content);
                }

                // The new document inherits permissions and type from the folder. With a retention
                // of 24 months, an upload made on the 15th gets the 15th of the same month two
                // years later.
                DocumentStub doc = new DocumentStub
                {
                    Name = name,
                    MimeType = mimeType,
                    Size = size,
                    ParentId = parentId,
                    FolderId = folder.Id,
                    AccessPermission = folder.AccessPermission,
                    ManagePermission = folder.ManagePermission,
                    ContentId = contentId,
                    DocumentState = DocumentState.TemporarilyStored,
                    DocumentTypeId = folder.DocumentTypeId,
                    EstimatedDeleteDate = documentType == null ? null : (DateTime?)DateTime.Now.AddMonths(documentType.RetentionPeriod)
                };
                // SaveDocuments returns a sequence. The single saved document is taken as the
                // result, or null if the sequence is empty.
                res = DocumentStorage.SaveDocuments(connection, source, doc).FirstOrDefault();

                tx.Commit();
            }

            path = folder.Path;
            return res;
        }

        /// <summary>
        /// Content is fetched by ContentId alone. The source is validated and logged but not passed
        /// to storage.
        /// </summary>
        public byte[] DownloadDocumentContent(ITellaLinConnection connection, SourceData source, Guid contentId)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (contentId == Guid.Empty)
                throw new ArgumentNullException(nameof(contentId));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(DownloadDocumentContent), source, contentId);

            return DocumentStorage.DownloadDocumentContent(connection, contentId);
        }

        /// <summary>
        /// Updates name, permissions, type and folder of one document and saves it without a
        /// transaction. Null or empty strings and a null documentTypeId keep the current values.
        /// </summary>
        public IDocument UpdateDocumentSettings(ITellaLinConnection connection, SourceData source, IDocument document, string name, string accessPermission,
                                                 string managePermission, Guid? documentTypeId, IFolder folder)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (document == null)
                throw new ArgumentNullException(nameof(document));

            if (folder == null)
                throw new ArgumentNullException(nameof(folder));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(UpdateDocumentSettings), source, document);

            // The duplicate check runs only when the folder or the name changes, so saving a
            // document under its own name and folder does not find itself.
            if (document.FolderId != folder.Id ||
                document.Name != name)
            {
                IEnumerable<IDocument> existing = DocumentStorage.ListDocuments(connection, source, document.ParentId, folder.Id, name);

                if (existing != null && existing.Any())
                {
                    throw new DocumentExistsException(name);
                }
            }

            if (!string.IsNullOrEmpty(name))
                document.Name = name;

            if (!string.IsNullOrEmpty(accessPermission))
                document.AccessPermission = accessPermission;

            if (!string.IsNullOrEmpty(managePermission))
                document.ManagePermission = managePermission;

            if (documentTypeId.HasValue)
                document.DocumentTypeId = documentTypeId.Value;

            if (document.FolderId != folder.Id)
                document.FolderId = folder.Id;

            // The result comes from SaveDocuments, not from the document that was passed in,
            // although that document has also been modified in place.
            return DocumentStorage.SaveDocuments(connection, source, document).FirstOrDefault();
        }

        /// <summary>
        /// Moves a document to another folder. The move is refused if the target folder already
        /// holds a document with the same parent and name.
        /// </summary>
        public IDocument MoveDocument(ITellaLinConnection connection, SourceData source, IDocument document, IFolder folder)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (document == null)
                throw new ArgumentNullException(nameof(document));

            if (folder == null)
                throw new ArgumentNullException(nameof(folder));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(UpdateDocumentSettings), source, document);

            // When the folder is unchanged, no lookup is made and the document is simply saved
            // again.
            if (document.FolderId != folder.Id)
            {
                IEnumerable<IDocument> existing = DocumentStorage.ListDocuments(connection, source, document.ParentId, folder.Id, document.Name);

                if (existing != null && existing.Any())
                {
                    throw new DocumentExistsException(document.Name);
                }
            }

            if (document.FolderId != folder.Id)
                document.FolderId = folder.Id;

            return DocumentStorage.SaveDocuments(connection, source, document).FirstOrDefault();
        }

        /// <summary>
        /// A null parentId or folderId is allowed, because a null Guid? is not equal to Guid.Empty.
        /// Only an explicit Guid.Empty is rejected.
        /// </summary>
        public List<IDocument> ListDocuments(ITellaLinConnection connection, SourceData source, Guid? parentId, Guid? folderId, string name)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (parentId == Guid.Empty)
                throw new ArgumentNullException(nameof(parentId));

            if (folderId == Guid.Empty)
                throw new ArgumentNullException(nameof(folderId));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(ListDocuments), source, parentId, name);

            return DocumentStorage.ListDocuments(connection, source, parentId, folderId, name).ToList();
        }

        /// <summary>
        /// The search document is passed to storage unchanged, with no validation of its fields.
        /// </summary>
        public List<IDocument> SearchDocuments(ITellaLinConnection connection, SourceData source, IDocument search)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(SearchDocuments), source, search);

            return DocumentStorage.SearchDocuments(connection, source, search).ToList();
        }

        /// <summary>
        /// An empty id list throws ArgumentNullException just like null. With a defined source, one
        /// storage call is made.
        /// </summary>
        public List<IDocument> LoadDocuments(ITellaLinConnection connection, SourceData source, List<Guid> documentIds)
        {
            if (documentIds == null || !documentIds.Any())
                throw new ArgumentNullException(nameof(documentIds));

            List<IDocument> res = new List<IDocument>();
            if (source != SourceData.Undefined)
            {
                res = DocumentStorage.LoadDocuments(connection, source, documentIds.ToArray()).ToList();
            }
            else
            {
                // try out all source data 
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData._CustomField, documentIds.ToArray()));
                // With an Undefined source, the same ids are queried in eleven listed areas,
                // starting with _CustomField, one call each. The results are appended in that
                // order, so an id found in several areas appears once per area.
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.Holiday, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.Rule, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.WorkTimePattern, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.Absence, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.OvertimeOffset, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.HomeofficeRequest, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.DirectPostingRequest, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.CorrectionRequest, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.FlextimeRequest, documentIds.ToArray()));
                res.AddRange(DocumentStorage.LoadDocuments(connection, SourceData.TimeTransfer, documentIds.ToArray()));
            }

            return res;
        }

        /// <summary>
        /// Deletes documents and then the content they referenced, in one transaction. An empty
        /// list returns before logging or opening a transaction.
        /// </summary>
        public void DeleteDocuments(ITellaLinConnection connection, SourceData source, List<IDocument> documents)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (documents == null)
                throw new ArgumentNullException(nameof(documents));

            if (!documents.Any())
                return;

            LogService.LogMethodInvocation(typeof(DocumentService), nameof(DeleteDocuments), source, documents.Count);

            using (ITransaction tx = Transaction(connection))
            {
                DocumentStorage.DeleteDocuments(connection, source, documents);
                // Flush is called before the content checks so that the document deletions are
                // sent within the transaction before the reference queries run.
                tx.Flush();

                // Content ids are taken per document, so a ContentId shared by several deleted
                // documents is checked once for each of them.
                foreach (Guid contentId in documents.Select(d => d.ContentId))
                {
                    // DeleteDocumentContent is called for each ContentId for which
                    // CanDeleteDocumentContentReference returns false.
                    if (!DocumentStorage.CanDeleteDocumentContentReference(connection, contentId))
                    {
                        DocumentStorage.DeleteDocumentContent(connection, contentId);
                    }
                }

                tx.Commit();
            }
        }

        /// <summary>
        /// Collects the documents attached to each source data id with the three-argument
        /// ListDocuments and deletes them through the list overload. An empty or matchless id set
        /// ends at that overload's early return.
        /// </summary>
        public void DeleteDocuments(ITellaLinConnection connection, SourceData source, IEnumerable<Guid> sourceDataId)
        {
            if (source == SourceData.Undefined)
                throw new ArgumentException(@"source is undefined", nameof(source));

            if (sourceDataId == null)
                throw new ArgumentNullException(nameof(sourceDataId));

            List<IDocument> toDelete = new List<IDocument>();
            foreach (Guid id in sourceDataId)
            {
                IEnumerable<IDocument> docs = DocumentStorage.ListDocuments(connection, source, id);
                toDelete.AddRange(docs);
            }

            DeleteDocuments(connection, source, toDelete);
        }

        /// <summary>
        /// Copies every document attached to one source data record onto another record, possibly
        /// in a different SourceData area. No transaction is opened here.
        /// </summary>
        public void CopyDocuments(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, SourceData targetData, Guid targetDataId)
        {
            if (sourceData == SourceData.Undefined)
                throw new ArgumentException(@"sourceData is undefined", nameof(sourceData));

            if (sourceDataId == Guid.Empty)
                throw new ArgumentException(@"sourceDataId is undefined", nameof(sourceDataId));

            if (targetData == SourceData.Undefined)
                throw new ArgumentException(@"targetData is undefined", nameof(targetData));

            if (targetDataId == Guid.Empty)
                throw new ArgumentException(@"targetDataId is undefined", nameof(targetDataId));

            // get a copy of the documents
            IEnumerable<DocumentStub> docClones = DocumentStorage.ListDocuments(connection, sourceData, sourceDataId).Select(d =>
                                                                                                                             {
                                                                                                                                 // Each clone gets a fresh Id, is flagged IsNew and
                                                                                                                                 // is re-parented to targetDataId. Its other values
                                                                                                                                 // are whatever ForceClone gives it from the
                                                                                                                                 // original.
                                                                                                                                 DocumentStub doc = d.ForceClone<DocumentStub, IDocument>();
                                                                                                                                 doc.Id = Guid.NewGuid();
                                                                                                                                 doc.IsNew = true;
                                                                                                                                 doc.ParentId = targetDataId;
                                                                                                                                 return doc;
                                                                                                                             });

            // save the clones
            DocumentStorage.SaveDocuments(connection, targetData, docClones);
        }

        /// <summary>
        /// Delegates entirely to storage, with no logging or transaction here.
        /// </summary>
        public void DeleteUnreferencedDocumentContent(ITellaLinConnection connection)
        {
            DocumentStorage.DeleteUnreferencedDocumentContent(connection);
        }

        /// <summary>
        /// UploadDocument sums the FileSize of these entries in bytes when it checks the database
        /// quota.
        /// </summary>
        public IEnumerable<IFolderSize> GetFolderSizes(ITellaLinConnection connection)
        {
            return DocumentStorage.GetFolderSizes(connection);
        }
    }
}
