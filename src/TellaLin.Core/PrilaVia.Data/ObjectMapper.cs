// PrilaVia.Data object mapper: loads, queries, saves and deletes mapped objects through a persister.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaVia.Data.Core;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Fields;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Queries;

namespace PrilaVia.Data
{
    public enum Transactions { SharedContext }

    /// <summary>How deep a load follows references and lists (the value is the depth).</summary>
    public enum LoadLevel { ObjectOnly = 0, ObjectAndReferencesWithFixedReferencedCollections = 2 }

    public enum LoadMode { FirstOrDefault }

    /// <summary>
    /// Select maps Recursive to full depth and None to depth 0.
    /// </summary>
    public enum QueryOptions { None, Recursive }

    public enum SaveLevel { ObjectAndReferences }

    /// <summary>The persister and open transaction that several mappers of one thread share.</summary>
    public class TransactionContext
    {
        internal TransactionContext(IPersister persister) { Persister = persister; }
        public IPersister Persister { get; }
        /// <summary>
        /// Counts the mappers sharing this context. The last Dispose rolls back any open
        /// transaction and disposes the persister.
        /// </summary>
        internal int Users;
        /// <summary>
        /// Cleared by BeginTransaction, Commit and Rollback, so it only holds objects stored or
        /// deleted since the last of these.
        /// </summary>
        internal ObjectHash ObjectHash = new ObjectHash();
        public bool IsValid => Users > 0 && Persister.Connection != null;
        public bool IsTransactionOpen => Persister.Transaction != null;
    }

    public partial class ObjectMapper : IDisposable
    {
        /// <summary>
        /// Builds a new context for this mapper alone, with Users at 1.
        /// </summary>
        public ObjectMapper(IObjectFactory factory, IPersister persister, Transactions mode = Transactions.SharedContext)
            : this(factory, new TransactionContext(persister)) { }

        /// <summary>
        /// Shares the given context and increments Users, so each mapper created this way needs its
        /// own Dispose.
        /// </summary>
        public ObjectMapper(IObjectFactory factory, TransactionContext context)
        {
            ObjectFactory = factory;
            TransactionContext = context;
            context.Users++;
        }

        public IObjectFactory ObjectFactory { get; }
        public TransactionContext TransactionContext { get; private set; }
        public IPersister Persister => TransactionContext?.Persister;
        public double DatabaseVersion { get; set; }
        public bool IsTransactionOpen => TransactionContext.IsTransactionOpen;
        public ObjectHash ObjectHash => TransactionContext.ObjectHash;

        #region transactions
        public void BeginTransaction()
        {
            Persister.BeginTransaction();
            ObjectHash.Clear();
        }

        public void Commit()
        {
            Persister.Commit();
            ObjectHash.Clear();
        }

        public void Rollback()
        {
            Persister.Rollback();
            ObjectHash.Clear();
        }

        /// <summary>Statements run at once; nothing is held back.</summary>
        public void Flush() { }

        public void Dispose()
        {
            // A second Dispose returns here because the context was set to null the first time.
            if (TransactionContext == null) return;
            if (--TransactionContext.Users <= 0)
            {
                // When the last user leaves, a transaction that is still open is rolled back and
                // its uncommitted work is lost.
                if (IsTransactionOpen) Persister.Rollback();
                Persister.Dispose();
            }
            TransactionContext = null;
        }
        #endregion

        #region reading
        /// <summary>
        /// Builds one SELECT whose columns follow the order of the read list, so row[i] belongs to
        /// read[i]. Reference properties yield their stored key, which LoadRelations resolves
        /// later.
        /// </summary>
        private List<object> Read(Type type, ICondition condition, ICondition orderBy = null, bool distinct = false, int skip = -1, int take = -1, string tableName = null)
        {
            var meta = TableMetaInfo.Get(type);
            using (var command = Persister.CreateCommand())
            {
                var context = new QueryContext(Persister, command);
                if (tableName != null) context.TableNames[type] = tableName;
                // With any projected property, the query reads from the projection's table and
                // plain columns are skipped.
                var projected = meta.Properties.Any(p => p.IsProjected && !p.IsIgnore);
                var columns = new List<string>();
                var groupBy = new List<string>();
                var read = new List<PropertyMetaInfo>();
                foreach (var p in meta.Properties.Where(p => !p.IsIgnore && p.Association != AssociationType.List))
                {
                    string expression;
                    if (p.IsProjected)
                    {
                        expression = context.Column(p.Projection.Type, p.Projection.Property);
                        // GROUP BY takes the expression before any aggregate is wrapped around it.
                        if (p.IsGroupBy) groupBy.Add(expression);
                        if (p.Aggregate != null) expression = p.Aggregate + "(" + expression + ")";
                    }
                    else if (p.IsVirtualLink)
                    {
                        // The separate context keeps the linked table out of the main FROM list,
                        // so the value comes from a correlated subquery per row.
                        var sub = new QueryContext(Persister, command);
                        expression = "(SELECT " + sub.Column(p.VirtualLink.Type, p.VirtualLink.Display) + " FROM " + sub.Table(p.VirtualLink.Type)
                                     + " WHERE " + sub.Column(p.VirtualLink.Type, p.VirtualLink.Key) + " = " + context.Column(type, p.VirtualLink.Local) + ")";
                    }
                    else if (projected) continue;
                    else expression = context.Column(type, p.PropertyName);
                    // Aliased by property name, while reading relies on column position.
                    columns.Add(expression + " AS " + Persister.Quote(p.PropertyName));
                    read.Add(p);
                }
                var sql = projected
                    ? context.SelectSql(meta.Properties.First(p => p.IsProjected).Projection.Type, columns, condition, distinct, groupBy, orderBy)
                    : context.SelectSql(type, columns, condition, distinct || HasJoin(condition), null, orderBy);
                // ORDER BY is appended before Paging wraps the whole statement.
                sql += context.OrderSql;
                if (take >= 0) sql = Persister.Paging(sql, skip, take);
                command.CommandText = sql;
                var table = Persister.FillTable(command);
                var result = new List<object>();
                foreach (DataRow row in table.Rows)
                {
                    var obj = ObjectFactory.Create(type);
                    for (var i = 0; i < read.Count; i++)
                    {
                        var p = read[i];
                        var value = row[i];
                        if (p.Association == AssociationType.Reference)
                        {
                            // The key is parked in referenceIds until LoadRelations loads the
                            // target. A DBNull key leaves no entry, so the property keeps its
                            // default.
                            if (!(value is DBNull)) referenceIds[new RefKey(obj, p)] = value;
                            continue;
                        }
                        // Persister.FromDb turns the database value into the property's type.
                        p.PropertyInfo.SetValue(obj, Persister.FromDb(value, p.PropertyType));
                    }
                    MarkStored(obj);
                    result.Add(obj);
                }
                return result;
            }
        }

        /// <summary>
        /// Searches ConditionLists recursively, so a Join nested at any depth counts.
        /// </summary>
        private static bool HasJoin(ICondition condition) =>
            condition is Join || (condition is ConditionList list && list.Any(HasJoin));

        /// <summary>
        /// Uses the default struct equality, which compares Obj and Prop with their own Equals.
        /// </summary>
        private struct RefKey
        {
            public RefKey(object o, PropertyMetaInfo p) { Obj = o; Prop = p; }
            public object Obj; public PropertyMetaInfo Prop;
        }

        /// <summary>
        /// Lives as long as the mapper, and no entry is removed, so it grows with every object read
        /// that has a non-null reference.
        /// </summary>
        private readonly Dictionary<RefKey, object> referenceIds = new Dictionary<RefKey, object>();

        private static void MarkStored(object obj)
        {
            // Only a writable bool property named IsNew is set to false; types without one are
            // left alone.
            var isNew = obj.GetType().GetProperty("IsNew");
            if (isNew != null && isNew.PropertyType == typeof(bool) && isNew.CanWrite) isNew.SetValue(obj, false);
        }

        /// <summary>Fills references and lists of loaded objects down to the given depth.</summary>
        internal void LoadRelations(IEnumerable<object> objects, int depth)
        {
            // Each level of references or lists uses one unit of depth. For example, LoadLevel 2
            // loads the references and lists of an object and theirs, but no further.
            if (depth <= 0) return;
            // ToList takes a snapshot of the sequence before properties are changed.
            foreach (var obj in objects.ToList())
            {
                var meta = TableMetaInfo.Get(obj.GetType());
                // The id is null for objects that are not value objects, which a one-to-many or
                // link lookup then searches for.
                var id = (obj as IValueObject)?.Id;
                foreach (var p in meta.Properties.Where(p => !p.IsIgnore && p.ElementType != null))
                {
                    if (p.Association == AssociationType.Reference)
                    {
                        // An object read elsewhere, or one with a NULL reference column, has no
                        // entry, so its property is left as it is.
                        if (!referenceIds.TryGetValue(new RefKey(obj, p), out var refId)) continue;
                        // Every stored type of the element type is searched, and the first match
                        // wins.
                        var target = ReadStored(p.ElementType, t => KeyCondition(t, refId)).FirstOrDefault();
                        if (target != null) LoadRelations(new[] { target }, depth - 1);
                        p.PropertyInfo.SetValue(obj, target);
                    }
                    else if (p.Association == AssociationType.List)
                    {
                        // One-to-many children are found through their foreign property. Other
                        // lists get their ids from the link table and then load those objects.
                        var items = p.OneToMany != null
                            ? Read(p.ElementType, new AndCondition(p.ElementType, p.OneToMany.ForeignProperty, id))
                            : ReadStored(p.ElementType, t => new InCondition(t, TableMetaInfo.Get(t).Key.PropertyName, LinkIds(meta, p, id)));
                        LoadRelations(items, depth - 1);
                        var list = p.PropertyInfo.GetValue(obj) as IList;
                        // A null or fixed-size list, such as an array, is replaced. An interface
                        // or abstract property type gets a new List<T>.
                        if (list == null || list.IsFixedSize)
                        {
                            var listType = p.PropertyType.IsInterface || p.PropertyType.IsAbstract
                                ? typeof(List<>).MakeGenericType(p.PropertyType.IsGenericType ? p.PropertyType.GetGenericArguments()[0] : p.ElementType)
                                : p.PropertyType;
                            list = (IList)Activator.CreateInstance(listType);
                            p.PropertyInfo.SetValue(obj, list);
                        }
                        // Clearing first keeps a second load from adding the items twice.
                        list.Clear();
                        foreach (var item in items) list.Add(item);
                    }
                }
            }
        }

        /// <summary>Objects of the type and of its subtypes stored in tables of their own.</summary>
        private List<object> ReadStored(Type type, Func<Type, ICondition> condition) =>
            TableMetaInfo.Get(type).StoredTypes.SelectMany(t => Read(t, condition(t))).ToList();

        /// <summary>
        /// An owner table "Team" with a list column "Members" gives "Team_Members".
        /// </summary>
        internal static string LinkTable(TableMetaInfo owner, PropertyMetaInfo property) => owner.TableName + "_" + property.ColumnName;

        private List<object> LinkIds(TableMetaInfo owner, PropertyMetaInfo property, object id)
        {
            var ids = new List<object>();
            using (var command = Persister.CreateCommand())
            {
                var context = new QueryContext(Persister, command);
                // A link table holds one row per item, with the owner key in ParentObject and the
                // item key in Property.
                command.CommandText = "SELECT " + Persister.Quote("Property") + " FROM " + Persister.Quote(LinkTable(owner, property)) + " WHERE " + Persister.Quote("ParentObject") + " = " + context.Parameter(id);
                // The ids are converted to the element's key type so that the InCondition compares
                // like with like.
                foreach (DataRow row in Persister.FillTable(command).Rows) ids.Add(Persister.FromDb(row[0], TableMetaInfo.Get(property.ElementType).Key.PropertyType));
            }
            return ids;
        }

        private static ICondition KeyCondition(Type type, object id) => new AndCondition(type, TableMetaInfo.Get(type).Key.PropertyName, id);

        public object FlatLoad(Type type, ICondition condition) => Read(type, condition).FirstOrDefault();
        /// <summary>
        /// An id that is itself a condition is used as the condition.
        /// </summary>
        public object FlatLoad(Type type, object id) => id is ICondition c ? FlatLoad(type, c) : FlatLoad(type, KeyCondition(type, id));

        public object Load(Type type, ICondition condition, int depth = int.MaxValue)
        {
            // Every matching row is read; Take(1) only limits which object gets its relations
            // loaded.
            var result = Read(type, condition).Take(1).ToList();
            LoadRelations(result, depth);
            return result.FirstOrDefault();
        }

        public object Load(Type type, object id, int depth = int.MaxValue) => id is ICondition c ? Load(type, c, depth) : Load(type, KeyCondition(type, id), depth);
        public object Load(Type type, object id, LoadLevel level) => Load(type, id, (int)level);
        public object Load(Type type, ICondition condition, LoadMode mode) => Load(type, condition);

        /// <summary>
        /// Loads every row of the type, with relations to full depth.
        /// </summary>
        public IList Select(Type type) => Select(type, null);
        public IList FlatSelect(Type type, ICondition condition) => Read(type, condition);

        /// <summary>The object a reference property of the stored owner points to, without its own relations.</summary>
        public object FlatGetNestedObject(Type type, string property, object id)
        {
            // The indexer throws MapperBaseException for an unknown property.
            var p = TableMetaInfo.Get(type)[property];
            var owner = Read(type, KeyCondition(type, id)).FirstOrDefault();
            // Reading the owner through Read registers its reference keys, which this lookup
            // depends on.
            return owner != null && referenceIds.TryGetValue(new RefKey(owner, p), out var refId)
                ? ReadStored(p.ElementType, t => KeyCondition(t, refId)).FirstOrDefault()
                : null;
        }
        /// <summary>Rows of a link table, with the objects they point to.</summary>
        internal IList SelectTable(Type type, string tableName)
        {
            // tableName replaces the type's table for this query only.
            var result = Read(type, null, tableName: tableName);
            // Depth 1 loads the rows' references and lists, but not those of the loaded targets.
            LoadRelations(result, 1);
            return result;
        }
        public IList FlatSelect(Type type, ICondition condition, ICondition orderBy) => Read(type, condition, orderBy);

        public IList Select(Type type, ICondition condition, ICondition orderBy = null, int depth = int.MaxValue)
        {
            var result = Read(type, condition, orderBy);
            LoadRelations(result, depth);
            return result;
        }

        public IList Select(Type type, ICondition condition, ICondition orderBy, LoadLevel level) => Select(type, condition, orderBy, (int)level);
        public IList Select(Type type, ICondition condition, ICondition orderBy, QueryOptions options) => Select(type, condition, orderBy, options == QueryOptions.Recursive ? int.MaxValue : 0);

        public IList DistinctSelect(Type type, ICondition condition, ICondition orderBy = null, QueryOptions options = QueryOptions.None)
        {
            // Relations are loaded only for Recursive, and then to full depth.
            var result = Read(type, condition, orderBy, true);
            if (options == QueryOptions.Recursive) LoadRelations(result, int.MaxValue);
            return result;
        }

        /// <summary>Rows firstRow..lastRow (1-based, inclusive; lastRow int.MaxValue = to the end), as the callers' PagingContext.FirstRow/LastRow.</summary>
        public IList FlatPaging(Type type, ICondition condition, ICondition orderBy, int firstRow, int lastRow) => ReadRows(type, condition, orderBy, false, firstRow, lastRow);
        public IList FlatDistinctPaging(Type type, ICondition condition, ICondition orderBy, int firstRow, int lastRow) => ReadRows(type, condition, orderBy, true, firstRow, lastRow);

        private IList ReadRows(Type type, ICondition condition, ICondition orderBy, bool distinct, int firstRow, int lastRow)
        {
            // For example, firstRow 11 and lastRow 20 give skip 10 and take 10. An open end with
            // skip 0 reads everything without paging.
            var skip = Math.Max(0, firstRow - 1);
            if (lastRow == int.MaxValue || lastRow <= 0) return skip == 0 ? Read(type, condition, orderBy, distinct) : Read(type, condition, orderBy, distinct, skip, int.MaxValue);
            return Read(type, condition, orderBy, distinct, skip, Math.Max(0, lastRow - skip));
        }

        public IList SelectIDs(Type type, ICondition condition, ICondition orderBy = null)
        {
            var meta = TableMetaInfo.Get(type);
            using (var command = Persister.CreateCommand())
            {
                var context = new QueryContext(Persister, command);
                // The key column is selected DISTINCT, so a join cannot return an id twice.
                var key = context.Column(type, meta.Key.PropertyName);
                var sql = context.SelectSql(type, new[] { key }, condition, true, null, orderBy);
                // With orderings, DISTINCT is replaced by an inner select of the key as K and each
                // order expression as O0, O1, ..., with DESC stripped. The outer query groups by K
                // and sorts by MIN of each, adding DESC back. For example, "T.Name DESC" becomes
                // "T.Name AS O0" and "MIN(O0) DESC".
                command.CommandText = context.Orders.Count == 0 ? sql : "SELECT " + Persister.Quote("K") + " FROM (" + sql.Replace("SELECT DISTINCT " + key, "SELECT " + key + " AS " + Persister.Quote("K") + ", " + string.Join(", ", context.Orders.Select((o, i) => o.Replace(" DESC", "") + " AS " + Persister.Quote("O" + i))))
                                      + ") X GROUP BY " + Persister.Quote("K") + " ORDER BY " + string.Join(", ", context.Orders.Select((o, i) => "MIN(" + Persister.Quote("O" + i) + ")" + (o.EndsWith(" DESC") ? " DESC" : "")));
                // The ids are converted to the key's type.
                return Persister.FillTable(command).Rows.Cast<DataRow>().Select(r => Persister.FromDb(r[0], meta.Key.PropertyType)).ToList();
            }
        }

        public int Count(Type type, ICondition condition)
        {
            using (var command = Persister.CreateCommand())
            {
                var context = new QueryContext(Persister, command);
                var key = context.Column(type, TableMetaInfo.Get(type).Key.PropertyName);
                // With a join, rows can repeat per key, so the distinct keys are counted instead
                // of the rows.
                command.CommandText = context.SelectSql(type, new[] { HasJoin(condition) ? "COUNT(DISTINCT " + key + ")" : "COUNT(*)" }, condition, false);
                return Convert.ToInt32(Persister.ExecuteScalar(command));
            }
        }

        /// <summary>Objects of the type from a hand-written statement; parameters are named @p01, @p02, ... or given by name.</summary>
        public IList SelectNative(Type type, string sql, object parameters = null)
        {
            using (var command = Persister.CreateCommand())
            {
                // "#SR#" markers are removed from the statement before it runs.
                command.CommandText = sql.Replace("#SR#", "");
                // Numbering starts at 1, and the persister advances n for each positional
                // parameter.
                var n = 1;
                // A dictionary gives named parameters, any other enumerable positional ones, and a
                // single value one. A string is kept whole rather than split into chars.
                if (parameters is IDictionary dictionary)
                    foreach (DictionaryEntry e in dictionary)
                        command.Parameters.Add(Persister.CreateParameter(e.Key.ToString(), e.Value?.GetType() ?? typeof(object), e.Value, null));
                else if (parameters is IEnumerable values && !(parameters is string))
                    foreach (var v in values) Persister.AddParameter(command.Parameters, ref n, v, null);
                else if (parameters != null) Persister.AddParameter(command.Parameters, ref n, parameters, null);
                var table = Persister.FillTable(command);
                var meta = TableMetaInfo.Get(type);
                var result = new List<object>();
                foreach (DataRow row in table.Rows)
                {
                    var obj = ObjectFactory.Create(type);
                    // Only simple properties are filled. References and lists stay unset, and
                    // IsNew is not cleared.
                    foreach (var p in meta.Properties.Where(p => !p.IsIgnore && p.Association == AssociationType.Object))
                    {
                        // Matches the column name first and then the property name, both ignoring
                        // case. A property with no matching column keeps its default.
                        var column = table.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName, p.ColumnName, StringComparison.OrdinalIgnoreCase))
                                     ?? table.Columns.Cast<DataColumn>().FirstOrDefault(c => string.Equals(c.ColumnName, p.PropertyName, StringComparison.OrdinalIgnoreCase));
                        if (column != null) p.PropertyInfo.SetValue(obj, Persister.FromDb(row[column], p.PropertyType));
                    }
                    result.Add(obj);
                }
                return result;
            }
        }
        #endregion

        #region writing
        /// <summary>Stores the object's own columns (insert or update), not its lists.</summary>
        public void FlatSave(object obj) => Store(obj);

        /// <summary>Stores the object together with its lists and their items.</summary>
        public void Save(object obj, SaveDepth depth = SaveDepth.Complete) => Save(obj, new HashSet<object>());
        /// <summary>
        /// Always a full save, whatever the level.
        /// </summary>
        public void Save(object obj, SaveLevel level) => Save(obj);
        /// <summary>Depth 1 stores the object's own columns only, more its lists too.</summary>
        public void Save(object obj, int depth)
        {
            // Depth 0 or 1 stores the object's own row only.
            if (depth <= 1) Store(obj);
            else Save(obj);
        }

        private void Save(object obj, HashSet<object> done)
        {
            // The done set stops cycles and repeated items, using the objects' own Equals and
            // GetHashCode.
            if (obj == null || !done.Add(obj)) return;
            var meta = TableMetaInfo.Get(obj.GetType());
            // GeneralLink references are saved in full before the owner, whatever their type.
            foreach (var p in meta.Properties.Where(p => p.IsGeneralLink && p.IsColumn && p.Association == AssociationType.Reference))
                Save(p.PropertyInfo.GetValue(obj), done);
            // Owned references (a work model's days) are stored before their owner; types marked
            // [WeakReferenced] (users, ...) and views are only pointed at, never written from here.
            foreach (var p in meta.Properties.Where(p => !p.IsGeneralLink && !p.IsIgnore && p.IsColumn && p.Association == AssociationType.Reference))
            {
                var value = p.PropertyInfo.GetValue(obj);
                // Only value objects whose type IsOwned accepts are written; others must already
                // exist.
                if (value is IValueObject && IsOwned(value.GetType())) Save(value, done);
            }
            // The owner's row is written before its lists, whose rows refer to its id.
            Store(obj);
            // An object that is not an IValueObject throws InvalidCastException here.
            var id = ((IValueObject)obj).Id;
            foreach (var p in meta.Properties.Where(p => !p.IsIgnore && p.Association == AssociationType.List && p.ElementType != null))
            {
                // A null list counts as empty, so for a link relation all of its link rows are
                // removed.
                var items = (p.PropertyInfo.GetValue(obj) as IEnumerable)?.Cast<object>().ToList() ?? new List<object>();
                // A one-to-many child points at its owner through the foreign property the relation names.
                if (p.OneToMany != null)
                    foreach (var item in items) item.GetType().GetProperty(p.OneToMany.ForeignProperty)?.SetValue(item, id);
                // Items are saved before their link rows are written.
                foreach (var item in items) Save(item, done);
                // One-to-many lists are held by the children's foreign property, so they have no
                // link table.
                if (p.OneToMany != null) continue;
                using (var command = Persister.CreateCommand())
                {
                    var context = new QueryContext(Persister, command);
                    // The link rows are replaced wholesale: all rows of this owner are deleted,
                    // then one row per current item is inserted.
                    command.CommandText = "DELETE FROM " + Persister.Quote(LinkTable(meta, p)) + " WHERE " + Persister.Quote("ParentObject") + " = " + context.Parameter(id);
                    Persister.ExecuteNonQuery(command);
                }
                foreach (var item in items)
                {
                    using (var command = Persister.CreateCommand())
                    {
                        var context = new QueryContext(Persister, command);
                        command.CommandText = "INSERT INTO " + Persister.Quote(LinkTable(meta, p)) + " (" + Persister.Quote("ParentObject") + ", " + Persister.Quote("Property") + ") VALUES ("
                                              + context.Parameter(id) + ", " + context.Parameter(((IValueObject)item).Id) + ")";
                        Persister.ExecuteNonQuery(command);
                    }
                }
            }
        }

        private static bool IsOwned(Type type)
        {
            // WeakReferenced takes precedence over a Table attribute.
            if (type.GetCustomAttributes(typeof(WeakReferencedAttribute), true).Any()) return false;
            var table = type.GetCustomAttributes(typeof(TableAttribute), true).OfType<TableAttribute>().FirstOrDefault();
            return table != null && !(table is ViewAttribute);
        }

        private void Store(object obj)
        {
            var meta = TableMetaInfo.Get(obj.GetType());
            if (meta.IsView) throw new MapperBaseException(meta.TableName + " is a view and can not be saved.");
            var id = ((IValueObject)obj).Id;
            // The stored copy decides between insert and update and supplies the old values for
            // the modified flags.
            var stored = FlatLoad(obj.GetType(), id);
            var exists = stored != null;
            var po = new PersistentObject(obj.GetType(), id) { IsNew = !exists, IsModified = exists };
            po.Properties.Key = id;
            po.Properties.KeyColumn = meta.Key.ColumnName;
            var templates = new Dictionary<string, FieldDescription>();
            var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // OrderBy puts simple properties before references, so when both map to one column
            // name, the simple one wins.
            foreach (var p in meta.Columns.OrderBy(c => c.Association == AssociationType.Reference))
            {
                // Column names are compared ignoring case, and a later duplicate is skipped.
                if (!columns.Add(p.ColumnName)) continue;
                var value = Unset(p, p.PropertyInfo.GetValue(obj));
                // A reference is stored as its target's Id, or null.
                if (p.Association == AssociationType.Reference) value = (value as IValueObject)?.Id;
                // Checked after Unset, so a missing required value throws DirtyObjectException
                // before anything is written.
                if (p.IsRequired && value == null)
                    throw new DirtyObjectException("Required property " + obj.GetType().Name + "." + p.PropertyName + " has no value.");
                var oldValue = exists ? Unset(p, p.PropertyInfo.GetValue(stored)) : null;
                if (p.Association == AssociationType.Reference) oldValue = (oldValue as IValueObject)?.Id;
                var description = new FieldDescription(p);
                templates[p.PropertyName] = description;
                // Equals compares boxed values, so 5 and 5 count as unmodified.
                po.Properties.FieldProperties.Add(p.PropertyName, new Field(description, value, oldValue) { IsNew = !exists, IsModified = exists && !Equals(oldValue, value) });
            }
            if (exists) Persister.Update(meta.TableName, po.Properties, templates);
            else Persister.Insert(meta.TableName, po.Properties, templates);
            // Writes each simple field's Value back onto the object, so whatever the persister
            // left in Field.Value becomes the property's value.
            foreach (Field f in po.Properties.FieldProperties.OfType<Field>().Where(f => f.FieldDescription.MetaInfo.Association == AssociationType.Object))
                f.FieldDescription.MetaInfo.PropertyInfo.SetValue(obj, f.Value);
            MarkStored(obj);
            // Records the stored object in the transaction's ObjectHash.
            ObjectHash.Add(po, obj);
        }

        /// <summary>An optional date left at DateTime.MinValue is not set: it is stored as NULL, as the open start or end the searches test for.</summary>
        private static object Unset(PropertyMetaInfo p, object value) => !p.IsRequired && value is DateTime d && d == DateTime.MinValue ? null : value;

        public void Delete(object obj)
        {
            if (obj == null) return;
            // The row is deleted first, then the deletion is recorded in ObjectHash.
            Delete(obj.GetType(), ((IValueObject)obj).Id);
            var po = new PersistentObject(obj.GetType(), ((IValueObject)obj).Id) { IsDeleted = true };
            ObjectHash.Add(po, obj);
        }

        /// <summary>Deletes by condition, or by key as a plain delete of that row (no derived table, whose locks deadlock side-by-side deletes on MariaDB).</summary>
        public int Delete(Type type, object id)
        {
            // A condition id is handed to the condition overload.
            if (id is ICondition c) return Delete(type, c);
            var meta = TableMetaInfo.Get(type);
            using (var command = Persister.CreateCommand())
            {
                command.CommandText = "DELETE FROM " + Persister.Quote(meta.TableName) + " WHERE " + Persister.Quote(meta.Key.ColumnName) + " = " + new QueryContext(Persister, command).Parameter(id);
                return Persister.ExecuteNonQuery(command);
            }
        }

        public int Delete(Type type, ICondition condition)
        {
            var meta = TableMetaInfo.Get(type);
            using (var command = Persister.CreateCommand())
            {
                var context = new QueryContext(Persister, command);
                var key = context.Column(type, meta.Key.PropertyName);
                var select = context.SelectSql(type, new[] { key }, condition, false);
                // The condition's key select, aliased K, is wrapped in the derived table X, and
                // DELETE removes the rows whose key is IN that list.
                command.CommandText = "DELETE FROM " + Persister.Quote(meta.TableName) + " WHERE " + Persister.Quote(meta.Key.ColumnName) + " IN (SELECT " + Persister.Quote("K") + " FROM (" + select.Replace("SELECT " + key, "SELECT " + key + " AS " + Persister.Quote("K")) + ") X)";
                return Persister.ExecuteNonQuery(command);
            }
        }

        public void DeleteRecursive(Type type, ICondition condition)
        {
            // Each object is read flat and then deleted with full depth.
            foreach (var obj in Read(type, condition)) DeleteRecursive(obj);
        }

        /// <summary>Deletes the object of the type with the given id as DeleteRecursive(object, int) does.</summary>
        public void DeleteRecursive(Type type, object id, int depth) => DeleteRecursive(FlatLoad(type, id), depth);

        /// <summary>Deletes the object after the items of its one-to-many lists, depth first, down to the given depth.</summary>
        public void DeleteRecursive(object obj, int depth = int.MaxValue)
        {
            if (obj == null) return;
            var meta = TableMetaInfo.Get(obj.GetType());
            var id = ((IValueObject)obj).Id;
            // Children are deleted only while depth is above 1. For example, depth 2 deletes the
            // children but not the grandchildren.
            foreach (var p in meta.Properties.Where(p => depth > 1 && !p.IsIgnore && p.OneToMany != null))
                foreach (var child in Read(p.ElementType, new AndCondition(p.ElementType, p.OneToMany.ForeignProperty, id)))
                    DeleteRecursive(child, depth - 1);
            // The object itself is deleted last, after its children.
            Delete(obj);
        }
        #endregion
    }
}
