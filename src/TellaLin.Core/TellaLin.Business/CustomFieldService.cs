using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Data;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils;
using PrilaVia.Utils.Mapping;
using TellaLin.Business.DataAccess;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.CustomFields;
using TellaLin.Enums.CustomFields;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public class CustomFieldService : BusinessServiceBase, ICustomFieldService
    {
        public ICustomFieldStorage CustomFieldStorage { get; }

        public static void InitBinding()
        {
            // Registration runs only once; later calls return without binding again.
            if (!Mapper.TryRegister(typeof(CustomFieldService).FullName))
                return;

            IoC.Kernel.Bind<ICustomFieldService>().To<CustomFieldService>().InSingletonScope();
        }

        [ExcludeFromCodeCoverage]
        public CustomFieldService(ICustomFieldStorage customFieldStorage, ITechLogService techLogService) : base(techLogService)
        {
            // A null argument falls back to the storage bound in the kernel.
            CustomFieldStorage = customFieldStorage ?? IoC.Kernel.Get<ICustomFieldStorage>();
        }

        /// <summary>
        /// Loads the customs fields and custom field contents for the provided 'source data' (<paramref name="sourceData"/>) and sources with the provided ids (<paramref name="sourceIds"/>).
        /// </summary>
        /// <param name="connection">The db connection to work with</param>
        /// <param name="sourceData">The source data to load custom fields/contents for</param>
        /// <param name="sourceIds">The ids of the source data to load custom fields/contents for</param>
        /// <param name="customFieldContents">The loaded custom field contents</param>
        /// <param name="customFields">The loaded custom fields</param>
        public void ReportCustomFields(ITellaLinConnection connection, SourceData sourceData, List<Guid> sourceIds, out List<ICustomFieldContent> customFieldContents, out List<ICustomField> customFields)
        {
            // The logged name refers to the single-id loader, so the log does not tell the two
            // load methods apart.
            LogService.LogMethodInvocation(GetType(), nameof(LoadCustomFields), connection, sourceData, sourceIds);
            if (sourceData == SourceData.None)
                throw new ArgumentOutOfRangeException(nameof(sourceData));

            customFields = CustomFieldStorage.LoadCustomFields(connection, sourceData);
            // A null or empty id list yields no contents and does not reach storage; field
            // definitions are still loaded.
            customFieldContents = sourceIds != null && sourceIds.Any() ? CustomFieldStorage.LoadCustomFieldContents(connection, sourceData, sourceIds) : new List<ICustomFieldContent>();
            // Definitions flagged as deleted are dropped first, and the join below then keeps only
            // contents whose field is still active, so values of removed fields are never
            // returned.
            customFields.RemoveAll(cf => cf.IsDeleted);
            customFieldContents = (from c in customFieldContents
                                   join cf in customFields on c.CustomFieldId equals cf.Id
                                   select c).ToList();
        }

        /// <summary>
        /// Loads the customs fields and custom field contents for the provided 'source data' (<paramref name="sourceData"/>) and source with the provided id (<paramref name="sourceDataId"/>).
        /// </summary>
        /// <remarks>The difference between this and <see cref="ReportCustomFields"/> is that this takes a single id value, whereas the other takes an id list.
        /// 
        /// Because of this the doc for this has been extended, as there is no use duplicating the original method's doc, when everything is the same except the id list.</remarks>
        /// <param name="sourceDataId">The id of the source data to load custom fields/contents for</param>
        public void LoadCustomFields(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, out List<ICustomFieldContent> customFieldContents, out List<ICustomField> customFields)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadCustomFields), connection, sourceData, sourceDataId);
            if (sourceData == SourceData.None)
                throw new ArgumentOutOfRangeException(nameof(sourceData));

            // An empty id is rejected because no record can own contents under it.
            if (sourceDataId == Guid.Empty)
                throw new ArgumentException("Source Id must not be empty", nameof(sourceDataId));

            customFields = CustomFieldStorage.LoadCustomFields(connection, sourceData);
            customFieldContents = CustomFieldStorage.LoadCustomFieldContents(connection, sourceData, new List<Guid> { sourceDataId });
            customFields.RemoveAll(cf => cf.IsDeleted);
            customFieldContents = (from c in customFieldContents
                join cf in customFields on c.CustomFieldId equals cf.Id
                select c).ToList();
        }

        public List<ICustomField> LoadCustomFieldDefinitions(ITellaLinConnection connection, SourceData sourceData)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadCustomFieldDefinitions), connection, sourceData);

            List<ICustomField> fields = CustomFieldStorage.LoadCustomFields(connection, sourceData);
            fields.RemoveAll(cf => cf.IsDeleted);
            return fields;
        }

        /// <summary>
        /// Unlike the overload taking source data, fields flagged as deleted are kept here, so
        /// callers can still resolve definitions that existing values point to.
        /// </summary>
        public List<ICustomField> LoadCustomFieldDefinitions(ITellaLinConnection connection, Guid[] customFieldIds)
        {
            LogService.LogMethodInvocation(GetType(), nameof(LoadCustomFieldDefinitions), connection, customFieldIds);

            List<ICustomField> fields = CustomFieldStorage.LoadCustomFields(connection, customFieldIds);
            return fields;
        }

        /// <summary>
        /// Saves the custom fields (meaning the values) for a provided 'source data' (<paramref name="sourceData"/>) and the source for its id (<paramref name="sourceDataId"/>).
        /// </summary>
        /// <remarks>The difference between this and <see cref="SaveCustomFieldsForMultipleTimeEntries"/> is that this takes a single id value, whereas the other takes an id list.
        /// 
        /// Because of this the doc for this has been extended, as there is no use duplicating the original method's doc, when everything is the same except the id list.</remarks>
        /// <param name="sourceDataId">The id of the 'source data' to save custom fields for</param>
        public void SaveCustomFields(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, List<ICustomFieldContent> toSave)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SaveCustomFields), connection, sourceData);
            if (sourceData == SourceData.None)
                throw new ArgumentOutOfRangeException(nameof(sourceData));
            // A null or empty list returns before any database access.
            if (toSave == null || !toSave.Any())
                return;
            
            List<ICustomFieldContent> fieldContents = CustomFieldStorage.LoadCustomFieldContents(connection, sourceData, new List<Guid> { sourceDataId }); // Load DB list
            List<ICustomFieldContent> toSaveContents = new List<ICustomFieldContent>();
            foreach (ICustomFieldContent fieldContent in toSave) // Find changed entries
            {
                // Each field has at most one value per record; the first stored content for the
                // field id is the one compared and updated.
                ICustomFieldContent oldContent = fieldContents.FirstOrDefault(fc => fc.CustomFieldId == fieldContent.CustomFieldId);
                if (oldContent != null)
                {
                    // Only a changed value causes a write; the stored object is updated and saved
                    // so it keeps its own id and parent.
                    if (oldContent.TechnicalValue != fieldContent.TechnicalValue)
                    {
                        oldContent.TechnicalValue = fieldContent.TechnicalValue;
                        toSaveContents.Add(oldContent);
                    }
                }
                else
                {
                    // A value with no stored row is attached to this record and marked new, so
                    // storage inserts it instead of updating.
                    fieldContent.ParentId = sourceDataId;
                    fieldContent.IsNew = true;
                    toSaveContents.Add(fieldContent);
                }
            }

            // This may be called with an empty list when nothing changed.
            CustomFieldStorage.SaveCustomFieldContents(connection, sourceData, toSaveContents); // Finally save
        }

        /// <summary>
        /// Saves the custom fields (meaning the values) for a provided 'source data' (<paramref name="sourceData"/>) and the sources for their ids (<paramref name="timeEntryIdsd"/>).
        /// </summary>
        /// <param name="timeEntryIdsd">The ids of the 'source data' to save custom fields for</param>
        public void SaveCustomFieldsForMultipleTimeEntries(ITellaLinConnection connection, SourceData sourceData, List<Guid> timeEntryIdsd, List<ICustomFieldContent> toSave)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SaveCustomFields), connection, sourceData);
            if (sourceData == SourceData.None)
                throw new ArgumentOutOfRangeException(nameof(sourceData));
            if (toSave == null || !toSave.Any())
                return;

            foreach (var timeEntrieId in timeEntryIdsd)
            {
                // Stored contents are loaded per entry, so the compare-and-save below runs once
                // for each id. A null id list throws here, but an empty one saves nothing.
                List<ICustomFieldContent> fieldContents = CustomFieldStorage.LoadCustomFieldContents(connection, sourceData, new List<Guid> { timeEntrieId }); // Load DB list

                // Ids are regenerated on every pass because the same content objects are reused
                // for each entry; a new content saved for one entry would otherwise reach the next
                // entry with the id it was just stored under.
                toSave.ForEach(ts => ts.Id = Guid.NewGuid());

                List<ICustomFieldContent> toSaveContents = new List<ICustomFieldContent>();
                foreach (ICustomFieldContent fieldContent in toSave) // Find changed entries
                {
                    ICustomFieldContent oldContent = fieldContents.FirstOrDefault(fc => fc.CustomFieldId == fieldContent.CustomFieldId);
                    if (oldContent != null)
                    {
                        // An unchanged value is not added, so entries whose stored values already
                        // match cause no write, and an empty list still reaches the storage call.
                        if (oldContent.TechnicalValue != fieldContent.TechnicalValue)
                        {
                            oldContent.TechnicalValue = fieldContent.TechnicalValue;
                            toSaveContents.Add(oldContent);
                        }
                    }
                    else
                    {
                        // This sets the parent of a shared object, so after the loop a new content
                        // keeps the id of the last entry it was added for. Each save call runs
                        // before the next pass overwrites it.
                        fieldContent.ParentId = timeEntrieId;
                        fieldContent.IsNew = true;
                        toSaveContents.Add(fieldContent);
                    }
                }

                CustomFieldStorage.SaveCustomFieldContents(connection, sourceData, toSaveContents); // Finally save
            }
           
        }

        public void SaveCustomFieldDefinitions(ITellaLinConnection connection, SourceData sourceData,List<ICustomField> fields)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SaveCustomFieldDefinitions), connection, fields);

            List<ICustomField> fieldsDB = CustomFieldStorage.LoadCustomFields(connection, sourceData);
            List<ICustomField> fieldsToDelete = new List<ICustomField>();
            List<ICustomField> fieldsToSave = new List<ICustomField>();

            // Pairs UI and database fields by id; a UI field with no database row does not appear
            // in this list.
            var joinFields = (from f in fields
                join ef in fieldsDB on f.Id equals ef.Id
                select new { fieldUI = f, fieldDB = ef }).ToList();

            foreach (var jf in joinFields) // Everything in both UI and DB
            {
                // A field removed in the UI is only dropped from the database when no record holds
                // a value for it; otherwise the UI copy, still flagged as deleted, is saved as a
                // change so existing values keep their definition.
                if (jf.fieldUI.IsDeleted && !jf.fieldDB.IsDeleted) // Field was deleted
                {
                    if (!CustomFieldStorage.HasContents(connection, sourceData, jf.fieldDB.Id))
                        fieldsToDelete.Add(jf.fieldDB);
                    else
                    {
                        // Cleared so storage updates the existing row instead of inserting one.
                        jf.fieldUI.IsNew = false;
                        fieldsToSave.Add(jf.fieldUI);
                    }
                }
                else if (!ObjectHelper.MemberCompare(jf.fieldUI, jf.fieldDB))
                {
                    jf.fieldUI.IsNew = false;
                    fieldsToSave.Add(jf.fieldUI);
                }
            }

            // Add new ones
            foreach (ICustomField field in fields.Except(joinFields.Select(jf => jf.fieldUI)).ToList()) // Everything only in UI, meaning new fields
            {
                // A match by property name, ignoring case, reuses the stored id, so re-adding a
                // field with the name of an earlier one (even one flagged as deleted) updates that
                // row instead of creating a duplicate name.
                ICustomField oldField = fieldsDB.FirstOrDefault(ef => ef.PropertyName.Equals(field.PropertyName, StringComparison.InvariantCultureIgnoreCase));
                if (oldField != null)
                {
                    // Mark property as SaveChange
                    field.IsNew = false;
                    // Keeping the stored id makes this an update of the old row.
                    field.Id = oldField.Id; // we are keeping this id for this property 
                }
                else
                {
                    // Mark property as SaveNew
                    field.IsNew = true;
                    // A fresh id keeps the new field from colliding with any row.
                    field.Id = Guid.NewGuid(); // we are temporaryly setting this id anew for this property to get a non existing id when loading it
                }
                fieldsToSave.Add(field);
            }

            // Deletes and saves share one transaction, so a failing save also rolls back the
            // deletes. Leaving the block without Commit is expected to discard both.
            using (ITransaction trans = Transaction(connection))
            {
                if (fieldsToDelete.Any())
                    CustomFieldStorage.DeleteCustomFields(connection, fieldsToDelete);
                if(fieldsToSave.Any())
                    CustomFieldStorage.SaveCustomFields(connection, fieldsToSave);
                trans.Commit();
            }
        }

        /// <summary>
        /// Deletes the custom field contents for the custom fields of the provided 'source data' (<paramref name="sourceData"/>) and the sources for their ids (<paramref name="sourceDataId"/>).
        /// </summary>
        /// <param name="sourceDataId">The ids of the 'source data' that the custom field contents are deleted for (meaning: THESE ids are used for DELETING ALL contents for ALL custom fields)</param>
        public void DeleteCustomFields(ITellaLinConnection connection, SourceData sourceData, IEnumerable<Guid> sourceDataId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(DeleteCustomFields), connection, sourceData, sourceDataId);
            // Removes every content of every custom field for the given records; definitions are
            // left untouched.
            CustomFieldStorage.DeleteCustomFieldContents(connection, sourceData, sourceDataId); // Delete associated Customfieldcontents
        }

        public void CopyCustomFields(ITellaLinConnection connection, SourceData sourceData, Guid sourceDataId, SourceData targetData, Guid targetDataId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(CopyCustomFields), connection, sourceData, sourceDataId, targetData, targetDataId);
            CustomFieldStorage.CopyCustomFieldContents(connection, sourceData, sourceDataId, targetData, targetDataId);
        }
    }
}
