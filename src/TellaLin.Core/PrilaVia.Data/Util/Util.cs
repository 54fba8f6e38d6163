// PrilaVia.Data utilities: typed list view, SQL tracing, connection description, reflection access.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data.Internal;

namespace PrilaVia.Data.Util
{
    /// <summary>An untyped result list seen as a list of T.</summary>
    public class ListAdapter<T> : IEnumerable<T>
    {
        private readonly IEnumerable list;
        /// <summary>
        /// A null list is replaced by an empty array, so enumeration yields nothing instead of
        /// failing.
        /// </summary>
        public ListAdapter(IEnumerable list) { this.list = list ?? new T[0]; }
        /// <summary>
        /// Cast is lazy: an element that is not a T throws InvalidCastException only when it is
        /// reached.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => list.Cast<T>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>Writes the SQL a persister runs to the debug trace.</summary>
    public class SqlTracer : ISqlTracer
    {
        /// <summary>
        /// Writes to the trace listeners under the category "SQL".
        /// </summary>
        public void Trace(string sql) => System.Diagnostics.Trace.WriteLine(sql, "SQL");
        /// <summary>
        /// Records a rollback as the line ROLLBACK in the same trace.
        /// </summary>
        public void Rollback() => Trace("ROLLBACK");
    }

    /// <summary>
    /// None, PostgreSql and ODBC have no case in OBM.CreateMapper, which throws
    /// NotSupportedException for them.
    /// </summary>
    public enum DatabaseType { None, MsAccess, MicrosoftSqlServer, PostgreSql, ODBC, MariaDb, Sqlite }

    /// <summary>Where a database is and how to log on to it.</summary>
    [Serializable]
    public class DatabaseConnection
    {
        public virtual DatabaseType DatabaseType { get; set; }
        public virtual string DatabaseFile { get; set; } = "";
        public virtual string DatabaseName { get; set; } = "";
        public virtual string ServerName { get; set; } = "";
        public virtual string UserName { get; set; } = "";
        public virtual string Password { get; set; } = "";
        public virtual string DsnName { get; set; } = "";
        public virtual string DbAlias { get; set; } = "";
        public virtual bool TrustedConnection { get; set; }
        /// <summary>
        /// CreateMapper copies this onto the new ObjectMapper.
        /// </summary>
        public virtual double DatabaseVersion { get; set; }
    }

    public static class ReflectionHelper
    {
        public static IEnumerable<PropertyMetaInfo> GetPropertyMetaInfos(Type type) => TableMetaInfo.Get(type).Properties;
    }
}

namespace PrilaVia.Data
{
    using PrilaVia.Data.Access;
    using PrilaVia.Data.SqlServer;
    using PrilaVia.Data.Util;

    /// <summary>Per-thread mapper state and shortcuts for mappers.</summary>
    public static class OBM
    {
        public class ThreadTransaction
        {
            /// <summary>
            /// Each new ThreadTransaction gets a factory of its own.
            /// </summary>
            public IObjectFactory ObjectFactory { get; set; } = new UniversalFactory();
            public TransactionContext TransactionContext { get; set; }
        }

        /// <summary>
        /// ThreadStatic gives each thread its own value; it is null on every thread until
        /// CurrentTransaction is set there.
        /// </summary>
        [ThreadStatic] private static ThreadTransaction currentTransaction;

        /// <summary>
        /// Reads and writes only the calling thread's value.
        /// </summary>
        public static ThreadTransaction CurrentTransaction
        {
            get => currentTransaction;
            set => currentTransaction = value;
        }

        /// <summary>A mapper on a new connection to the described database.</summary>
        public static ObjectMapper CreateMapper(DatabaseConnection connection)
        {
            // Each branch connects before the mapper is built, so a connection failure throws here
            // and no mapper is returned.
            Persister persister;
            switch (connection.DatabaseType)
            {
                case DatabaseType.MariaDb:
                    var maria = new MariaDbPersister();
                    maria.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
                    persister = maria;
                    break;
                case DatabaseType.Sqlite:
                    var sqlite = new SqlitePersister();
                    sqlite.Connect(connection.DatabaseFile);
                    persister = sqlite;
                    break;
                case DatabaseType.MicrosoftSqlServer:
                    var sql = new SqlPersister();
                    // With TrustedConnection the user name and password are not passed.
                    if (connection.TrustedConnection) sql.Connect(connection.DatabaseName, connection.ServerName);
                    else sql.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
                    persister = sql;
                    break;
                case DatabaseType.MsAccess:
                    var access = new AccessPersister();
                    // Access takes the file and the password; the user name is not passed.
                    access.Connect(connection.DatabaseFile, connection.Password);
                    persister = access;
                    break;
                default:
                    throw new NotSupportedException(connection.DatabaseType.ToString());
            }
            // The mapper gets a new factory rather than the thread's ObjectFactory, and the
            // version comes from the connection description.
            return new ObjectMapper(new UniversalFactory(), persister) { DatabaseVersion = connection.DatabaseVersion };
        }

        /// <summary>Begins a transaction unless one is open; returns whether this call began it.</summary>
        public static bool BeginTransaction(ObjectMapper mapper)
        {
            // Pairs with Commit: an outer caller gets true and later commits, while a nested call
            // gets false and its Commit does nothing, so only the outermost call commits.
            if (mapper.IsTransactionOpen) return false;
            mapper.BeginTransaction();
            return true;
        }

        /// <summary>
        /// Commits only when began is true, which is the value BeginTransaction returned when it
        /// opened the transaction.
        /// </summary>
        public static void Commit(ObjectMapper mapper, bool began)
        {
            if (began) mapper.Commit();
        }
    }
}
