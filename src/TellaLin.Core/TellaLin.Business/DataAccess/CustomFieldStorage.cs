/*
 * Reads and writes custom field definitions and their per-record values, with the value table
 * chosen by the SourceData kind of the owning record. Loading, saving, deleting, counting and
 * copying values each map the kind to a concrete content type, and the group-like kinds share
 * UserGroupCustomField. Value loads filter on ParentId in one of three ways, depending on how many
 * ids are given and on UseJoinTable. Writes run inside one Transaction per call and reach Commit
 * only after every mapper call returns. Copying is a load for one record followed by a save of
 * fresh rows under another parent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.CustomFields;
using TellaLin.Enums.CustomFields;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public class CustomFieldStorage : TellaLinDataAccessBase, ICustomFieldStorage
    {
        #region Public Methods and Operators

        /// <summary>
        /// TryRegister on the class's full name guards the binding: when it returns false the
        /// method leaves, so repeated calls bind ICustomFieldStorage only once, as a singleton.
        /// </summary>
        public static void InitBinding()
        {
            if (!Mapper.TryRegister(typeof (CustomFieldStorage).FullName))
                return;

            IoC.Kernel.Bind<ICustomFieldStorage>().To<CustomFieldStorage>().InSingletonScope();
        }

        public List<ICustomField> LoadCustomFields(ITellaLinConnection connection, SourceData sourceData)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            // Both time-entry variants use the TimeEntry field definitions, so asking for
            // ActiveTimeEntry fields returns the same list as asking for TimeEntry fields.
            if (sourceData == SourceData.ActiveTimeEntry || sourceData == SourceData.ChangeRequestTimeEntry)
                sourceData = SourceData.TimeEntry;
            using (var lp = new LinqProvider(connection))
            {
                var customFields = lp.CustomFields;
                // A kind whose enum value is zero or below applies no filter, so every definition
                // is returned.
                if (sourceData > 0)
                    customFields = customFields.Where(cf => cf.RelatedTo == sourceData);
                customFields = customFields.OrderBy(cf => cf.Sorting);
                // The query runs at ToList, inside the using block, while the provider is still
                // open; the result is ordered by Sorting.
                return customFields.ToList().OfType<ICustomField>().ToList();
            }
        }

        public List<ICustomFieldContent> LoadCustomFieldContents(ITellaLinConnection connection, SourceData sourceData,
            List<Guid> sourceDataId)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            // A null or empty id list returns an empty list without touching the database.
            if (sourceDataId == null || !sourceDataId.Any())
                return new List<ICustomFieldContent>();
            IEnumerable<ICustomFieldContent> contents = null;
            using (var mapper = CreateMapper(connection))
            {
                Type type;
                // Unlike LoadCustomFields, ActiveTimeEntry and ChangeRequestTimeEntry keep their
                // own content types here, and Group, GroupManager, SuperGroup and Analytics all
                // read UserGroupCustomField.
                switch (sourceData)
                {
                    case SourceData.Employee:
                        type = typeof (EmployeeCustomField);
                        break;
                    case SourceData.Project:
                        type = typeof (ProjectCustomField);
                        break;
                    case SourceData.Task:
                        type = typeof (TaskCustomField);
                        break;
                    case SourceData.Customer:
                        type = typeof (CustomerCustomField);
                        break;
                    case SourceData.ActiveTimeEntry:
                        type = typeof (ActiveTimeEntryCustomField);
                        break;
                    case SourceData.TimeEntry:
                        type = typeof (TimeEntryCustomField);
                        break;
                    case SourceData.Group:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.GroupManager:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.SuperGroup:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.Summary:
                        type = typeof (SummaryCustomField);
                        break;
                    case SourceData.Analytics:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.ChangeRequestTimeEntry:
                        type = typeof (ChangeRequestTimeEntryCustomField);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(sourceData), sourceData, null);
                }

                // The filter is picked from the id count: one id gives an equality test, several
                // ids give an IN list unless UseJoinTable says to go through a join group.
                var useJoinTable = UseJoinTable(connection, sourceDataId);
                var singleObject = sourceDataId.Count == 1;
                var useInCondition = !singleObject && !useJoinTable;
                var joinGroup = Guid.NewGuid();
                ICondition condition = null;
                if (singleObject)
                    condition = new AndCondition(type, "ParentId", sourceDataId[0]);
                if (useInCondition)
                    condition = new InCondition(type, "ParentId", sourceDataId);
                // This branch runs last, so when UseJoinTable is true its condition replaces the
                // equality test even for a single id.
                if (useJoinTable)
                {
                    // The ids are written under a fresh group key and the query joins on that key;
                    // the group is removed again right after the select.
                    joinGroup = CreateJoinGroup(connection, sourceDataId);
                    condition = CreateJoinCondition(connection, type, "ParentId", joinGroup);
                }

                contents = mapper.FlatSelect(type, condition).OfType<ICustomFieldContent>();
                if (useJoinTable)
                    DeleteJoinGroup(connection, joinGroup);
            }
            return contents.ToList();
        }


        public void SaveCustomFieldContents(ITellaLinConnection connection, SourceData sourceData,
            List<ICustomFieldContent> toUpdateOnDb)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            // A null or empty list returns at once, before any transaction is opened.
            if (toUpdateOnDb == null || !toUpdateOnDb.Any())
                return;
            using (var t = new Transaction(this, connection))
            {
                IEnumerable<CustomFieldContent> contents;
                // Each item is cloned into the concrete type for the kind, so FlatSave writes it
                // to that kind's table whatever class the caller passed in.
                switch (sourceData)
                {
                    case SourceData.Employee:
                        contents = toUpdateOnDb.CloneCollection<EmployeeCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.Project:
                        contents = toUpdateOnDb.CloneCollection<ProjectCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.Task:
                        contents = toUpdateOnDb.CloneCollection<TaskCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.Customer:
                        contents = toUpdateOnDb.CloneCollection<CustomerCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.ActiveTimeEntry:
                        contents = toUpdateOnDb.CloneCollection<ActiveTimeEntryCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.TimeEntry:
                        contents = toUpdateOnDb.CloneCollection<TimeEntryCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.Group:
                        contents = toUpdateOnDb.CloneCollection<UserGroupCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.GroupManager:
                        contents = toUpdateOnDb.CloneCollection<UserGroupCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.SuperGroup:
                        contents = toUpdateOnDb.CloneCollection<UserGroupCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.Summary:
                        contents = toUpdateOnDb.CloneCollection<SummaryCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.Analytics:
                        contents = toUpdateOnDb.CloneCollection<UserGroupCustomField, ICustomFieldContent>();
                        break;
                    case SourceData.ChangeRequestTimeEntry:
                        contents = toUpdateOnDb.CloneCollection<ChangeRequestTimeEntryCustomField, ICustomFieldContent>();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(sourceData), sourceData, null);
                }
                foreach (var customFieldContent in contents)
                {
                    t.Mapper.FlatSave(customFieldContent);
                }
                // Commit is reached only after every FlatSave has returned without throwing.
                t.Commit();
            }
        }

        public void DeleteCustomFieldContents(ITellaLinConnection connection, SourceData sourceData,
            IEnumerable<Guid> sourceDataId)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            // The ids are materialized once so the sequence is not enumerated again; a null
            // sequence throws ArgumentNullException from ToArray.
            var ids = sourceDataId as Guid[] ?? sourceDataId.ToArray();
            if (!ids.Any())
                return;
            using (var t = new Transaction(this, connection))
            {
                // Every row of the kind's content table whose ParentId is in the list is removed,
                // for all custom fields at once.
                switch (sourceData)
                {
                    case SourceData.Employee:
                        t.Mapper.Delete(typeof (EmployeeCustomField), new InCondition(typeof (EmployeeCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.Project:
                        t.Mapper.Delete(typeof (ProjectCustomField), new InCondition(typeof (ProjectCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.Task:
                        t.Mapper.Delete(typeof (TaskCustomField), new InCondition(typeof (TaskCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.Customer:
                        t.Mapper.Delete(typeof (CustomerCustomField), new InCondition(typeof (CustomerCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.ActiveTimeEntry:
                        t.Mapper.Delete(typeof (ActiveTimeEntryCustomField), new InCondition(typeof (ActiveTimeEntryCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.TimeEntry:
                        t.Mapper.Delete(typeof (TimeEntryCustomField), new InCondition(typeof (TimeEntryCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.Group:
                        t.Mapper.Delete(typeof (UserGroupCustomField), new InCondition(typeof (UserGroupCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.GroupManager:
                        t.Mapper.Delete(typeof (UserGroupCustomField), new InCondition(typeof (UserGroupCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.SuperGroup:
                        t.Mapper.Delete(typeof (UserGroupCustomField), new InCondition(typeof (UserGroupCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.Summary:
                        t.Mapper.Delete(typeof (SummaryCustomField), new InCondition(typeof (SummaryCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.Analytics:
                        t.Mapper.Delete(typeof (UserGroupCustomField), new InCondition(typeof (UserGroupCustomField), "ParentId", ids.ToArray()));
                        break;
                    case SourceData.ChangeRequestTimeEntry:
                        t.Mapper.Delete(typeof (ChangeRequestTimeEntryCustomField), new InCondition(typeof (ChangeRequestTimeEntryCustomField), "ParentId", ids.ToArray()));
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(sourceData), sourceData, null);
                }
                // Pending deletes are flushed before the commit.
                t.Flush();
                t.Commit();
            }
        }

        /// <summary>
        /// Source and target kinds may differ: for example, values loaded for an ActiveTimeEntry id
        /// can be saved as TimeEntry rows under a new parent id.
        /// </summary>
        public void CopyCustomFieldContents(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId,
            SourceData targetData, Guid targetDataId)
        {
            // A null connection is rejected by this load, and a record with no values yields an
            // empty list, which the save below ignores.
            var contents = LoadCustomFieldContents(connection, sourceData, new List<Guid> {sourceDataId});
            // Each copy gets a new Id, is marked IsNew and points to the target parent, while
            // CustomFieldId and TechnicalValue are taken over unchanged.
            var copies = contents.Select(c => new CustomFieldContentStub
            {
                Id = Guid.NewGuid(),
                CustomFieldId = c.CustomFieldId,
                IsNew = true,
                TechnicalValue = c.TechnicalValue,
                ParentId = targetDataId
            }).ToList<ICustomFieldContent>();
            SaveCustomFieldContents(connection, targetData, copies);
        }

        /// <summary>
        /// Reports whether any record of the given kind holds a value for the given field
        /// definition.
        /// </summary>
        public bool HasContents(ITellaLinConnection connection, SourceData sourceData, Guid customFieldId)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            using (var mapper = CreateMapper(connection))
            {
                Type type;
                switch (sourceData)
                {
                    case SourceData.Employee:
                        type = typeof (EmployeeCustomField);
                        break;
                    case SourceData.Project:
                        type = typeof (ProjectCustomField);
                        break;
                    case SourceData.Task:
                        type = typeof (TaskCustomField);
                        break;
                    case SourceData.Customer:
                        type = typeof (CustomerCustomField);
                        break;
                    case SourceData.ActiveTimeEntry:
                        type = typeof (ActiveTimeEntryCustomField);
                        break;
                    case SourceData.TimeEntry:
                        type = typeof (TimeEntryCustomField);
                        break;
                    case SourceData.Group:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.GroupManager:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.SuperGroup:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.Summary:
                        type = typeof(SummaryCustomField);
                        break;
                    case SourceData.Analytics:
                        type = typeof (UserGroupCustomField);
                        break;
                    case SourceData.ChangeRequestTimeEntry:
                        type = typeof (ChangeRequestTimeEntryCustomField);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(sourceData), sourceData, null);
                }

                // Counts the rows with this CustomFieldId in the kind's content table; any count
                // above zero gives true.
                return mapper.Count(type, new AndCondition(type,"CustomFieldId", customFieldId)) > 0;
            }
        }

        /// <summary>
        /// Deletes definition rows by Id only; value rows in the content tables are not touched
        /// here.
        /// </summary>
        public void DeleteCustomFields(ITellaLinConnection connection, List<ICustomField> toDelete)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            using (var t = new Transaction(this, connection))
            {
                foreach (var customField in toDelete)
                {
                    t.Mapper.Delete(typeof (CustomField), customField.Id);
                }
                t.Commit();
            }
        }

        public void SaveCustomFields(ITellaLinConnection connection, List<ICustomField> toUpdate)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            using (var t = new Transaction(this, connection))
            {
                foreach (var customField in toUpdate)
                {
                    // Each definition is cloned into the concrete CustomField type before
                    // FlatSave, so callers may pass any ICustomField implementation.
                    var cf = customField.Clone<CustomField, ICustomField>();
                    t.Mapper.FlatSave(cf);
                }
                t.Commit();
            }
        }

        public List<ICustomField> LoadCustomFields(ITellaLinConnection connection, Guid[] customFieldIds)
        {
            if (connection == null) throw new ArgumentNullException(nameof(connection));
            // Unlike the content loader, a null or empty id array returns null rather than an
            // empty list.
            if (customFieldIds == null || customFieldIds.Length == 0)
                return null;
            using (var lp = new LinqProvider(connection))
            {
                var customFields = lp.CustomFields;
                // Several ids are filtered with Contains, and a single id with an equality test on
                // a local copy of that id.
                if (customFieldIds.Length  > 1)
                    customFields = customFields.Where(cf => customFieldIds.Contains(cf.Id));
                else
                {
                    var customFieldId = customFieldIds[0];
                    customFields = customFields.Where(cf => cf.Id == customFieldId);
                }
                customFields= customFields.OrderBy(cf  => cf.Sorting);
                return customFields.ToList().OfType<ICustomField>().ToList();
            }
        }

        #endregion
    }
}
