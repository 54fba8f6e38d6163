/*
 * Wraps an ObjectMapper transaction so that only the outermost Transaction on a mapper begins it,
 * rolls it back and releases it. Inner instances see the open transaction, become nested, and make
 * Rollback and Dispose no-ops. A thread-static list of object modifications is created when an
 * outer transaction begins and cleared when that transaction is disposed. SafeCall runs a data
 * operation and, on any exception, logs it and rolls back before rethrowing. GetModifications
 * reads the mapper's pending save list through reflection and turns changed audit entities into
 * ObjectModification records, reloading deleted objects and resolving foreign keys to display text
 * through separate connections.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using TellaLin.Common.DataAccess.AuditTrail;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Security;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Action = System.Action;
using AuditField = TellaLin.Common.DataAccess.AuditTrail.AuditField;

namespace TellaLin.Common.DataAccess
{
    public partial class Transaction : ITransaction
    {
        /// <summary>
        /// True when the mapper already had an open transaction at construction. Such an instance
        /// never rolls back or disposes the transaction on its own.
        /// </summary>
        public bool IsNestedTransaction { get; }

        /// <summary>
        /// Creates its own mapper from the connection, so Dispose also disposes that mapper.
        /// </summary>
        public Transaction(DataAccessBase daoLayer, ITellaLinConnection connection)
        {
            selfCreated = true;
            Mapper = daoLayer.CreateMapper(connection);
            IsNestedTransaction = BeginTransaction();
        }

        /// <summary>
        /// Uses a mapper owned by the caller. Dispose may roll back its open transaction but leaves
        /// the mapper itself undisposed.
        /// </summary>
        public Transaction(ObjectMapper objectMapper)
        {
            selfCreated = false;
            Mapper = objectMapper;
            IsNestedTransaction = BeginTransaction();
        }

        ~Transaction()
        {
            Dispose(false);
        }

        public ObjectMapper Mapper { get; private set; }

        /// <summary>
        /// Only the outermost transaction clears the thread's modification list, so nested
        /// instances leave it intact for the outer one.
        /// </summary>
        public void Dispose()
        {
            if (!IsNestedTransaction)
            {
                modifications = null;
            }
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public void Rollback()
        {
            if (IsNestedTransaction)
            {
                return;
            }
            
            SafeRollback();
        }

        /// <summary>
        /// Rollback failures are logged and swallowed, so a failing rollback never hides the
        /// exception that triggered it. This method ignores IsNestedTransaction, so SafeCall inside
        /// a nested instance rolls back the outer transaction as well.
        /// </summary>
        private void SafeRollback()
        {
            try
            {
                Mapper.Rollback();
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogError(GetType(), "Rollback Exception Type: {0}", ex.GetType());
                IoC.TechLogService.LogException(GetType(), ex);
            }
        }

        /// <summary>
        /// An outer transaction still open at disposal is rolled back, meaning anything not
        /// committed is discarded. Mapper is set to null in finally, so a second Dispose or the
        /// finalizer returns at the first check.
        /// </summary>
        private void Dispose(bool dispose)
        {
            if (Mapper == null)
            {
                return;
            }
            try
            {
                if (!IsNestedTransaction && Mapper.IsTransactionOpen)
                {
                    SafeRollback();
                }
                if (selfCreated)
                {
                    Mapper.Dispose();
                }
            }
            catch (Exception ex)
            {
                try
                {
                    IoC.TechLogService.LogException(GetType(), ex);
                }
                catch (Exception)
                {
                    // If an error occures in dispose, we should at least try to call the logger, but we don't have any other possibilities
                }
            }
            finally
            {
                Mapper = null;
            }
        }

        /// <summary>
        /// only one transaction per thread
        /// </summary>
        /// <returns>false ... transaction could just be created, true ... transaction already open</returns>
        private bool BeginTransaction()
        {
            if (Mapper == null)
            {
                return false;
            }
            // Nesting is detected solely from the mapper's open-transaction state. The
            // modification list is created only by the instance that actually begins the
            // transaction.
            var isNested = Mapper.IsTransactionOpen;
            if (isNested == false)
            {
                Mapper.BeginTransaction();
                modifications = new List<IObjectModification>();
            }
            return isNested;
        }

        /// <summary>
        /// Each failure is logged, rolled back and rethrown. DirtyObjectException alone is rethrown
        /// wrapped in a TellaLinException whose message starts with this type's full name.
        /// </summary>
        private void SafeCall(Action call)
        {
            try
            {
                call();
            }
            catch (SqlCoreException sqlex)
            {
                IoC.TechLogService.LogError(GetType(), "SQL: " + sqlex.Source);
                IoC.TechLogService.LogException(GetType(), sqlex);

                SafeRollback();
                throw;
            }
            catch (DirtyObjectException doex)
            {
                IoC.TechLogService.LogException(GetType(), doex);

                SafeRollback();
                // There can be an error wrapped in by another exception, in this case we want to show the upper one
                throw new TellaLinException(GetType().FullName + ": " + doex.Message, doex);
            }
            catch (MapperBaseException bex)
            {
                IoC.TechLogService.LogException(GetType(), bex);

                SafeRollback();
                throw;
            }
            catch (Exception ex)
            {
                IoC.TechLogService.LogException(GetType(), ex);

                SafeRollback();
                throw;
            }
        }
        /// <summary>
        /// Reflects into the private objectHash field of ObjectHash, which holds the pending save
        /// list.
        /// </summary>
        private static FieldInfo objectHashField = typeof(ObjectHash).GetField("objectHash", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.GetField);

        private IEnumerable<IObjectModification>  GetModifications(ObjectHash hash)
        {
            var ret = new List<IObjectModification>();
            // An empty result is returned when that field is null or is not a ConstraintSaveList.
            if (!(objectHashField.GetValue(hash) is ConstraintSaveList constraintSaveList))
            {
                return ret;
            }
            // ToList copies the inner list first, so the filters run over a fixed snapshot. Only
            // audit entities that are modified, deleted or new are kept.
            foreach (var entry in constraintSaveList.InnerList
                .ToList()
                .Where(po => (po != null) && po != null && po.Po.ObjectType.ImplementsInterface(typeof(IAuditEntity)))
                .Where(po => po.Po.IsModified || po.Po.IsDeleted || po.Po.IsNew))
            {
                var vo = entry.Vo;
                var auditPo = entry.Po;

                if (vo == null)
                {
                    // In the transaction a deleted object was loaded. We need to get the values anyway in order to save them.
                    // Thus, we now reload the object in an new connection.
                    // This is done via FlatLoad, so no lazy loads are triggered.

                    // create connection with connectionstring from open mapper
                    var connectionString = Mapper.Persister.Connection.ConnectionString;
                    // The audit reads use a fresh connection built from the open mapper's
                    // connection string, outside the current transaction. An unknown database type
                    // means the connection could not be set up, so the entry is logged and
                    // skipped.
                    var connection = new TellaLinConnection(connectionString);

                    if (connection.TpDatabaseType == TpDatabaseType.Unknown)
                    {
                        IoC.TechLogService.LogError(typeof(Transaction), "Could not create connection with the connection string of the open mapper.");
                        continue;
                    }

                    using (var mapper = (new DataAccessBase()).CreateAuditMapper(connection))
                    {
                        // FlatLoad by Id with NOLOCK fetches the stored row without triggering
                        // lazy loads.
                        vo = mapper.FlatLoad(auditPo.ObjectType,
                                             new ConditionList(ConditionOperator.And,
                                                               new ICondition[]
                                                               {
                                                                   new AndCondition(auditPo.ObjectType, "Id", auditPo.Id),
                                                                   new NoLockCondition()
                                                               }));
                        // if the object is null, it means that the object is no longer in the Database, the modifications in this case are irrelevant since we don't have the old values of the object before it's deletion.
                        if (vo == null)
                        {
                            continue;
                        }
                        // Copies the persistent object and its three state flags, so the added
                        // fields do not touch the tracked original.
                        auditPo = new PersistentObject(auditPo)
                        {
                            IsDeleted = auditPo.IsDeleted,
                            IsModified = auditPo.IsModified,
                            IsNew = auditPo.IsNew
                        };
                        // Public properties are matched to mapping meta info by name. Only plain
                        // object-association fields that are not ignored, virtual links or
                        // projections are added, and only when not already present, each as an
                        // AuditField holding the reloaded value.
                        var properties = auditPo.ObjectType.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy | BindingFlags.GetProperty);
                        foreach (var j in ReflectionHelper.GetPropertyMetaInfos(auditPo.ObjectType).Join(properties, m => m.PropertyName, pi => pi.Name, (m, pi) => new { meta = m, propertyInfo = pi })
                            .Where(j => !j.meta.IsIgnore && !j.meta.IsVirtualLink && !j.meta.IsProjected && j.meta.Association == AssociationType.Object && !auditPo.Properties.FieldProperties.Contains(j.meta.PropertyName)))
                        {
                            auditPo.Properties.FieldProperties.Add(j.meta.PropertyName, new AuditField(j.propertyInfo.PropertyType, j.meta.PropertyName, j.propertyInfo.GetValue(vo), j.meta.IsForeignKey, j.propertyInfo));
                        }
                    }
                }
                var objectModification = new ObjectModification(auditPo, vo as IAuditEntity);
                // Foreign-key changes are resolved into display strings only when at least one
                // modification is a foreign key.
                if (objectModification.Modifications.Any(m => m.IsForeignKey))
                {
                    // create connection with connectionstring from open mapper
                    var connectionString = Mapper.Persister.Connection.ConnectionString;
                    var connection = new TellaLinConnection(connectionString);
                    
                    if (connection.TpDatabaseType == TpDatabaseType.Unknown)
                    {
                        IoC.TechLogService.LogError(typeof(Transaction), "Could not create connection with the connection string of the open mapper.");
                        continue;
                    }

                    using (var mapper = (new DataAccessBase()).CreateAuditMapper(connection))
                    {
                        foreach (var foreignKey in objectModification.Modifications.Where(m => m.IsForeignKey).OfType<FieldModification>())
                        {
                            // Foreign types that cannot render audit text are skipped, so their
                            // display values stay unset.
                            if (foreignKey.ForeignType == null || !foreignKey.ForeignType.ImplementsInterface(typeof(IAuditDisplay)))
                            {
                                continue;
                            }

                            // TryParse leaves Guid.Empty when the value is null or not a Guid, and
                            // an empty id yields an empty display string below.
                            Guid.TryParse(foreignKey.NewValue?.ToString(), out var newId);
                            Guid.TryParse(foreignKey.OldValue?.ToString(), out var oldId);

                            if (newId != Guid.Empty)
                            {
                                // get type, load object and get string
                                var display = (modifications.FirstOrDefault(m => m?.Object != null && m.Object.GetType() == foreignKey.ForeignType && ((IEntity)m.Object).Id == newId)?.Object ?? mapper.FlatLoad(foreignKey.ForeignType,
                                new ConditionList(ConditionOperator.And,
                                                       new ICondition[]
                                                       {
                                                                   new AndCondition(foreignKey.ForeignType, "Id", newId),
                                                                   new NoLockCondition()
                                                       })

                                )) as IAuditDisplay;

                                foreignKey.NewDisplayValue = display?.ToAuditString() ?? newId.ToString();
                            }
                            else
                            {
                                foreignKey.NewDisplayValue = String.Empty;
                            }

                            if (oldId != Guid.Empty)
                            {
                                // get type, load object and get string
                                var display = (modifications.FirstOrDefault(m => m?.Object != null && m.Object.GetType() == foreignKey.ForeignType && ((IEntity)m.Object).Id == oldId)?.Object ?? mapper.FlatLoad(foreignKey.ForeignType,
                                new ConditionList(ConditionOperator.And,
                                                       new ICondition[]
                                                       {
                                                                   new AndCondition(foreignKey.ForeignType, "Id", oldId),
                                                                   new NoLockCondition()
                                                       })

                                )) as IAuditDisplay;

                                foreignKey.OldDisplayValue = display?.ToAuditString() ?? oldId.ToString();
                            }
                            else
                            {
                                foreignKey.OldDisplayValue = String.Empty;
                            }
                        }
                    }
                }
                ret.Add(objectModification);
            }
            return ret;
        }

        /// <summary>
        /// Decides whether Dispose also disposes the mapper.
        /// </summary>
        readonly bool selfCreated;
        /// <summary>
        /// One list per thread, shared by every Transaction on that thread. It is null until an
        /// outer transaction begins on the thread.
        /// </summary>
        [ThreadStatic]
        private static List<IObjectModification> modifications;
    }

    [Serializable]
    public class UpdatePreRequisitesException : TellaLinException
    {
        public UpdatePreRequisitesException()
        {
        }

        /// <summary>
        /// The serialization constructor lets the exception be rebuilt from serialized data, as the
        /// Serializable attribute requires.
        /// </summary>
        public UpdatePreRequisitesException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}
