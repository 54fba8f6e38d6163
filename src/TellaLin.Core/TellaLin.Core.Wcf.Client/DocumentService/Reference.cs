/*
 * Gives client code access to the document WCF service. Its operations create, rename, list,
 * delete, update, upload and download folders and documents within a SourceData scope.
 * IDocumentService defines the remote operations, each with a Begin/End pair.
 * DocumentServiceClient, built on ClientBase, forwards synchronous calls directly to Channel. Each
 * Begin method starts the same Channel call through a private delegate on a thread-pool thread.
 * The matching End method recovers that delegate from the AsyncResult and collects the return
 * value, out fault and any exception. Every operation returns a TpFault as its result or as an out
 * parameter.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Enums.CustomFields;
using System.Runtime.Remoting.Messaging;
using System.ServiceModel.Channels;

namespace TellaLin.Core.Wcf.Client.DocumentService
{
    /// <summary>
    /// WCF builds the contract only from the methods marked OperationContract, so the Begin/End
    /// members never reach the service. The known types let these classes appear in messages for
    /// this contract where a declared type allows them.
    /// </summary>
    [ServiceContract]
    [ServiceKnownType(typeof(TpAuthenticationFault))]
    [ServiceKnownType(typeof(TpLicenseFault))]
    [ServiceKnownType(typeof(ValidatedAuthenticationDto))]
    public interface IDocumentService : ICommunicationObject
    {
        /// <summary>
        /// Folders are addressed by a path string plus two permission strings. The documentTypeId
        /// is a non-nullable Guid, so a value is always sent. The created entry comes back with an
        /// out fault.
        /// </summary>
        [OperationContract]
        FileSystemEntryDto CreateFolder(out TpFault fault, TpAuthentication authentication, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId);
        IAsyncResult BeginCreateFolder(TpAuthentication authentication, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId, AsyncCallback callback, object asyncState = null);
        FileSystemEntryDto EndCreateFolder(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The MessageParameter attribute names the returned fault "fault" in the response. Several
        /// documents are named by Guid in one request.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault DeleteDocuments(TpAuthentication authentication, SourceData source, List<Guid> documentIds);
        IAsyncResult BeginDeleteDocuments(TpAuthentication authentication, SourceData source, List<Guid> documentIds, AsyncCallback callback, object asyncState = null);
        TpFault EndDeleteDocuments(IAsyncResult result);
        /// <summary>
        /// Unlike DeleteDocuments, which takes Guids, this operation identifies its target by a
        /// path string.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault DeleteFolder(TpAuthentication authentication, SourceData source, string path);
        IAsyncResult BeginDeleteFolder(TpAuthentication authentication, SourceData source, string path, AsyncCallback callback, object asyncState = null);
        TpFault EndDeleteFolder(IAsyncResult result);
        /// <summary>
        /// This returns a DocumentContentDto for one document Guid. The whole response is a single
        /// message, so its size is bounded by the binding's receive limits.
        /// </summary>
        [OperationContract]
        DocumentContentDto DownloadDocument(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId);
        IAsyncResult BeginDownloadDocument(TpAuthentication authentication, SourceData source, Guid documentId, AsyncCallback callback, object asyncState = null);
        DocumentContentDto EndDownloadDocument(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// This needs only authentication, not SourceData, so it is not scoped to a source the way
        /// the file operations are.
        /// </summary>
        [OperationContract]
        List<DocumentTypeDto> GetDocumentTypes(out TpFault fault, TpAuthentication authentication);
        IAsyncResult BeginGetDocumentTypes(TpAuthentication authentication, AsyncCallback callback, object asyncState = null);
        List<DocumentTypeDto> EndGetDocumentTypes(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Entries are listed under a parentId Guid within the given source.
        /// </summary>
        [OperationContract]
        List<FileSystemEntryDto> ListDocuments(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId);
        IAsyncResult BeginListDocuments(TpAuthentication authentication, SourceData source, Guid parentId, AsyncCallback callback, object asyncState = null);
        List<FileSystemEntryDto> EndListDocuments(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// This is the only listing call without an id or path. It takes just authentication and
        /// the source.
        /// </summary>
        [OperationContract]
        List<FileSystemEntryDto> ListFolder(out TpFault fault, TpAuthentication authentication, SourceData source);
        IAsyncResult BeginListFolder(TpAuthentication authentication, SourceData source, AsyncCallback callback, object asyncState = null);
        List<FileSystemEntryDto> EndListFolder(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Both the old and the new path are plain strings, and only a fault comes back.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault RenameFolder(TpAuthentication authentication, SourceData source, string oldPath, string newPath);
        IAsyncResult BeginRenameFolder(TpAuthentication authentication, SourceData source, string oldPath, string newPath, AsyncCallback callback, object asyncState = null);
        TpFault EndRenameFolder(IAsyncResult result);
        /// <summary>
        /// This takes no authentication or source, and returns a DateTime with an out fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);
        IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null);
        DateTime EndSanity(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// Here documentTypeId and folderId are nullable, unlike in CreateFolder, so a null can be
        /// sent for either. The updated entry is returned.
        /// </summary>
        [OperationContract]
        FileSystemEntryDto UpdateDocumentSettings(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId, string name, string accessPermission, string managePermission, Guid? documentTypeId, Guid? folderId);
        IAsyncResult BeginUpdateDocumentSettings(TpAuthentication authentication, SourceData source, Guid documentId, string name, string accessPermission, string managePermission, Guid? documentTypeId, Guid? folderId, AsyncCallback callback, object asyncState = null);
        FileSystemEntryDto EndUpdateDocumentSettings(out TpFault fault, IAsyncResult result);
        /// <summary>
        /// The two booleans go to the service as they are. The name, permissions and nullable type
        /// Guid are sent alongside the folder path.
        /// </summary>
        [OperationContract]
        [return: MessageParameter(Name = "fault")]
        TpFault UpdateFolderSettings(TpAuthentication authentication, SourceData source, string path, string name, string accessPermission, string managePermission, Guid? documentTypeId, bool recursive, bool includeFiles);
        IAsyncResult BeginUpdateFolderSettings(TpAuthentication authentication, SourceData source, string path, string name, string accessPermission, string managePermission, Guid? documentTypeId, bool recursive, bool includeFiles, AsyncCallback callback, object asyncState = null);
        TpFault EndUpdateFolderSettings(IAsyncResult result);
        /// <summary>
        /// The content is a byte array sent inline in one request message. Large files therefore
        /// depend on the binding's message size and reader quotas. The entry is placed by both a
        /// parentId and a folderId.
        /// </summary>
        [OperationContract]
        FileSystemEntryDto UploadDocument(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId, Guid folderId, string name, byte[] content);
        IAsyncResult BeginUploadDocument(TpAuthentication authentication, SourceData source, Guid parentId, Guid folderId, string name, byte[] content, AsyncCallback callback, object asyncState = null);
        FileSystemEntryDto EndUploadDocument(out TpFault fault, IAsyncResult result);
    }

    /// <summary>
    /// Each operation takes three members here: a synchronous forwarder to Channel, a private
    /// delegate with the same signature, and a Begin/End pair built on that delegate's
    /// BeginInvoke/EndInvoke.
    /// </summary>
    public class DocumentServiceClient : ClientBase<IDocumentService>, IDocumentService
    {
        /// <summary>
        /// The binding and address go straight to ClientBase, and nothing is read from endpoint
        /// configuration.
        /// </summary>
        public DocumentServiceClient(Binding binding, EndpointAddress remoteAddress) : base(binding, remoteAddress)
        {
        }

        public FileSystemEntryDto CreateFolder(out TpFault fault, TpAuthentication authentication, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId) => Channel.CreateFolder(out fault, authentication, source, path, accessPermission, managePermission, documentTypeId);
        /// <summary>
        /// The delegate keeps the out fault in the same leading position as the operation, so
        /// EndInvoke can return it.
        /// </summary>
        private delegate FileSystemEntryDto CreateFolderCall(out TpFault fault, TpAuthentication authentication, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId);
        /// <summary>
        /// The six inputs are captured when the call starts, and the out fault is discarded until
        /// the End method. Exceptions raised by the channel call are held for EndCreateFolder and
        /// are not thrown here.
        /// </summary>
        public IAsyncResult BeginCreateFolder(TpAuthentication authentication, SourceData source, string path, string accessPermission, string managePermission, Guid documentTypeId, AsyncCallback callback, object asyncState = null) => new CreateFolderCall(Channel.CreateFolder).BeginInvoke(out _, authentication, source, path, accessPermission, managePermission, documentTypeId, callback, asyncState);
        /// <summary>
        /// The IAsyncResult must be the one BeginCreateFolder returned. Its AsyncDelegate is cast
        /// to CreateFolderCall, so a result from, for example, BeginDeleteFolder would throw
        /// InvalidCastException.
        /// </summary>
        public FileSystemEntryDto EndCreateFolder(out TpFault fault, IAsyncResult result) => ((CreateFolderCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault DeleteDocuments(TpAuthentication authentication, SourceData source, List<Guid> documentIds) => Channel.DeleteDocuments(authentication, source, documentIds);
        private delegate TpFault DeleteDocumentsCall(TpAuthentication authentication, SourceData source, List<Guid> documentIds);
        /// <summary>
        /// With no out parameters, BeginInvoke takes only the inputs, callback and state.
        /// </summary>
        public IAsyncResult BeginDeleteDocuments(TpAuthentication authentication, SourceData source, List<Guid> documentIds, AsyncCallback callback, object asyncState = null) => new DeleteDocumentsCall(Channel.DeleteDocuments).BeginInvoke(authentication, source, documentIds, callback, asyncState);
        /// <summary>
        /// EndInvoke blocks until the delete call completes and then returns its fault.
        /// </summary>
        public TpFault EndDeleteDocuments(IAsyncResult result) => ((DeleteDocumentsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public TpFault DeleteFolder(TpAuthentication authentication, SourceData source, string path) => Channel.DeleteFolder(authentication, source, path);
        private delegate TpFault DeleteFolderCall(TpAuthentication authentication, SourceData source, string path);
        public IAsyncResult BeginDeleteFolder(TpAuthentication authentication, SourceData source, string path, AsyncCallback callback, object asyncState = null) => new DeleteFolderCall(Channel.DeleteFolder).BeginInvoke(authentication, source, path, callback, asyncState);
        public TpFault EndDeleteFolder(IAsyncResult result) => ((DeleteFolderCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DocumentContentDto DownloadDocument(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId) => Channel.DownloadDocument(out fault, authentication, source, documentId);
        private delegate DocumentContentDto DownloadDocumentCall(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId);
        /// <summary>
        /// The downloaded content reaches the caller only through EndDownloadDocument.
        /// BeginInvoke's own result carries just the status and state.
        /// </summary>
        public IAsyncResult BeginDownloadDocument(TpAuthentication authentication, SourceData source, Guid documentId, AsyncCallback callback, object asyncState = null) => new DownloadDocumentCall(Channel.DownloadDocument).BeginInvoke(out _, authentication, source, documentId, callback, asyncState);
        public DocumentContentDto EndDownloadDocument(out TpFault fault, IAsyncResult result) => ((DownloadDocumentCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<DocumentTypeDto> GetDocumentTypes(out TpFault fault, TpAuthentication authentication) => Channel.GetDocumentTypes(out fault, authentication);
        private delegate List<DocumentTypeDto> GetDocumentTypesCall(out TpFault fault, TpAuthentication authentication);
        /// <summary>
        /// Only authentication is captured here, along with the discarded out fault.
        /// </summary>
        public IAsyncResult BeginGetDocumentTypes(TpAuthentication authentication, AsyncCallback callback, object asyncState = null) => new GetDocumentTypesCall(Channel.GetDocumentTypes).BeginInvoke(out _, authentication, callback, asyncState);
        public List<DocumentTypeDto> EndGetDocumentTypes(out TpFault fault, IAsyncResult result) => ((GetDocumentTypesCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<FileSystemEntryDto> ListDocuments(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId) => Channel.ListDocuments(out fault, authentication, source, parentId);
        private delegate List<FileSystemEntryDto> ListDocumentsCall(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId);
        /// <summary>
        /// The parentId is captured as a value when the call starts.
        /// </summary>
        public IAsyncResult BeginListDocuments(TpAuthentication authentication, SourceData source, Guid parentId, AsyncCallback callback, object asyncState = null) => new ListDocumentsCall(Channel.ListDocuments).BeginInvoke(out _, authentication, source, parentId, callback, asyncState);
        public List<FileSystemEntryDto> EndListDocuments(out TpFault fault, IAsyncResult result) => ((ListDocumentsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public List<FileSystemEntryDto> ListFolder(out TpFault fault, TpAuthentication authentication, SourceData source) => Channel.ListFolder(out fault, authentication, source);
        private delegate List<FileSystemEntryDto> ListFolderCall(out TpFault fault, TpAuthentication authentication, SourceData source);
        public IAsyncResult BeginListFolder(TpAuthentication authentication, SourceData source, AsyncCallback callback, object asyncState = null) => new ListFolderCall(Channel.ListFolder).BeginInvoke(out _, authentication, source, callback, asyncState);
        /// <summary>
        /// EndInvoke returns the folder list and sets the out fault. Calling End twice on the same
        /// result is not allowed for delegate invocations.
        /// </summary>
        public List<FileSystemEntryDto> EndListFolder(out TpFault fault, IAsyncResult result) => ((ListFolderCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public TpFault RenameFolder(TpAuthentication authentication, SourceData source, string oldPath, string newPath) => Channel.RenameFolder(authentication, source, oldPath, newPath);
        private delegate TpFault RenameFolderCall(TpAuthentication authentication, SourceData source, string oldPath, string newPath);
        /// <summary>
        /// Both path strings are passed to the delegate, and only a fault comes back at
        /// EndRenameFolder.
        /// </summary>
        public IAsyncResult BeginRenameFolder(TpAuthentication authentication, SourceData source, string oldPath, string newPath, AsyncCallback callback, object asyncState = null) => new RenameFolderCall(Channel.RenameFolder).BeginInvoke(authentication, source, oldPath, newPath, callback, asyncState);
        public TpFault EndRenameFolder(IAsyncResult result) => ((RenameFolderCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public DateTime Sanity(out TpFault fault) => Channel.Sanity(out fault);
        private delegate DateTime SanityCall(out TpFault fault);
        /// <summary>
        /// Sanity has no inputs, so BeginInvoke gets only the discarded out fault, the callback and
        /// the state.
        /// </summary>
        public IAsyncResult BeginSanity(AsyncCallback callback, object asyncState = null) => new SanityCall(Channel.Sanity).BeginInvoke(out _, callback, asyncState);
        public DateTime EndSanity(out TpFault fault, IAsyncResult result) => ((SanityCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        public FileSystemEntryDto UpdateDocumentSettings(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId, string name, string accessPermission, string managePermission, Guid? documentTypeId, Guid? folderId) => Channel.UpdateDocumentSettings(out fault, authentication, source, documentId, name, accessPermission, managePermission, documentTypeId, folderId);
        private delegate FileSystemEntryDto UpdateDocumentSettingsCall(out TpFault fault, TpAuthentication authentication, SourceData source, Guid documentId, string name, string accessPermission, string managePermission, Guid? documentTypeId, Guid? folderId);
        /// <summary>
        /// The nullable Guids pass through as they are, and a null reaches the channel call
        /// unchanged. The returned entry and the fault come back at EndUpdateDocumentSettings.
        /// </summary>
        public IAsyncResult BeginUpdateDocumentSettings(TpAuthentication authentication, SourceData source, Guid documentId, string name, string accessPermission, string managePermission, Guid? documentTypeId, Guid? folderId, AsyncCallback callback, object asyncState = null) => new UpdateDocumentSettingsCall(Channel.UpdateDocumentSettings).BeginInvoke(out _, authentication, source, documentId, name, accessPermission, managePermission, documentTypeId, folderId, callback, asyncState);
        public FileSystemEntryDto EndUpdateDocumentSettings(out TpFault fault, IAsyncResult result) => ((UpdateDocumentSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
        /// <summary>
        /// All nine arguments, including the two booleans, go straight to the channel. The fault is
        /// the only result.
        /// </summary>
        public TpFault UpdateFolderSettings(TpAuthentication authentication, SourceData source, string path, string name, string accessPermission, string managePermission, Guid? documentTypeId, bool recursive, bool includeFiles) => Channel.UpdateFolderSettings(authentication, source, path, name, accessPermission, managePermission, documentTypeId, recursive, includeFiles);
        private delegate TpFault UpdateFolderSettingsCall(TpAuthentication authentication, SourceData source, string path, string name, string accessPermission, string managePermission, Guid? documentTypeId, bool recursive, bool includeFiles);
        /// <summary>
        /// The argument order here must match UpdateFolderSettingsCall exactly. Several adjacent
        /// parameters share a type (three strings, two bools), so a swap would still compile.
        /// </summary>
        public IAsyncResult BeginUpdateFolderSettings(TpAuthentication authentication, SourceData source, string path, string name, string accessPermission, string managePermission, Guid? documentTypeId, bool recursive, bool includeFiles, AsyncCallback callback, object asyncState = null) => new UpdateFolderSettingsCall(Channel.UpdateFolderSettings).BeginInvoke(authentication, source, path, name, accessPermission, managePermission, documentTypeId, recursive, includeFiles, callback, asyncState);
        /// <summary>
        /// The IAsyncResult must come from BeginUpdateFolderSettings, or the cast to
        /// UpdateFolderSettingsCall throws.
        /// </summary>
        public TpFault EndUpdateFolderSettings(IAsyncResult result) => ((UpdateFolderSettingsCall)((AsyncResult)result).AsyncDelegate).EndInvoke(result);
        public FileSystemEntryDto UploadDocument(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId, Guid folderId, string name, byte[] content) => Channel.UploadDocument(out fault, authentication, source, parentId, folderId, name, content);
        private delegate FileSystemEntryDto UploadDocumentCall(out TpFault fault, TpAuthentication authentication, SourceData source, Guid parentId, Guid folderId, string name, byte[] content);
        /// <summary>
        /// The content array is captured by reference and serialized later on the worker thread.
        /// Changing the array before the call completes may change what is uploaded.
        /// </summary>
        public IAsyncResult BeginUploadDocument(TpAuthentication authentication, SourceData source, Guid parentId, Guid folderId, string name, byte[] content, AsyncCallback callback, object asyncState = null) => new UploadDocumentCall(Channel.UploadDocument).BeginInvoke(out _, authentication, source, parentId, folderId, name, content, callback, asyncState);
        /// <summary>
        /// EndInvoke returns the new entry and writes the fault into the caller's out parameter,
        /// rethrowing any exception from the upload call.
        /// </summary>
        public FileSystemEntryDto EndUploadDocument(out TpFault fault, IAsyncResult result) => ((UploadDocumentCall)((AsyncResult)result).AsyncDelegate).EndInvoke(out fault, result);
    }
}
