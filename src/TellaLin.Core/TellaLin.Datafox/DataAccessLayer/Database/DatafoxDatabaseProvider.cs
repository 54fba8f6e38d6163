namespace TellaLin.Datafox.DataAccessLayer.Database
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using PrilaVia.Data;
    using PrilaVia.Data.Repository;

    using TellaLin.Common.DataAccess.Mappings;
    using TellaLin.Module.Infrastructure.DatabaseProvider;

    /// <summary>
    /// Implements the <see cref="IDatabaseProvider" /> interface for the datafox module.
    /// </summary>
    /// <seealso cref="IDatabaseProvider" />
    public class DatafoxDatabaseProvider : DatafoxDataAccessBase, IDatabaseProvider
    {
        /// <summary>
        /// The managed mapping types.
        /// </summary>
        public static readonly Type[] Mappings = new[]
        {
            typeof(Device),
            typeof(Transponder),
            typeof(ArchiveTableSet),
            typeof(Infotext),
            typeof(DeviceLog),
            typeof(DatafoxSettings),
            typeof(AppSettingDbo),
        };

        /// <summary>
        /// Checks the database integrity.
        /// </summary>
        /// <param name="connectionString">The target connection string.</param>
        public IEnumerable<IIntegrityInfo> CheckDatabaseIntegrity(string connectionString)
        {
            // The connection comes from the virtual GetTellaLinConnection, so a derived class can
            // supply a different connection.
            ITellaLinConnection connection = this.GetTellaLinConnection(connectionString);

            using (ObjectMapper mapper = CreateMapper(connection))
            {
                // Only the types listed in Mappings are checked, so a new entity type of this
                // module must be added there to be covered.
                return mapper.Persister.Integrity.CheckIntegrity(Mappings, mapper).Select(i => i.ToIntegrityInfo());
            }
        }

        /// <summary>
        /// Gets the current database version.
        /// </summary>
        /// <param name="connectionString">The target connection string.</param>
        public IAppVersion CurrentDatabaseVersion(string connectionString)
        {
            ITellaLinConnection connection = this.GetTellaLinConnection(connectionString);
            // The version is read through the same overridable connection factory as the integrity
            // check.
            return this.GetAppVersion(connection);
        }

        /// <summary>
        /// Gets the tellalin connection.
        /// </summary>
        /// <param name="connectionString">The connection string.</param>
        protected internal virtual ITellaLinConnection GetTellaLinConnection(string connectionString)
        {
            return new TellaLinConnection(connectionString);
        }
    }
}
