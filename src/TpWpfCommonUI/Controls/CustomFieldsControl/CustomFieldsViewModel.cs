/*
 * Wraps a list of custom fields as a view model whose string indexer gets and sets field values by
 * name, with a custom type description provider attached to the class. Setting a value through the
 * indexer raises the field-changed event first and then a property change named after the field.
 */
namespace TellaLin.Wpf.Common.UI.Controls.CustomFieldsControl
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using TellaLin.Core.Services.CustomFieldService;
    using TellaLin.MVVM.ViewModels;
    using TellaLin.MVVM.Controller;

    [TypeDescriptionProvider(typeof(CustomFieldTypeDescriptionProvider))]
    public class CustomFieldsViewModel : ViewModelBase, ICustomFields
    {
        public CustomFieldsViewModel(List<ICustomField> customFields)
            : base(Kernel.Instance.EventAggregator)
        {
            CustomFields = customFields;
        }

        public List<ICustomField> CustomFields
        {
            get;
            set;
        }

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
                // Takes the first field whose name matches exactly; an unknown name reads as null.
                var field = CustomFields.FirstOrDefault(fn => fn.Name == fieldName);

                return field == null ? null : field.Value;
            }

            set
            {
                var field = CustomFields.FirstOrDefault(fn => fn.Name == fieldName);

                if (field == null)
                {
                    // An unknown name is ignored without raising either event.
                    return;
                }

                field.Value = value;
                OnFieldChangedEvent?.Invoke(field);
                OnPropertyChanged(fieldName);
            }
        }

        public event FieldChangedEvent OnFieldChangedEvent;

        public delegate void FieldChangedEvent(ICustomField field);
    }
}
