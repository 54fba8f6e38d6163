/*
 * Serves as the base class for the business services. It resolves a tech log service and a
 * connection-to-transaction factory, opens a database persister that matches the connection's
 * database type, and builds object mappers that share one transaction context per thread. Opening
 * a SQL Server, MariaDB or SQLite database also fills in the connection's physical database
 * version while it is still zero, parsed from the stored version string. Audit entities receive
 * their creator and last-updater user objects either one at a time, through a cached flat load, or
 * in bulk from a single user query. Static guard helpers throw argument exceptions for derived
 * services.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Business.DataAccess;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Ninject;

namespace TellaLin.Business
{
    public class BusinessServiceBase : ITellaLinService
    {
        #region construtor
        /// <summary>
        /// Either argument may be null. The log service then falls back to IoC.TechLogService, and
        /// the transaction factory is resolved from the kernel, where InitBaseBinding registers it.
        /// </summary>
        protected BusinessServiceBase(ITechLogService techLogService = null, Func<ITellaLinConnection, ITransaction> transactionFunc = null)
        {
            LogService = techLogService ?? IoC.TechLogService;
            transactionService = transactionFunc ?? IoC.Kernel.Get<Func<ITellaLinConnection, ITransaction>>();
        }
        #endregion

        #region properties

        /// <summary>
        /// TechLogService
        /// </summary>
        protected ITechLogService LogService { get; }

        /// <summary>
        /// OnConnectionFailed
        /// </summary>
        public ConnectionFailed OnConnectionFailed { get; set; }

        #endregion

        protected const string SQL_DIRECTORY = @"\SqlScripts\";


        /// <summary>
        /// Bindings to provide DI from Ninject
        /// </summary>
        public static void InitBaseBinding()
        {
            // Each call of the bound Func resolves a Transaction from the kernel. It passes the
            // given connection and a TellaLinDataAccessBase, also taken from the kernel at that
            // call, as constructor arguments.
            IoC.Kernel.Bind<Func<ITellaLinConnection, ITransaction>>().ToConstant<Func<ITellaLinConnection, ITransaction>>(con => IoC.Kernel.Get<Transaction>(
                new Ninject.Parameters.ConstructorArgument("daoLayer", IoC.Kernel.Get<TellaLinDataAccessBase>()),
                new Ninject.Parameters.ConstructorArgument("connection", con)
            ));
        }

        #region sql helper

        /// <summary>
        /// Transaction
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        protected internal ITransaction Transaction(ITellaLinConnection connection)
        {
            // Delegates to the factory chosen in the constructor, so tests can inject their own
            // transaction creation.
            return transactionService(connection);
        }

        #region objectmapper & persistor
        /// <summary>
        /// CreateMapper
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        [Obsolete("Should not be used. Better to migrate data access to Data Storage classes!")]
        protected ObjectMapper CreateMapper(ITellaLinConnection connection)
        {
            ObjectMapper mapper = null;

            // Each thread keeps its own transaction holder, created lazily here on first use.
            if (OBM.CurrentTransaction == null)
            {
                OBM.CurrentTransaction = new OBM.ThreadTransaction();
            }

            var ct = OBM.CurrentTransaction;
            // While the thread already has a valid transaction context, a new mapper joins it
            // instead of opening another persister. Nested calls on the same thread therefore
            // share one transaction.
            if (ct.TransactionContext != null && ct.TransactionContext.IsValid)
            {
                mapper = new ObjectMapper(ct.ObjectFactory, ct.TransactionContext);
                ct.TransactionContext = mapper.TransactionContext;
                return mapper;
            }

            // As in DataAccessBase.CreateMapper: a transaction committed on this thread publishes its audit events under
            // this connection's key (without one, the audit trail's lookup threw after the commit).
            TellaLin.Common.DataAccess.Transaction.AuditCacheKey = TellaLin.Dao.AuditTrail.AuditObjectModificationEvent.GetCacheKey(connection);
            IObjectFactory factory = new UniversalFactory();
            var pm = GetPersister(connection);
            // GetPersister returns null for Access and Undefined database types. In that case no
            // mapper is built and the caller receives null.
            if (pm == null)
                return mapper;
            // A database version of zero counts as unspecified. The already opened persister is
            // disposed before throwing so that its connection is not left open.
            if (connection.DatabaseVersion == 0)
            {
                pm.Dispose();
                throw new InvalidOperationException("Die TellaLin Datenbankversion muss angegeben werden.");
            }
            mapper = new ObjectMapper(factory, pm, Transactions.SharedContext) { DatabaseVersion = connection.DatabaseVersion };

            // Storing the new context on the thread lets the next CreateMapper call on this thread
            // take the reuse branch above.
            OBM.CurrentTransaction.TransactionContext = mapper.TransactionContext;

            return mapper;
        }


        /// <summary>
        /// GetPersister
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        protected IPersister GetPersister(ITellaLinConnection connection)
        {
            // Each persister gets its own new SqlTracer. A database type outside the handled cases
            // ends in ArgumentOutOfRangeException.
            var sqlTracer = new SqlTracer();
            switch (connection.TpDatabaseType)
            {
                case TpDatabaseType.SqlServer:
                    return OpenSqlConnection(connection, sqlTracer);

                case TpDatabaseType.MariaDb:
                case TpDatabaseType.Sqlite:
                    return OpenFileOrServerConnection(connection, sqlTracer);

                case TpDatabaseType.AccessJet:
                case TpDatabaseType.AccessOleDb:
                case TpDatabaseType.Undefined:
                    return null;
            }
            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// OpenSqlConnection
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="tracer"></param>
        /// <returns></returns>
        private ITpDatabase OpenSqlConnection(ITellaLinConnection connection, ISqlTracer tracer)
        {
            ITpDatabase database = null;
            if (connection == null)
                return null;

            // Only a MajorServerVersion of -1, or 9 and above, opens a database. Any other value
            // returns null.
            if (connection.MajorServerVersion == -1 || connection.MajorServerVersion >= 9)
            {
                var sqlpm = new TpSqlDatabase
                {
                    SqlTracer = tracer,
                    OnConnectionFailed = Factory.OnConnectionFailed,
                    CurrentUserId = connection.CurrentUserId
                };
                // With no database name, the persister is created and returned without connecting,
                // and no versions are read.
                if (connection.DatabaseName != "")
                {
                    // A trusted connection connects with the database and server names alone.
                    // Otherwise the user name and password are passed as well.
                    if (connection.TrustedConnection)
                    {
                        sqlpm.Connect(connection.DatabaseName, connection.ServerName);
                    }
                    else
                    {
                        sqlpm.Connect(connection.DatabaseName, connection.ServerName, connection.UserName,
                            connection.Password);
                    }

                    // The server version is written back to the connection. The physical version
                    // is read from the database only while it is still zero, so later opens skip
                    // that query.
                    connection.ServerVersion = sqlpm.ServerVersion;
                    if (connection.PhysicalDatabaseVersion == 0.0F)
                    {
                        var version = sqlpm.GetLatestVersion(connection.ConnectionString, "Tp");
                        connection.PhysicalDatabaseVersion = ParseVersion(version);
                    }
                }

                if (connection.MajorServerVersion == 8)
                {
                    sqlpm.Dispose();
                }
                else
                {
                    database = sqlpm;
                }
            }
            return database;
        }

        /// <summary>
        /// Opens a MariaDB or SQLite database and reads its stored version once, like OpenSqlConnection.
        /// </summary>
        private ITpDatabase OpenFileOrServerConnection(ITellaLinConnection connection, ISqlTracer tracer)
        {
            string version;
            ITpDatabase database;
            // MariaDB always connects with server credentials. SQLite connects through the
            // database file instead.
            if (connection.TpDatabaseType == TpDatabaseType.MariaDb)
            {
                var mariaDb = new TpMariaDbDatabase { SqlTracer = tracer, OnConnectionFailed = Factory.OnConnectionFailed, CurrentUserId = connection.CurrentUserId };
                mariaDb.Connect(connection.DatabaseName, connection.ServerName, connection.UserName, connection.Password);
                // The version string stays null when the connection already knows its physical
                // version. The check below then leaves that value unchanged.
                version = connection.PhysicalDatabaseVersion == 0.0 ? mariaDb.GetLatestVersion(connection.ConnectionString, "Tp") : null;
                database = mariaDb;
            }
            else
            {
                var sqlite = new TpSqliteDatabase { SqlTracer = tracer, OnConnectionFailed = Factory.OnConnectionFailed, CurrentUserId = connection.CurrentUserId };
                sqlite.Connect(connection.DatabaseFile);
                version = connection.PhysicalDatabaseVersion == 0.0 ? sqlite.GetLatestVersion(connection.ConnectionString, "Tp") : null;
                database = sqlite;
            }
            if (version != null)
                connection.PhysicalDatabaseVersion = ParseVersion(version);
            return database;
        }

        /// <summary>
        /// ParseVersion
        /// </summary>
        /// <param name="fullVersion"></param>
        /// <returns></returns>
        protected static double ParseVersion(string fullVersion)
        {
            // Invariant culture keeps '.' as the decimal separator whatever the thread culture is.
            // For example, "15.2.1" is trimmed to "15.2" and parsed as 15.2.
            return double.Parse(TruncVersion(fullVersion), NumberFormatInfo.InvariantInfo);
        }

        /// <summary>
        /// TruncVersion
        /// </summary>
        /// <param name="fullVersion"></param>
        /// <returns></returns>
        protected static string TruncVersion(string fullVersion)
        {
            var parts = fullVersion.Split(new[] { '.' });
            // Keeps only major and minor. "15.2.1" becomes "15.2", and a version without a dot
            // such as "8" becomes "8.0", so the result always parses as a number.
            return parts.Length != 1 ? parts[0] + "." + parts[1] : parts[0] + ".0";
        }
        #endregion

        #endregion

        #region static helpers

        /// <summary>
        /// IsEmptyGuid
        /// </summary>
        /// <param name="guidMustBeEmpty"></param>
        /// <param name="parameter"></param>
        protected static void IsEmptyGuid(Guid guidMustBeEmpty, string parameter)
        {
            // Throws ArgumentOutOfRangeException, carrying the parameter name, unless the guid is
            // Guid.Empty.
            var testGuid = Guid.Empty;
            if (!testGuid.Equals(guidMustBeEmpty))
            {
                throw new ArgumentOutOfRangeException(parameter, parameter + " is not empty.");
            }
        }


        /// <summary>
        /// IsNotEmptyGuid
        /// </summary>
        /// <param name="guidMustBeFilled"></param>
        /// <param name="parameter"></param>
        protected static void IsNotEmptyGuid(Guid guidMustBeFilled, string parameter)
        {
            var testGuid = Guid.Empty;
            if (testGuid.Equals(guidMustBeFilled))
            {
                throw new ArgumentOutOfRangeException(parameter, parameter + " must be filled.");
            }
        }


        /// <summary>
        /// IsNotEmptyCollection
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="parameter"></param>
        protected static void IsNotEmptyCollection(IList collection, String parameter)
        {
            // A null list raises ArgumentNullException through IsNotNull before the count is
            // checked.
            IsNotNull(collection, parameter);
            if (collection.Count == 0)
            {
                throw new ArgumentOutOfRangeException(parameter, parameter + ".Count == 0");
            }
        }


        /// <summary>
        /// IsEmptyCollection
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="parameter"></param>
        protected static void IsEmptyCollection(IList collection, String parameter)
        {
            IsNotNull(collection, parameter);
            if (collection.Count != 0)
            {
                throw new ArgumentOutOfRangeException(parameter, parameter + ".Count != 0");
            }
        }


        /// <summary>
        /// IsNotNull
        /// </summary>
        /// <param name="toTest"></param>
        /// <param name="parameter"></param>
        protected static void IsNotNull(object toTest, String parameter)
        {
            if (toTest == null)
            {
                throw new ArgumentNullException(parameter, parameter + " = null");
            }
        }


        /// <summary>
        /// AreEqual
        /// </summary>
        /// <param name="expected"></param>
        /// <param name="toCheck"></param>
        /// <param name="message"></param>
        protected static void AreEqual(object expected, object toCheck, String message)
        {
            if (expected != toCheck)
            {
                throw new ArgumentNullException("toCheck", message + ": " + toCheck + " != " + expected);
            }
        }

        /// <summary>
        /// IsNotEmpty
        /// </summary>
        /// <param name="toTest"></param>
        /// <param name="parameter"></param>
        protected static void IsNotEmpty(string toTest, String parameter)
        {
            // Null and zero-length strings are told apart. Null throws ArgumentNullException and
            // "" throws ArgumentOutOfRangeException.
            if (toTest == null)
            {
                throw new ArgumentNullException(parameter, parameter + " = null");
            }

            if (toTest.Length == 0)
            {
                throw new ArgumentOutOfRangeException(parameter, parameter + " = ''");
            }
        }


        /// <summary>
        /// Equals
        /// </summary>
        /// <param name="one"></param>
        /// <param name="two"></param>
        /// <param name="parameter"></param>
        protected static void Equals(object one, object two, String parameter)
        {
            // Both values must be non-null. They are then compared with their own Equals, not by
            // reference, and a mismatch throws with both values in the message.
            IsNotNull(one, parameter + " one");
            IsNotNull(two, parameter + " two");

            if (!one.Equals(two))
            {
                throw new ArgumentOutOfRangeException(parameter, one + " != " + two);
            }
        }

        #endregion

        /// <summary>
        /// Transaction Service
        /// </summary>
        private readonly Func<ITellaLinConnection, ITransaction> transactionService;

        /// <summary>
        /// static cache for audit user objects
        /// </summary>
        private static readonly Cache auditUser = new Cache(typeof(BusinessServiceBase));
        /// <summary>
        /// Twelve hours, passed to the audit user cache together with no absolute expiration.
        /// </summary>
        private readonly TimeSpan auditUserTimeOut = new TimeSpan(12, 0, 0);

        /// <summary>
        /// Method to enrich pseudo audit user from storage with user object.
        /// Pseudo audit users are plain system.guids => contaminate entity with AuditUser objects
        /// </summary>
        /// <param name="connection">all you need here!</param>
        /// <param name="entity">TellaLin Entity</param>
        protected virtual void EnrichEntity(ITellaLinConnection connection, IEntity entity)
        {
            // Only entities that implement IAuditEntity are touched. A user is loaded only when
            // the attached user object is missing or its Id no longer matches the stored Guid, so
            // up-to-date entities cause no lookup.
            var auditEntity = entity as IAuditEntity;
            if (auditEntity != null)
            {
                if (auditEntity.CreatedByUser == null ||
                    auditEntity.CreatedByUser.Id != auditEntity.CreatedBy)
                {
                    auditEntity.CreatedByUser = FlatLoadAuditUser(connection, auditEntity.CreatedBy);
                }

                if (auditEntity.LastUpdateByUser == null ||
                    auditEntity.LastUpdateByUser.Id != auditEntity.LastUpdateBy)
                {
                    auditEntity.LastUpdateByUser = FlatLoadAuditUser(connection, auditEntity.LastUpdateBy);
                }
            }
        }

        /// <summary>
        /// Bulk alternative to EnrichEntity. It runs one user query for all entities instead of one
        /// cached flat load per user id.
        /// </summary>
        protected void LoadAuditData(ITellaLinConnection connection, IEnumerable<IAuditEntity> entities)
        {
            if (entities.IsNullOrEmpty())
            {
                return;
            }
            // Materializes the sequence once, because it is enumerated several times below.
            entities = entities as List<IAuditEntity> ?? entities.ToList();
            // Collects creator and updater ids, drops Guid.Empty and removes duplicates. For
            // example, entities (created A, updated B) and (created A, updated A) yield the two
            // ids B and A.
            var auditUsers = entities.Select(e => e.LastUpdateBy).Concat(entities.Select(e => e.CreatedBy))
                .Where(id => id != Guid.Empty).Distinct().ToList();
            if (auditUsers.IsNullOrEmpty())
            {
                return;
            }
            Dictionary<Guid, User> userDictionary;
            using (var dataProvider = new LinqProvider(connection))
            {
                // The query uses Contains over the id list and is turned into a dictionary by user
                // Id before the provider is disposed.
                userDictionary = dataProvider.CoreUsers.Where(u => auditUsers.Contains(u.Id)).ToList().ToDictionary(u => u.Id, u => u);
            }

            // Only instances of the concrete AuditEntity type are filled. Ids that were not found
            // leave the existing user properties unchanged.
            foreach (var entity in entities.OfType<AuditEntity>())
            {
                User auditUser;
                if (entity.CreatedBy != Guid.Empty && userDictionary.TryGetValue(entity.CreatedBy, out auditUser))
                {
                    entity.CreatedByUser = auditUser;
                }
                if (entity.LastUpdateBy != Guid.Empty && userDictionary.TryGetValue(entity.LastUpdateBy, out auditUser))
                {
                    entity.LastUpdateByUser = auditUser;
                }
            }
        }

        /// <summary>
        /// FlatLoadAuditUser
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        private TellaLin.Dao.Users.User FlatLoadAuditUser(ITellaLinConnection connection, Guid userId)
        {
            // Without a connection string nothing is loaded or cached, and null is returned.
            if (connection.ConnectionString == null)
            {
                return null;
            }
            // The key combines the connection's display name with the user id, so the same id on
            // different databases gets separate cache entries.
            var cacheKey = $"FlatLoadAuditUser: {connection.HardenedDisplayName}|{userId}";
            if (auditUser.Get(cacheKey) is TellaLin.Dao.Users.User user)
            {
                return user;
            }
            using (var mapper = CreateMapper(connection))
            {
                // The null-conditional covers CreateMapper returning null for database types
                // without a persister.
                user = mapper?.FlatLoad(typeof(TellaLin.Dao.Users.User), userId) as TellaLin.Dao.Users.User;
            }
            auditUser.Insert(cacheKey, user, Cache.NoAbsoluteExpiration, auditUserTimeOut);
            return user;
        }

        protected ITellaLinConnection GetTellaLinConnection(string connectionString)
        {
            // Creates a new connection object from the string on each call.
            return new TellaLinConnection(connectionString);
        }
    }
}
