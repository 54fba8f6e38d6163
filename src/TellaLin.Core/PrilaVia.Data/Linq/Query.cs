// PrilaVia.Data LINQ access: a mapped table as IQueryable, evaluated over its rows in memory.
using System.Linq;

namespace PrilaVia.Data.Linq
{
    public static class QueryExtensions
    {
        public static IQueryable<T> Query<T>(this ObjectMapper mapper) => mapper.FlatSelect(typeof(T), null).Cast<T>().ToList().AsQueryable();

        /// <summary>Rows of a link table or of a table not named by the type's own mapping.</summary>
        public static IQueryable<T> Query<T>(this ObjectMapper mapper, string tableName) => mapper.SelectTable(typeof(T), tableName).Cast<T>().ToList().AsQueryable();
    }
}
