/*
 * Saves customers through 013's Transaction on a SQLite file built from the shipped scripts, and
 * collects the audit events that the commit publishes. The constructor runs the scripts, reads the
 * background user's id, which every save uses as creator and last editor, and subscribes this
 * instance to the aggregator. A committed change must publish one event naming the changed field
 * with its old and new values, while a transaction disposed without Commit must publish and store
 * nothing. Dispose unsubscribes this instance and deletes the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Util;
using TellaLin.Module.Infrastructure.Core.Backend;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.Events;
using Xunit;

namespace TellaLin.Tests.Domain
{
    /// <summary>Saves through 013's Transaction on SQLite (shipped schema) and reads what the commit publishes.</summary>
    public class AuditedSaveTests : IDisposable, IHandleBackendMessage<List<AuditObjectModificationEvent>>
    {
        /// <summary>
        /// A unique file for each test instance, so each test starts from a fresh baseline.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "tl-audit-" + Guid.NewGuid() + ".db");
        /// <summary>
        /// Filled by Handle with every event list the aggregator delivers while this instance is
        /// subscribed.
        /// </summary>
        private readonly List<AuditObjectModificationEvent> published = new List<AuditObjectModificationEvent>();
        private readonly SqliteDataAccess dao;
        private readonly TellaLinConnection connection = new TellaLinConnection();
        /// <summary>
        /// Read from the baseline after the scripts run; it is used as creator and last editor.
        /// </summary>
        private readonly Guid backgroundUser;

        /// <summary>
        /// A data-access base whose persisters always connect to the given SQLite file.
        /// </summary>
        private class SqliteDataAccess : DataAccessBase
        {
            private readonly string file;
            /// <summary>
            /// The "Tp" name and null value are passed to the base unchanged.
            /// </summary>
            public SqliteDataAccess(string file) : base("Tp", null) { this.file = file; }

            protected override IPersister GetPersister(ITellaLinConnection connection)
            {
                var persister = new SqlitePersister();
                persister.Connect(file);
                return persister;
            }
        }

        public AuditedSaveTests()
        {
            var dir = Path.Combine(Path.GetDirectoryName(typeof(SqlFile).Assembly.Location), "SqlScripts");
            using (var persister = new SqlitePersister())
            {
                persister.Connect(file);
                new SqlFile(Path.Combine(dir, "TellaLin.Sqlite.ddl")).ExecuteScript(persister, null);
                new SqlFile(Path.Combine(dir, "baseline.Sqlite.sql")).ExecuteScript(persister, null);
                // Fails if the baseline has no tp_background user.
                backgroundUser = Guid.Parse(persister.FillTable("SELECT Id FROM TP_ANWENDER WHERE LOGON = 'tp_background'").Rows[0][0].ToString());
            }
            dao = new SqliteDataAccess(file);
            // Subscribing in the constructor means events from all saves in a test reach
            // published.
            Aggregator.Subscribe(this);
        }

        public void Handle(List<AuditObjectModificationEvent> message) => published.AddRange(message);

        /// <summary>
        /// Saves the customer through a new Transaction; disposing without Commit discards the
        /// save.
        /// </summary>
        private void Save(Customer customer, bool commit)
        {
            // Sets both user fields first, because every save needs a creator and a last editor.
            customer.CreatedBy = customer.LastUpdateBy = backgroundUser;
            using (var transaction = new Transaction(dao, connection))
            {
                transaction.Mapper.Save(customer);
                if (commit)
                    transaction.Commit();
            }
        }

        [Fact]
        public void CommitPublishesTheSavedObjectWithTheFieldsThatChanged()
        {
            var customer = new Customer { CustomerName = "Acme", CustomerRefNr = "R1", CreatedBy = backgroundUser, LastUpdateBy = backgroundUser };
            // This first save goes through an audit mapper, not a Transaction, and
            // published.Single below shows that it publishes nothing.
            using (var mapper = dao.CreateAuditMapper(connection))
                mapper.FlatSave(customer);
            Customer loaded;
            using (var mapper = dao.CreateAuditMapper(connection))
                loaded = (Customer)mapper.FlatLoad(typeof(Customer), customer.Id);

            // Only the name changes, so the event must list exactly one field.
            loaded.CustomerName = "Acme 2";
            Save(loaded, true);

            var saved = published.Single();
            // The event carries the same object that was saved, not a copy.
            Assert.Same(loaded, saved.Object.Object);
            Assert.Equal(Modification.Save, saved.Object.Modification);
            // The cache key is the one derived from this connection.
            Assert.Equal(AuditObjectModificationEvent.GetCacheKey(connection), saved.CacheKey);
            var field = saved.Object.Modifications.Single();
            Assert.Equal(("CustomerName", "Acme", "Acme 2"), (field.Property, field.OldValue, field.NewValue));
        }

        [Fact]
        public void TransactionDisposedWithoutCommitPublishesNothingAndStoresNothing()
        {
            var customer = new Customer { CustomerName = "Ghost", CustomerRefNr = "R2" };
            // No Commit, so disposing the transaction rolls the save back.
            Save(customer, false);

            Assert.Empty(published);
            using (var mapper = dao.CreateAuditMapper(connection))
                Assert.Null(mapper.FlatLoad(typeof(Customer), customer.Id));
        }

        public void Dispose()
        {
            // Unsubscribing first stops events from later tests reaching this instance.
            Aggregator.Unsubscribe(this);
            File.Delete(file);
        }
    }
}
