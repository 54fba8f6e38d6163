// PrilaVia.Data LINQ access: a mapped table as IQueryable, evaluated over its rows in memory.
using System.Linq;
using System.Runtime.CompilerServices;

namespace PrilaVia.Data.Linq
{
    public static class QueryExtensions
    {
        private static readonly ConditionalWeakTable<object, ObjectMapper> loadedBy = new ConditionalWeakTable<object, ObjectMapper>();

        public static IQueryable<T> Query<T>(this ObjectMapper mapper)
        {
            var items = mapper.FlatSelect(typeof(T), null).Cast<T>().ToList();
            foreach (var item in items) loadedBy.Add(item, mapper);
            return items.AsQueryable();
        }

        /// <summary>Loads the references and lists of the queried objects down to the given depth.</summary>
        public static IQueryable<T> Level<T>(this IQueryable<T> source, int depth)
        {
            var items = source.ToList();
            foreach (var group in items.GroupBy(i => loadedBy.TryGetValue(i, out var m) ? m : null).Where(g => g.Key != null))
                group.Key.LoadRelations(group.Cast<object>(), depth);
            return items.AsQueryable();
        }

        /// <summary>Rows of a link table or of a table not named by the type's own mapping.</summary>
        public static IQueryable<T> Query<T>(this ObjectMapper mapper, string tableName) => mapper.SelectTable(typeof(T), tableName).Cast<T>().ToList().AsQueryable();
    }
}
