using System.Collections.Generic;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Enums.CustomFields;
using TellaLin.MVVM;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    /// <summary>
    /// DTO class for <see cref="EditCustomFieldsRelatedToItemsDialogViewModel"/>
    /// </summary>
    public class NavigateToCustomFieldsEditor
    {
        /// <summary>
        /// Create new NavigateToCustomFieldsEditor dto class
        /// </summary>
        /// <param name="relatedTo">Entity type, custom fields will be assigned to</param>
        /// <param name="customFields">The list of <see cref="CustomFieldDto"/> object to edit</param>
        public NavigateToCustomFieldsEditor(SourceData relatedTo, IEnumerable<CustomFieldDto> customFields)
        {
            // The sequence is kept as given, without copying or null checks, so a lazy query is
            // enumerated again by each reader.
            this.CustomFields = customFields;
            // RelatedTo decides which entity type the edited fields are assigned to.
            this.RelatedTo = relatedTo;
        }

        /// <summary>
        /// Gets the entity type, custom fields will be assigned to
        /// </summary>
        public SourceData RelatedTo { get; }

        /// <summary>
        /// Gets the list of <see cref="CustomFieldDto"/> object to edit
        /// </summary>
        public IEnumerable<CustomFieldDto> CustomFields { get; }
    }
}
