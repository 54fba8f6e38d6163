/*
 * Declares a field collection, which exposes its entries as a list and as untyped values by field
 * name. It also declares a single field with an object value and metadata such as its data type,
 * editability, permission and group.
 */
using System;
using System.Collections.Generic;
using TellaLin.Enums.CustomFields;

namespace TellaLin.Core.Services.CustomFieldService
{
    public interface ICustomFields
    {
        List<ICustomField> CustomFields { get; }

        object this[string fieldName] { get; set; }
    }

    public interface ICustomField
    {
        Guid CustomFieldId { get; }

        object Value { get; set; }

        string Name { get; }

        string Description { get; }

        Type DataType { get; }

        bool IsEditable { get; }

        string AccessPermission { get; }

        string Group { get; }

        CustomFieldType CustomFieldType { get; }
    }
}
