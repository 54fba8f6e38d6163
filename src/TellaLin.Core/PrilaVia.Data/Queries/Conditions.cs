// PrilaVia.Data query conditions: written from their callers; each renders itself as SQL with parameters.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Queries;

namespace PrilaVia.Data
{
    /// <summary>A part of a WHERE clause.</summary>
    public interface ICondition
    {
        /// <summary>Links this part to the one before it.</summary>
        ConditionOperator Operator { get; }

        /// <summary>The SQL of this part, or null when it adds nothing to the WHERE clause.</summary>
        string ToSql(QueryContext context);
    }
}

namespace PrilaVia.Data.Queries
{
    /// <summary>
    /// The upper and lower case names are aliases with the same underlying values, so a test such
    /// as Operator == ConditionOperator.Or also matches OR and or.
    /// </summary>
    public enum ConditionOperator { And, Or, AND = And, OR = Or, and = And, or = Or }

    /// <summary>
    /// Each alias takes the value of the name it equals, so the switches in AndCondition see only
    /// the ten distinct members; IsNull and IsNotNull follow Like in order.
    /// </summary>
    public enum QueryOperator
    {
        Equal, Equals = Equal, Eq = Equal, IsEqual = Equal,
        NotEqual, NotEquals = NotEqual, Unequal = NotEqual, NotEq = NotEqual,
        Greater, GreaterThan = Greater,
        GreaterOrEqual, GreaterEqual = GreaterOrEqual, GreaterEq = GreaterOrEqual, GreaterThanOrEqual = GreaterOrEqual, GreaterOrEqualThan = GreaterOrEqual, MoreOrEqual = GreaterOrEqual,
        Less, LessThan = Less, Smaller = Less,
        LessOrEqual, LessEqual = LessOrEqual, LessEq = LessOrEqual, LessThanOrEqual = LessOrEqual, LessOrEqualThan = LessOrEqual, SmallerOrEqual = LessOrEqual,
        Like, EqualsLike = Like,
        IsNull, IsNotNull
    }

    /// <summary>
    /// Asc and Desc are the same values as Ascending and Descending, so OrderBy needs to test only
    /// against Descending.
    /// </summary>
    public enum Ordering { Ascending, Descending, Asc = Ascending, Desc = Descending }

    /// <summary>Compares a property of a mapped type with a value; linked to the previous part with AND.</summary>
    public class AndCondition : ICondition
    {
        /// <summary>
        /// With no operator given the comparison is equality, so a null value here renders as IS
        /// NULL.
        /// </summary>
        public AndCondition(Type type, string property, object value) : this(type, property, QueryOperator.Equal, value) { }

        public AndCondition(Type type, string property, QueryOperator queryOperator, object value)
        {
            Type = type; Property = property; QueryOperator = queryOperator; Value = value;
        }

        /// <summary>With the operator written as in SQL: =, &lt;&gt;, !=, &gt;, &gt;=, &lt;, &lt;=, LIKE.</summary>
        public AndCondition(Type type, string property, string queryOperator, object value) : this(type, property, ParseOperator(queryOperator), value) { }

        /// <summary>
        /// Trims and upper-cases the text first, so " like " and "Like" both parse; anything else,
        /// such as "==" or "IS NULL", throws ArgumentException.
        /// </summary>
        private static QueryOperator ParseOperator(string op)
        {
            switch (op.Trim().ToUpperInvariant())
            {
                case "=": return QueryOperator.Equal;
                case "<>": case "!=": return QueryOperator.NotEqual;
                case ">": return QueryOperator.Greater;
                case ">=": return QueryOperator.GreaterOrEqual;
                case "<": return QueryOperator.Less;
                case "<=": return QueryOperator.LessOrEqual;
                case "LIKE": return QueryOperator.Like;
                default: throw new ArgumentException("Unknown operator " + op, nameof(op));
            }
        }

        public Type Type { get; }
        public string Property { get; }
        public QueryOperator QueryOperator { get; }
        public object Value { get; }
        /// <summary>
        /// Virtual so that OrCondition can link the same comparison with OR; the containers read it
        /// to choose the joining keyword.
        /// </summary>
        public virtual ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Created on the first Add; while it stays null, ToSql returns the bare comparison without
        /// brackets.
        /// </summary>
        private List<ICondition> following;

        /// <summary>Appends a part after this comparison; the whole renders bracketed: (this AND/OR part ...).</summary>
        public void Add(ICondition condition)
        {
            if (condition != null) (following ?? (following = new List<ICondition>())).Add(condition);
        }

        /// <summary>
        /// Each following part brings its own link, so even the first one is joined with AND or OR,
        /// and parts that render null or empty, such as an OrderBy, are skipped. Example: a
        /// comparison on Name with an OrCondition on Age appended gives (Name = p OR Age = p), each
        /// value written by context.Parameter.
        /// </summary>
        public virtual string ToSql(QueryContext context)
        {
            var own = ComparisonSql(context);
            if (following == null) return own;
            var sql = own;
            foreach (var c in following)
            {
                var part = c.ToSql(context);
                if (string.IsNullOrEmpty(part)) continue;
                sql += (c.Operator == ConditionOperator.Or ? " OR " : " AND ") + part;
            }
            return "(" + sql + ")";
        }

        /// <summary>
        /// Null values become IS NULL or IS NOT NULL only for Equal and NotEqual; any other
        /// operator with a null value still goes through context.Parameter.
        /// </summary>
        private string ComparisonSql(QueryContext context)
        {
            var column = context.Column(Type, Property);
            if (QueryOperator == QueryOperator.IsNull || (Value == null && QueryOperator == QueryOperator.Equal))
                return column + " IS NULL";
            if (QueryOperator == QueryOperator.IsNotNull || (Value == null && QueryOperator == QueryOperator.NotEqual))
                return column + " IS NOT NULL";
            string op;
            switch (QueryOperator)
            {
                case QueryOperator.NotEqual: op = "<>"; break;
                case QueryOperator.Greater: op = ">"; break;
                case QueryOperator.GreaterOrEqual: op = ">="; break;
                case QueryOperator.Less: op = "<"; break;
                case QueryOperator.LessOrEqual: op = "<="; break;
                case QueryOperator.Like: op = "LIKE"; break;
                // Equal, and any member not listed above, renders as =.
                default: op = "="; break;
            }
            // The value is not written into the SQL text here; it always goes through
            // context.Parameter.
            return column + " " + op + " " + context.Parameter(Value);
        }
    }

    /// <summary>Like <see cref="AndCondition"/>, linked to the previous part with OR.</summary>
    public class OrCondition : AndCondition
    {
        public OrCondition(Type type, string property, object value) : base(type, property, value) { }
        public OrCondition(Type type, string property, QueryOperator queryOperator, object value) : base(type, property, queryOperator, value) { }
        public override ConditionOperator Operator => ConditionOperator.Or;
    }

    /// <summary>A bracketed group of conditions, joins and orderings.</summary>
    public class ConditionList : ICondition, IEnumerable<ICondition>
    {
        /// <summary>
        /// Never holds null, because Add drops null entries.
        /// </summary>
        private readonly List<ICondition> conditions = new List<ICondition>();

        public ConditionList() { }
        /// <summary>
        /// The group's own link defaults to AND.
        /// </summary>
        public ConditionList(params ICondition[] conditions) : this(ConditionOperator.And, conditions) { }
        public ConditionList(ConditionOperator conditionOperator, params ICondition[] conditions)
        {
            Operator = conditionOperator;
            AddRange(conditions);
        }
        /// <summary>
        /// A null sequence stays null through ?. and AddRange ignores it, leaving an empty group.
        /// </summary>
        public ConditionList(ConditionOperator conditionOperator, IEnumerable<ICondition> conditions) : this(conditionOperator, conditions?.ToArray()) { }
        public ConditionList(IEnumerable<ICondition> conditions) : this(ConditionOperator.And, conditions?.ToArray()) { }

        public ConditionOperator Operator { get; set; }
        public int Count => conditions.Count;

        public void Add(ICondition condition)
        {
            if (condition != null) conditions.Add(condition);
        }

        public void AddRange(IEnumerable<ICondition> range)
        {
            if (range != null) foreach (var c in range) Add(c);
        }

        public IEnumerator<ICondition> GetEnumerator() => conditions.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// The first non-empty part is written without a link, so its own Operator is ignored; each
        /// later part is preceded by its AND or OR. A group that is empty, or holds only ORDER BY
        /// and hint parts, returns null so an enclosing group skips it; otherwise the result is
        /// bracketed, e.g. (A AND B OR C).
        /// </summary>
        public string ToSql(QueryContext context)
        {
            var sql = "";
            foreach (var c in conditions)
            {
                var part = c.ToSql(context);
                if (string.IsNullOrEmpty(part)) continue;
                sql += sql.Length == 0 ? part : (c.Operator == ConditionOperator.Or ? " OR " : " AND ") + part;
            }
            return sql.Length == 0 ? null : "(" + sql + ")";
        }
    }

    /// <summary>A property IN a list of values, a sub-select or a union.</summary>
    public class InCondition : ICondition
    {
        /// <summary>
        /// Each constructor sets either Values or Select, never both; ToSql checks Select first.
        /// </summary>
        public InCondition(Type type, string property, IEnumerable values) { Type = type; Property = property; Values = values; }
        /// <summary>
        /// params lets callers list the values inline; the array is kept as the IEnumerable.
        /// </summary>
        public InCondition(Type type, string property, params object[] values) : this(type, property, (IEnumerable)values) { }
        public InCondition(Type type, string property, SubSelect subSelect) { Type = type; Property = property; Select = subSelect; }
        public InCondition(Type type, string property, UnionAll union) { Type = type; Property = property; Select = union; }

        public Type Type { get; }
        public string Property { get; }
        public IEnumerable Values { get; }
        public ICondition Select { get; }
        /// <summary>False writes the values into the SQL as literals instead of parameters.</summary>
        public bool UseBindParameter { get; set; } = true;
        public virtual ConditionOperator Operator => ConditionOperator.And;
        /// <summary>
        /// Padded with spaces so it can be concatenated directly; NotInCondition overrides it, and
        /// ToSql compares against it to pick the result for an empty list.
        /// </summary>
        protected virtual string Keyword => " IN ";

        public string ToSql(QueryContext context)
        {
            var column = context.Column(Type, Property);
            // A sub-select or union is rendered through context.Nested and bracketed; Values is
            // not consulted then.
            if (Select != null) return column + Keyword + "(" + context.Nested(Select) + ")";
            // Each value becomes a parameter or, with UseBindParameter false, a literal from
            // TypeMapper; a null Values gives an empty list.
            var items = Values?.Cast<object>().Select(v => UseBindParameter ? context.Parameter(v) : new TypeMapper().GetParamValueAsSQLString(v)).ToList() ?? new List<string>();
            // An empty list is replaced with a constant: IN over nothing matches no row (1=0), NOT
            // IN over nothing matches every row (1=1).
            if (items.Count == 0) return Keyword == " IN " ? "1=0" : "1=1";
            return column + Keyword + "(" + string.Join(", ", items) + ")";
        }
    }

    /// <summary>
    /// Renders like InCondition with NOT IN; it has no params constructor, so inline values are
    /// passed as an array or list.
    /// </summary>
    public class NotInCondition : InCondition
    {
        public NotInCondition(Type type, string property, IEnumerable values) : base(type, property, values) { }
        public NotInCondition(Type type, string property, SubSelect subSelect) : base(type, property, subSelect) { }
        public NotInCondition(Type type, string property, UnionAll union) : base(type, property, union) { }
        protected override string Keyword => " NOT IN ";
    }

    /// <summary>A bracketed group linked to the previous part with the given operator.</summary>
    public class Parenthesize : ConditionList
    {
        /// <summary>
        /// Differs from ConditionList only in its constructors; the operator given links the whole
        /// bracketed group to the part before it.
        /// </summary>
        public Parenthesize(ConditionOperator conditionOperator, params ICondition[] conditions) : base(conditionOperator, conditions) { }
        public Parenthesize(params ICondition[] conditions) : base(conditions) { }
    }

    /// <summary>Property names from expressions, checked by the compiler.</summary>
    public static class X
    {
        /// <summary>
        /// Returns only the member name, e.g. X.Prop&lt;Person&gt;(p =&gt; p.Age) gives "Age".
        /// </summary>
        public static string Prop<T>(System.Linq.Expressions.Expression<Func<T, object>> property)
        {
            // A value-type member such as an int is boxed to object, which wraps the body in a
            // Convert node; unwrapping it reaches the member access.
            var body = property.Body is System.Linq.Expressions.UnaryExpression u ? u.Operand : property.Body;
            // A body that is not a plain member access, such as a method call, throws
            // InvalidCastException here.
            return ((System.Linq.Expressions.MemberExpression)body).Member.Name;
        }
    }

    public static class ConditionExtensions
    {
        /// <summary>Adds a part to a condition that is a <see cref="ConditionList"/>.</summary>
        public static void Add(this ICondition condition, ICondition part)
        {
            // An AndCondition appends to its following list, a ConditionList or Parenthesize to
            // its group; any other condition type makes the cast throw InvalidCastException.
            if (condition is AndCondition and) and.Add(part);
            else ((ConditionList)condition).Add(part);
        }
    }

    /// <summary>SELECT of one property of a mapped type, filtered by a condition.</summary>
    public class SubSelect : ICondition
    {
        public SubSelect(Type type, string property, ICondition condition) { Type = type; Property = property; Condition = condition; }

        public Type Type { get; }
        public string Property { get; }
        public ICondition Condition { get; }
        public ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Selects just the one column of Property from the table of Type, filtered by Condition;
        /// InCondition and UnionAll nest it through context.Nested.
        /// </summary>
        public string ToSql(QueryContext context) => context.SelectSql(Type, new[] { context.Column(Type, Property) }, Condition, false);
    }

    public class UnionAll : ICondition
    {
        public UnionAll(params SubSelect[] selects) { Selects = selects; }
        public SubSelect[] Selects { get; }
        public ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Each select is nested on its own and joined with UNION ALL, so duplicate rows are kept;
        /// InCondition adds the outer brackets.
        /// </summary>
        public string ToSql(QueryContext context) => string.Join(" UNION ALL ", Selects.Select(s => context.Nested(s)));
    }

    /// <summary>Adds a second table to the query, linked on property1 = property2 (its key by default).</summary>
    public class Join : ICondition
    {
        /// <summary>
        /// property2 defaults to "Id" when only the first side is named.
        /// </summary>
        public Join(Type type1, string property1, Type type2, string property2 = "Id")
        {
            Type1 = type1; Property1 = property1; Type2 = type2; Property2 = property2;
        }

        public Type Type1 { get; }
        public string Property1 { get; }
        public Type Type2 { get; }
        public string Property2 { get; }
        public ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Renders only the equality of the two columns, which sits in the WHERE clause like any
        /// other part and is linked with AND.
        /// </summary>
        public string ToSql(QueryContext context) => context.Column(Type1, Property1) + " = " + context.Column(Type2, Property2);
    }

    /// <summary>Orders the result by a property (or a comma-separated list); adds nothing to the WHERE clause.</summary>
    public class OrderBy : ICondition
    {
        public OrderBy(Type type, string property, Ordering ordering = Ordering.Ascending) { Type = type; Property = property; Ordering = ordering; }

        public Type Type { get; }
        public string Property { get; }
        public Ordering Ordering { get; }
        public ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Records the order on the context and returns null, so no WHERE text is added. "Name,
        /// Created" with Descending adds two entries, each ending in DESC.
        /// </summary>
        public string ToSql(QueryContext context)
        {
            // Each piece is trimmed, so spaces after the commas are allowed; all pieces share the
            // one Ordering.
            foreach (var property in Property.Split(','))
                context.AddOrder(context.Column(Type, property.Trim()) + (Ordering == Ordering.Descending ? " DESC" : ""));
            return null;
        }
    }

    /// <summary>A table hint; only persisters that know hints use it.</summary>
    public class HintCondition : ICondition
    {
        public HintCondition(string hint) { Hint = hint; }
        public string Hint { get; }
        public virtual string ConditionString => Hint;
        public ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Like OrderBy it only records on the context: the text recorded is ConditionString, which
        /// a subclass may override, and the null result keeps it out of the WHERE clause.
        /// </summary>
        public string ToSql(QueryContext context)
        {
            context.AddHint(ConditionString);
            return null;
        }
    }

    /// <summary>Items of a parent's linked list: the child's key IN the link rows of the parent.</summary>
    public class CollectionParentCondition : ICondition
    {
        public CollectionParentCondition(Type parentType, string listProperty, Type childType, object parentId)
        {
            ParentType = parentType; ListProperty = listProperty; ChildType = childType; ParentId = parentId;
        }

        public Type ParentType { get; }
        public string ListProperty { get; }
        public Type ChildType { get; }
        public object ParentId { get; }
        public ConditionOperator Operator => ConditionOperator.And;

        /// <summary>
        /// Matches children whose key appears in the Property column of the parent's link table for
        /// ListProperty, in rows whose ParentObject equals ParentId. The key column name comes from
        /// the child's table metadata, and ParentId goes in as a parameter.
        /// </summary>
        public string ToSql(QueryContext context)
        {
            var owner = TableMetaInfo.Get(ParentType);
            return context.Column(ChildType, TableMetaInfo.Get(ChildType).Key.PropertyName) + " IN (SELECT " + context.Quote("Property") + " FROM "
                   + context.Quote(ObjectMapper.LinkTable(owner, owner[ListProperty])) + " WHERE " + context.Quote("ParentObject") + " = " + context.Parameter(ParentId) + ")";
        }
    }
}
