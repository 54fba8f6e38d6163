/*
 * Runs the shipped schema script and then the baseline script for one database type on a fresh
 * database, and checks the background user row. It then saves a country with a district and
 * holidays through one mapper and reads it back through a second one. Each subclass says which
 * script suffix to use and how to open a persister: the SQLite one uses a temporary file that it
 * deletes afterwards, and the MariaDB one uses a local server database that it creates in its
 * constructor. Open is called three times in the test, and each call must reach the same database.
 */
using System;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Util;
using PrilaVia.Model.PublicHolidays;
using Xunit;

namespace TellaLin.Tests.Data
{
    /// <summary>The shipped schema and baseline scripts on a fresh database, then holidays stored into it.</summary>
    public abstract class SchemaScriptTests : IDisposable
    {
        /// <summary>
        /// Becomes part of the script file names, for example "Sqlite" selects TellaLin.Sqlite.ddl
        /// and baseline.Sqlite.sql.
        /// </summary>
        protected abstract string DbType { get; }
        /// <summary>
        /// Must return a new, connected persister on each call, because each caller disposes the
        /// persister it gets.
        /// </summary>
        protected abstract INativePersister Open();

        /// <summary>
        /// The scripts are looked up in a SqlScripts folder next to the assembly that contains
        /// SqlFile.
        /// </summary>
        private static string Script(string name)
        {
            return Path.Combine(Path.GetDirectoryName(typeof(SqlFile).Assembly.Location), "SqlScripts", name);
        }

        [Fact]
        public void ScriptsCreateTheTablesTheEntitiesAreStoredIn()
        {
            using (var persister = Open())
            {
                // The DDL runs before the baseline, because the baseline fills tables that the DDL
                // creates.
                new SqlFile(Script("TellaLin." + DbType + ".ddl")).ExecuteScript(persister, null);
                new SqlFile(Script("baseline." + DbType + ".sql")).ExecuteScript(persister, null);
                // The baseline must contain exactly one tp_background user, with rights and
                // account type both set to 7.
                Assert.Equal(1, persister.FillTable("SELECT * FROM TP_ANWENDER WHERE LOGON = 'tp_background' AND RIGHTS = 7 AND ACCOUNTTYPE = 7").Rows.Count);
            }
            var country = new Country { Name = "Österreich", Culture = "de-AT" };
            var district = new District { Name = "Tirol" };
            district.OfficialHolidays.Add(new FixHoliday { Name = "Josef", Day = 19, Month = 3 });
            country.Districts.Add(district);
            country.OfficialHolidays.Add(new EasterMonday { Name = "Ostermontag" });
            // The persister is cast to IPersister at runtime, so the call fails if the opened
            // persister does not implement it.
            using (var mapper = new ObjectMapper(new UniversalFactory(), (PrilaVia.Data.Internal.IPersister)Open()))
                mapper.Save(country);
            // A second mapper on a new connection reads back what the first one stored.
            using (var mapper = new ObjectMapper(new UniversalFactory(), (PrilaVia.Data.Internal.IPersister)Open()))
            {
                var loaded = mapper.Select(typeof(Country)).Cast<Country>().Single();
                // The concrete holiday subtype is restored, not only the base type.
                Assert.IsType<EasterMonday>(loaded.OfficialHolidays.Single());
                Assert.Equal("Josef", ((District)loaded.Districts.Single()).OfficialHolidays.Single().Name);
            }
        }

        /// <summary>
        /// Does nothing by default, so the MariaDB database stays in place after the test.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class SqliteSchemaScriptTests : SchemaScriptTests
    {
        /// <summary>
        /// Each test instance gets its own file name, so tests never share a database file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "tl-schema-" + Guid.NewGuid() + ".db");
        protected override string DbType => "Sqlite";

        protected override INativePersister Open()
        {
            var persister = new SqlitePersister();
            persister.Connect(file);
            return persister;
        }

        /// <summary>
        /// Deletes the file after all three persisters opened by the test have been disposed.
        /// </summary>
        public override void Dispose() => File.Delete(file);
    }

    public class MariaDbSchemaScriptTests : SchemaScriptTests
    {
        private const string Database = "tl_schema_tests";
        protected override string DbType => "MariaDb";

        /// <summary>
        /// xUnit creates a new instance for each test, so the database is created again before
        /// every test.
        /// </summary>
        public MariaDbSchemaScriptTests()
        {
            MariaDbObjectMapperTests.CreateDatabase(Database);
        }

        protected override INativePersister Open()
        {
            var persister = new MariaDbPersister();
            // Connects to a local server with fixed test credentials.
            persister.Connect(Database, "127.0.0.1", "tl_data", "tl_data_pw");
            return persister;
        }
    }
}
