/*
 * Gathers the settings for a new folder without calling a service. InitializePage keeps the
 * navigation message, offers its document types, and presets the parent's document type and
 * permissions. Validation requires only a name. OK stores the new FileSystemEntryDto on that same
 * message object, so the caller can read it once the dialog closes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.TelviLia.Controls.Controls.Documents;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Wpf.Common.UI.Resources;

namespace TellaLin.TelviLia.Controls.ViewModels
{
    /// <summary>Asks for the name, document type and permissions of a new folder; the parent's permissions are the default.</summary>
    public class CreateFolderViewModel : TpViewModelBase
    {
        /// <summary>
        /// Kept so that OK can write CreatedFolder back onto the object the caller passed in; it is
        /// null when the page is opened with any other data.
        /// </summary>
        private NavigateToCreateFolder navigation;

        public CreateFolderViewModel() : base(null, null, null)
        {
        }

        public string FolderName
        {
            get => GetPropertyValue(() => FolderName);
            set => SetPropertyValue(() => FolderName, value);
        }

        public string AccessPermission
        {
            get => GetPropertyValue(() => AccessPermission);
            set => SetPropertyValue(() => AccessPermission, value);
        }

        public string ManagePermission
        {
            get => GetPropertyValue(() => ManagePermission);
            set => SetPropertyValue(() => ManagePermission, value);
        }

        public List<DocumentTypeDto> DocumentTypes
        {
            get => GetPropertyValue(() => DocumentTypes);
            set => SetPropertyValue(() => DocumentTypes, value);
        }

        public DocumentTypeDto SelectedDocumentType
        {
            get => GetPropertyValue(() => SelectedDocumentType);
            set => SetPropertyValue(() => SelectedDocumentType, value);
        }

        public override void InitializePage(object extraData)
        {
            base.InitializePage(extraData);
            navigation = extraData as NavigateToCreateFolder;
            if (navigation != null)
            {
                DocumentTypes = navigation.DocumentTypes.ToList();
                // The parent's document type is preselected. With no parent, or when its type is
                // not in the list, the first type is used, and with an empty list the selection is
                // null.
                SelectedDocumentType = DocumentTypes.FirstOrDefault(t => t.Id == navigation.Parent?.DocumentTypeId) ?? DocumentTypes.FirstOrDefault();
                // Without a parent, both permissions start as null.
                AccessPermission = navigation.Parent?.AccessPermission;
                ManagePermission = navigation.Parent?.ManagePermission;
            }
        }

        public override Dictionary<string, string> ValidateViewModel()
        {
            var errors = base.ValidateViewModel();
            if (string.IsNullOrWhiteSpace(FolderName))
            {
                errors.Add(nameof(FolderName), string.Format(CoreStrings.MandatoryField, nameof(FolderName)));
            }

            return errors;
        }

        public override void ExecuteOkDialogCommand(object sender, ExecutedRoutedEventArgs eventArgs)
        {
            // Requires InitializePage to have received a NavigateToCreateFolder. The name is
            // trimmed, ParentId is null when there is no parent, and DocumentTypeId is Guid.Empty
            // when no type is selected.
            navigation.CreatedFolder = new FileSystemEntryDto
            {
                Name = FolderName.Trim(),
                ParentId = navigation.Parent?.Id,
                AccessPermission = AccessPermission,
                ManagePermission = ManagePermission,
                DocumentTypeId = SelectedDocumentType?.Id ?? System.Guid.Empty
            };
            // CreatedFolder is set before the base close, so the result is already on the message
            // when the dialog returns.
            base.ExecuteOkDialogCommand(sender, eventArgs);
        }
    }
}
