using System;
using System.Collections.ObjectModel;
using System.Linq;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Enums.Documents;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Entities;

namespace TellaLin.Wpf.Common.UI.Controls.Documents
{
    /// <summary>
    /// A folder or document of the document store tree. A folder's Path is its own path; a
    /// document's Path is the path of the folder holding it.
    /// </summary>
    public class FileStructureViewModel : TpViewModelBase
    {
        public FileStructureViewModel(TpAuthentication authentication, FileSystemEntryDto entry, ObservableCollection<DocumentTypeDto> documentTypes)
            : base(null, null, null)
        {
            Authentication = authentication;
            DocumentTypes = documentTypes;
            Items = new ObservableCollection<FileStructureViewModel>();
            SetEntry(entry);
        }

        public ObservableCollection<DocumentTypeDto> DocumentTypes { get; }

        public ObservableCollection<FileStructureViewModel> Items { get; }

        public bool IsRoot { get; set; }

        public FileSystemEntryDto Entry
        {
            get => GetPropertyValue(() => Entry);
            private set => SetPropertyValue(() => Entry, value);
        }

        public string Path => Entry.Path;

        public string Name => Entry.Name;

        public FileSystemEntryType EntryType => Entry.EntryType;

        /// <summary>The name a document gets when its settings are saved.</summary>
        public string FileName
        {
            get => GetPropertyValue(() => FileName);
            set => SetPropertyValue(() => FileName, value);
        }

        public Resource<string> AccessPermission
        {
            get => GetPropertyValue(() => AccessPermission);
            set => SetPropertyValue(() => AccessPermission, value);
        }

        public Resource<string> ManagePermission
        {
            get => GetPropertyValue(() => ManagePermission);
            set => SetPropertyValue(() => ManagePermission, value);
        }

        public DocumentTypeDto SelectedDocumentType
        {
            get => GetPropertyValue(() => SelectedDocumentType);
            set => SetPropertyValue(() => SelectedDocumentType, value);
        }

        public bool IsExpanded
        {
            get => GetPropertyValue(() => IsExpanded);
            set => SetPropertyValue(() => IsExpanded, value);
        }

        /// <summary>A change is published as <see cref="FileStructureSelectionChanged"/>.</summary>
        public bool IsSelected
        {
            get => GetPropertyValue(() => IsSelected);
            set
            {
                if (SetPropertyValue(() => IsSelected, value))
                {
                    EventAggregator.PublishMessage(new FileStructureSelectionChanged());
                }
            }
        }

        /// <summary>True when the entry has no manage permission or the user holds it.</summary>
        public bool IsEditable => string.IsNullOrEmpty(Entry.ManagePermission) || (Authentication?.Permissions?.Contains(Entry.ManagePermission) ?? false);

        /// <summary>Takes the entry as the server stored it.</summary>
        public void SetEntry(FileSystemEntryDto entry)
        {
            Entry = entry;
            FileName = entry.Name;
            AccessPermission = new Resource<string>(entry.AccessPermission, entry.AccessPermission);
            ManagePermission = new Resource<string>(entry.ManagePermission, entry.ManagePermission);
            SelectedDocumentType = DocumentTypes?.FirstOrDefault(t => t.Id == entry.DocumentTypeId) ?? DocumentTypes?.FirstOrDefault();
            OnPropertyChanged(nameof(Path));
            OnPropertyChanged(nameof(Name));
        }

        /// <summary>This node or the first selected node below it; null when none is selected.</summary>
        public FileStructureViewModel GetSelected()
        {
            return IsSelected ? this : Items.Select(i => i.GetSelected()).FirstOrDefault(s => s != null);
        }

        /// <summary>Adds the entry below the folder it belongs to, or below this node when that folder is not in the tree.</summary>
        public FileStructureViewModel AddFileStructure(FileSystemEntryDto entry)
        {
            var segments = PathHelper.SplitPath(entry.Path);
            var folderPath = PathHelper.CombinePath(entry.EntryType == FileSystemEntryType.Folder ? segments.Take(segments.Length - 1).ToArray() : segments);
            var node = new FileStructureViewModel(Authentication, entry, DocumentTypes);
            (FindFolder(folderPath) ?? this).Items.Add(node);
            return node;
        }

        /// <summary>Removes the node of the entry from the tree below this node; returns it, or null when it is not there.</summary>
        public FileStructureViewModel RemoveFileStructure(FileSystemEntryDto entry)
        {
            var node = Items.FirstOrDefault(i => i.Entry.Id == entry.Id);
            if (node != null)
            {
                Items.Remove(node);
                return node;
            }

            return Items.Select(i => i.RemoveFileStructure(entry)).FirstOrDefault(n => n != null);
        }

        public override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (var item in Items.ToArray())
                {
                    item.Dispose(true);
                }
            }

            base.Dispose(disposing);
        }

        private FileStructureViewModel FindFolder(string path)
        {
            if (EntryType == FileSystemEntryType.Folder && PathHelper.CombinePath(Path) == path)
            {
                return this;
            }

            return Items.Select(i => i.FindFolder(path)).FirstOrDefault(f => f != null);
        }
    }

    /// <summary>Published when a node of a document tree is selected or deselected.</summary>
    public class FileStructureSelectionChanged
    {
    }
}
