using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.CustomFieldsEditor
{
    /// <summary>
    /// Simple DTO for navigation to the editor of a single custom field
    /// </summary>
    public class NavigateToEditCustomField
    {
        /// <summary>
        /// Create a new <see cref="NavigateToEditCustomField"/>
        /// </summary>
        /// <param name="field">The <see cref="CustomFieldDto"/> of the field that will be edited</param>
        public NavigateToEditCustomField(CustomFieldDto field)
        {
            // The same instance is held, not a copy, so edits made through CustomField change the
            // caller's object even if DialogResult stays false.
            this.CustomField = field;
        }

        /// <summary>
        /// Gets the <see cref="CustomFieldDto"/> of the field that will be edited
        /// </summary>
        public CustomFieldDto CustomField { get; private set; }

        /// <summary>
        /// Gets or sets if the field wants to get saved. If its set to false,
        /// all changes will not be applied to any other field
        /// </summary>
        public bool DialogResult { get; set; }
    }
}
