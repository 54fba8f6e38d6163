/*
 * Copies another owner's field list into a new list; the indexer returns null on every read and
 * discards every write.
 */
using System.Collections.Generic;
using System.Linq;

namespace TellaLin.Core.Services.CustomFieldService
{
    [System.Serializable]
    public class CustomFieldsStub : ICustomFields
    {
        public CustomFieldsStub(ICustomFields toCopy)
        {
            CustomFields = toCopy.CustomFields.ToList();
        }

        public List<ICustomField> CustomFields { get; }

        public object this[string fieldName]
        {
            get => null;
            set { }
        }
    }
}
