/*
 * Reads, searches and deletes audit records kept in two tables: one header row per operation in
 * TP_AUDIT_DATA, and rows for the objects that operation changed in TP_AUDIT_OBJECTS, linked to
 * the header by PARENT_ID. Saving goes through the mapper inside a transaction. Loading by date
 * uses LINQ and attaches object rows to their headers in memory. Both searches share one condition
 * list built from the search info. Deletes run native SQL in a transaction, removing object rows
 * before headers. Every data method takes the caller's connection and opens and disposes its own
 * provider or mapper.
 */
namespace TellaLin.Business.DataAccess
{
  using PrilaVia.Data;
  using PrilaVia.Data.Queries;
  using PrilaVia.Utils;
  using PrilaVia.Utils.IoC;
  using PrilaVia.Utils.Mapping;
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using TellaLin.Business.DatabaseHelper;
  using TellaLin.Common.DataAccess;
  using TellaLin.Dao.AuditTrail;
  using TellaLin.Dao.TimeEntries;
  using TellaLin.Dao.Users;
  using TellaLin.Module.Infrastructure.DatabaseProvider;


  /// <summary>
  /// Provides methods for getting and saving audit infos from the database.
  /// </summary>
  [ExcludeFromCodeCoverage]
  public class AuditTrailStorage : TellaLinDataAccessBase, IAuditTrailStorage
  {
    #region Fields

    private const string NATIVE_DELETE_AUDIT_OBJECTS_UNTIL =
        "DELETE ao FROM TP_AUDIT_OBJECTS ao INNER JOIN TP_AUDIT_DATA ad on ad.ID=ao.PARENT_ID " +
        "WHERE ad.IDENTITY_ID=@p01 AND ad.END_DATE<=@p02";

    /// <summary>
    /// Takes the same two parameters in the same order as the object delete, so one parameter array
    /// serves both statements.
    /// </summary>
    private const string NATIVE_DELETE_AUDIT_DATA_UNTIL =
        "DELETE FROM TP_AUDIT_DATA WHERE IDENTITY_ID=@p01 AND END_DATE<=@p02";

    // USER DELETE WITHOUT TIME BASE
    private const string NATIVE_DELETE_AUDIT_OBJECTS_ALL =
        "DELETE ao FROM TP_AUDIT_OBJECTS ao INNER JOIN TP_AUDIT_DATA ad on ad.ID=ao.PARENT_ID " +
        "WHERE ad.IDENTITY_ID=@p01";

    /// <summary>
    /// Same pairing as the dated statements, without a date bound: every header of the identity is
    /// removed, after its object rows.
    /// </summary>
    private const string NATIVE_DELETE_AUDIT_DATA_ALL =
        "DELETE FROM TP_AUDIT_DATA WHERE IDENTITY_ID=@p01";

    // ENTRY/USER ROLLBACK FOR USER OBJECT
    private const string NATIVE_DELETE_AUDIT_FOR_OBJECT =
        "DELETE FROM TP_AUDIT_OBJECTS WHERE OBJECT_TYPE=@p01 AND OBJECTID=@p02";
    #endregion Fields


    #region IoC

    /// <summary>
    /// Initializes the bindings for the IAuditTrailStorage.
    /// </summary>
    public static void InitBinding()
    {
      // The full type name serves as a once-only guard: when TryRegister returns false the binding
      // is skipped, so repeated calls do not bind the interface again.
      if (!Mapper.TryRegister(typeof(AuditTrailStorage).FullName))
        return;

      // One shared instance is enough because the class keeps no per-call state; connections
      // arrive as arguments.
      IoC.Kernel.Bind<IAuditTrailStorage>().To<AuditTrailStorage>().InSingletonScope();
    }

    #endregion IoC

    #region IAuditTrailStorage Members

    /// <summary>
    /// Saves audit info for a specific operation.
    /// </summary>
    /// <param name="connection">The connection to the database.</param>
    public void SaveAuditData(ITellaLinConnection connection, IAuditData auditData)
    {
      if (connection is null)
        throw new ArgumentNullException("connection");
      // The mapper is given a concrete AuditData copy instead of the caller's object; the
      // modification list is then replaced by copies typed as AuditObject, read from the original.
      var auditDataForSaving = auditData.ForceClone<AuditData, IAuditData>();
      if (auditDataForSaving.ObjectModifications is not null)
        auditDataForSaving.ObjectModifications = auditData.ObjectModifications.CloneCollection<AuditObject, IAuditObjectModification>().ToList<IAuditObjectModification>();
      using (var provider = new LinqProvider(connection))
      {
        // Header and object rows are saved in one transaction, and nothing is committed unless
        // Commit is reached.
        using (var tx = new Transaction(provider.Mapper))
        {
          tx.Mapper.Save(auditDataForSaving);
          tx.Commit();
        }
      }
    }



    /// <summary>
    /// Loads restorable entries for a specific date.
    /// </summary>
    /// <param name="connection">The connection to the database.</param>
    /// <param name="searchDate">The search date.</param>
    /// <returns>A list of restorable entries.</returns>
    public List<IAuditData> LoadAuditData(ITellaLinConnection connection, DateTime searchDate)
    {
      if (connection is null)
        throw new ArgumentNullException(nameof(connection));

      using (var provider = new LinqProvider(connection))
      {
        // The period is half-open: a record with StartDate 08:00 and EndDate 12:00 matches a
        // search at 08:00 or 11:59, but not at 12:00.
        var result = provider.AuditDatas.Where(ad => searchDate >= ad.StartDate && searchDate < ad.EndDate).ToList<IAuditData>();

        // get object modification datas
        var sourceIds = result.Select(ad => ad.Id).ToList();
        List<AuditObject> auditObjects = null;
        // When UseJoinTable picks it, the header ids are written under a new group id and matched
        // by an SQL join rather than an IN list built from sourceIds.
        if (UseJoinTable(connection, sourceIds))
        {
          // join the items to get authorized entires
          var joinGroup = Guid.Empty;
          try
          {
            joinGroup = CreateJoinGroup(connection, sourceIds);
            auditObjects = provider.AuditObjects.Join(
                provider.JoinIds.Where(j => j.GroupId == joinGroup),
                ao => ao.ParentDataId,
                ji => ji.Id,
                (ao, ji) => ao).ToList();
          }
          finally
          {
            // Runs in finally so the group's rows are removed even if the query throws; if
            // CreateJoinGroup itself failed, joinGroup is still Guid.Empty and that is what is
            // passed.
            DeleteJoinGroup(connection, joinGroup);
          }
        }
        else
        {
          // Contains on the id list becomes an IN condition over the header ids.
          auditObjects = provider.AuditObjects.Where(ao => sourceIds.Contains(ao.ParentDataId)).ToList();
        }

        // Object rows are grouped by ParentDataId in memory; a header with no rows gets an empty
        // list, not null.
        result.ForEach(ad => ad.ObjectModifications =
            auditObjects.Where(ao => ao.ParentDataId == ad.Id).ToList<IAuditObjectModification>());

        return result;
      }
    }

    /// <summary>
    /// Gets the audit date by search criteria.
    /// </summary>
    /// <param name="auditDataSearch">The search info.</param>
    /// <returns>The list of AuditData.</returns>
    public List<IAuditData> SearchAuditData(
        ITellaLinConnection connection,
        IAuditDataSearch auditDataSearch)
    {
      if (connection is null)
        throw new ArgumentNullException("connection");

      using (var mapper = CreateMapper(connection))
      {
        var cl = BuildConditionList(auditDataSearch);
        // Distinct keeps a header from appearing once per matching object row when the condition
        // list holds a join; Recursive is used only when IncludeDetails is set.
        return mapper.DistinctSelect(
            typeof(AuditData),
            cl,
            null,
            auditDataSearch.IncludeDetails ? QueryOptions.Recursive : QueryOptions.None).Cast<IAuditData>().ToList();
      }
    }

    /// <summary>
    /// Gets the audit object modification by search criteria.
    /// </summary>
    /// <param name="auditDataSearch">The search info.</param>
    /// <returns>The list of AuditObjectModification.</returns>
    public List<IAuditObjectModification> SearchAuditObjectModification(
        ITellaLinConnection connection,
        IAuditDataSearch auditDataSearch)
    {
      if (connection is null)
        throw new ArgumentNullException("connection");

      using (var mapper = CreateMapper(connection))
      {
        var cl = BuildConditionList(auditDataSearch);
        // The same condition list is applied with AuditObject as the selected type, so the object,
        // type and parent filters narrow the rows returned.
        return mapper.Select(
            typeof(AuditObject),
            cl,
            null,
            QueryOptions.None).Cast<IAuditObjectModification>().ToList();
      }
    }

    /// <summary>
    /// Load the object provided by the AuditObject
    /// </summary>
    /// <param name="foreignType">The type of the object which should be loaded.</param>
    /// <param name="value">The Identifier of the type provided by foreignType.</param>
    /// <returns>The current audit object; null if value is null.</returns>
    public IAuditDisplay LoadAuditObject(
        ITellaLinConnection connection,
        Type foreignType,
        object value)
    {
      if (connection is null)
        throw new ArgumentNullException("connection");

      using (var mapper = CreateMapper(connection))
      {
        // The object is loaded by its type and id; because of the "as" cast the result is null
        // when the loaded object does not implement IAuditDisplay.
        return mapper.FlatLoad(foreignType, value) as IAuditDisplay;
      }
    }

    #endregion IAuditTrailStorage Members


    #region Public TellaLinDataService Methods

    /// <summary>
    /// Delete audit data migration from user
    /// </summary>
    /// <param name="userDelete">User delete data.</param>
    public void DeleteAuditDataFromUser(ITellaLinConnection connection, IUserDelete userDelete)
    {
      if (connection is null)
        throw new ArgumentNullException("connection");
      if (userDelete is null)
        throw new ArgumentNullException("userDelete");
      using (var mapper = CreateMapper(connection))
      {
        using (var transaction = new Transaction(mapper))
        {
          // Native SQL needs the ITpDatabase persister; a persister of another type makes this
          // cast throw.
          var persister = (ITpDatabase)mapper.Persister;
          // With DeleteUntil set, only headers ending on or before it go: a cutoff of 31 March
          // removes a record ending 31 March but keeps one ending 1 April.
          if (userDelete.DeleteUntil.HasValue)
          {
            // Order matches @p01 and @p02 in both dated statements.
            object[] parameters = [userDelete.Id, userDelete.DeleteUntil.Value];
            var sql = persister.PrepareSql(NATIVE_DELETE_AUDIT_OBJECTS_UNTIL);
            persister.ExecuteWithParameter(sql, parameters);
            sql = persister.PrepareSql(NATIVE_DELETE_AUDIT_DATA_UNTIL);
            persister.ExecuteWithParameter(sql, parameters);
          }
          else
          {
            object[] parameters = [userDelete.Id];
            var sql = persister.PrepareSql(NATIVE_DELETE_AUDIT_OBJECTS_ALL);
            persister.ExecuteWithParameter(sql, parameters);
            sql = persister.PrepareSql(NATIVE_DELETE_AUDIT_DATA_ALL);
            persister.ExecuteWithParameter(sql, parameters);
          }
          // Both deletes are committed together.
          transaction.Commit();
        }
      }
    }

    /// <summary>
    /// Delete audit data for an object
    /// </summary>
    /// <param name="typeName">Type name.</param>
    /// <param name="entityId">Id of entry.</param>
    public void DeleteAuditDataForObject(ITellaLinConnection connection, String typeName, Guid entityId)
    {
      if (connection is null)
        throw new ArgumentNullException("connection");
      using (var mapper = CreateMapper(connection))
      {
        using (var transaction = new Transaction(mapper))
        {
          var persister = (ITpDatabase)mapper.Persister;
          // Order matches @p01 as OBJECT_TYPE and @p02 as OBJECTID; only object rows are removed
          // and their headers remain.
          object[] parameters = [typeName, entityId];
          var sql = persister.PrepareSql(NATIVE_DELETE_AUDIT_FOR_OBJECT);
          persister.ExecuteWithParameter(sql, parameters);
          transaction.Commit();
        }
      }
    }


    #endregion

    #region Private Methods

    /// <summary>
    /// A criterion left at its default (DateTime.MinValue, Guid.Empty, null or empty) adds no
    /// condition, so a search with none set yields an empty list and no filtering.
    /// </summary>
    private static ConditionList BuildConditionList(IAuditDataSearch auditDataSearch)
    {
      var cl = new ConditionList();

      // Keeps headers whose Time is at or after the search time.
      if (auditDataSearch.Time != DateTime.MinValue)
      {
        cl.Add(new AndCondition(
             typeof(AuditData),
             "Time", QueryOperator.GreaterThanOrEqual, auditDataSearch.Time));
      }
      if (auditDataSearch.IdentityId != Guid.Empty)
      {
        cl.Add(new AndCondition(typeof(AuditData), "IdentityId", auditDataSearch.IdentityId));
      }
      // The branches are exclusive, so at most one join to AuditObject is added: by object type,
      // else by object id, else by parent object ids.
      if (!String.IsNullOrEmpty(auditDataSearch.ObjectType))
      {
        // handle object from type AuditObjectModification combined with
        // the AuditDatas (from type AuditData)

        cl.Add(new Join(typeof(AuditData), "Id", typeof(AuditObject), "ParentDataId"));
        // A search for TimeEntry also matches ActiveTimeEntry rows, so both type names go into one
        // IN condition.
        if (auditDataSearch.ObjectType == typeof(TimeEntry).FullName)
        {
          // special handling because entry in database has the active state if it is stopped
          cl.Add(new InCondition(
              typeof(AuditObject),
              "ObjectType",
              typeof(TimeEntry).FullName, typeof(ActiveTimeEntry).FullName));
        }
        else
        {
          cl.Add(new AndCondition(
              typeof(AuditObject),
              "ObjectType", auditDataSearch.ObjectType));
        }

        // ObjectId is read here only together with an object type; without one, the branch below
        // handles it.
        if (auditDataSearch.ObjectId != Guid.Empty)
        {
         cl.Add(new AndCondition(
              typeof(AuditObject),
              "ObjectId", auditDataSearch.ObjectId));
        }
        // Parent data ids count only when an object type is set; a single id uses equality,
        // several use IN.
        if (auditDataSearch.ParentAuditDataIds?.Any()??false)
        {
          if (auditDataSearch.ParentAuditDataIds.Length == 1)
          {
            cl.Add(new AndCondition(
                typeof(AuditObject),
                "ParentDataId",
                auditDataSearch.ParentAuditDataIds[0]));
          }
          else
          {
            cl.Add(new InCondition(
                typeof(AuditObject),
                "ParentDataId",
                (IList)auditDataSearch.ParentAuditDataIds));
          }

        }
      }
      else if (auditDataSearch.ObjectId != Guid.Empty)
      {
        cl.Add(new Join(typeof(AuditData), "Id", typeof(AuditObject), "ParentDataId"));
        cl.Add(new AndCondition(
            typeof(AuditObject),
            "ObjectId", auditDataSearch.ObjectId));
      }
      else if (auditDataSearch.ParentAuditObjectIds?.Any()??false)
      {
        // Reached only when neither object type nor object id is set; one parent object id uses
        // equality, several use IN.
        cl.Add(new Join(typeof(AuditData), "Id", typeof(AuditObject), "ParentDataId"));
        if (auditDataSearch.ParentAuditObjectIds.Length == 1)
        {
          cl.Add(
              new AndCondition(
                  typeof(AuditObject),
                  "ParentObjectId",
                  auditDataSearch.ParentAuditObjectIds[0]));
        }
        else
        {
          cl.Add(
              new InCondition(
                  typeof(AuditObject),
                  "ParentObjectId",
                  (IList)auditDataSearch.ParentAuditObjectIds));
        }
      }
      return cl;
    }

    #endregion
  }
}
