using System;
using System.Windows.Controls;

namespace TellaLin.Wpf.Common.UI.Controls
{
    /// <summary>
    /// A user-defined field; Name is also the key used to read and write its value on
    /// CustomFieldsViewModel.
    /// </summary>
    public class CustomField
    {
        public CustomField(Guid customFieldId, string name, Type dataType, object value)
        {
            this.Name = name;
            this.DataType = dataType;
            this.Value = value;
            this.CustomFieldId = customFieldId;
        }

        public Guid CustomFieldId { get; }
        public object Value { get; set; }
        public string Name { get; }
        public Type DataType { get; }
    }
}
