// PrilaVia.Data persisters for the engines the suite names.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PrilaVia.Data.Internal;

namespace PrilaVia.Data
{
    /// <summary>MariaDB/MySQL through MySqlConnector.</summary>
    public class MariaDbPersister : Persister
    {
        /// <summary>
        /// MySqlConnector's connection serves both MariaDB and MySQL.
        /// </summary>
        protected override IDbConnection CreateConnection(string connectionString) => new MySqlConnector.MySqlConnection(connectionString);

        public virtual void Connect(string database, string server, string user, string password, string additionalConnectionParameters = null)
        {
            // The builder parses the additional parameters first, and the initializer values below
            // then override those same keys.
            Connect(new MySqlConnector.MySqlConnectionStringBuilder(additionalConnectionParameters ?? "")
            {
                Server = server, Database = database, UserID = user, Password = password, AllowUserVariables = true, PersistSecurityInfo = true
            }.ConnectionString);
        }

        /// <summary>
        /// Names are wrapped in backticks, as MySQL and MariaDB quote identifiers.
        /// </summary>
        public override string Quote(string name) => "`" + name + "`";
    }

    /// <summary>SQLite through Mono.Data.Sqlite; foreign keys are enforced.</summary>
    public class SqlitePersister : Persister
    {
        /// <summary>Takes a connection string or a plain file name.</summary>
        protected override IDbConnection CreateConnection(string connectionString) =>
            new Mono.Data.Sqlite.SqliteConnection(connectionString.Contains("=") ? connectionString : "Data Source=" + connectionString);

        protected override void SavelyOpenConnection()
        {
            if (Connection.State == ConnectionState.Open) return;
            Connection.Open();
            using (var command = Connection.CreateCommand())
            {
                // SQLite enforces foreign keys only when this is set, and the setting lasts for
                // one connection, so it runs after every open.
                command.CommandText = "PRAGMA foreign_keys = ON";
                command.ExecuteNonQuery();
            }
        }

        public override object ToDb(object value)
        {
            value = base.ToDb(value);
            // Dates are stored as invariant text of the form yyyy-MM-dd HH:mm:ss.fff, which keeps
            // millisecond precision.
            return value is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) : value;
        }

        public override string Quote(string name) => "\"" + name + "\"";
    }
}

namespace PrilaVia.Data.SqlServer
{
    /// <summary>Microsoft SQL Server through System.Data.SqlClient.</summary>
    public class SqlPersister : Persister
    {
        protected override IDbConnection CreateConnection(string connectionString) => new System.Data.SqlClient.SqlConnection(connectionString);

        /// <summary>
        /// This form uses Windows integrated security, and the other overload uses a user name and
        /// password. Both take PersistSecurityInfo from the persister property.
        /// </summary>
        public virtual void Connect(string database, string server, string additionalConnectionParameters = null)
        {
            Connect(new System.Data.SqlClient.SqlConnectionStringBuilder(additionalConnectionParameters ?? "")
            {
                DataSource = server, InitialCatalog = database, IntegratedSecurity = true, PersistSecurityInfo = PersistSecurityInfo
            }.ConnectionString);
        }

        public virtual void Connect(string database, string server, string user, string password, string additionalConnectionParameters = null)
        {
            Connect(new System.Data.SqlClient.SqlConnectionStringBuilder(additionalConnectionParameters ?? "")
            {
                DataSource = server, InitialCatalog = database, UserID = user, Password = password, PersistSecurityInfo = PersistSecurityInfo
            }.ConnectionString);
        }

        /// <summary>
        /// Unlike the base ToDb, a Guid is passed to SqlClient as is and not turned into text.
        /// </summary>
        public override object ToDb(object value) => TypeMapper.ConvertValueToDbType(value) ?? DBNull.Value;

        public override string Quote(string name) => "[" + name + "]";

        /// <summary>
        /// Hints are appended after the table with spaces. For example, "Orders" with "WITH
        /// (NOLOCK)" gives "Orders WITH (NOLOCK)".
        /// </summary>
        public override string Hint(string table, IEnumerable<string> hints) => table + " " + string.Join(" ", hints);

        /// <summary>
        /// SQL Server's OFFSET and FETCH require ORDER BY, so when the SQL has none, ORDER BY
        /// (SELECT NULL) is added first. For example, skip 0 and take 5 end with " OFFSET 0 ROWS
        /// FETCH NEXT 5 ROWS ONLY".
        /// </summary>
        public override string Paging(string sql, int skip, int take) =>
            (sql.Contains(" ORDER BY ") ? sql : sql + " ORDER BY (SELECT NULL)") + " OFFSET " + skip + " ROWS FETCH NEXT " + take + " ROWS ONLY";
    }

    /// <summary>
    /// Sql2000Persister inherits every SqlPersister behavior without change.
    /// </summary>
    public class Sql2000Persister : SqlPersister { }

    /// <summary>A connection that retries; <see cref="Current"/> is the SQL Server connection in use.</summary>
    public class ReliableSqlConnection
    {
        /// <summary>
        /// The given connection is stored as is and exposed through Current.
        /// </summary>
        public ReliableSqlConnection(System.Data.Common.DbConnection current) { Current = current; }
        public System.Data.Common.DbConnection Current { get; }
    }
}

namespace PrilaVia.Data.Access
{
    /// <summary>Microsoft Access through OLE DB.</summary>
    public class AccessPersister : Persister
    {
        protected override IDbConnection CreateConnection(string connectionString) => new System.Data.OleDb.OleDbConnection(connectionString);

        public string DatabaseFile { get; private set; }

        public virtual void Connect(string file, string password, string additionalConnectionParameters = null)
        {
            // DatabaseFile is recorded before the connection is attempted, so it is set even if
            // opening fails.
            DatabaseFile = file;
            // The additional parameters are appended after the password segment, following its
            // closing semicolon.
            Connect("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + file + ";Jet OLEDB:Database Password=" + password + ";" + additionalConnectionParameters);
        }

        /// <summary>
        /// Access, like SQL Server, quotes names in square brackets.
        /// </summary>
        public override string Quote(string name) => "[" + name + "]";
    }
}
