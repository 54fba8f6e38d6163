// PrilaVia.Data XML persister: the objects of one XML file, worked on in an in-memory SQLite database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using PrilaVia.Data.Internal;

namespace PrilaVia.Data.Xml
{
    /// <summary>
    /// Keeps mapped objects in one XML file: the root element carries the given name, each row is an element named
    /// after its table with one child element per column. The file is read when the persister is created; the mapper
    /// works on an in-memory copy whose tables follow the mapped types; Dispose writes the file when anything was stored.
    /// </summary>
    public class XmlPersister : SqlitePersister
    {
        private readonly string file;
        private readonly DataSet data;
        private readonly HashSet<string> created = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        private bool changed, loading;

        public XmlPersister(string name, string file)
        {
            this.file = file;
            data = new DataSet(name);
            if (File.Exists(file)) data.ReadXml(file);
            Connect("Data Source=:memory:");
        }

        public override IDbCommand CreateCommand()
        {
            foreach (var meta in TableMetaInfo.Known.ToList().Where(m => !loading && !m.IsView && m.Columns.Any() && created.Add(m.TableName)))
            {
                var columns = meta.Columns.GroupBy(c => c.ColumnName, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => SqlType(g.First()), StringComparer.OrdinalIgnoreCase);
                CreateTable(meta.TableName, columns);
                foreach (var list in meta.Properties.Where(p => !p.IsIgnore && p.Association == AssociationType.List && p.OneToMany == null && p.ElementType != null))
                    if (created.Add(ObjectMapper.LinkTable(meta, list)))
                        CreateTable(ObjectMapper.LinkTable(meta, list), new Dictionary<string, string> { { "ParentObject", "TEXT" }, { "Property", "TEXT" } });
            }
            return base.CreateCommand();
        }

        private static string SqlType(PropertyMetaInfo p)
        {
            var t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
            if (t.IsEnum || t == typeof(bool) || t == typeof(int) || t == typeof(long) || t == typeof(short) || t == typeof(byte)) return "INTEGER";
            return t == typeof(double) || t == typeof(float) || t == typeof(decimal) ? "REAL" : "TEXT";
        }

        /// <summary>Creates the table and copies in the rows the file holds for it.</summary>
        private void CreateTable(string table, Dictionary<string, string> columns)
        {
            loading = true;
            Execute("CREATE TABLE " + Quote(table) + " (" + string.Join(", ", columns.Select(c => Quote(c.Key) + " " + c.Value)) + ")");
            var rows = data.Tables[table];
            if (rows != null)
            {
                var names = rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName).Where(columns.ContainsKey).ToList();
                foreach (DataRow row in rows.Rows)
                    ExecuteWithParameter("INSERT INTO " + Quote(table) + " (" + string.Join(", ", names.Select(Quote)) + ") VALUES ("
                                         + string.Join(", ", names.Select((n, i) => ParameterName(i + 1))) + ")", names.Select(n => row[n] is DBNull ? null : row[n]).ToArray());
                data.Tables.Remove(table);
            }
            loading = false;
        }

        protected override object ExecuteSecureDbCall(IDbCommand command, bool nonQuery)
        {
            changed |= nonQuery && !loading;
            return base.ExecuteSecureDbCall(command, nonQuery);
        }

        public override void Dispose()
        {
            if (changed && Connection != null)
            {
                foreach (var table in created.ToList())
                {
                    var rows = FillTable("SELECT * FROM " + Quote(table));
                    if (rows.Rows.Count == 0) continue;
                    var copy = data.Tables.Add(table);
                    foreach (DataColumn c in rows.Columns) copy.Columns.Add(c.ColumnName, typeof(string));
                    foreach (DataRow row in rows.Rows)
                        copy.Rows.Add(row.ItemArray.Select(v => v is DBNull ? (object)DBNull.Value : Convert.ToString(v, CultureInfo.InvariantCulture)).ToArray());
                }
                data.WriteXml(file);
            }
            base.Dispose();
        }
    }
}
