// PrilaVia.Data SQL builder: turns conditions into one SELECT with parameters.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PrilaVia.Data.Internal
{
    /// <summary>Collects tables, parameters, orderings and hints while conditions render themselves.</summary>
    public class QueryContext
    {
        private readonly IPersister persister;
        private readonly IDbCommand command;
        private readonly Counter counter;
        /// <summary>
        /// Lists the FROM entries in order of first use. Every table a condition touches through
        /// Table or Column ends up in it, comma-separated.
        /// </summary>
        private readonly List<string> tables = new List<string>();
        private readonly List<string> orders = new List<string>();
        private readonly List<string> hints = new List<string>();

        /// <summary>
        /// A reference wrapper, so that nested contexts on the same command continue one parameter
        /// numbering and their names do not collide.
        /// </summary>
        private class Counter { public int Value = 1; }

        public QueryContext(IPersister persister, IDbCommand command) : this(persister, command, new Counter()) { }

        private QueryContext(IPersister persister, IDbCommand command, Counter counter)
        {
            this.persister = persister; this.command = command; this.counter = counter;
        }

        public IReadOnlyList<string> Orders => orders;
        public IReadOnlyList<string> Hints => hints;

        /// <summary>A table name for the type, overridden for link tables.</summary>
        public Dictionary<Type, string> TableNames { get; } = new Dictionary<Type, string>();

        public string Table(Type type)
        {
            // A TableNames override replaces the mapped table name. The quoted name is added to
            // the FROM list only once.
            var name = persister.Quote(TableNames.TryGetValue(type, out var n) ? n : TableMetaInfo.Get(type).TableName);
            if (!tables.Contains(name)) tables.Add(name);
            return name;
        }

        public string Column(Type type, string property)
        {
            var meta = TableMetaInfo.Get(type)[property];
            // A projected property resolves to the column it projects onto, recursively when that
            // column is projected too.
            if (meta.IsProjected) return Column(meta.Projection.Type, meta.Projection.Property);
            return Table(type) + "." + persister.Quote(meta.ColumnName);
        }

        public string Parameter(object value)
        {
            var n = counter.Value;
            // The persister advances n by ref. Also writes n back only after the parameter is
            // created, and a value object is passed as its Id.
            return persister.AddParameter(command.Parameters, ref n, value is IValueObject vo ? vo.Id : value, null).ParameterName.Also(() => counter.Value = n);
        }

        public string Quote(string name) => persister.Quote(name);

        public void AddOrder(string order) => orders.Add(order);
        public void AddHint(string hint) => hints.Add(hint);

        /// <summary>Renders a condition that builds its own SELECT, with its own tables.</summary>
        public string Nested(ICondition condition) => condition.ToSql(new QueryContext(persister, command, counter) { });

        /// <summary>SELECT columns FROM the tables the type and the condition name WHERE condition [ORDER BY].</summary>
        public string SelectSql(Type type, IEnumerable<string> columns, ICondition condition, bool distinct, IEnumerable<string> groupBy = null, ICondition orderBy = null)
        {
            // Registers the main type's table first so that it leads the FROM list.
            Table(type);
            var cols = columns.ToList();
            // The condition and orderBy are rendered before the FROM text is built, because
            // rendering adds tables, hints and orders. orderBy's return value is dropped: it
            // contributes only through AddOrder.
            var where = condition?.ToSql(this);
            orderBy?.ToSql(this);
            // Every table gets all hints through persister.Hint.
            var sql = "SELECT " + (distinct ? "DISTINCT " : "") + string.Join(", ", cols) + " FROM " + string.Join(", ", tables.Select(t => hints.Count == 0 ? t : persister.Hint(t, hints)));
            if (!string.IsNullOrEmpty(where)) sql += " WHERE " + where;
            var groups = groupBy?.ToList();
            if (groups != null && groups.Count > 0) sql += " GROUP BY " + string.Join(", ", groups);
            return sql;
        }

        /// <summary>
        /// Kept out of SelectSql so callers place it themselves, e.g. before Paging wraps the
        /// statement. It is empty when no order was added.
        /// </summary>
        public string OrderSql => orders.Count == 0 ? "" : " ORDER BY " + string.Join(", ", orders);
    }

    internal static class FluentExtensions
    {
        /// <summary>
        /// Runs the action after the value has been computed and returns that value unchanged.
        /// </summary>
        public static T Also<T>(this T value, Action action) { action(); return value; }
    }
}
