using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.DatabaseProvider;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using cp = Ninject;

namespace TellaLin.Business.CachedServices
{
    /// <summary>
    /// This service should be used all over as an entry point for the local host to communicate with the client
    /// as long as no implementation is needed for this. An implementation to another service can be done without any error
    /// by providing a new class, inheriting from <see cref="TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider"/> and bind it to the service module.
    /// </summary>
    /// <seealso cref="TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider" />
    public class CachedDatabaseProvider : CachedBusinessServiceBase<TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider>, TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider
    {
        /// <summary>
        /// The database-valid flag is cached with a twelve-hour sliding timeout and no absolute
        /// expiration.
        /// </summary>
        readonly TimeSpan localTimeOut = new TimeSpan(12, 0, 0);

        /// <summary>Initializes a new instance of the <see cref="CachedDatabaseProvider"/> class.</summary>
        /// <param name="nonCachedProvider">The Non Cached Provider</param>
        [cp.Inject]
        public CachedDatabaseProvider(TellaLin.Interfaces.DatabaseProvider.IDatabaseProvider nonCachedProvider) : base(nonCachedProvider) { }

        /// <summary>
        /// Is the database is available (i.e. responding and exists).
        /// </summary>
        /// <param name="connection">The connection.</param>
        public void IsDatabaseAvailable(ITellaLinConnection connection)
        {
            // Availability is never cached, so each call checks the database again.
            Service.IsDatabaseAvailable(connection);
        }

        /// <summary>
        /// Is the database valid (i.e. responding and exists).
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException">connection - Connection must not be null</exception>
        public void IsDatabaseValid(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var cachedKey = $"Database:{connection.HardenedDisplayName}";

            // Only a successful check is cached. While the flag is present, the underlying
            // validation is skipped completely.
            if (Cache.Contains(cachedKey))
            {
                return;
            }

            try
            {
                Service.IsDatabaseValid(connection);
                // The flag is only stored when validation throws nothing, so a cached entry always
                // means the last check passed.
                Cache.Insert(cachedKey, true, PrilaVia.Utils.Cache.NoAbsoluteExpiration, localTimeOut);
            }
            catch (Exception)
            {
                // A failed check removes any flag, so the next call validates again instead of
                // reusing an earlier success.
                Cache.Remove(cachedKey);
                throw;
            }

        }
        /// <summary>
        /// Gets the database version
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public double GetDatabaseVersion(ITellaLinConnection connection)
        {
            return Service.GetDatabaseVersion(connection);
        }

        /// <summary>
        /// Creates the database connection object with the config string from the selector
        /// </summary>
        /// <returns></returns>
        public ITellaLinConnection CreateConnection()
        {
            return Service.CreateConnection();
        }
        /// <summary>
        /// Creates the database tables, indices and so on and inits with standard data
        /// </summary> 
        /// <param name="connection">The connection.</param>
        /// <exception cref="ArgumentNullException">connection - Connection must not be null</exception>
        public void CreateDatabase(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var cachedKey = $"Database:{connection.HardenedDisplayName}";
            // Creating the schema clears the valid flag so the next IsDatabaseValid runs a real
            // check against the new tables.
            Cache.Remove(cachedKey);
            Service.CreateDatabase(connection);
        }

        /// <summary>
        /// Commences the logical transaction.
        /// </summary>
        /// <exception cref="ArgumentNullException">connection - Connection must not be null</exception>
        public void BeginLogicalTransaction(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var cachedKey = $"Database:{connection.HardenedDisplayName}";
            // The valid flag is cleared before starting a transaction, so validation after it runs
            // again.
            Cache.Remove(cachedKey);

            Service.BeginLogicalTransaction(connection);
        }

        /// <summary>
        /// Commits the logical transaction.
        /// </summary>
        /// <exception cref="ArgumentNullException">connection - Connection must not be null</exception>
        public void CommitLogicalTransaction(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var cachedKey = $"Database:{connection.HardenedDisplayName}";
            // The flag is also cleared on commit, since the committed work may have changed what
            // validation sees.
            Cache.Remove(cachedKey);

            Service.CommitLogicalTransaction(connection);
        }

        /// <summary>
        /// Checks the database integrity.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">connection - Connection must not be null</exception>
        public List<IIntegrityInfo> CheckDatabaseIntegrity(ITellaLinConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException(nameof(connection));
            }

            var cachedKey = $"Database:{connection.HardenedDisplayName}";
            // An integrity check clears the cached valid flag before it runs, including when the
            // check itself then throws.
            Cache.Remove(cachedKey);

            return Service.CheckDatabaseIntegrity(connection);
        }

        /// <summary>
        /// Gets the app version.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns></returns>
        public IAppVersion GetAppVersion(ITellaLinConnection connection)
        {
            return Service.GetAppVersion(connection);
        }

        /// <summary>
        /// Checks the database integrity.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        /// <returns></returns>
        public IEnumerable<IIntegrityInfo> CheckDatabaseIntegrity(string connectionString)
        {
            // A connection object is built here only to get the same display name the key uses
            // elsewhere, so this overload clears the same entry as the connection-based overloads.
            var connection = new TellaLinConnection(connectionString);
            var cachedKey = $"Database:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);

            return Service.CheckDatabaseIntegrity(connectionString);
        }

        /// <summary>
        /// Returns the current database version.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        public IAppVersion CurrentDatabaseVersion(string connectionString)
        {
            // With a null connection string, null is returned before any cache work or service
            // call.
            if (connectionString == null)
            {
                return null;
            }

            // The cache is cleared by building a throwaway connection from the string. The service
            // itself is still called with the raw string.
            var connection = new TellaLinConnection(connectionString);
            var cachedKey = $"Database:{connection.HardenedDisplayName}";
            Cache.Remove(cachedKey);

            return Service.CurrentDatabaseVersion(connectionString);
        }
    }
}
