using System.Collections.Generic;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.DocumentService.Dto;
using TellaLin.Enums.CustomFields;

namespace TellaLin.TelviLia.Controls.Controls.Documents
{
    /// <summary>Opens the document store editor for the documents related to one kind of data.</summary>
    public class NavigateToDocumentStoreEditor
    {
        public NavigateToDocumentStoreEditor(TpAuthentication authentication, SourceData relatedTo, IEnumerable<DocumentTypeDto> documentTypes)
        {
            Authentication = authentication;
            RelatedTo = relatedTo;
            DocumentTypes = documentTypes;
        }

        public TpAuthentication Authentication { get; }

        public SourceData RelatedTo { get; }

        public IEnumerable<DocumentTypeDto> DocumentTypes { get; }
    }

    /// <summary>Asks for a new folder below the given one; the dialog fills in <see cref="CreatedFolder"/>.</summary>
    public class NavigateToCreateFolder
    {
        public NavigateToCreateFolder(IEnumerable<DocumentTypeDto> documentTypes, FileSystemEntryDto parent)
        {
            DocumentTypes = documentTypes;
            Parent = parent;
        }

        public IEnumerable<DocumentTypeDto> DocumentTypes { get; }

        public FileSystemEntryDto Parent { get; }

        public FileSystemEntryDto CreatedFolder { get; set; }

        public bool DialogResult { get; set; }
    }
}
