// PrilaVia.Data mapping attributes: written from the entity classes that carry them.
using System;
using PrilaVia.Data.Repository.EntityRelation;

namespace PrilaVia.Data
{
    /// <summary>
    /// IsCascade treats True, Yes, Cascade, CascadeOne, SimpleCascade and DeleteChildren as
    /// cascading. NotSet, Undefined and DoNothing do not cascade. NotSet is the default when no
    /// value is given.
    /// </summary>
    public enum DeleteCascade { NotSet, Undefined, DoNothing, True, Yes, Cascade, CascadeOne, SimpleCascade, DeleteChildren }

    /// <summary>
    /// Inherited = true means reflection with inherit enabled also finds the table name on
    /// subclasses that declare no attribute of their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class TableAttribute : Attribute
    {
        public TableAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>A read-only mapping onto a database view.</summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public class ViewAttribute : TableAttribute
    {
        /// <summary>
        /// Because ViewAttribute derives from TableAttribute, a lookup for TableAttribute also
        /// returns it, so a view is mapped through the same Name.
        /// </summary>
        public ViewAttribute(string name) : base(name) { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyNameAttribute : Attribute
    {
        public PropertyNameAttribute(string name) { Name = name; }
        public string Name { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyLengthAttribute : Attribute
    {
        /// <summary>
        /// The length is stored exactly as given; no range is checked here.
        /// </summary>
        public PropertyLengthAttribute(int length) { Length = length; }
        public int Length { get; }
    }

    /// <summary>
    /// Required, Ignore and PrimaryKey below carry no data, so only their presence on a property is
    /// read.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoreAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute { }

    /// <summary>
    /// AllowMultiple lets one property join several unique groups.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UniqueAttribute : Attribute
    {
        public UniqueAttribute() { }
        /// <summary>
        /// A null or absent group leaves Group null.
        /// </summary>
        public UniqueAttribute(string group) { Group = group; }
        /// <summary>
        /// The int is turned into text, so Unique(1) and Unique("1") name the same group.
        /// </summary>
        public UniqueAttribute(int group) { Group = group.ToString(); }
        public string Group { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ForeignKeyAttribute : Attribute
    {
        public ForeignKeyAttribute(Type foreignType) { ForeignType = foreignType; }
        /// <summary>
        /// Passing a reference replaces the "Id" default, and this happens even when the reference
        /// is null.
        /// </summary>
        public ForeignKeyAttribute(Type foreignType, string reference, DeleteCascade delete = DeleteCascade.NotSet)
        {
            ForeignType = foreignType; Reference = reference; Delete = delete;
        }
        /// <summary>
        /// This form names the table by string and leaves ForeignType null. Delete stays NotSet and
        /// can still be set with a named argument.
        /// </summary>
        public ForeignKeyAttribute(string table, string reference) { Table = table; Reference = reference; }

        public Type ForeignType { get; }
        public string Table { get; }
        public string Reference { get; set; } = "Id";
        public DeleteCascade Delete { get; set; }
        /// <summary>
        /// Returns the same value as ForeignType.
        /// </summary>
        public Type GetForeignType() { return ForeignType; }
        public bool IsCascade => Delete == DeleteCascade.True || Delete == DeleteCascade.Yes || Delete == DeleteCascade.Cascade
                                 || Delete == DeleteCascade.CascadeOne || Delete == DeleteCascade.SimpleCascade || Delete == DeleteCascade.DeleteChildren;
    }

    /// <summary>A list property filled from the rows of <see cref="ChildType"/> whose <see cref="ForeignProperty"/> holds this object's key.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class OneToManyAttribute : Attribute
    {
        /// <summary>
        /// The default mode is OrmType.Select unless another is given.
        /// </summary>
        public OneToManyAttribute(Type childType, string foreignProperty, OrmType ormType = OrmType.Select)
        {
            ChildType = childType; ForeignProperty = foreignProperty; OrmType = ormType;
        }
        public Type ChildType { get; }
        public string ForeignProperty { get; }
        public OrmType OrmType { get; }
    }

    /// <summary>An object property loaded through the foreign key column named by the class's PropertyName (BindPropertyTo).</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class BindPropertyToAttribute : Attribute
    {
        /// <summary>
        /// The default mode is OrmType.OneToOne, unlike OneToMany, which defaults to Select.
        /// </summary>
        public BindPropertyToAttribute(Type type, OrmType ormType = OrmType.OneToOne) { Type = type; OrmType = ormType; }
        public Type Type { get; }
        public OrmType OrmType { get; }
    }

    /// <summary>A list property kept in a link table (LinkBridge) between the owner and <see cref="LinkedType"/>.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GeneralLinkAttribute : Attribute
    {
        /// <summary>
        /// The parameterless form leaves LinkedType null.
        /// </summary>
        public GeneralLinkAttribute() { }
        public GeneralLinkAttribute(Type linkedType) { LinkedType = linkedType; }
        public Type LinkedType { get; }
    }

    /// <summary>A read-only value taken from <see cref="Type"/>.<see cref="Display"/> where its <see cref="Key"/> equals this object's <see cref="Local"/>.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class VirtualLinkAttribute : Attribute
    {
        public VirtualLinkAttribute(Type type, string display, string key, string local)
        {
            Type = type; Display = display; Key = key; Local = local;
        }
        public Type Type { get; }
        public string Display { get; }
        public string Key { get; }
        public string Local { get; }
    }

    /// <summary>
    /// WeakReferenced and StaticData are class markers with no data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WeakReferencedAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public class StaticDataAttribute : Attribute { }

    /// <summary>The column is read as the given SQL expression.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SelectFunctionAttribute : Attribute
    {
        public SelectFunctionAttribute(string function) { Function = function; }
        public string Function { get; }
    }
}

namespace PrilaVia.Data.Repository.EntityRelation
{
    /// <summary>
    /// Select and OneToOne are the defaults used by OneToManyAttribute and BindPropertyToAttribute
    /// respectively.
    /// </summary>
    public enum OrmType { Select, Loop, OneToOne }
}

namespace PrilaVia.Data.Projection.Attributes
{
    using System;

    /// <summary>The property is read from <see cref="Property"/> of <see cref="Type"/>.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ProjectOntoPropertyAttribute : Attribute
    {
        /// <summary>
        /// Type and Property are stored as given; whether that property exists is not checked here.
        /// </summary>
        public ProjectOntoPropertyAttribute(Type type, string property) { Type = type; Property = property; }
        public Type Type { get; }
        public string Property { get; }
    }

    /// <summary>
    /// GroupBy, Min and Max are property markers with no data; only their presence counts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GroupByAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class MinAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Property)]
    public class MaxAttribute : Attribute { }
}
