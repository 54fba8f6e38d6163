/*
 * A view model for a folder tree in a document store that belongs to one related record.
 * InitializePage takes authentication, the related record and the document types from a navigation
 * message, then lists the folders through the document service and builds a tree under a single
 * root node. Update, create, delete and drag-move each set IsLoading, call an asynchronous
 * Begin/End service pair, and on success either patch the tree in memory or reload it. Selection
 * arrives as FileStructureSelectionChanged messages and is stored in SelectedFileStructure, which
 * IsSelected, IsEditable and the command availability all read.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.DocumentService;
using TellaLin.Enums.CustomFields;
using TellaLin.MVVM.Commands;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Wpf.Common.UI.Configuration;
using TellaLin.Wpf.Common.UI.Controls.Documents;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Events;
using TellaLin.Wpf.Common.UI.Resources;
using IDocumentService = TellaLin.Core.Wcf.Client.DocumentService.IDocumentService;

namespace TellaLin.TelviLia.Controls.Controls.Documents
{

    public class DocumentStoreEditorViewModel : TpViewModelBase, IHandleMessage<FileStructureSelectionChanged>
    {
        /// <summary>
        /// This factory runs on every read of DocumentService, so the service delegate is fetched
        /// each time it is used, not once at construction.
        /// </summary>
        readonly Func<DocumentServiceDelegate> documentService;

        // used for xaml designer
        public DocumentStoreEditorViewModel() : this(null)
        {
        }

        public DocumentStoreEditorViewModel(Func<DocumentServiceDelegate> documentServiceFunc)
            : base(null, null, null)
        {
            // With no factory given, the lambda resolves the delegate from the IoC kernel on each
            // call, not when the view model is created.
            documentService = documentServiceFunc ?? (() => IoC.Kernel.Get<DocumentServiceDelegate>());
            // Initialize is sealed and runs here, so the commands exist before InitializePage or
            // any binding uses them.
            Initialize();
        }

        /// <summary>
        /// The delegate returned here is invoked as DocumentService(callback,
        /// ClientSetting.Instance), and each command passes its Begin call as that callback.
        /// </summary>
        public DocumentServiceDelegate DocumentService => documentService();

        /// <summary>
        /// Each read returns a new instance built through the parameterless constructor.
        /// </summary>
        public static DocumentStoreEditorViewModel Create => new DocumentStoreEditorViewModel();

        #region View Initialization

        public override sealed void Initialize()
        {
            base.Initialize();

            UpdateFolderCommand = RegisterCommand(ExecuteUpdateFolderCommand, CanExecuteUpdateFolderCommand);
            CreateFolderCommand = RegisterCommand(ExecuteCreateFolderCommand, CanExecuteCreateFolderCommand);
            DeleteFolderCommand = RegisterCommand(ExecuteDeleteFolderCommand, CanExecuteDeleteFolderCommand);

            // Links the three commands to SelectedFileStructure, so their availability is
            // re-checked when the selection changes.
            AddPropertyChangedNotification(() => SelectedFileStructure, CreateFolderCommand, DeleteFolderCommand, UpdateFolderCommand);
            // IsSelected and IsEditable are computed from SelectedFileStructure and have no
            // setters, so their change notifications are tied to it here.
            AddPropertyChangedNotification(() => SelectedFileStructure, () => IsSelected, () => IsEditable);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            
            // Any other extraData leaves Authentication, RelatedTo, DocumentTypes and the tree
            // unset, and nothing is loaded.
            if (extraData is NavigateToDocumentStoreEditor navigation)
            {
                Authentication = navigation.Authentication;
                RelatedTo = navigation.RelatedTo;

                var selectableDocTypes = navigation.DocumentTypes.ToObservableCollection();
                // A placeholder type with Guid.Empty as its id and a retention period of -1 goes
                // at index 0, so it is the first choice in the list.
                selectableDocTypes.Insert(0, new DocumentTypeDto { Name = Wpf.Common.UI.Resources.DocumentsView.OtherDocType, RetentionPeriod = -1, Id = Guid.Empty });

                DocumentTypes = selectableDocTypes;

                // DocumentTypes must be assigned before this call, because UpdateFileStructure
                // passes it to the root node it creates.
                LoadFolder(UpdateFileStructure);
            }
        }

        public override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // NOTE: This has to be done explizit in dispose, as we need recoursive dispose methode call
            if (FileStructure == null)
                return;
            foreach (FileStructureViewModel fileStructureViewModel in FileStructure)
                fileStructureViewModel.Dispose();
            // Setting the tree to null means a second Dispose call returns at the null check
            // instead of disposing the nodes again.
            FileStructure = null;
        }

        #endregion

        /// <summary>
        /// Set only in InitializePage and passed to every service call as the record the folders
        /// belong to.
        /// </summary>
        public SourceData RelatedTo { get; private set; }

        #region FileSytemStructure

        /// <summary>
        /// Sets IsLoading, lists the folders, clears IsLoading when the call completes, and calls
        /// okAction with the list only when EvaluateFault accepts the result. The retry command
        /// given to EvaluateFault runs LoadFolder again with the same okAction.
        /// </summary>
        public void LoadFolder(Action<List<FileSystemEntryDto>> okAction)
        {
            IsLoading = true;
            void listFolder(IDocumentService service)
            {
                // Authentication is copied to a local before the call, so the completion callback
                // passes the same value to EvaluateFault even if the property changes meanwhile.
                var authentication = Authentication;
                service.BeginListFolder(authentication, RelatedTo, @async =>
                {
                    TpFault fault = null;
                    List<FileSystemEntryDto> folder = null;
                    var success = SecuredWebCall(service, () => 
                    {
                        folder = service.EndListFolder(out fault, async);
                    });

                    // Cleared before the fault check, so the busy state ends on success and on
                    // failure alike.
                    IsLoading = false;

                    // folder stays null if EndListFolder threw, and okAction receives it only when
                    // EvaluateFault returns true.
                    if (EvaluateFault(success, fault, new DynamicCommand(x => LoadFolder(okAction)), authentication))
                        okAction(folder);

                }, null);
            }
            DocumentService(listFolder, ClientSetting.Instance);
        }

        /// <summary>
        /// The root is the first entry whose path is "/" or "\\". Without one the tree becomes
        /// empty. Otherwise the root is removed from the list passed in, and each remaining entry
        /// goes to the root's AddFileStructure. For example, entries "/", "/a" and "/a/b" give a
        /// root "/" with "/a" and "/a/b" added to it. Only the first matching root is removed, so a
        /// second "/" entry would be added like any other entry.
        /// </summary>
        void UpdateFileStructure(List<FileSystemEntryDto> entries)
        {
            var root = entries.FirstOrDefault(e => e.Path == "/" || e.Path == "\\");
            if (root == null)
            {
                FileStructure = new ObservableCollection<FileStructureViewModel>();
                return;
            }

            var children = new ObservableCollection<FileStructureViewModel>();
            var fileStructure = new FileStructureViewModel(Authentication, root, DocumentTypes) { IsRoot = true };
            children.Add(fileStructure);
            entries.Remove(root);
            foreach (var entry in entries)
                fileStructure.AddFileStructure(entry);

            // The tree always has either zero top-level nodes or one, the root, which the commands
            // reach through FirstOrDefault.
            FileStructure = new ObservableCollection<FileStructureViewModel> { fileStructure };
        }

        /// <summary>
        /// Renames the dragged folder's path on the server to the target path combined with the
        /// dragged folder's name. Only after the server succeeds does the local tree change, so a
        /// failed call leaves the tree as it was.
        /// </summary>
        public void MoveFileStructure(FileStructureViewModel sourceFolder, FileStructureViewModel targetFolder, FileStructureViewModel draggedItem)
        {
            IsLoading = true;
            void renameFolder(IDocumentService service)
            {
                var authentication = Authentication;
                service.BeginRenameFolder(authentication, RelatedTo, draggedItem.Path, PathHelper.CombinePath(targetFolder.Path, draggedItem.Name), @async =>
                {
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () =>
                    {
                        fault = service.EndRenameFolder(async);
                    });

                    IsLoading = false;

                    if (EvaluateFault(success, fault, new DynamicCommand(x => MoveFileStructure(sourceFolder, targetFolder, draggedItem)), authentication))
                    {
                        // Moves one node and then its subtree. The node is removed from the
                        // source, its entry path is rewritten under the target, and it is added to
                        // the target as a new node. Because the path changes before the children
                        // move, each child's new path is built from the parent's new path.
                        void recursiveMove(FileStructureViewModel recursiveSource, FileStructureViewModel recursiveTarget, FileStructureViewModel recursiveDragged)
                        {
                            // Remove dragged item from source
                            var removed = recursiveSource.RemoveFileStructure(recursiveDragged.Entry);

                            // Update path for own FileStructure
                            recursiveDragged.Entry.Path = PathHelper.CombinePath(recursiveTarget.Path, recursiveDragged.Name);
                            
                            // add folder to target
                            var newFolder = recursiveTarget.AddFileStructure(recursiveDragged.Entry);

                            // Recursively add all subfolders to newly created folder
                            foreach (var entry in recursiveDragged.Items.ToArray())
                                recursiveMove(recursiveDragged, newFolder, entry);

                            // Dispose to get rid of WeakEvents in FileStructureViewModel
                            removed.Dispose(true);
                        }
                        recursiveMove(sourceFolder, targetFolder, draggedItem);
                    }

                }, null);
            }
            DocumentService(renameFolder, ClientSetting.Instance);
        }

        #endregion

        #region Commands

        public ObservableCollection<DocumentTypeDto> DocumentTypes
        {
            get => GetPropertyValue(() => DocumentTypes);
            set => SetPropertyValue(() => DocumentTypes, value);
        }

        /// <summary>
        /// Passed to the server with every folder update and reset to false after a successful
        /// update.
        /// </summary>
        public bool RecursiveChanges
        {
            get => GetPropertyValue(() => RecursiveChanges);
            set => SetPropertyValue(() => RecursiveChanges, value);
        }

        /// <summary>
        /// When true, an update first needs a Yes answer in a confirmation box and is passed on to
        /// the server.
        /// </summary>
        public bool IncludeFiles
        {
            get => GetPropertyValue(() => IncludeFiles);
            set => SetPropertyValue(() => IncludeFiles, value);
        }

        public ObservableCollection<FileStructureViewModel> FileStructure
        {
            get => GetPropertyValue(() => FileStructure);
            set => SetPropertyValue(() => FileStructure, value);
        }

        #region UpdateFolder Command

        public ICommand UpdateFolderCommand
        {
            get => GetPropertyValue(() => UpdateFolderCommand);
            set => SetPropertyValue(() => UpdateFolderCommand, value);
        }

        /// <summary>
        /// Update is allowed only for a selected node that is itself editable.
        /// </summary>
        public void CanExecuteUpdateFolderCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            eventArgs.CanExecute = IsEditable;
        }

        public void ExecuteUpdateFolderCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The selection is captured once, so the callback below works on this folder even if
            // the user selects another one during the call.
            var folder = SelectedFileStructure;
            if (folder == null)
                return;

            // Only Yes goes on; No or Cancel ends the command before IsLoading is set.
            if (IncludeFiles && EventAggregator.PublishMessage(new MessageBoxEvent(DocumentsView.UpdateWithFiles, DocumentsView.Update,
                    MessageBoxButton.YesNoCancel, MessageBoxImage.Question)).MessageBoxResult != MessageBoxResult.Yes)
                return;

            // ReSharper disable once PossibleNullReferenceException
            IsLoading = true;
            DocumentService(service =>
            {
                // ReSharper disable PossibleInvalidOperationException
                var authentication = Authentication;
                // AccessPermission and ManagePermission are read with .Value, so both must hold
                // values when the command runs.
                service.BeginUpdateFolderSettings(authentication, RelatedTo, folder.Path, folder.Name,
                    folder.AccessPermission.Value, folder.ManagePermission.Value, folder.SelectedDocumentType.Id,
                    RecursiveChanges, IncludeFiles, @async =>
                    {
                        TpFault fault = null;
                        var success = SecuredWebCall(service, () =>
                        {
                            fault = service.EndUpdateFolderSettings(async);
                        });

                        IsLoading = false;

                        // The command itself is passed as the retry action for EvaluateFault.
                        if (EvaluateFault(success, fault, UpdateFolderCommand, authentication))
                        {
                            // The folder captured before the call is used here, so a selection
                            // change during the call does not affect the reload decision.
                            var segments = PathHelper.SplitPath(folder.Path);
                            // A reload is needed when children were changed recursively, or when
                            // the last path segment no longer equals the folder's Name, which
                            // means the folder was renamed and every descendant path is stale.
                            // Otherwise the in-memory tree already matches the server.
                            if ((RecursiveChanges || (segments.Length > 0 && !segments.Last().Equals(folder.Name))))
                            {
                                // The selection is cleared first, so no command keeps pointing at
                                // a node that is disposed on the next line.
                                SelectedFileStructure = null;

                                FileStructure.ForEach(f => f.Dispose(true));
                                LoadFolder(UpdateFileStructure);
                            }

                            // reset after save
                            RecursiveChanges = IncludeFiles = false;
                        }
                    }, null);
                // ReSharper restore PossibleInvalidOperationException

            }, ClientSetting.Instance);
        }

        #endregion UpdateFolder Command

        #region CreateFolder Command

        public ICommand CreateFolderCommand
        {
            get => GetPropertyValue(() => CreateFolderCommand);
            set => SetPropertyValue(() => CreateFolderCommand, value);
        }

        public void CanExecuteCreateFolderCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // Create needs only some selected node, the root included, and does not check
            // IsEditable.
            var selected = FileStructure?.FirstOrDefault()?.GetSelected();
            eventArgs.CanExecute = selected != null;
        }

        public void ExecuteCreateFolderCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            var selected = FileStructure?.FirstOrDefault()?.GetSelected();
            if (selected == null)
                return;

            // Opens the create dialog for the selected folder and returns its result. A false
            // DialogResult ends the command.
            var navigateToCreateFolder = EventAggregator.PublishMessage(new NavigateToCreateFolder(DocumentTypes, selected.Entry));

            if (!navigateToCreateFolder.DialogResult)
                return;

            var entry = navigateToCreateFolder.CreatedFolder;
            // The parent path is captured now, because the service call completes later.
            var path = selected.Path;

            IsLoading = true;
            DocumentService(service =>
            {
                var authentication = Authentication;
                service.BeginCreateFolder(authentication, RelatedTo, PathHelper.CombinePath(path, entry.Name), entry.AccessPermission,
                    entry.ManagePermission, entry.DocumentTypeId, @async =>
                    {
                        TpFault fault = null;
                        var success = SecuredWebCall(service, () =>
                        {
                            // The server's returned entry replaces the dialog's entry, so the new
                            // node carries what the server stored.
                            entry = service.EndCreateFolder(out fault, async);
                        });

                        IsLoading = false;

                        if (EvaluateFault(success, fault, CreateFolderCommand, authentication))
                        {
                            // The new node and its parent are both expanded, so the created folder
                            // is visible right away.
                            selected.AddFileStructure(entry).IsExpanded = true;
                            selected.IsExpanded = true;
                        }
                    }, null);

            }, ClientSetting.Instance);
        }

        #endregion CreateFolder Command

        #region DeleteFolder Command

        public ICommand DeleteFolderCommand
        {
            get => GetPropertyValue(() => DeleteFolderCommand);
            set => SetPropertyValue(() => DeleteFolderCommand, value);
        }

        public void CanExecuteDeleteFolderCommand(object sender, CanExecuteRoutedEventArgs eventArgs)
        {
            // IsSelected is false whenever SelectedFileStructure is null, so the path checks run
            // only on a non-null selection. The root path "/" or "\\" can never be deleted.
            eventArgs.CanExecute = IsEditable && IsSelected && SelectedFileStructure.Path != "/" && SelectedFileStructure.Path != "\\";
        }

        public void ExecuteDeleteFolderCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // The question shows the selected folder's name followed by a hint line. Any answer
            // but Yes ends the command.
            if (EventAggregator.PublishMessage(new MessageBoxEvent(
                    string.Format(DocumentsView.DeleteFolderQuestion, SelectedFileStructure.Name)+"\n"+DocumentsView.DeleteFolderQuestionHint, DocumentsView.DeleteFolder, MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question)).MessageBoxResult != MessageBoxResult.Yes)
                return;

            var folder = SelectedFileStructure;
            IsLoading = true;
            DocumentService(service =>
            {
                var authentication = Authentication;
                // The folder is captured before the call, so the completion callback below
                // removes the deleted node even if the selection changes in the meantime.
                service.BeginDeleteFolder(authentication, RelatedTo, folder.Path, @async =>
                {
                    TpFault fault = null;
                    var success = SecuredWebCall(service, () =>
                    {
                        fault = service.EndDeleteFolder(async);
                    });

                    IsLoading = false;

                    // Removal is requested from the root node, not from the folder's parent node.
                    if (EvaluateFault(success, fault, DeleteFolderCommand, authentication))
                        FileStructure?.FirstOrDefault()?.RemoveFileStructure(folder.Entry);
                    
                }, null);

            }, ClientSetting.Instance);
        }

        #endregion DeleteFolder Command

        /// <summary>
        /// Both properties are false when nothing is selected. IsEditable also needs the node's own
        /// IsEditable flag.
        /// </summary>
        public bool IsSelected => SelectedFileStructure?.IsSelected ?? false;
        public bool IsEditable => (SelectedFileStructure?.IsSelected ?? false) && SelectedFileStructure.IsEditable;

        public FileStructureViewModel SelectedFileStructure
        {
            get => GetPropertyValue(() => SelectedFileStructure);
            set => SetPropertyValue(() => SelectedFileStructure, value);
        }
        
        #endregion

        /// <summary>
        /// The message contents are not read. The selection is taken from the root's GetSelected
        /// instead, and it is null when no tree has been loaded.
        /// </summary>
        public void Handle(FileStructureSelectionChanged message)
        {
            SelectedFileStructure = FileStructure?.FirstOrDefault()?.GetSelected();
        }
    }
}
