using System;
using System.Collections.Concurrent;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Fields;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// Stamps the audit columns of rows being written and reads the installed version of a module.
    /// </summary>
    public static class AuditTrailHelper
    {
        private static readonly ConcurrentDictionary<string, IAppVersion> versionCache = new ConcurrentDictionary<string, IAppVersion>();

        /// <summary>A new row is created and last changed by the current user, now.</summary>
        public static void Insert(Guid currentUserId, FieldCollection fields)
        {
            var now = TimeHelper.Now();
            Stamp(fields, nameof(AuditEntity.CreatedBy), currentUserId);
            Stamp(fields, nameof(AuditEntity.Created), now);
            Stamp(fields, nameof(AuditEntity.LastUpdateBy), currentUserId);
            Stamp(fields, nameof(AuditEntity.LastUpdate), now);
        }

        /// <summary>A changed row keeps its creation stamp and gets a new change stamp.</summary>
        public static void Update(Guid currentUserId, FieldCollection fields)
        {
            Stamp(fields, nameof(AuditEntity.LastUpdateBy), currentUserId);
            Stamp(fields, nameof(AuditEntity.LastUpdate), TimeHelper.Now());
        }

        private static void Stamp(FieldCollection fields, string property, object value)
        {
            if (fields[property] is Field field)
            {
                field.Value = value;
            }
        }

        /// <summary>
        /// The newest version row of the module, cached per database; version "0.0.0.0" when none or without version table.
        /// </summary>
        public static IAppVersion GetLatestVersion(IPersister persister, string connectionString, string moduleKey)
        {
            return versionCache.GetOrAdd(connectionString + "|" + moduleKey, key => GetLatestVersion(persister, moduleKey));
        }

        public static IAppVersion GetLatestVersion(IPersister persister, string moduleKey)
        {
            var mapper = new ObjectMapper(new UniversalFactory(), persister);
            IAppVersion version;
            try
            {
                version = mapper.FlatSelect(typeof(AppVersion), new AndCondition(typeof(AppVersion), nameof(AppVersion.AppKey), moduleKey),
                                            new OrderBy(typeof(AppVersion), nameof(AppVersion.InstallDate), Ordering.Descending))
                                .OfType<IAppVersion>().FirstOrDefault();
            }
            catch (SqlCoreException)
            {
                // A database without the version table is an empty one about to be created.
                version = null;
            }
            return version ?? new AppVersionStub { AppKey = moduleKey, Version = "0.0.0.0" };
        }

        /// <summary>Forgets the cached version of the module, or of all modules when it is null.</summary>
        public static void ResetVersionCache(string connectionString, string moduleKey = null)
        {
            foreach (var key in versionCache.Keys.Where(k => moduleKey == null ? k.StartsWith(connectionString + "|") : k == connectionString + "|" + moduleKey))
            {
                versionCache.TryRemove(key, out _);
            }
        }
    }
}
