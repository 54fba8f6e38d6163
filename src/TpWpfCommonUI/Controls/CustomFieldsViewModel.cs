/*
 * Exposes a list of custom fields to a view model by name through a string indexer. A read returns
 * the value of the first field whose name matches. A write sets that field's value, then raises
 * the field-changed event and a property-changed notification under the same name.
 */
using System.Collections.Generic;
using System.Linq;
using TellaLin.Core.Services.CustomFieldService;
using TellaLin.Metro.Wpf.ViewModel;

namespace TellaLin.Wpf.Common.UI.Controls
{
    [System.ComponentModel.TypeDescriptionProvider(typeof(CustomFieldTypeDescriptionProvider))]
    public class CustomFieldsViewModel : ViewModelBase, ICustomFields
    {


        #region Event

        public delegate void FieldChangedEvent(ICustomField field);
        public event FieldChangedEvent OnFieldChangedEvent;

        #endregion


        #region Constructor

        /// <summary>
        /// Keeps the caller's list reference, so later additions or removals made through that list
        /// show up in name lookups.
        /// </summary>
        public CustomFieldsViewModel(List<ICustomField> customFields) : base(null)
        {
            CustomFields = customFields;
        }

        #endregion


        #region Properties

        public List<ICustomField> CustomFields { get; set; }

        #endregion


        #region Methods

        public override void Initialize()
        {

        }


        public override void InitializePage(object extraData)
        {

        }

        public object this[string fieldName]
        {
            get
            {
                // Yields null for an unknown name or a field with a null value. If names repeat,
                // only the first match is used.
                var customField = (from fn in CustomFields where fn.Name == fieldName select fn).FirstOrDefault();
                return customField?.Value;
            }
            set
            {
                var customField = (from fn in CustomFields where fn.Name == fieldName select fn).FirstOrDefault();
                // A write to an unknown name is ignored and raises no notifications.
                if (customField == null) return;
                customField.Value = value;
                OnFieldChangedEvent?.Invoke(customField);
                OnPropertyChanged(fieldName);
            }
        }

        #endregion
    }
}
