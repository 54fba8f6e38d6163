// PrilaVia.Data change tracking: the fields of one stored object and the objects a mapper touched.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaVia.Data.Fields;

namespace PrilaVia.Data
{
    /// <summary>One stored value and whether it is new, changed or deleted.</summary>
    public interface IModification
    {
        /// <summary>
        /// PropertyName and Value are read-only through this interface, while Type and the three
        /// state flags can be changed by the mapper.
        /// </summary>
        string PropertyName { get; }
        object Value { get; }
        Type Type { get; set; }
        bool IsModified { get; set; }
        bool IsDeleted { get; set; }
        bool IsNew { get; set; }
        bool IsForeignKey { get; }
    }
}

namespace PrilaVia.Data.Fields
{
    using PrilaVia.Data.Internal;

    /// <summary>
    /// A field pairs its current Value with OldValue. IsModified, IsDeleted and IsNew start false
    /// and are set by whoever tracks changes.
    /// </summary>
    public class Field : IModification
    {
        public Field(FieldDescription description, object value, object oldValue)
        {
            FieldDescription = description;
            Value = value;
            OldValue = oldValue;
            // Type starts as the mapped property type but stays settable, so it can later differ
            // from the metadata.
            Type = description.MetaInfo.PropertyType;
        }

        public FieldDescription FieldDescription { get; }
        public string PropertyName => FieldDescription.MetaInfo.PropertyName;
        public object Value { get; set; }
        public object OldValue { get; set; }
        public Type Type { get; set; }
        public bool IsModified { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsNew { get; set; }
        /// <summary>
        /// IsForeignKey is read from the metadata on every access, so it follows the description
        /// rather than a stored copy.
        /// </summary>
        public bool IsForeignKey => FieldDescription.MetaInfo.IsForeignKey;
    }
}

namespace PrilaVia.Data.Internal
{
    public class CustomProperty
    {
        public PropertyMetaInfo MetaInfo { get; set; }
        public PropertyInfo PropertyInfo { get; set; }
    }

    public class FieldDescription
    {
        /// <summary>
        /// The CustomProperty is built once here, pairing the metadata with its PropertyInfo, and
        /// is shared by every read of this description.
        /// </summary>
        public FieldDescription(PropertyMetaInfo metaInfo)
        {
            MetaInfo = metaInfo;
            CustomProperty = new CustomProperty { MetaInfo = metaInfo, PropertyInfo = metaInfo.PropertyInfo };
        }

        public PropertyMetaInfo MetaInfo { get; }
        public CustomProperty CustomProperty { get; }
        public string ColumnName => MetaInfo.ColumnName;
    }

    /// <summary>The fields of an object by property name, in column order.</summary>
    public class FieldCollection : IEnumerable
    {
        /// <summary>
        /// The dictionary gives no guaranteed enumeration order, so this list keeps the order in
        /// which names were first added.
        /// </summary>
        private readonly List<string> order = new List<string>();
        private readonly Dictionary<string, IModification> fields = new Dictionary<string, IModification>();

        public bool Contains(string name) => fields.ContainsKey(name);
        public int Count => order.Count;

        /// <summary>
        /// Adding an existing name replaces its field but keeps its first position. For example,
        /// adding A, B, then A again enumerates A (now the new field) followed by B, and Count
        /// stays 2.
        /// </summary>
        public void Add(string name, IModification field)
        {
            if (!fields.ContainsKey(name)) order.Add(name);
            fields[name] = field;
        }

        public IModification this[string name]
        {
            // An unknown name yields null rather than throwing, so callers must check for null.
            get => fields.TryGetValue(name, out var f) ? f : null;
            set => Add(name, value);
        }

        /// <summary>
        /// Enumerates the fields, not the names, in insertion order; Persister.Insert depends on
        /// this order to build matching column and parameter lists.
        /// </summary>
        public IEnumerator GetEnumerator() => order.Select(n => fields[n]).GetEnumerator();
    }

    public class PersistentProperties
    {
        public FieldCollection FieldProperties { get; } = new FieldCollection();
        public object Key { get; set; }
        /// <summary>
        /// Update writes KeyColumn and Key into its WHERE clause, so both must be set before an
        /// update.
        /// </summary>
        public string KeyColumn { get; set; }
    }

    /// <summary>The stored state of one object: its type, key, fields and whether it is new, changed or deleted.</summary>
    public class PersistentObject
    {
        public PersistentObject(Type objectType, object id)
        {
            ObjectType = objectType;
            Id = id;
        }

        /// <summary>
        /// The copy adds the same field objects, so a change made to a field through either object
        /// shows in both. Only the key and key column are copied besides the fields; IsNew,
        /// IsModified and IsDeleted start false on the copy.
        /// </summary>
        public PersistentObject(PersistentObject other) : this(other.ObjectType, other.Id)
        {
            foreach (IModification f in other.Properties.FieldProperties) Properties.FieldProperties.Add(f.PropertyName, f);
            Properties.Key = other.Properties.Key;
            Properties.KeyColumn = other.Properties.KeyColumn;
        }

        public Type ObjectType { get; }
        public object Id { get; }
        public bool IsNew { get; set; }
        public bool IsModified { get; set; }
        public bool IsDeleted { get; set; }
        public PersistentProperties Properties { get; } = new PersistentProperties();
    }

    public class ConstraintSaveEntry
    {
        /// <summary>
        /// Po holds the stored state and Vo holds the object it was taken from.
        /// </summary>
        public PersistentObject Po { get; set; }
        public object Vo { get; set; }
    }

    public class ConstraintSaveList
    {
        public List<ConstraintSaveEntry> InnerList { get; } = new List<ConstraintSaveEntry>();
    }

    /// <summary>The objects saved or deleted through a mapper since its transaction began.</summary>
    public class ObjectHash
    {
        /// <summary>
        /// Entries go into a list, so adding the same object twice keeps both entries.
        /// </summary>
        private ConstraintSaveList objectHash = new ConstraintSaveList();

        public void Add(PersistentObject po, object vo) => objectHash.InnerList.Add(new ConstraintSaveEntry { Po = po, Vo = vo });
        /// <summary>
        /// Clear swaps in a new list instead of emptying the old one, so an InnerList already
        /// handed out elsewhere keeps its entries.
        /// </summary>
        public void Clear() => objectHash = new ConstraintSaveList();
    }
}
