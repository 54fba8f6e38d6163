using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Util;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// Base of the data access classes: opens mappers on the database a connection names.
    /// </summary>
    public partial class DataAccessBase
    {
        public DataAccessBase()
            : this("Tp", IoC.TechLogService)
        {
        }

        public DataAccessBase(string moduleKey, ITechLogService techLogService)
        {
            ModuleKey = moduleKey;
            TechLogService = techLogService;
        }

        public string ModuleKey { get; }

        protected ITechLogService TechLogService { get; }

        /// <summary>
        /// A mapper that joins the open transaction of this thread, or opens a new connection.
        /// Returns null for database types without a persister.
        /// </summary>
        public ObjectMapper CreateMapper(ITellaLinConnection connection)
        {
            Transaction.AuditCacheKey = TellaLin.Dao.AuditTrail.AuditObjectModificationEvent.GetCacheKey(connection);
            if (OBM.CurrentTransaction == null)
            {
                OBM.CurrentTransaction = new OBM.ThreadTransaction();
            }

            var current = OBM.CurrentTransaction;
            if (current.TransactionContext != null && current.TransactionContext.IsValid)
            {
                return new ObjectMapper(current.ObjectFactory, current.TransactionContext);
            }

            var mapper = CreateAuditMapper(connection);
            if (mapper != null)
            {
                current.TransactionContext = mapper.TransactionContext;
            }

            return mapper;
        }

        /// <summary>
        /// A mapper on a connection of its own, outside the transaction of this thread.
        /// </summary>
        public ObjectMapper CreateAuditMapper(ITellaLinConnection connection)
        {
            var persister = GetPersister(connection);
            return persister == null
                ? null
                : new ObjectMapper(new UniversalFactory(), persister, Transactions.SharedContext) { DatabaseVersion = connection.DatabaseVersion };
        }

        /// <summary>
        /// The connected persister for the connection's database type (see DataAccessBase.Persisters.cs).
        /// </summary>
        protected virtual IPersister GetPersister(ITellaLinConnection connection)
        {
            ITpDatabase database = null;
            OpenDatabase(connection, ref database);
            return database;
        }

        static partial void OpenDatabase(ITellaLinConnection connection, ref ITpDatabase database);

        /// <summary>
        /// Attaches the users behind the audit ids of an entity.
        /// </summary>
        protected virtual void EnrichEntity(ITellaLinConnection connection, Entity entity)
        {
            if (!(entity is AuditEntity auditEntity))
            {
                return;
            }

            using (var mapper = CreateMapper(connection))
            {
                auditEntity.CreatedByUser = mapper.FlatLoad(typeof(User), auditEntity.CreatedBy) as ICoreUser;
                auditEntity.LastUpdateByUser = mapper.FlatLoad(typeof(User), auditEntity.LastUpdateBy) as ICoreUser;
            }
        }

        /// <summary>
        /// Above this many ids a query joins a stored id group (TP_JOINED) instead of listing the ids.
        /// </summary>
        /// <summary>The newest version of this module stored in the database.</summary>
        protected IAppVersion GetAppVersion(ITellaLinConnection connection)
        {
            using (ObjectMapper mapper = CreateMapper(connection))
                return AuditTrailHelper.GetLatestVersion(mapper.Persister, connection.ConnectionString, ModuleKey);
        }

        public const int JoinTableThreshold = 1000;

        public bool UseJoinTable(ITellaLinConnection connection, IEnumerable ids)
        {
            return ids != null && ids.Cast<object>().Skip(JoinTableThreshold).Any();
        }

        /// <summary>
        /// Stores the ids under a new group id and returns that group id.
        /// </summary>
        public Guid CreateJoinGroup(ITellaLinConnection connection, IEnumerable<Guid> ids)
        {
            var groupId = Guid.NewGuid();
            using (var mapper = CreateMapper(connection))
            using (var transaction = new Transaction(mapper))
            {
                foreach (var id in ids.Distinct())
                {
                    mapper.FlatSave(new JoinId { Id = id, GroupId = groupId, IsNew = true });
                }
                transaction.Commit();
            }
            return groupId;
        }

        /// <summary>
        /// property IN (the ids of the join group)
        /// </summary>
        public ICondition CreateJoinCondition(ITellaLinConnection connection, Type type, string property, Guid joinGroupId)
        {
            return new InCondition(type, property, new SubSelect(typeof(JoinId), nameof(JoinId.Id), new AndCondition(typeof(JoinId), nameof(JoinId.GroupId), joinGroupId)));
        }

        /// <summary>
        /// property IN ids, through a join group when there are many ids (joinGroupId is Guid.Empty otherwise).
        /// </summary>
        public ICondition CreateJoinCondition(ITellaLinConnection connection, Type type, string property, IEnumerable<Guid> ids, out Guid joinGroupId)
        {
            joinGroupId = Guid.Empty;
            if (!UseJoinTable(connection, ids))
            {
                return new InCondition(type, property, ids ?? new List<Guid>());
            }
            joinGroupId = CreateJoinGroup(connection, ids);
            return CreateJoinCondition(connection, type, property, joinGroupId);
        }

        public void DeleteJoinGroup(ITellaLinConnection connection, Guid joinGroupId)
        {
            if (joinGroupId == Guid.Empty)
            {
                return;
            }
            using (var mapper = CreateMapper(connection))
            {
                mapper.Delete(typeof(JoinId), new AndCondition(typeof(JoinId), nameof(JoinId.GroupId), joinGroupId));
            }
        }
    }
}
