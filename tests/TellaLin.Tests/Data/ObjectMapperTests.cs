/*
 * Tests the ObjectMapper's saving, loading, querying, deleting, transactions and constraint
 * reporting on both SQLite and MariaDB. Owner and Item are mapped to tables by attributes, and
 * each derived class supplies matching DDL. The abstract base holds the tests. Each derived
 * constructor connects a persister, builds the mapper and creates the schema. xUnit creates a new
 * instance for every test, so every test starts on a fresh schema and Dispose tears it down.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Queries;
using Xunit;

namespace TellaLin.Tests.Data
{
    [Table("DT_OWNER")]
    public class Owner : ValueObject
    {
        /// <summary>
        /// The length of 64 matches the VARCHAR(64) column in the MariaDB schema.
        /// </summary>
        [Required, PropertyName("NAME"), PropertyLength(64)]
        public string Name { get; set; }

        [PropertyName("RANK")]
        public int Rank { get; set; }
    }

    [Table("DT_ITEM")]
    public class Item : ValueObject
    {
        /// <summary>
        /// An Item pointing at an Owner id that does not exist must fail in the database, which is
        /// expected to surface as SqlCoreException.
        /// </summary>
        [Required, PropertyName("OWNER_ID"), ForeignKey(typeof(Owner), "Id")]
        public Guid OwnerId { get; set; }
    }

    /// <summary>The mapper's jobs on one engine; the derived classes pick MariaDB or SQLite.</summary>
    public abstract class ObjectMapperTests : IDisposable
    {
        protected ObjectMapper Mapper;

        protected abstract string Ddl { get; }

        protected void CreateSchema()
        {
            // The DDL is split on semicolons and blank pieces are skipped, so a statement must not
            // contain a semicolon inside itself.
            foreach (var statement in Ddl.Split(';').Where(s => s.Trim().Length > 0))
                Mapper.Persister.Execute(statement);
        }

        private Owner Owner(string name, int rank) => new Owner { Name = name, Rank = rank };

        [Fact]
        public void SavesLoadsQueriesUpdatesAndDeletes()
        {
            // b is kept in a variable because its Id is used to load it back.
            var b = Owner("b", 2);
            Mapper.FlatSave(Owner("a", 1));
            Mapper.FlatSave(b);
            Mapper.FlatSave(Owner("c", 3));

            var loaded = (Owner)Mapper.FlatLoad(typeof(Owner), b.Id);
            Assert.Equal("b", loaded.Name);
            Assert.False(loaded.IsNew);

            // The filter is Rank >= 2 OR Name "a", so all three owners match: c and b by rank, a
            // by name. Sorting by Rank descending gives c, b, a.
            var found = Mapper.FlatSelect(typeof(Owner), new ConditionList(new AndCondition(typeof(Owner), "Rank", QueryOperator.GreaterOrEqual, 2),
                new OrCondition(typeof(Owner), "Name", "a")), new OrderBy(typeof(Owner), "Rank", Ordering.Descending)).Cast<Owner>();
            Assert.Equal(new[] { "c", "b", "a" }, found.Select(o => o.Name));

            loaded.Name = "b2";
            Mapper.FlatSave(loaded);
            Assert.Equal("b2", ((Owner)Mapper.FlatLoad(typeof(Owner), b.Id)).Name);
            // The count stays at 3, so saving a loaded object updates its row instead of inserting
            // a new one.
            Assert.Equal(3, Mapper.Count(typeof(Owner), null));

            Mapper.Delete(loaded);
            Assert.Null(Mapper.FlatLoad(typeof(Owner), b.Id));
            // The condition deletes by a list of names: "a" matches one row and "x" matches none,
            // so the count returned is 1 and only c remains.
            Assert.Equal(1, Mapper.Delete(typeof(Owner), new InCondition(typeof(Owner), "Name", new[] { "a", "x" })));
            Assert.Equal(1, Mapper.Count(typeof(Owner), null));
        }

        [Fact]
        public void RolledBackTransactionLeavesNoRow()
        {
            Mapper.BeginTransaction();
            Mapper.FlatSave(Owner("t", 1));
            // Inside the transaction the uncommitted row is already counted; after Rollback the
            // count is 0.
            Assert.Equal(1, Mapper.Count(typeof(Owner), null));
            Mapper.Rollback();
            Assert.Equal(0, Mapper.Count(typeof(Owner), null));
        }

        [Fact]
        public void ForeignKeyAndRequiredViolationsAreReported()
        {
            Assert.Throws<SqlCoreException>(() => Mapper.FlatSave(new Item { OwnerId = Guid.NewGuid() }));
            // An Owner without its required Name is reported as DirtyObjectException.
            Assert.Throws<DirtyObjectException>(() => Mapper.FlatSave(new Owner()));
        }

        /// <summary>
        /// The null-conditional lets Dispose run even when no mapper was built.
        /// </summary>
        public virtual void Dispose() => Mapper?.Dispose();
    }

    public class SqliteObjectMapperTests : ObjectMapperTests
    {
        /// <summary>
        /// Each instance gets its own uniquely named file, so tests never share rows.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "tl-data-" + Guid.NewGuid() + ".db");

        public SqliteObjectMapperTests()
        {
            var persister = new SqlitePersister();
            persister.Connect(file);
            Mapper = new ObjectMapper(new UniversalFactory(), persister);
            CreateSchema();
        }

        protected override string Ddl => @"CREATE TABLE DT_OWNER (Id TEXT PRIMARY KEY, NAME TEXT NOT NULL, RANK INTEGER NOT NULL);
CREATE TABLE DT_ITEM (Id TEXT PRIMARY KEY, OWNER_ID TEXT NOT NULL REFERENCES DT_OWNER(Id))";

        public override void Dispose()
        {
            // The mapper is disposed first so the connection closes before the file is deleted.
            base.Dispose();
            File.Delete(file);
        }
    }

    public class MariaDbObjectMapperTests : ObjectMapperTests
    {
        /// <summary>
        /// Every instance drops and recreates this one database. This works because xUnit runs the
        /// tests of one class one after another.
        /// </summary>
        private const string Database = "tl_data_tests";

        public MariaDbObjectMapperTests()
        {
            CreateDatabase(Database);
            var persister = new MariaDbPersister();
            persister.Connect(Database, "127.0.0.1", "tl_data", "tl_data_pw");
            Mapper = new ObjectMapper(new UniversalFactory(), persister);
            CreateSchema();
        }

        /// <summary>A new, empty database of that name for the user tl_data.</summary>
        internal static void CreateDatabase(string database)
        {
            // The SQL is piped to the mysql client's standard input as root. Closing the input
            // lets the client reach end of input and exit, and WaitForExit makes sure the database
            // exists before the persister connects.
            using (var p = Process.Start(new ProcessStartInfo("mysql", "-uroot") { RedirectStandardInput = true, UseShellExecute = false }))
            {
                p.StandardInput.Write($"DROP DATABASE IF EXISTS {database}; CREATE DATABASE {database}; " +
                                      "CREATE USER IF NOT EXISTS 'tl_data'@'127.0.0.1' IDENTIFIED BY 'tl_data_pw'; " +
                                      $"GRANT ALL ON {database}.* TO 'tl_data'@'127.0.0.1';");
                p.StandardInput.Close();
                p.WaitForExit();
            }
        }

        /// <summary>
        /// RANK is quoted with backticks so the server reads it as a column name. InnoDB is the
        /// storage engine that enforces the foreign key and supports the rollback that the tests
        /// rely on.
        /// </summary>
        protected override string Ddl => @"CREATE TABLE DT_OWNER (Id CHAR(36) PRIMARY KEY, NAME VARCHAR(64) NOT NULL, `RANK` INT NOT NULL) ENGINE=InnoDB;
CREATE TABLE DT_ITEM (Id CHAR(36) PRIMARY KEY, OWNER_ID CHAR(36) NOT NULL, FOREIGN KEY (OWNER_ID) REFERENCES DT_OWNER(Id)) ENGINE=InnoDB";
    }
}
