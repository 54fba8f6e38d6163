// PrilaVia.Data persister base: runs the SQL the mapper builds over one ADO.NET connection.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Repository;

namespace PrilaVia.Data
{
    /// <summary>A persister that runs hand-written SQL.</summary>
    public interface INativePersister : IDisposable
    {
        /// <summary>
        /// The SQL text and command methods below return the provider's affected-row count, a
        /// scalar, or a filled DataTable.
        /// </summary>
        int Execute(string sql);
        int ExecuteWithParameter(string sql, params object[] parameters);
        object ExecuteScalar(IDbCommand command);
        int ExecuteNonQuery(IDbCommand command);
        DataTable FillTable(string sql);
        DataTable FillTable(IDbCommand command);
        IDbCommand CreateCommand();
        IDbDataParameter CreateParameter(string name, Type type, object value, Internal.PropertyMetaInfo metaInfo);
    }

    public interface ISqlTracer
    {
        void Trace(string sql);
        void Rollback();
    }
}

namespace PrilaVia.Data.Internal
{
    public interface IPersister : INativePersister
    {
        IDbConnection Connection { get; }
        IDbTransaction Transaction { get; set; }
        bool IsConnected { get; }
        Integrity Integrity { get; }
        void BeginTransaction();
        void Commit();
        void Rollback();
        object Insert(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates);
        void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates);
        IDbDataParameter AddParameter(IDataParameterCollection parameters, ref int numberOfParameter, object value, PropertyMetaInfo metaInfo);
        ITypeMapper TypeMapper { get; }
        string Quote(string name);
        string Paging(string sql, int skip, int take);
        string Hint(string table, IEnumerable<string> hints);
        object ToDb(object value);
        object FromDb(object value, Type type);
    }
}

namespace PrilaVia.Data.Internal
{
    public abstract class Persister : IPersister
    {
        public IDbConnection Connection { get; protected set; }
        public IDbTransaction Transaction { get; set; }
        public ISqlTracer SqlTracer { get; set; }
        public int? CommandTimeout { get; set; }
        public bool PersistSecurityInfo { get; set; }
        public ITypeMapper TypeMapper { get; protected set; } = new TypeMapper();
        /// <summary>
        /// Only an Open state counts as connected; Connecting, Broken or Closed all give false.
        /// </summary>
        public bool IsConnected => Connection != null && Connection.State == ConnectionState.Open;
        /// <summary>
        /// A new Integrity wrapping this persister is built on every access.
        /// </summary>
        public Integrity Integrity => new Integrity(this);

        /// <summary>Opens a connection with the given ADO.NET connection string.</summary>
        public virtual void Connect(string connectionString)
        {
            // Any earlier connection is disposed before it is replaced, so calling Connect twice
            // leaves only one connection open.
            Connection?.Dispose();
            Connection = CreateConnection(connectionString);
            // The connection is opened at once, so a bad connection string fails here rather than
            // on the first command.
            SavelyOpenConnection();
        }

        /// <summary>
        /// Each engine subclass supplies its own provider connection type here.
        /// </summary>
        protected abstract IDbConnection CreateConnection(string connectionString);

        protected virtual void SavelyOpenConnection()
        {
            // Opens only when the connection is not already open. Callers call this before every
            // command, so repeated calls are cheap.
            if (Connection.State != ConnectionState.Open) Connection.Open();
        }

        /// <summary>
        /// The connection must be open before ADO.NET can begin a transaction, which is why it is
        /// opened first.
        /// </summary>
        public virtual void BeginTransaction()
        {
            SavelyOpenConnection();
            // From here on, CreateCommand and the execute methods attach this transaction to every
            // command.
            Transaction = Connection.BeginTransaction();
        }

        public virtual void Commit()
        {
            // With no transaction, Commit does nothing except reset Transaction to null.
            Transaction?.Commit();
            Transaction?.Dispose();
            Transaction = null;
        }

        public virtual void Rollback()
        {
            // The tracer is told first, so it learns of the rollback even if the provider rollback
            // throws.
            SqlTracer?.Rollback();
            Transaction?.Rollback();
            Transaction?.Dispose();
            Transaction = null;
        }

        protected void ErrorMessage(Exception e)
        {
            SqlTracer?.Trace(e.Message);
        }

        /// <summary>
        /// The base class returns names unquoted. Engine subclasses wrap them in backticks, double
        /// quotes or brackets.
        /// </summary>
        public virtual string Quote(string name) => name;

        /// <summary>
        /// Default paging appends LIMIT and OFFSET. For example, skip 20 and take 10 append " LIMIT
        /// 10 OFFSET 20".
        /// </summary>
        public virtual string Paging(string sql, int skip, int take) => sql + " LIMIT " + take + " OFFSET " + skip;

        /// <summary>A table with its hints; only SQL Server knows hints.</summary>
        public virtual string Hint(string table, IEnumerable<string> hints) => table;

        public virtual string ParameterName(int number) => "@p" + number.ToString("00");

        /// <summary>Turns an object value into what the provider stores.</summary>
        public virtual object ToDb(object value)
        {
            // The type mapper converts the value first. A Guid is then stored as its text form,
            // and null becomes DBNull.Value so the provider writes SQL NULL.
            value = TypeMapper.ConvertValueToDbType(value);
            if (value is Guid g) return g.ToString();
            return value ?? DBNull.Value;
        }

        /// <summary>Turns a value read from the provider into the property type.</summary>
        public virtual object FromDb(object value, Type type)
        {
            // Nullable types are unwrapped, so an int? column is converted as int but may still
            // return null.
            var t = Nullable.GetUnderlyingType(type) ?? type;
            // Null or DBNull becomes the default of a non-nullable value type, such as 0 for int
            // or false for bool, and null for every other type.
            if (value == null || value is DBNull) return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            // A value already of the target type is returned unchanged. Object is excluded so the
            // Guid check on the next line still runs for it.
            if (t.IsInstanceOfType(value) && t != typeof(object)) return value;
            // For an object target, a string that parses as a Guid is returned as a Guid; any
            // other value passes through.
            if (t == typeof(object)) return value is string s0 && Guid.TryParse(s0, out var g0) ? g0 : value;
            // Sixteen bytes are read as a binary Guid. Any other byte array is read as ASCII text,
            // and other values are parsed from their string form.
            if (t == typeof(Guid)) return value is byte[] b ? (b.Length == 16 ? new Guid(b) : new Guid(System.Text.Encoding.ASCII.GetString(b))) : new Guid(value.ToString());
            // Enums are built from the 64-bit integer value, so a stored 2 becomes the member
            // whose value is 2.
            if (t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(value, CultureInfo.InvariantCulture));
            // Only "1" or "true" (any case) count as true for text, so "yes" gives false. Numbers
            // are true when not zero.
            if (t == typeof(bool)) return value is string sb ? sb == "1" || sb.Equals("true", StringComparison.OrdinalIgnoreCase) : Convert.ToInt64(value, CultureInfo.InvariantCulture) != 0;
            if (t == typeof(DateTime)) return value is string sd ? DateTime.Parse(sd, CultureInfo.InvariantCulture) : Convert.ToDateTime(value, CultureInfo.InvariantCulture);
            // Text is parsed as a TimeSpan; a number is taken as a tick count.
            if (t == typeof(TimeSpan)) return value is string st ? TimeSpan.Parse(st, CultureInfo.InvariantCulture) : TimeSpan.FromTicks(Convert.ToInt64(value, CultureInfo.InvariantCulture));
            // Byte arrays are decoded as UTF-8 text.
            if (t == typeof(string)) return value is byte[] bs ? System.Text.Encoding.UTF8.GetString(bs) : Convert.ToString(value, CultureInfo.InvariantCulture);
            if (t == typeof(byte[]) && value is string s) return System.Text.Encoding.UTF8.GetBytes(s);
            // Any other type goes through Convert.ChangeType with the invariant culture, which
            // throws if no conversion exists.
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture);
        }

        public virtual IDbDataParameter AddParameter(IDataParameterCollection parameters, ref int numberOfParameter, object value, PropertyMetaInfo metaInfo)
        {
            // A null value is typed as object. The value itself goes through ToDb inside
            // CreateParameter, so null is sent as DBNull.
            var parameter = CreateParameter(ParameterName(numberOfParameter), value?.GetType() ?? typeof(object), value, metaInfo);
            parameters.Add(parameter);
            numberOfParameter++;
            return parameter;
        }

        public virtual IDbDataParameter CreateParameter(string name, Type type, object value, PropertyMetaInfo metaInfo)
        {
            using (var command = Connection.CreateCommand())
            {
                var parameter = command.CreateParameter();
                parameter.ParameterName = name;
                parameter.Value = ToDb(value);
                return parameter;
            }
        }

        public virtual IDbCommand CreateCommand()
        {
            SavelyOpenConnection();
            var command = Connection.CreateCommand();
            command.Transaction = Transaction;
            // Without a CommandTimeout, the provider's default timeout applies.
            if (CommandTimeout != null) command.CommandTimeout = CommandTimeout.Value;
            return command;
        }

        /// <summary>Runs a command; wraps provider errors in <see cref="SqlCoreException"/>.</summary>
        protected virtual object ExecuteSecureDbCall(IDbCommand command, bool nonQuery)
        {
            // The SQL is traced before it runs, so a failing statement still appears in the trace.
            SqlTracer?.Trace(command.CommandText);
            // Connection and transaction are set again here so commands built elsewhere run on
            // this persister's connection and inside its current transaction.
            command.Connection = Connection;
            command.Transaction = Transaction;
            try
            {
                return nonQuery ? command.ExecuteNonQuery() : command.ExecuteScalar();
            }
            catch (Exception ex) when (!(ex is MapperBaseException))
            {
                throw SqlCoreException.Create(ex, command.CommandText);
            }
        }

        /// <summary>
        /// The boxed result is converted to int; for a non-query it is the affected-row count.
        /// </summary>
        public int ExecuteNonQuery(IDbCommand command) => Convert.ToInt32(ExecuteSecureDbCall(command, true));

        public object ExecuteScalar(IDbCommand command) => ExecuteSecureDbCall(command, false);

        public int Execute(string sql)
        {
            using (var command = CreateCommand())
            {
                // Every "#SR#" token is removed from the SQL before it runs; FillTable and
                // ExecuteWithParameter do the same.
                command.CommandText = sql.Replace("#SR#", "");
                return ExecuteNonQuery(command);
            }
        }

        /// <summary>Runs SQL whose parameters are named @p01, @p02, ... in the order given.</summary>
        public int ExecuteWithParameter(string sql, params object[] parameters)
        {
            using (var command = CreateCommand())
            {
                command.CommandText = sql.Replace("#SR#", "");
                var n = 1;
                // The first value becomes @p01, so the SQL must use the names in that order. A
                // null array adds no parameters.
                foreach (var p in parameters ?? new object[0]) AddParameter(command.Parameters, ref n, p, null);
                return ExecuteNonQuery(command);
            }
        }

        public DataTable FillTable(string sql)
        {
            using (var command = CreateCommand())
            {
                command.CommandText = sql.Replace("#SR#", "");
                return FillTable(command);
            }
        }

        public virtual DataTable FillTable(IDbCommand command)
        {
            // A command that already has a connection keeps it; one without gets this persister's
            // connection.
            if (command.Connection == null) command.Connection = Connection;
            command.Transaction = Transaction;
            SqlTracer?.Trace(command.CommandText);
            try
            {
                using (var reader = command.ExecuteReader())
                {
                    var table = new DataTable();
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        var name = reader.GetName(i);
                        while (table.Columns.Contains(name)) name += "_";
                        // Every column is typed object, so values keep the provider types that the
                        // reader returns.
                        table.Columns.Add(name, typeof(object));
                    }
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                    return table;
                }
            }
            catch (Exception ex) when (!(ex is MapperBaseException))
            {
                throw SqlCoreException.Create(ex, command.CommandText);
            }
        }

        public virtual object Insert(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            using (var command = CreateCommand())
            {
                var n = 1;
                // Columns follow the FieldCollection order, so names and parameters line up by
                // position.
                var columns = fields.FieldProperties.OfType<IModification>().ToList();
                // The column name comes from the matching field description; without one, the
                // property name is used.
                var names = columns.Select(f => Quote(fieldTemplates.TryGetValue(f.PropertyName, out var d) ? d.ColumnName : f.PropertyName));
                // ToList forces the parameters to be added now, in column order, before the
                // statement text is joined.
                var values = columns.Select(f => AddParameter(command.Parameters, ref n, f.Value, (fieldTemplates.TryGetValue(f.PropertyName, out var d) ? d.MetaInfo : null)).ParameterName).ToList();
                command.CommandText = "INSERT INTO " + Quote(tableName) + " (" + string.Join(", ", names) + ") VALUES (" + string.Join(", ", values) + ")";
                // The affected-row count from ExecuteNonQuery is returned, boxed as object.
                return ExecuteNonQuery(command);
            }
        }

        public virtual void Update(string tableName, PersistentProperties fields, Dictionary<string, FieldDescription> fieldTemplates)
        {
            using (var command = CreateCommand())
            {
                var n = 1;
                var sets = new List<string>();
                foreach (var f in fields.FieldProperties.OfType<IModification>())
                {
                    fieldTemplates.TryGetValue(f.PropertyName, out var d);
                    // Primary key fields are never written in the SET list; the key only appears
                    // in the WHERE clause.
                    if (d?.MetaInfo?.IsPrimaryKey == true) continue;
                    sets.Add(Quote(d?.ColumnName ?? f.PropertyName) + " = " + AddParameter(command.Parameters, ref n, f.Value, d?.MetaInfo).ParameterName);
                }
                // When every field is skipped, no statement is sent at all.
                if (sets.Count == 0) return;
                // The key parameter is numbered after the SET values. For example, two fields use
                // @p01 and @p02, and the key uses @p03.
                command.CommandText = "UPDATE " + Quote(tableName) + " SET " + string.Join(", ", sets) + " WHERE " + Quote(fields.KeyColumn) + " = "
                                      + AddParameter(command.Parameters, ref n, fields.Key, null).ParameterName;
                ExecuteNonQuery(command);
            }
        }

        public virtual void Dispose()
        {
            // The transaction is disposed before the connection that owns it.
            Transaction?.Dispose();
            Transaction = null;
            Connection?.Dispose();
            Connection = null;
        }
    }
}
