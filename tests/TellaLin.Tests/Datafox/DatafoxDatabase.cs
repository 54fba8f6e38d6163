/*
 * Gives Datafox tests a SQLite file built from the shipped DDL and baseline scripts. Any persister
 * that this data-access base hands out connects to that file. The constructor runs the scripts and
 * creates a mapper for Connection; Dispose disposes the mapper, clears OBM.CurrentTransaction and
 * deletes the file, in that order.
 */
using System;
using System.IO;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Util;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Tests.Datafox
{
    /// <summary>
    /// A SQLite file with the shipped schema; while it is open, the Datafox storages of this thread work on it.
    /// </summary>
    public sealed class DatafoxDatabase : DataAccessBase, IDisposable
    {
        /// <summary>
        /// A unique file for each instance, so databases that are open at the same time never
        /// collide.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "tl-datafox-" + Guid.NewGuid() + ".db");
        private readonly ObjectMapper mapper;

        /// <summary>
        /// Field initializers run before this body, so file and Connection are already set when
        /// GetPersister and CreateMapper are called.
        /// </summary>
        public DatafoxDatabase() : base("Datafox", null)
        {
            var dir = Path.Combine(Path.GetDirectoryName(typeof(SqlFile).Assembly.Location), "SqlScripts");
            // The script persister is disposed before the mapper is created; the mapper gets its
            // own persister from CreateMapper.
            using (var persister = (SqlitePersister)GetPersister(null))
            {
                new SqlFile(Path.Combine(dir, "TellaLin.Sqlite.ddl")).ExecuteScript(persister, null);
                new SqlFile(Path.Combine(dir, "baseline.Sqlite.sql")).ExecuteScript(persister, null);
            }
            mapper = CreateMapper(Connection);
        }

        public ITellaLinConnection Connection { get; } = new TellaLinConnection();

        /// <summary>
        /// Ignores the connection and always returns a new persister on this instance's file.
        /// </summary>
        protected override IPersister GetPersister(ITellaLinConnection connection)
        {
            var persister = new SqlitePersister();
            persister.Connect(file);
            return persister;
        }

        public void Dispose()
        {
            mapper.Dispose();
            // Cleared after the mapper is disposed, so a later test on this thread does not find a
            // transaction left over from this database.
            OBM.CurrentTransaction = null;
            // Deleted last, once the mapper no longer holds the file.
            File.Delete(file);
        }
    }
}
