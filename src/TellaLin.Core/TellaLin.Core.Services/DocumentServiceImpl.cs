/*
 * Exposes document and folder storage as a service whose public calls all start the same way: they
 * authenticate the caller against a permission string to get a connection, and most then check
 * coverage of the related parent records. Each call then runs its work inside
 * ServiceHelper.ExecuteSafeCall, which logs any exception through TechLogService and turns it into
 * the returned fault. Calls that change data are wrapped in an AuditRegion that receives that
 * fault. Individual documents and folders are further filtered by testing Thread.CurrentPrincipal
 * for their own access or manage permission role. Folder paths are normalized by splitting and
 * recombining with PathHelper, and subtrees are selected with IsPathOrBelow.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using MimeTypes;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using System.ServiceModel;
using TellaLin.Dao.AuditTrail;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.Core;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Core.Services.DocumentService.Mappings;
using TellaLin.Core.Services.Resources;
using TellaLin.Dao.Documents;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Documents;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Core.Services
{
	/// <summary>
	/// With a single instance and Multiple concurrency, one object serves all calls at once; the
	/// methods here keep their per-call data in locals and lambda captures.
	/// </summary>
	[ServiceBehavior(
		InstanceContextMode = InstanceContextMode.Single,
		ConcurrencyMode = ConcurrencyMode.Multiple,
		AddressFilterMode = AddressFilterMode.Any)]
	public class DocumentServiceImpl : BaseServiceImpl, DocumentService.IDocumentService
	{
		#region Contructors
		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentServiceImpl"/> class.
		/// </summary>
		[ExcludeFromCodeCoverage]
		public DocumentServiceImpl()
			: this(null, null, null, null)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DocumentServiceImpl"/> class.
		/// </summary>
		/// <param name="authentication">The authentication.</param>
		/// <param name="techLogService">The technical log service.</param>
		/// <param name="documentService">The document service.</param>
		/// <param name="configurationProvider">The configuration provider.</param>
		[ExcludeFromCodeCoverage]
		public DocumentServiceImpl(
			IInternalAuthentication authentication,
			ITechLogService techLogService,
			IDocumentService documentService,
			IConfigurationProvider configurationProvider)
			: base(
				authentication,
				configurationProvider,
				null /* absenceReasonService*/,
				null /* auditTrailService */,
				null /* customFieldService */,
				null /* canteenService */,
				null /* costCenterService */,
				documentService,
				null /* dependencyService */,
				null /* formulaService */,
				null /* groupService */,
				null /* locationService */,
				null /* moduleMetadataService */,
				null /* operationService */,
				null /* organizationService */,
				null /* projectService */,
				null /* roleService */,
				null /* shiftModelService */,
				null /* systemService */,
				techLogService,
				null /* typeService */,
				null /* userService */)
		{
		}
		#endregion

		#region IService members

		/// <inheritdoc />
		public virtual DateTime Sanity([ReferencedType(typeof(TpFault))]out TpFault fault)
		{
			// Needs no authentication, so it can be used as a liveness probe; the fault is always
			// null and the time is returned in UTC.
			fault = null;
			return TimeHelper.Now().ToUniversalTime();
		}
		#endregion

		#region IDocumentService's members

		/// <inheritdoc />
		public List<DocumentTypeDto> GetDocumentTypes(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication)
		{
			// Evaluate checks the caller against the "documentStore@access" permission and yields
			// the connection used by every later data call; a non-null fault means the caller was
			// rejected.
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"documentStore@access");

			if (fault != null)
			{
				return null;
			}

			var result = new List<DocumentTypeDto>();

			// If the body throws, the exception is logged and returned as the fault, and the
			// caller receives the empty list created above rather than null.
			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// Types are mapped to DTOs before sorting, so the order follows the DTO
						// Name.
						result = DocumentServiceBl.GetDocumentTypes(connection)
							.Select(p => DocumentDtoMapping.ToDocumentTypeDto(p))
							.OrderBy(p => p.Name)
							.ToList();
					}
				});

			return result;
		}

		/// <inheritdoc />
		public List<FileSystemEntryDto> ListDocuments(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source,
			Guid parentId)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"document@access");

			if (fault != null)
			{
				return null;
			}

			// Coverage is checked for the parent record identified by parentId within this source;
			// IsSensitive passes true only for absence-related sources.
			Authentication.ApplyCoverage(
				connection,
				out fault,
				source,
				new[] { parentId },
				IsSensitive(source));

			if (fault != null)
			{
				return null;
			}

			var result = new List<FileSystemEntryDto>();

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// The folder list serves two purposes: it resolves each document's folder
						// path by FolderId and it supplies the folder entries merged below; a
						// document whose FolderId matches no folder gets a null path.
						var folders = DocumentServiceBl.ListFolder(connection, source, true);
						var documents = DocumentServiceBl.ListDocuments(connection, source, parentId);

						// Documents and non-deleted folders are each kept only when the principal
						// holds that item's AccessPermission role, then merged and sorted by Path
						// and then Name, so entries group by folder.
						result = documents
							.Where(f => Thread.CurrentPrincipal.IsInRole(f.AccessPermission))
							.Select(f => f.ToFileSystemEntryDto(source, folders.FirstOrDefault(fo => fo.Id == f.FolderId)?.Path))
							.Concat(folders
								.Where(f => !f.IsDeleted && Thread.CurrentPrincipal.IsInRole(f.AccessPermission))
								.Select(f => f.ToFileSystemEntryDto()))
							.OrderBy(f => f.Path)
							.ThenBy(f => f.Name)
							.ToList();
					}
				});

			return result;
		}

		/// <inheritdoc />
		public FileSystemEntryDto UploadDocument(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source,
			Guid parentId,
			Guid folderId,
			string name,
			byte[] content)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"document@upload");

			if (fault != null)
			{
				return null;
			}

			Authentication.ApplyCoverage(
				connection,
				out fault,
				source,
				new[] { parentId },
				IsSensitive(source));

			if (fault != null)
			{
				return null;
			}

			// True when the call acts on behalf of another user; the audit hint then gets the
			// ForUser suffix.
			var differentPrincipal = Authentication.PrincipalId != Authentication.IdentityId;
			
			// The audit text is built lazily through the lambdas, and the entry records the file
			// name and target folder id; the fault from the safe call is assigned to the region
			// before it is disposed.
			using (var auditRegion = new AuditRegion(
				connection,
				authentication.Origin,
				AuditType.UpdateData,
				() => AuditResource.DOC_UploadDocument,
				() => $"{AuditResource.DOC_UploadDocumentHint} {(differentPrincipal ? AuditResource.ForUser : string.Empty)}",
				Authentication.PrincipalId,
				Authentication.IdentityId,
				name,
				folderId))
			{
				FileSystemEntryDto result = null;

				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(
					exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
					() =>
					{
						using (new ProfileRegion())
						{
							// An unknown folder ends the call quietly: the result stays null and
							// no fault is set.
							var folder = DocumentServiceBl.LoadFolder(connection, folderId);

							if (folder == null)
							{
								return;
							}

							// Uploading needs the folder's ManagePermission role, not just its
							// access role; the exception becomes the returned fault and the audit
							// fault.
							if (!Thread.CurrentPrincipal.IsInRole(folder.ManagePermission))
							{
								throw new FolderPermissionException(folder.Path);
							}

							// The MIME type comes only from the file extension of the given name,
							// not from the content.
							var mimeType = MimeTypeMap.GetMimeType(Path.GetExtension(name));

							// The business layer reports the folder path through folderPath, which
							// becomes the path of the returned entry.
							var document = DocumentServiceBl.UploadDocument(
								connection,
								source, 
								parentId, 
								folder,
								name,
								mimeType,
								content,
								out var folderPath);

							result = document.ToFileSystemEntryDto(source, folderPath);
						}
					});

				return result;
			}
		}

		/// <inheritdoc />
		public void DeleteDocuments(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source,
			List<Guid> documentIds)
		{
			// Deletion is guarded by the same "document@upload" permission as uploading.
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"document@upload");

			if (fault != null)
			{
				return;
			}

			List<IDocument> documents = null;

			// This first load runs outside the audit region so that the region can choose a
			// singular or plural title and record the first name and the count, for example three
			// ids giving DOC_DeleteDocuments; a failed load returns before anything is audited.
			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						documents = DocumentServiceBl.LoadDocuments(
							connection,
							source,
							documentIds);
					}
				});

			if (fault != null)
			{
				return;
			}

			var differentPrincipal = Authentication.PrincipalId != Authentication.IdentityId;

			using (var auditRegion = new AuditRegion(
				connection,
				authentication.Origin,
				AuditType.UpdateData,
				() => documents.Count > 1 ? AuditResource.DOC_DeleteDocuments : AuditResource.DOC_DeleteDocument,
				() => $"{(documents.Count > 1 ? AuditResource.DOC_DeleteDocumentsHint : AuditResource.DOC_DeleteDocumentHint)} {(differentPrincipal ? AuditResource.ForUser : string.Empty)}",
				Authentication.PrincipalId,
				Authentication.IdentityId,
				documents.FirstOrDefault()?.Name,
				documents.Count))
			{
				// Inside the audited call the documents are loaded again, and every one must pass
				// the ManagePermission check; one failure aborts the whole batch before any
				// deletion.
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						documents = DocumentServiceBl.LoadDocuments(
							connection,
							source,
							documentIds);

						foreach (var document in documents)
						{
							if (!Thread.CurrentPrincipal.IsInRole(document.ManagePermission))
							{
								throw new FilePermissionException(document.Name);
							}
						}

						// Coverage is checked once per distinct parent id; the Ids of the returned
						// entries are the parents the caller may touch.
						var validatedIds = Authentication.ApplyCoverage(
							connection,
							out var coverageFault,
							source,
							documents.Select(d => d.ParentId).Distinct(),
							IsSensitive(source))
							?.Select(d => d.Id)
							.ToList();

						// Rethrowing the coverage fault as an exception makes ExecuteSafeCall
						// report it and carries it into the audit region.
						if (coverageFault != null)
						{
							throw new ApplicationException(coverageFault.Message);
						}

						// When no parent is covered, nothing is deleted and no fault is returned.
						if (validatedIds == null || !validatedIds.Any())
						{
							return;
						}

						// The join keeps only documents whose parent is covered; others are
						// skipped without a fault. For example, documents under parents A, A and B
						// with only A validated leave two documents to delete.
						documents = documents
							.Join(
								validatedIds,
								d => d.ParentId,
								id => id,
								(document, id) => document)
							.ToList();

						DocumentServiceBl.DeleteDocuments(connection, source, documents);
					}
				});
			}
		}
		
		/// <inheritdoc />
		public DocumentContentDto DownloadDocument(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source,
			Guid documentId)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"document@access");

			if (fault != null)
			{
				return null;
			}

			DocumentContentDto result = null;

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// An unknown document id yields a null result with no fault.
						var document = DocumentServiceBl
							.LoadDocuments(
								connection,
								source,
								new List<Guid>() { documentId })
							.FirstOrDefault();

						if (document == null)
						{
							return;
						}

						// Coverage can only be checked after loading, because the parent id is
						// known only from the document itself.
						Authentication.ApplyCoverage(
							connection,
							out var coverageFault,
							source,
							new[] { document.ParentId },
							IsSensitive(source));

						if (coverageFault != null)
						{
							throw new ApplicationException(coverageFault.Message);
						}

						if (!Thread.CurrentPrincipal.IsInRole(document.AccessPermission))
						{
							throw new FilePermissionException(document.Name);
						}

						// Content is fetched by ContentId, which is separate from the document id.
						var content = DocumentServiceBl.DownloadDocumentContent(
							connection,
							source,
							document.ContentId);

						result = new DocumentContentDto()
						{
							Content = content,
							MimeType = document.MimeType,
							Name = document.Name,
							Size = document.Size
						};
					}
				});

			return result;
		}

		/// <inheritdoc />
		public FileSystemEntryDto UpdateDocumentSettings(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source,
			Guid documentId,
			string name, 
			string accessPermission, 
			string managePermission, 
			Guid? documentTypeId,
			Guid? folderId)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"document@upload");

			if (fault != null)
			{
				return null;
			}

			var differentPrincipal = Authentication.PrincipalId != Authentication.IdentityId;

			// The audit entry records only the document id, not the new settings.
			using (var auditRegion = new AuditRegion(
				connection,
				authentication.Origin,
				AuditType.UpdateData,
				() => AuditResource.DOC_UpdateDocumentSettings,
				() => $"{AuditResource.DOC_UpdateDocumentSettingsHint} {(differentPrincipal ? AuditResource.ForUser : string.Empty)}",
				Authentication.PrincipalId,
				Authentication.IdentityId,
				documentId))
			{
				FileSystemEntryDto result = null;
				
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						var document = DocumentServiceBl
						.LoadDocuments(
							connection,
							source,
							new List<Guid> { documentId })
						.FirstOrDefault();

						if (document == null)
						{
							return;
						}

						Authentication.ApplyCoverage(
							connection,
							out var coverageFault,
							source,
							new[] { document.ParentId },
							IsSensitive(source));

						if (coverageFault != null)
						{
							throw new ApplicationException(coverageFault.Message);
						}

						if (!Thread.CurrentPrincipal.IsInRole(document.ManagePermission))
						{
							throw new FilePermissionException(document.Name);
						}

						// A name that has no file-name part before its extension is rejected, for
						// example ".pdf", for which GetFileNameWithoutExtension returns an empty
						// string.
						if (Path.GetFileNameWithoutExtension(name) == string.Empty)
						{
							throw new FileNameMandatoryException();
						}

						IFolder folder;
						// Moving to a different folder requires the ManagePermission role on the
						// target folder; otherwise the document's current folder is loaded without
						// a further folder check.
						if (folderId.HasValue && document.FolderId != folderId.Value)
						{
							folder = DocumentServiceBl.LoadFolder(connection, folderId.Value);
							if (!Thread.CurrentPrincipal.IsInRole(folder.ManagePermission))
							{
								throw new FolderPermissionException(folder.Path);
							}
						}
						else
						{
							folder = DocumentServiceBl.LoadFolder(connection, document.FolderId);
						}

						// Callers holding "document@manage" update all settings; all other callers
						// can only move the document, and the name, permissions and type arguments
						// are then ignored.
						var documentDto = Thread.CurrentPrincipal.IsInRole("document@manage")
							? DocumentServiceBl.UpdateDocumentSettings(connection, source, document, name, accessPermission, managePermission, documentTypeId, folder)
							: DocumentServiceBl.MoveDocument(connection, source, document, folder);

						// The returned entry takes its path from the folder chosen above, which is
						// the target folder after a move.
						result = documentDto.ToFileSystemEntryDto(source, folder.Path);
					}
				});

				return result;
			}
		}

		/// <inheritdoc />
		public void UpdateLegalHold(
			[ReferencedType(typeof(TpFault))]out TpFault fault, 
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication, 
			[ReferencedType(typeof(SourceData))]SourceData source, 
			List<Guid> fileIds, 
			bool legalHold)
		{
			Authentication.Evaluate(
				authentication,
				out fault,
				"legalhold@manage");

			if (fault != null)
			{
				return;
			}

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
					}
				});
		}

		/// <inheritdoc />
		public List<FileSystemEntryDto> SearchDocuments(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication, 
			FileSystemEntryDto searchDto)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"document@access");

			if (fault != null)
			{
				return null;
			}

			var result = new List<FileSystemEntryDto>();

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// A search without RelatedTo is rejected through the safe call, so the
						// caller receives a fault and an empty list.
						if (searchDto.RelatedTo == SourceData.NotEvaluated)
						{
							throw new ArgumentOutOfRangeException(nameof(searchDto), "The relatedTo field is mandatory");
						}

						var folders = DocumentServiceBl.ListFolder(connection, searchDto.RelatedTo, true);
						var documents = DocumentServiceBl.SearchDocuments(connection, searchDto.RelatedTo, searchDto.ToDocument());

						// No hits means an empty list with no fault.
						if (documents == null || !documents.Any())
						{
							return;
						}

						// Coverage is checked on the distinct parent ids of the hits; the
						// selection of Ids is not materialized, so it is enumerated by the join
						// below.
						var validatedIds = Authentication
							.ApplyCoverage(
								connection,
								out var coverageFault,
								searchDto.RelatedTo,
								documents.Select(d => d.ParentId).Distinct(),
								IsSensitive(searchDto.RelatedTo))
							?.Select(d => d.Id);
						
						if (coverageFault != null)
						{
							throw new ApplicationException(coverageFault.Message);
						}

						// A null coverage result leaves the empty list in place.
						if (validatedIds == null)
						{
							return;
						}

						// A hit must pass both its own AccessPermission role and the coverage of
						// its parent; survivors are sorted by Path and then Name like
						// ListDocuments.
						result = documents
							.Where(f => Thread.CurrentPrincipal.IsInRole(f.AccessPermission))
							.Join(
								validatedIds, 
								d => d.ParentId, 
								id => id, 
								(document, id) => document)
							.Select(f => f.ToFileSystemEntryDto(searchDto.RelatedTo, folders.FirstOrDefault(fo => fo.Id == f.FolderId)?.Path))
							.OrderBy(f => f.Path)
							.ThenBy(f => f.Name)
							.ToList();
					}
				});

			return result;
		}

		/// <summary>
		/// The result is passed to every ApplyCoverage call in this class and is true only for
		/// PersonAbsence and AbsenceReason.
		/// </summary>
		private static bool IsSensitive(SourceData source)
		{
			return source == SourceData.PersonAbsence
				|| source == SourceData.AbsenceReason;
		}

		#endregion

		#region IStoreManager's members

		/// <inheritdoc />
		public List<FileSystemEntryDto> ListFolder(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"documentStore@access");

			if (fault != null)
			{
				return null;
			}

			var result = new List<FileSystemEntryDto>();

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// This lists folders with the flag false, unlike ListDocuments and
						// SearchDocuments; entries keep the order returned by the business layer.
						var folders = DocumentServiceBl.ListFolder(connection, source, false);

						result = folders
						.Where(f => Thread.CurrentPrincipal.IsInRole(f.AccessPermission))
						.Select(f => f.ToFileSystemEntryDto())
						.ToList();
					}
				});

			return result;
		}

		/// <inheritdoc />
		public FileSystemEntryDto CreateFolder(
			[ReferencedType(typeof(TpFault))]out TpFault fault, 
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication, 
			[ReferencedType(typeof(SourceData))]SourceData source, 
			string path, 
			string accessPermission,
			string managePermission,
			Guid documentTypeId)
		{
			// Creating folders needs "documentStore@manage" here, and later the manage role of the
			// parent folder.
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"documentStore@manage");

			if (fault != null)
			{
				return null;
			}

			FileSystemEntryDto result = null;

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// An empty path yields a null result with no fault.
						var pathElements = PathHelper.SplitPath(path);

						if (pathElements.Length == 0)
						{
							return;
						}

						// The parent is every element except the last; for example, elements [a,
						// b, c] give a parent built from [a, b].
						var parentPath = PathHelper.CombinePath(pathElements.Take(pathElements.Length - 1).ToArray());

						var parentFolder = DocumentServiceBl.GetFolder(connection, source, parentPath);

						// The parent must exist, must not be deleted and must be manageable by the
						// principal before the child is created.
						if (parentFolder == null || parentFolder.IsDeleted)
						{
							throw new FolderNotExistsException(parentPath);
						}

						if (!Thread.CurrentPrincipal.IsInRole(parentFolder.ManagePermission))
						{
							throw new FolderPermissionException(parentPath);
						}

						// The path is rebuilt from its elements so that it is stored in the same
						// normalized form that IsPathOrBelow and exact path comparisons use.
						path = PathHelper.CombinePath(pathElements);

						var folder = DocumentServiceBl.CreateFolder(
							connection,
							source, 
							path, 
							accessPermission,
							managePermission,
							documentTypeId);

						result = folder.ToFileSystemEntryDto();
					}
				});

			return result;
		}

		/// <inheritdoc />
		public void RenameFolder(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source,
			string oldPath,
			string newPath)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"documentStore@manage");

			if (fault != null)
			{
				return;
			}

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						RenameFolderIntern(connection, source, oldPath, newPath);
					}
				});
		}

		/// <inheritdoc />
		public void DeleteFolder(
			[ReferencedType(typeof(TpFault))]out TpFault fault,
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication,
			[ReferencedType(typeof(SourceData))]SourceData source, 
			string path)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"documentStore@manage");

			if (fault != null)
			{
				return;
			}

			fault = ServiceHelper.ExecuteSafeCall(
				exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
				() =>
				{
					using (new ProfileRegion())
					{
						// The path is normalized so that it compares equal to stored folder paths.
						path = PathHelper.CombinePath(PathHelper.SplitPath(path));

						// The selection covers the folder and every folder below it; every one
						// must be manageable before any is deleted.
						var folders = DocumentServiceBl.ListFolder(connection, source, false)
							.Where(f => IsPathOrBelow(f.Path, path))
							.ToList();

						foreach (var folder in folders)
						{
							if (!Thread.CurrentPrincipal.IsInRole(folder.ManagePermission))
							{
								throw new FolderPermissionException(folder.Path);
							}
						}

						DocumentServiceBl.DeleteFolder(connection, source, folders);
					}
				});
		}

		/// <inheritdoc />
		public void UpdateFolderSettings(
			[ReferencedType(typeof(TpFault))]out TpFault fault, 
			[ReferencedType(typeof(TpAuthentication))]TpAuthentication authentication, 
			[ReferencedType(typeof(SourceData))]SourceData source, 
			string path, 
			string name, 
			string accessPermission,
			string managePermission,
			Guid? documentTypeId,
			bool recursive,
			bool includeFiles)
		{
			var connection = Authentication.Evaluate(
				authentication,
				out fault,
				"documentStore@manage");

			if (fault != null)
			{
				return;
			}

			// The audit entry records the old path and the requested name; here the hint has no
			// ForUser suffix.
			using (var auditRegion = new AuditRegion(
				connection,
				authentication.Origin,
				AuditType.UpdateData,
				() => AuditResource.DOC_UpdateFolderSettings,
				() => AuditResource.DOC_UpdateFolderSettingsHint,
				Authentication.PrincipalId,
				Authentication.IdentityId,
				path,
				name))
			{
				auditRegion.Fault = fault = ServiceHelper.ExecuteSafeCall(
					exc => TechLogService.LogException(typeof(DocumentServiceImpl), exc),
					() =>
					{
						using (new ProfileRegion())
						{
							path = PathHelper.CombinePath(PathHelper.SplitPath(path));

							// Recursive mode selects the whole subtree; otherwise only the folder
							// whose path equals the normalized path is selected.
							var folders = DocumentServiceBl.ListFolder(connection, source, false)
								.Where(f =>
								{
									return recursive && IsPathOrBelow(f.Path, path)
										|| !recursive && f.Path == path;
								})
								.ToList();

							foreach (var folder in folders)
							{
								if (!Thread.CurrentPrincipal.IsInRole(folder.ManagePermission))
								{
									throw new FolderPermissionException(folder.Path);
								}
							}

							var documents = new List<IDocument>();
							// With includeFiles, a document is skipped when it already matches
							// every setting that was given, because empty permissions and a
							// missing type count as matching. For example, with accessPermission
							// "x" and nothing else given, a document whose AccessPermission is "x"
							// is skipped. Any other document must be manageable and is then
							// updated.
							if (includeFiles)
							{
								foreach (var folder in folders)
								{
									foreach (var document in DocumentServiceBl.ListDocuments(connection, source, null, folderId: folder.Id))
									{
										if ((string.IsNullOrEmpty(accessPermission) || document.AccessPermission == accessPermission)
											&& (string.IsNullOrEmpty(managePermission) || document.ManagePermission == managePermission)
											&& (!documentTypeId.HasValue || document.DocumentTypeId == documentTypeId.Value))
										{
											continue;
										}
										if (!Thread.CurrentPrincipal.IsInRole(document.ManagePermission))
										{
											throw new FilePermissionException(PathHelper.CombinePath(folder.Path, document.Name));
										}

										documents.Add(document);
									}
								}
							}

							// An empty name is rejected only after the permission scans, so a
							// permission failure is reported first.
							if (name == string.Empty)
							{
								throw new FolderNameMandatoryException();
							}
							
							// Settings are applied to the selected folders and documents before
							// any rename, so the rename sees the updated folders.
							DocumentServiceBl.UpdateFolderSettings(connection, source, folders, documents, accessPermission, managePermission, documentTypeId);

							// After FixFileOrFolderName, a name equal to the current last element
							// means there is nothing to rename.
							name = PathHelper.FixFileOrFolderName(name);
							var pathElements = PathHelper.SplitPath(path);

							if (pathElements.Length == 0 || pathElements.Last().Equals(name))
							{
								return;
							}

							// Only the last element is replaced; for example, path elements [a, b]
							// with name c rename [a, b] to [a, c].
							pathElements[pathElements.Length - 1] = name;
							var renamePath = PathHelper.CombinePath(pathElements);
							// The rename checks the manage role again on the whole subtree under
							// the old path.
							RenameFolderIntern(connection, source, path, renamePath);
						}
					});
			}
		}

		private void RenameFolderIntern(
			ITellaLinConnection connection,
			SourceData source,
			string oldPath,
			string newPath)
		{
			// Both paths are normalized so that the subtree match and the business-layer rename
			// work on the same form.
			oldPath = PathHelper.CombinePath(PathHelper.SplitPath(oldPath));
			newPath = PathHelper.CombinePath(PathHelper.SplitPath(newPath));

			var folders = DocumentServiceBl.ListFolder(connection, source, false)
				.Where(f => IsPathOrBelow(f.Path, oldPath))
				.ToList();

			// Every folder in the subtree must be manageable before anything is renamed, so a
			// rename is all or nothing at this level.
			foreach (var folder in folders)
			{
				if (!Thread.CurrentPrincipal.IsInRole(folder.ManagePermission))
				{
					throw new FolderPermissionException(folder.Path);
				}
			}

			DocumentServiceBl.RenameFolder(connection, source, folders, oldPath, newPath);
		}

		/// <summary>
		/// True when the folder path equals the given path or lies below it, compared by path
		/// elements.
		/// </summary>
		private static bool IsPathOrBelow(string folderPath, string path)
		{
			// Because the comparison is by elements, a folder [a, bc] is not below [a, b], while
			// [a, b, c] and [a, b] itself are.
			var folderElements = PathHelper.SplitPath(folderPath);
			var pathElements = PathHelper.SplitPath(path);
			// When the given path has no elements, the Take is empty and every folder counts as at
			// or below it.
			return folderElements.Length >= pathElements.Length
				&& folderElements.Take(pathElements.Length).SequenceEqual(pathElements);
		}
		#endregion
	}
}
