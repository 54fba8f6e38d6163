/*
 * Backs a WPF document panel that shows a server-side file tree for one related record and lets
 * the user upload, download, update, move and delete documents through asynchronous document and
 * configuration service calls. Loading is a chain started by InitializePage or by an
 * UpdateDocumentsUploadDownloadEvent: document types first, then the document list, which is
 * turned into a FileStructureViewModel tree, then the store configuration whose size limit the
 * uploads check. Service calls share one Begin/End shape: the End call runs inside SecuredWebCall,
 * its outcome goes to EvaluateFault together with a retry command in most cases, and only a true
 * result lets the continuation touch the tree. The selected node comes from
 * FileStructureSelectionChanged messages and drives the CanExecute handlers of the four commands.
 * Downloaded files are written to the temp folder, and Dispose tries to delete them again.
 */
namespace TellaLin.Wpf.Common.UI.Controls.Documents
{
    using PrilaVia.Utils;
    using PrilaVia.Utils.IoC;
    using Ninject;
    using System;
    using Action = System.Action;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using TellaLin.Core.Services.AuthenticationService.Dto;
    using TellaLin.Core.Services.ConfigurationService.Dto;
    using TellaLin.Core.Services.DocumentService.Dto;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Core.Wcf.Client.ConfigurationService;
    using TellaLin.Core.Wcf.Client.DocumentService;
    using TellaLin.Enums.CustomFields;
    using TellaLin.Enums.Documents;
    using TellaLin.MVVM;
    using TellaLin.MVVM.Commands;
    using TellaLin.MVVM.EventAggregation;
    using TellaLin.Wpf.Common.UI.Core;
    using TellaLin.Wpf.Common.UI.Events;
    using TellaLin.Wpf.Common.UI.Resources;

    /// <summary>
    /// Handles two aggregated messages: one only refreshes the selection, the other reloads the
    /// whole panel for a new context.
    /// </summary>
    public class DocumentsUploadDownloadViewModel : TpViewModelBase, IHandleMessage<FileStructureSelectionChanged>, IHandleMessage<UpdateDocumentsUploadDownloadEvent>
    {
        #region Fields

        /// <summary>
        /// These are factories, not instances: each read of DocumentService or ConfigurationService
        /// invokes the factory, so with the default factories the client is resolved from the
        /// Ninject kernel on every call.
        /// </summary>
        private readonly Func<DocumentServiceDelegate> documentService;
        private readonly Func<ConfigurationServiceDelegate> configurationService;

        /// <summary>
        /// Set once InitializePage has started a load with a NavigateToDocumentsUploadDownload
        /// payload; later InitializePage calls then return at once. The
        /// UpdateDocumentsUploadDownloadEvent handler neither reads nor sets it.
        /// </summary>
        private bool isInitialized;

        #endregion

        #region Constructors

        /// <summary>
        /// Passing null for both factories makes the main constructor fall back to the
        /// kernel-backed defaults.
        /// </summary>
        public DocumentsUploadDownloadViewModel() : this(null, null)
        {
        }

        #endregion

        /// <summary>
        /// Filled by LoadConfiguration, the last step of the load chain, and null until that step
        /// succeeds. Before then, the size checks in both upload paths throw, and their catch
        /// blocks put the exception message into Error.
        /// </summary>
        private DocumentStoreConfigurationDto configuration;
        /// <summary>
        /// Paths written by downloads; Dispose tries to delete each of them. The same path can
        /// appear more than once when a file name is downloaded again, because each download adds
        /// its path.
        /// </summary>
        private List<string> tempFilesToDelete = new List<string>();

        /// <summary>
        /// Initialize runs at the end, so the commands and notification links exist as soon as
        /// construction finishes; the base class gets null for all three of its arguments.
        /// </summary>
        public DocumentsUploadDownloadViewModel(Func<DocumentServiceDelegate> documentServiceFunc, Func<ConfigurationServiceDelegate> configurationServiceFunc) : base(null, null, null)
        {
            // The ?? keeps a supplied factory and otherwise uses a lambda that asks IoC.Kernel for
            // a new resolution each time it is invoked.
            documentService = documentServiceFunc ?? (() => IoC.Kernel.Get<DocumentServiceDelegate>());
            configurationService = configurationServiceFunc ?? (() => IoC.Kernel.Get<ConfigurationServiceDelegate>());
            Initialize();
        }

        #region Properties

        public DocumentServiceDelegate DocumentService => documentService();
        public ConfigurationServiceDelegate ConfigurationService => configurationService();
        /// <summary>
        /// Each read builds a new instance through the parameterless constructor; nothing is
        /// cached.
        /// </summary>
        public static DocumentsUploadDownloadViewModel Create => new DocumentsUploadDownloadViewModel();

        #endregion

        #region Singleton

        /// <summary>
        /// Called from the constructor; because it is a sealed override, derived classes can't
        /// override it again, so these registrations happen for every instance.
        /// </summary>
        public override sealed void Initialize()
        {
            base.Initialize();

            // Each command is registered from its Execute and CanExecute handler pair; the
            // notification links below make them re-query when the selection changes.
            UploadFileCommand = RegisterCommand(ExecuteUploadFileCommand, CanExecuteUploadFileCommand, true);
            DownloadFileCommand = RegisterCommand(ExecuteDownloadFileCommand, CanExecuteDownloadFileCommand, true);
            UpdateFileCommand = RegisterCommand(ExecuteUpdateFileCommand, CanExecuteUpdateFileCommand, true);
            DeleteFileCommand = RegisterCommand(ExecuteDeleteFileCommand, CanExecuteDeleteFileCommand, true);
            // Links computed properties to their sources: CanManage follows Authentication, and a
            // new SelectedFileStructure re-queries all four commands and refreshes IsSelected,
            // IsEditable and CanManage, none of which have setters of their own.
            this.AddPropertyChangedNotification<TpAuthentication, bool>(() => Authentication, () => CanManage);
            this.AddPropertyChangedNotification<FileStructureViewModel>(() => SelectedFileStructure, UploadFileCommand, DownloadFileCommand, UpdateFileCommand, DeleteFileCommand);
            this.AddPropertyChangedNotification<FileStructureViewModel, bool>(() => SelectedFileStructure, () => IsSelected, () => IsEditable, () => CanManage);
        }

        #endregion

        #region IRefreshable

        public override void InitializePage(object extraData)
        {
            // isInitialized is only set inside the payload branch, so a call with any other
            // extraData leaves the page able to load on a later call.
            if (isInitialized)
            {
                return;
            }

            base.InitializePage(extraData);

            // These three values are read again inside each service call, so they must be set
            // before the chain starts.
            if (extraData is NavigateToDocumentsUploadDownload uploadDownloadData)
            {
                Authentication = uploadDownloadData.Authentication;
                RelatedTo = uploadDownloadData.RelatedTo;
                ParentId = uploadDownloadData.ParentId;
                // The token is checked at the start of each load step. When cancellation is
                // requested, a step skips its service call and runs its continuation directly, so
                // the chain still reaches IsLoading = false.
                CancellationToken cancellationToken = LoadingLock.AcquireLock(this);
                IsLoading = true;

                // Types come first because UpdateFileStructure hands DocumentTypes to the root
                // node it builds; the configuration is fetched last.
                LoadDocumentTypes(cancellationToken, (docTypes) =>
                {
                    // Puts a synthetic entry with an empty Guid as Id at index 0, so it is always
                    // the first choice. If the types step was cancelled, docTypes is the empty
                    // list and this entry becomes the only one.
                    docTypes.Insert(0, new DocumentTypeDto
                    {
                        Name = DocumentsView.OtherDocType,
                        RetentionPeriod = -1,
                        Id = Guid.Empty
                    });
                    DocumentTypes = docTypes.ToObservableCollection();
                    LoadDocuments(
                        cancellationToken, () =>
                        {
                            LoadConfiguration(cancellationToken, () =>
                                                                 {
                                                                     IsLoading = false;
                                                                 });
                        });
                });
                // Set right after the chain is started, not when it finishes, so a second
                // InitializePage during loading also returns early.
                isInitialized = true;
            }
        }

        /// <summary>
        /// Loads the document types and hands them to okAction; when the token is cancelled,
        /// okAction gets an empty list and no service call is made.
        /// </summary>
        private void LoadDocumentTypes(CancellationToken cancellationToken, Action<List<DocumentTypeDto>> okAction)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                okAction(new List<DocumentTypeDto>());
                return;
            }

            DocumentService(
                service =>
                {
                    // Captured before the call, so EvaluateFault sees the credentials that were
                    // actually sent, even if Authentication is replaced before the callback runs.
                    TpAuthentication authentication = Authentication;
                    service.BeginGetDocumentTypes(
                        authentication, async =>
                                        {
                                            TpFault? fault = null;
                                            List<DocumentTypeDto>? documentTypes = null;
                                            // The End call runs inside SecuredWebCall; its bool
                                            // result and the out fault together decide the outcome
                                            // in EvaluateFault, and the list comes back through
                                            // the captured local.
                                            bool success = SecuredWebCall(
                                                service, () =>
                                                         {
                                                             documentTypes = service.EndGetDocumentTypes(out fault, async);
                                                         });
                                            
                                            // On failure EvaluateFault receives a command that
                                            // reruns this step with the same token and
                                            // continuation; okAction runs only when EvaluateFault
                                            // returns true.
                                            if (EvaluateFault(success, fault, new DynamicCommand((x) => LoadDocumentTypes(cancellationToken, okAction)), authentication))
                                            {
                                                okAction(documentTypes);
                                            }
                                        }, null);
                });
        }

        /// <summary>
        /// Same shape as LoadDocumentTypes, but the result is stored in the configuration field and
        /// the continuation takes no argument.
        /// </summary>
        private void LoadConfiguration(CancellationToken cancellationToken, Action okAction)
        {
            if (cancellationToken.IsCancellationRequested)
            {
                okAction();
                return;
            }

            ConfigurationService(
                service =>
                {
                    var authentication = Authentication;
                    service.BeginLoadDocumentStoreConfiguration(
                        authentication, async =>
                                        {
                                            TpFault fault2 = null;
                                            var success2 = SecuredWebCall(
                                                service, () =>
                                                         {
                                                             // Writing the field directly means each later
                                                             // successful load replaces the limit that both
                                                             // upload paths check.
                                                             configuration = service.EndLoadDocumentStoreConfiguration(out fault2, async);
                                                         });
                                            
                                            if (EvaluateFault(success2, fault2, new DynamicCommand((x) => LoadConfiguration(cancellationToken, okAction)), authentication))
                                            {
                                                okAction();
                                            }
                                        }, null);
                });
        }

        /// <summary>
        /// Like the other loads, a failure offers a retry command that runs this step again with
        /// the same continuation. It continues only when the call succeeded and returned a
        /// non-null list.
        /// </summary>
        private void LoadDocuments(CancellationToken cancellationToken, Action okAction)
        {
            // On cancellation FileStructure is left untouched, but the continuation still runs so
            // the rest of the chain can finish.
            if (cancellationToken.IsCancellationRequested)
            {
                okAction();
                return;
            }
            DocumentService(
                s =>
                {
                    s.BeginListDocuments(
                        Authentication, RelatedTo, ParentId, async =>
                                                             {
                                                                 TpFault fault = null;
                                                                 List<FileSystemEntryDto>? fileEntries = null;
                                                                 var success = SecuredWebCall(
                                                                     s, () =>
                                                                        {
                                                                            fileEntries = s.EndListDocuments(out fault, async);
                                                                        });

                                                                 if (EvaluateFault(success, fault, new DynamicCommand((x) => LoadDocuments(cancellationToken, okAction)), Authentication) && fileEntries is not null)
                                                                 {
                                                                     // Rebuilds the whole tree from the returned flat
                                                                     // list; the previous FileStructure collection is
                                                                     // replaced rather than merged.
                                                                     UpdateFileStructure(fileEntries);
                                                                     okAction?.Invoke();
                                                                 }
                                                             }, null);
                });
        }

        #endregion

        #region IDisposable

        public override void Dispose(bool disposing)
        {
            // Base disposal runs first, then the tree nodes, then the temp files.
            base.Dispose(disposing);
            if (FileStructure != null)
            {
                // Each top-level node is disposed and the collection is dropped, so a second
                // Dispose finds null and skips this block.
                foreach (FileStructureViewModel file in FileStructure)
                {
                    file.Dispose();
                }

                FileStructure = null;
            }

            // Exceptions from File.Delete are caught here, so disposal finishes even when a
            // downloaded file is still locked by the program that opened it.
            try
            {
                foreach (var tempFileToDelete in tempFilesToDelete)
                {
                    File.Delete(tempFileToDelete);
                }
            }
            catch
            {
                
            }
        }

        #endregion

        #region IViewModel

        /// <summary>
        /// Passed to every service call as the record the documents belong to; it is set only from
        /// the navigation payload or the update message.
        /// </summary>
        public SourceData RelatedTo { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Turns the flat entry list from the service into a tree with a single root node.
        /// </summary>
        private void UpdateFileStructure(List<FileSystemEntryDto> entries)
        {
            // The root is the entry whose Path is "/" or "\\"; if two such entries exist,
            // FirstOrDefault takes the first.
            FileSystemEntryDto rootEntry = entries.FirstOrDefault(e => e.Path == "/" || e.Path == "\\");
            // Without a root the tree becomes an empty collection, even if other entries arrived.
            if (rootEntry == null)
            {
                FileStructure = new();
                return;
            }

            ObservableCollection<FileStructureViewModel> rootCollection = new();
            // The root is the only node built directly here; every other node is created through
            // AddFileStructure on it.
            FileStructureViewModel rootFileStructure = new(Authentication, rootEntry, DocumentTypes) { IsRoot = true };
            rootCollection.Add(rootFileStructure);
            // Removes the root from the list so the loop below doesn't add it under itself; this
            // changes the list that LoadDocuments received.
            entries.Remove(rootEntry);
            foreach (FileSystemEntryDto entry in entries)
            {
                // Each remaining entry is handed to the root to place, in the order the service
                // returned them.
                rootFileStructure.AddFileStructure(entry);
            }

            // After this line FileStructure always holds exactly one node.
            FileStructure = new(){rootFileStructure};
        }

        /// <summary>
        /// Persists a drag-and-drop move on the server first and changes the local tree only after
        /// the server accepted it.
        /// </summary>
        public void MoveFileStructure(FileStructureViewModel sourceFolder, FileStructureViewModel targetFolder, FileStructureViewModel draggedItem)
        {
            IsLoading = true;
            DocumentService(
                service =>
                {
                    TpAuthentication authentication = Authentication;
                    // Resends the dragged entry's own name, permissions and document type
                    // unchanged, and passes targetFolder.Entry.Id as the parent.
                    service.BeginUpdateDocumentSettings(
                        authentication,
                        RelatedTo,
                        draggedItem.Entry.Id,
                        draggedItem.Entry.Name,
                        draggedItem.Entry.AccessPermission,
                        draggedItem.Entry.ManagePermission,
                        draggedItem.Entry.DocumentTypeId,
                        targetFolder.Entry.Id,
                        ar=>
                        {
                            TpFault? fault = null;
                            var success = SecuredWebCall(
                                service, () =>
                                {
                                    service.EndUpdateDocumentSettings(out fault, ar);
                                });
                            // Loading ends before the fault check, so the flag also clears on
                            // failure.
                            IsLoading = false;

                            if (EvaluateFault(
                                    success, fault,
                                    new DynamicCommand(x => MoveFileStructure(sourceFolder, targetFolder, draggedItem)),
                                    authentication))
                            {
                                // On failure this is skipped and the dragged item stays where it
                                // was in the tree.
                                MoveNodeRecursively(sourceFolder, targetFolder, draggedItem);
                            }
                        },
                        null);
                });
        }

        /// <summary>
        /// Moves a node and its subtree between parents. Example: folder A holding x and y is
        /// dragged from S to T. A is removed from S, its Entry.Path is set to T.Path, and it is
        /// re-added to T, giving the new node A2. Then x and y are each moved from A to A2 by the
        /// same call, and finally the view model removed from S is disposed.
        /// </summary>
        internal static void MoveNodeRecursively(FileStructureViewModel recursiveSource, FileStructureViewModel recursiveTarget, FileStructureViewModel recursiveDragged)
        {
            FileStructureViewModel removed = recursiveSource.RemoveFileStructure(recursiveDragged.Entry);
            // The path is changed before AddFileStructure, so the entry already carries the
            // target's location when the target receives it.
            recursiveDragged.Entry.Path = recursiveTarget.Path;
            FileStructureViewModel res = recursiveTarget.AddFileStructure(recursiveDragged.Entry);
            // ToArray copies the children first, because each recursive call removes the child
            // from recursiveDragged while the loop is running.
            foreach (FileStructureViewModel inner in recursiveDragged.Items.ToArray())
            {
                MoveNodeRecursively(recursiveDragged, res, inner);
            }

            // Disposal comes last, after the loop has finished reading the old subtree.
            removed.Dispose(true);
        }

        /// <summary>
        /// Uploads a file from a given path into a given folder without showing a file dialog. It
        /// follows the same steps as ExecuteUploadFileCommand, but its retry reruns this method
        /// with the same folder and path.
        /// </summary>
        public void UploadToFileStructure(FileStructureViewModel structure, string file)
        {
            try
            {
                FileInfo fileInfo = new(file);
                // Converts bytes to megabytes: 5,242,880 bytes gives 5.0, which passes a limit of
                // 5; one byte more gives about 5.000001 and is rejected with the formatted
                // message.
                if (fileInfo.Length / 1024d / 1024d > configuration.MaxFileSizeMB)
                {
                    Error = string.Format(DocumentsView.MaxFileSizeExceededException, configuration.MaxFileSizeMB);
                    return;
                }

                // The whole file is read into memory and sent in one call.
                byte[] binaryFile = File.ReadAllBytes(file);
                // Set only after the checks and the read, so a rejected or unreadable file never
                // shows the loading state.
                IsLoading = true;
                DocumentService(
                    service =>
                    {
                        TpAuthentication authentication = Authentication;
                        service.BeginUploadDocument(
                            authentication, RelatedTo,
                            ParentId,
                            structure.Entry.Id,
                            Path.GetFileName(file),
                            binaryFile,
                            async =>
                            {
                                TpFault fault = null;
                                FileSystemEntryDto? fileEntry = null;
                                var success = SecuredWebCall(
                                    service, () =>
                                             {
                                                 fileEntry = service.EndUploadDocument(out fault, async);
                                             });
                                IsLoading = false;

                                if (EvaluateFault(success, fault, new DynamicCommand(x => UploadToFileStructure(structure, file)), authentication))
                                {
                                    // The returned entry is added, through Dispatch, to the folder
                                    // passed in by the caller.
                                    Dispatch(
                                        () =>
                                        {
                                            structure.AddFileStructure(fileEntry);
                                        });
                                }
                            },
                            null);
                    });
            }
            catch (Exception ex)
            {
                // Covers FileInfo, the size check and the read only; the service callback runs
                // later, so its errors are not caught here.
                Error = ex.Message;
            }
        }

        /// <summary>
        /// Replaced as a whole on each load, with the synthetic entry first; UpdateFileStructure
        /// passes it to the root node.
        /// </summary>
        public ObservableCollection<DocumentTypeDto> DocumentTypes
        {
            get => GetPropertyValue(() => DocumentTypes);
            set => this.SetPropertyValue(() => DocumentTypes, value, NotifyChangeType.Auto);
        }

        /// <summary>
        /// Holds the single root built by UpdateFileStructure, an empty collection when no root
        /// came back, and null after Dispose.
        /// </summary>
        public ObservableCollection<FileStructureViewModel> FileStructure
        {
            get => GetPropertyValue(() => FileStructure);
            set => this.SetPropertyValue(() => FileStructure, value, NotifyChangeType.Auto);
        }
        /// <summary>
        /// Passed to the list and upload calls only.
        /// </summary>
        public Guid ParentId
        {
            get => GetPropertyValue(() => ParentId);
            set => this.SetPropertyValue(() => ParentId, value, NotifyChangeType.Auto);
        }

        /// <summary>
        /// False when nothing is selected, so a true value also means SelectedFileStructure is
        /// non-null; the CanExecute handlers rely on this before dereferencing it.
        /// </summary>
        public bool IsSelected => SelectedFileStructure?.IsSelected ?? false;

        /// <summary>
        /// True only for a node that is selected and reports itself editable; a null selection
        /// gives false.
        /// </summary>
        public bool IsEditable
        {
            get
            {
                FileStructureViewModel? selectedFileStructure = SelectedFileStructure;
                if (selectedFileStructure == null)
                {
                    return false;
                }
                return selectedFileStructure.IsSelected && selectedFileStructure.IsEditable;
            }
        }

        public FileStructureViewModel? SelectedFileStructure
        {
            get => GetPropertyValue(() => SelectedFileStructure);
            set => this.SetPropertyValue(() => SelectedFileStructure, value, NotifyChangeType.Auto);
        }

        /// <summary>
        /// Permission check by string; a null Authentication yields false.
        /// </summary>
        public bool CanManage => Authentication?.Permissions.Contains("document@manage") ?? false;

        /// <summary>
        /// The message itself is not read; the selection is taken from the root's GetSelected. An
        /// empty or missing tree gives null, which makes all four CanExecute handlers return false.
        /// </summary>
        public void Handle(FileStructureSelectionChanged message)
        {
            SelectedFileStructure = FileStructure?.FirstOrDefault()?.GetSelected();
        }

        public ICommand UpdateFileCommand
        {
            get => GetPropertyValue(() => UpdateFileCommand);
            set => this.SetPropertyValue(() => UpdateFileCommand, value, NotifyChangeType.Auto);
        }

        /// <summary>
        /// Update needs a selected, editable document, not a folder. IsSelected is checked first,
        /// so the later dereference runs only when a selection exists.
        /// </summary>
        public void CanExecuteUpdateFileCommand(object? sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = IsSelected && IsEditable && SelectedFileStructure.EntryType == FileSystemEntryType.Document;
        }

        /// <summary>
        /// Sends the edited name, permissions and document type of the selected document, and
        /// replaces its entry with the one the server returns.
        /// </summary>
        public void ExecuteUpdateFileCommand(object? sender, ExecutedRoutedEventArgs eventArgs)
        {
            if (SelectedFileStructure is not { } document)
            {
                return;
            }

            IsLoading = true;

            DocumentService(
                service => 
                {
                    TpAuthentication authentication = Authentication;
                    // Passes null as the parent, where MoveFileStructure passes the target
                    // folder's Id; AccessPermission.Value and ManagePermission.Value throw if
                    // either permission is unset.
                    service.BeginUpdateDocumentSettings(
                        authentication, RelatedTo, document.Entry.Id, document.FileName, document.AccessPermission.Value, document.ManagePermission.Value, document.SelectedDocumentType.Id, null, async =>
                                                                                                                                                                                            {
                                                                                                                                                                                                TpFault fault = null;
                                                                                                                                                                                                FileSystemEntryDto? entry = null;
                                                                                                                                                                                                var success = SecuredWebCall(
                                                                                                                                                                                                    service, () =>
                                                                                                                                                                                                             {
                                                                                                                                                                                                                 entry = service.EndUpdateDocumentSettings(out fault, async);
                                                                                                                                                                                                             });
                                                                                                                                                                                            
                                                                                                                                                                                                IsLoading = false;
                                                                                                                                                                                                // The retry is UpdateFileCommand itself, so a retry
                                                                                                                                                                                                // works on whatever is selected at that moment.
                                                                                                                                                                                                if (EvaluateFault(success, fault, UpdateFileCommand, authentication))
                                                                                                                                                                                                {
                                                                                                                                                                                                    document.SetEntry(entry);
                                                                                                                                                                                                }
                                                                                                                                                                                            }, null);
                });

        }

        public ICommand UploadFileCommand
        {
            get => GetPropertyValue(() => UploadFileCommand);
            set => this.SetPropertyValue(() => UploadFileCommand, value, NotifyChangeType.Auto);
        }

        public void CanExecuteUploadFileCommand(object? sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Uploads go only into a selected, editable folder, and the user needs the
            // document@upload permission.
            eventArgs.CanExecute = IsSelected && IsEditable && SelectedFileStructure.EntryType == FileSystemEntryType.Folder && Authentication.Permissions.Contains("document@upload");
        }

        /// <summary>
        /// Asks for a PDF through an OpenFileDialogEvent, checks its size, uploads it, and adds the
        /// returned entry to the folder that was selected when the command started.
        /// </summary>
        public void ExecuteUploadFileCommand(object? sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Captured before the dialog opens, so a selection change while the dialog is open
            // doesn't redirect the upload.
            FileStructureViewModel structure = SelectedFileStructure;
            OpenFileDialogEvent filePicker = new(
                                                 string.Empty,
                                                 ".pdf",
                                                 StringHelper.Translate("{{de:Portable Document Format}{en:Portable Document File}} (*.pdf)|*.pdf"));
            // The instance returned by PublishMessage is the one whose Result and FileName are
            // read below.
            filePicker = EventAggregator.PublishMessage(filePicker);

            try
            {
                // Result != true also covers a null result, so anything other than a confirmed
                // choice ends here.
                if (filePicker.Result != true)
                {
                    return;
                }

                string path = filePicker.FileName;
                FileInfo fileInfo = new(path);
                // Same megabyte check as in UploadToFileStructure.
                if (fileInfo.Length / 1024d / 1024d > configuration.MaxFileSizeMB)
                {
                    Error = string.Format(DocumentsView.MaxFileSizeExceededException, configuration.MaxFileSizeMB);
                    return;
                }

                byte[] binaryFile = File.ReadAllBytes(path);
                IsLoading = true;

                DocumentService(
                    service =>
                    {
                        TpAuthentication authentication = Authentication;
                        service.BeginUploadDocument(authentication, RelatedTo, ParentId, structure.Entry.Id, Path.GetFileName(path), binaryFile, async =>
                                                                                                                                                  {
                                                                                                                                                      FileSystemEntryDto fileEntry = null;
                                                                                                                                                      TpFault fault = null;
                                                                                                                                                      var success = SecuredWebCall(
                                                                                                                                                          service, () =>
                                                                                                                                                                   {
                                                                                                                                                                       fileEntry = service.EndUploadDocument(out fault, async);
                                                                                                                                                                   });

                                                                                                                                                      IsLoading = false;
                                                                                                                                                      // The retry is UploadFileCommand, which opens the
                                                                                                                                                      // dialog again rather than resending the same bytes.
                                                                                                                                                      if (EvaluateFault(success, fault, UploadFileCommand, authentication))
                                                                                                                                                      {
                                                                                                                                                          Dispatch(
                                                                                                                                                              () =>
                                                                                                                                                              {
                                                                                                                                                                  structure.AddFileStructure(fileEntry);
                                                                                                                                                              });
                                                                                                                                                      }
                                                                                                                                                  }, null);
                    });
            }

            catch (Exception ex)
            {
                Error = ex.Message;
            }
        }

        public ICommand DownloadFileCommand
        {
            get => GetPropertyValue(() => DownloadFileCommand);
            set => this.SetPropertyValue(() => DownloadFileCommand, value, NotifyChangeType.Auto);
        }

        public void CanExecuteDownloadFileCommand(object? sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Download needs only a selected document and the document@access permission; unlike
            // update and delete, it doesn't require IsEditable.
            eventArgs.CanExecute = IsSelected
                                   && SelectedFileStructure.EntryType == FileSystemEntryType.Document
                                   && Authentication.Permissions.Contains("document@access");
        }

        /// <summary>
        /// Fetches the selected document, stores it in the temp folder and opens that local copy.
        /// </summary>
        public void ExecuteDownloadFileCommand(object? sender, ExecutedRoutedEventArgs eventArgs)
        {
            FileStructureViewModel selected = SelectedFileStructure;
            IsLoading = true;
            DocumentService(
                s =>
                {
                    s.BeginDownloadDocument(
                        Authentication, RelatedTo, selected.Entry.Id, async =>
                                                                       {
                                                                           TpFault fault = null;
                                                                           DocumentContentDto? download = null;
                                                                           var success = SecuredWebCall(
                                                                               s, () =>
                                                                                  {
                                                                                      download = s.EndDownloadDocument(out fault, async);
                                                                                  });

                                                                           IsLoading = false;
                                                                           // No retry command is passed, and a null download is
                                                                           // ignored without setting Error.
                                                                           if (EvaluateFault(success, fault, null, Authentication) && download is not null)
                                                                           {
                                                                               try
                                                                               {
                                                                                   // GetFileName drops any directory parts in the
                                                                                   // server's name, so the file lands directly in the
                                                                                   // temp folder.
                                                                                   string fileName = Path.GetFileName(download.Name);
                                                                                   // Forces a .pdf extension: "report.docx" becomes
                                                                                   // "report.pdf" and "scan" becomes "scan.pdf", while
                                                                                   // "a.PDF" is kept because the comparison ignores
                                                                                   // case.
                                                                                   if (!string.Equals(Path.GetExtension(fileName), ".pdf", StringComparison.OrdinalIgnoreCase))
                                                                                   {
                                                                                       fileName = Path.ChangeExtension(fileName, ".pdf");
                                                                                   }

                                                                                   // The path depends only on the name, so downloading
                                                                                   // the same name again overwrites the earlier temp
                                                                                   // file.
                                                                                   string pathToStore = Path.Combine(Path.GetTempPath(), fileName);
                                                                                   File.WriteAllBytes(pathToStore, download.Content);
                                                                                   // Recorded before opening, so the file is queued for
                                                                                   // deletion even if Process.Start throws.
                                                                                   tempFilesToDelete.Add(pathToStore);
                                                                                   Process.Start(pathToStore);
                                                                               }
                                                                               catch (Exception ex)
                                                                               {
                                                                                   // Errors from writing or opening the file go to
                                                                                   // Error, because this code runs in the service
                                                                                   // callback and has no caller to throw to.
                                                                                   Error = ex.Message;
                                                                               }
                                                                           }
                                                                       }, null);
                });
        }

        public ICommand DeleteFileCommand
        {
            get => GetPropertyValue(() => DeleteFileCommand);
            set => this.SetPropertyValue(() => DeleteFileCommand, value, NotifyChangeType.Auto);
        }

        public void CanExecuteDeleteFileCommand(object? sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Same rule as update: a selected, editable document.
            eventArgs.CanExecute = IsSelected && IsEditable && SelectedFileStructure.EntryType == FileSystemEntryType.Document;
        }

        /// <summary>
        /// Asks for confirmation through a message box and deletes only on Yes; No and Cancel both
        /// leave everything as it is.
        /// </summary>
        public void ExecuteDeleteFileCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            FileStructureViewModel selected = SelectedFileStructure;
            if (EventAggregator.PublishMessage(new MessageBoxEvent(string.Format(DocumentsView.DeleteFileQuestion, selected.Name), DocumentsView.DeleteFile, MessageBoxButton.YesNoCancel, MessageBoxImage.Question)).MessageBoxResult
                == MessageBoxResult.Yes)
            {
                IsLoading = true;

                DocumentService(
                    service =>
                    {
                        TpAuthentication authentication = Authentication;
                        // Sends a one-element list holding the id of the node captured when the
                        // command started.
                        service.BeginDeleteDocuments(
                            authentication, RelatedTo,
                            new List<Guid>
                            {
                                selected.Entry.Id
                            },
                            async =>
                            {
                                TpFault faultDelete = null;
                                var success = SecuredWebCall(
                                    service, () =>
                                    {
                                        // EndDeleteDocuments returns the fault directly instead of
                                        // through an out parameter.
                                        faultDelete = service.EndDeleteDocuments(async);
                                        });
                                IsLoading = false;


                                if (EvaluateFault(success, faultDelete, DeleteFileCommand, authentication))
                                {
                                    // Removal is requested from the root node with the captured
                                    // entry; a missing or empty tree skips it.
                                    FileStructure?.FirstOrDefault()?.RemoveFileStructure(selected.Entry);
                                }
                            },
                            null);
                    });
            }
        }

        /// <summary>
        /// Reloads everything for the new context each time the message arrives. Unlike
        /// InitializePage, it has no one-time guard and leaves isInitialized unchanged.
        /// </summary>
        public void Handle(UpdateDocumentsUploadDownloadEvent message)
        {
            Authentication = message.Authentication;
            RelatedTo = message.RelatedTo;
            ParentId = message.ParentId;
            // Acquires a fresh token for this chain, the same way InitializePage does.
            CancellationToken cancellationToken = LoadingLock.AcquireLock(this);
            IsLoading = true;
            LoadDocumentTypes(
                cancellationToken, (docTypes) =>
                {
                    // Same synthetic first entry as in InitializePage, so both load paths give
                    // DocumentTypes the same shape.
                    docTypes.Insert(0, new DocumentTypeDto
                    {
                        Name = DocumentsView.OtherDocType,
                        RetentionPeriod = -1,
                        Id = Guid.Empty
                    });
                    DocumentTypes = docTypes.ToObservableCollection();
                    LoadDocuments(
                        cancellationToken, () =>
                        {
                            LoadConfiguration(
                                cancellationToken,
                                () =>
                                {
                                    IsLoading = false;
                                });
                        });
                });
        }

        #endregion
    }
}
