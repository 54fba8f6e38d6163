// PrilaVia.Data mapping metadata read from the attributes of a mapped type.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PrilaVia.Data.Projection.Attributes;

namespace PrilaVia.Data.Internal
{
    /// <summary>How one property of a mapped type is stored.</summary>
    public class PropertyMetaInfo
    {
        public PropertyMetaInfo() { }

        /// <summary>A value of the given type stored under the given column, for hand-written parameters.</summary>
        public PropertyMetaInfo(string name, Type type)
        {
            // Property and column share the given name, and PropertyInfo stays null, so
            // PropertyType has to come from the explicit type given here.
            PropertyName = ColumnName = name;
            propertyType = type;
        }

        /// <summary>
        /// Set only by the two-argument constructor; when it is null, PropertyType falls back to
        /// PropertyInfo.PropertyType.
        /// </summary>
        private readonly Type propertyType;
        public string PropertyName { get; internal set; }
        /// <summary>
        /// Comes from PropertyNameAttribute, else the property name. TableMetaInfo's indexer also
        /// matches on it, ignoring case.
        /// </summary>
        public string ColumnName { get; internal set; }
        public PropertyInfo PropertyInfo { get; internal set; }
        public Type PropertyType => propertyType ?? PropertyInfo.PropertyType;
        /// <summary>
        /// Taken from PropertyLengthAttribute, and 0 when the attribute is absent.
        /// </summary>
        public int Length { get; internal set; }
        public bool IsRequired { get; internal set; }
        /// <summary>
        /// Set by IgnoreAttribute, by a property without both a public getter and a public setter,
        /// by a list with no relation attribute, or by a reference without a concrete element type.
        /// </summary>
        public bool IsIgnore { get; internal set; }
        /// <summary>
        /// Can also be forced true by TableMetaInfo.Create when this property becomes the key
        /// through the "Id" name fallback.
        /// </summary>
        public bool IsPrimaryKey { get; internal set; }
        public bool IsVirtualLink { get; internal set; }
        public bool IsProjected { get; internal set; }
        /// <summary>
        /// True whenever a ForeignKeyAttribute was found on the property, whatever its settings.
        /// </summary>
        public bool IsForeignKey => ForeignKey != null;
        public ForeignKeyAttribute ForeignKey { get; internal set; }
        /// <summary>
        /// Holds one entry per UniqueAttribute. An attribute without a group uses the property
        /// name, so each ungrouped unique property forms a single-column group of its own.
        /// </summary>
        public string[] UniqueGroups { get; internal set; }
        /// <summary>
        /// Object for simple values, List for other enumerables and Reference for every other
        /// property type, as decided in CreateProperty.
        /// </summary>
        public AssociationType Association { get; internal set; }
        /// <summary>The mapped type a reference or list points to.</summary>
        public Type ElementType { get; internal set; }
        public OneToManyAttribute OneToMany { get; internal set; }
        public VirtualLinkAttribute VirtualLink { get; internal set; }
        public ProjectOntoPropertyAttribute Projection { get; internal set; }
        public bool IsGroupBy { get; internal set; }
        /// <summary>
        /// "MIN" or "MAX" from MinAttribute or MaxAttribute, with Min winning when both are
        /// present. ObjectMapper.Read wraps the projected column expression in this function.
        /// </summary>
        public string Aggregate { get; internal set; }
        public string SelectFunction { get; internal set; }
        /// <summary>A reference or list marked GeneralLink: its objects are saved with the owner.</summary>
        public bool IsGeneralLink { get; internal set; }

        /// <summary>Stored in a column of the type's own table.</summary>
        public bool IsColumn => !IsIgnore && !IsVirtualLink && !IsProjected && Association != AssociationType.List;
    }

    /// <summary>The table of a mapped type and its properties.</summary>
    public class TableMetaInfo
    {
        /// <summary>
        /// Holds one entry per type, built by Create on the first Get and reused from then on.
        /// Nothing in this class removes an entry.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, TableMetaInfo> cache = new ConcurrentDictionary<Type, TableMetaInfo>();

        public Type Type { get; private set; }
        public string TableName { get; private set; }
        public bool IsView { get; private set; }
        public List<PropertyMetaInfo> Properties { get; private set; }
        /// <summary>
        /// The first non-ignored property marked as primary key, else the property named "Id", else
        /// null.
        /// </summary>
        public PropertyMetaInfo Key { get; private set; }
        /// <summary>
        /// Filtered anew on every access rather than cached.
        /// </summary>
        public IEnumerable<PropertyMetaInfo> Columns => Properties.Where(p => p.IsColumn);

        /// <summary>
        /// Cache for StoredTypes. Only Type's own assembly is scanned, and only types that declare
        /// a non-view Table attribute themselves (inherit false). OrderBy puts Type first because
        /// false sorts before true. DefaultIfEmpty leaves [Type] alone when nothing qualifies, e.g.
        /// an abstract base whose subtypes have no Table attribute.
        /// </summary>
        private List<Type> storedTypes;

        /// <summary>The type and its subtypes that declare a table of their own; references and lists of the type are read from each.</summary>
        public List<Type> StoredTypes => storedTypes ?? (storedTypes = LoadableTypes(Type.Assembly)
            .Where(t => t.GetCustomAttributes(typeof(TableAttribute), false).Any(a => !(a is ViewAttribute)) && !t.IsAbstract && Type.IsAssignableFrom(t))
            .OrderBy(t => t != Type).DefaultIfEmpty(Type).ToList());

        /// <summary>The types of an assembly that load here (a type whose fields need an absent assembly is passed over).</summary>
        private static IEnumerable<Type> LoadableTypes(System.Reflection.Assembly assembly)
        {
            // ReflectionTypeLoadException.Types holds the types that did load, with null in place
            // of each type that failed.
            try { return assembly.GetTypes(); }
            catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        /// <summary>
        /// Tries an exact, case-sensitive property name first and then a case-insensitive column
        /// name. For example, "name" finds a column "Name" only through the second test; an unknown
        /// name throws MapperBaseException.
        /// </summary>
        public PropertyMetaInfo this[string property]
        {
            get
            {
                return Properties.FirstOrDefault(p => p.PropertyName == property)
                       ?? Properties.FirstOrDefault(p => string.Equals(p.ColumnName, property, StringComparison.OrdinalIgnoreCase))
                       ?? throw new Exceptions.MapperBaseException("Unknown property " + Type.Name + "." + property);
            }
        }

        /// <summary>
        /// The first request for a type runs Create; later calls return the cached instance.
        /// </summary>
        public static TableMetaInfo Get(Type type) => cache.GetOrAdd(type, Create);

        /// <summary>The mapped types seen so far.</summary>
        internal static ICollection<TableMetaInfo> Known => cache.Values;

        /// <summary>
        /// Nullable is unwrapped, so int? counts as int. Every type in this list gets Association
        /// Object, and object and byte[] count as simple too.
        /// </summary>
        public static bool IsSimple(Type t)
        {
            t = Nullable.GetUnderlyingType(t) ?? t;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(Guid) || t == typeof(DateTime) || t == typeof(decimal)
                   || t == typeof(TimeSpan) || t == typeof(byte[]) || t == typeof(object) || t == typeof(DateTimeOffset);
        }

        /// <summary>
        /// Walks from the type itself up through its base classes, stopping before object, and
        /// collects public instance properties level by level.
        /// </summary>
        private static TableMetaInfo Create(Type type)
        {
            var table = type.GetCustomAttributes(typeof(TableAttribute), true).OfType<TableAttribute>().FirstOrDefault();
            var info = new TableMetaInfo { Type = type, TableName = table?.Name ?? type.Name, IsView = table is ViewAttribute, Properties = new List<PropertyMetaInfo>() };
            // The walk starts at the most derived type, so a property redeclared with new in a
            // subclass is taken once, at its first (most derived) level.
            var seen = new HashSet<string>();
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var pi in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Indexers cannot map to a column, so they are skipped.
                    if (pi.GetIndexParameters().Length > 0 || !seen.Add(pi.Name)) continue;
                    // Resolves the property through the mapped type so attributes are read in its
                    // context, and falls back to the level's own PropertyInfo when that lookup
                    // returns null.
                    info.Properties.Add(CreateProperty(type.GetProperty(pi.Name, BindingFlags.Public | BindingFlags.Instance) ?? pi));
                }
            }
            // An explicit primary key takes precedence over a property merely named "Id".
            info.Key = info.Properties.FirstOrDefault(p => p.IsPrimaryKey && !p.IsIgnore) ?? info.Properties.FirstOrDefault(p => p.PropertyName == "Id");
            // Marks an "Id" fallback as key so that code testing IsPrimaryKey treats it as one.
            if (info.Key != null) info.Key.IsPrimaryKey = true;
            return info;
        }

        private static PropertyMetaInfo CreateProperty(PropertyInfo pi)
        {
            // Returns the first attribute of type T on the property, inherited ones included, or
            // null.
            T Attr<T>() where T : Attribute => pi.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
            var meta = new PropertyMetaInfo
            {
                PropertyName = pi.Name,
                PropertyInfo = pi,
                ColumnName = Attr<PropertyNameAttribute>()?.Name ?? pi.Name,
                Length = Attr<PropertyLengthAttribute>()?.Length ?? 0,
                IsRequired = Attr<RequiredAttribute>() != null,
                IsPrimaryKey = Attr<PrimaryKeyAttribute>() != null,
                IsIgnore = Attr<IgnoreAttribute>() != null || !pi.CanRead || !pi.CanWrite || pi.GetSetMethod() == null,
                ForeignKey = Attr<ForeignKeyAttribute>(),
                UniqueGroups = pi.GetCustomAttributes(typeof(UniqueAttribute), true).OfType<UniqueAttribute>().Select(u => u.Group ?? pi.Name).ToArray(),
                OneToMany = Attr<OneToManyAttribute>(),
                VirtualLink = Attr<VirtualLinkAttribute>(),
                Projection = Attr<ProjectOntoPropertyAttribute>(),
                IsGroupBy = Attr<GroupByAttribute>() != null,
                Aggregate = Attr<MinAttribute>() != null ? "MIN" : Attr<MaxAttribute>() != null ? "MAX" : null,
                SelectFunction = Attr<SelectFunctionAttribute>()?.Function
            };
            meta.IsVirtualLink = meta.VirtualLink != null;
            meta.IsProjected = meta.Projection != null;
            var bind = Attr<BindPropertyToAttribute>();
            var link = Attr<GeneralLinkAttribute>();
            meta.IsGeneralLink = link != null;
            var type = pi.PropertyType;
            // The order matters: string and byte[] implement IEnumerable, but IsSimple is tested
            // first, so they stay Object columns.
            if (IsSimple(type))
            {
                meta.Association = AssociationType.Object;
            }
            else if (typeof(IEnumerable).IsAssignableFrom(type))
            {
                meta.Association = AssociationType.List;
                // The element type comes from OneToMany's child type, then BindPropertyTo, then
                // GeneralLink, then the generic argument or array element. For example, a
                // List<Day> without attributes gets Day.
                meta.ElementType = meta.OneToMany?.ChildType ?? bind?.Type ?? link?.LinkedType
                                   ?? (type.IsGenericType ? type.GetGenericArguments()[0] : type.GetElementType());
                // A list without any relation attribute is ignored, so it is neither read nor
                // saved.
                if (meta.OneToMany == null && bind == null && link == null) meta.IsIgnore = true;
            }
            else
            {
                meta.Association = AssociationType.Reference;
                // An interface or abstract property type without BindPropertyTo has no concrete
                // type to load, so its ElementType is null and the property is ignored.
                meta.ElementType = bind?.Type ?? (type.IsInterface || type.IsAbstract ? null : type);
                if (meta.ElementType == null) meta.IsIgnore = true;
            }
            return meta;
        }
    }
}
