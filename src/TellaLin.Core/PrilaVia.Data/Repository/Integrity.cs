// PrilaVia.Data integrity check: compares the mapped tables with the database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaVia.Data.Internal;

namespace PrilaVia.Data.Repository
{
    public class IntegrityField
    {
        public string Name { get; set; }
    }

    public class IntegrityInfo
    {
        public string TableName { get; set; }
        public bool TableExists { get; set; }
        public List<IntegrityField> MismatchedFields { get; } = new List<IntegrityField>();
        /// <summary>
        /// A table counts as valid only when it was found and none of its mapped columns is
        /// missing.
        /// </summary>
        public bool IsValid => TableExists && MismatchedFields.Count == 0;
    }

    /// <summary>Checks that each mapped table exists and has every mapped column.</summary>
    public class Integrity
    {
        private readonly IPersister persister;
        public Integrity(IPersister persister) { this.persister = persister; }

        /// <summary>
        /// Because of yield return, each table is queried only when the caller enumerates to it,
        /// and enumerating the result twice queries again.
        /// </summary>
        public IEnumerable<IntegrityInfo> CheckIntegrity(IEnumerable<Type> mappings, ObjectMapper mapper)
        {
            foreach (var type in mappings)
            {
                var meta = TableMetaInfo.Get(type);
                var info = new IntegrityInfo { TableName = meta.TableName };
                try
                {
                    // WHERE 1=0 returns no rows but still fills the column schema, so only the
                    // column names are read.
                    var columns = persister.FillTable("SELECT * FROM " + persister.Quote(meta.TableName) + " WHERE 1=0").Columns.Cast<DataColumn>()
                        .Select(c => c.ColumnName).ToList();
                    info.TableExists = true;
                    // Names are compared ignoring case; only mapped columns absent from the
                    // database are reported, not extra database columns.
                    info.MismatchedFields.AddRange(meta.Columns.Where(p => !columns.Contains(p.ColumnName, StringComparer.OrdinalIgnoreCase))
                        .Select(p => new IntegrityField { Name = p.ColumnName }));
                }
                catch (Exceptions.SqlCoreException)
                {
                    // Any SqlCoreException from the query marks the table as absent, and its info
                    // is still returned.
                    info.TableExists = false;
                }
                yield return info;
            }
        }
    }
}
