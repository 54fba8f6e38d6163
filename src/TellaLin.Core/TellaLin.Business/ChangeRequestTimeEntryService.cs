using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.TimeEntries.Mappings;
using TellaLin.Business.DataAccess;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ChangeRequestTimeEntryService;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using Ninject;
using TellaLin.Common.DataAccess;

namespace TellaLin.Business
{
    public class ChangeRequestTimeEntryService : BusinessServiceBase, IChangeRequestTimeEntryService
    {
        /// <summary>
        /// Registers the ChangeRequestTimeEntryService for Dependency Injection
        /// </summary>
        public static void InitBinding()
        {
            // TryRegister returns false on repeated calls, so the singleton binding is added only
            // once.
            if (!PrilaVia.Utils.Mapping.Mapper.TryRegister(typeof(ChangeRequestTimeEntryService).FullName))
                return;

            IoC.Kernel.Bind<IChangeRequestTimeEntryService>().To<ChangeRequestTimeEntryService>().InSingletonScope();
        }

        #region constructor

        /// <summary>
        /// The parameterless constructor resolves every dependency from the IoC container.
        /// </summary>
        public ChangeRequestTimeEntryService() : this(null, null, null, null, null)
        {
        }

        public ChangeRequestTimeEntryService(IChangeRequestTimeEntryStorage changeRequestTimeEntryStorage, ITimeEntryService timeEntryService, ICustomFieldService customFieldService, IUserService userService, Func<ITellaLinConnection, ITransaction> transactionFunc) : base(transactionFunc: transactionFunc)
        {
            ChangeRequestTimeEntryStorage = changeRequestTimeEntryStorage ?? IoC.Kernel.Get<IChangeRequestTimeEntryStorage>();
            TimeEntryService = timeEntryService ?? IoC.Kernel.Get<ITimeEntryService>();
            CustomFieldService = customFieldService ?? IoC.Kernel.Get<ICustomFieldService>();
            UserService = userService ?? IoC.Kernel.Get<IUserService>();
        }

        #endregion constructor


        #region properties

        protected IChangeRequestTimeEntryStorage ChangeRequestTimeEntryStorage { get; }
        protected ITimeEntryService TimeEntryService { get; }
        protected ICustomFieldService CustomFieldService { get; }
        protected IUserService UserService { get; }

        #endregion

        #region data access methods
        
        /// <summary>
        /// Load a single ChangeRequestTimeEntry determined by its Id.
        /// </summary>
        /// <param name="connection">the connection for the call</param>
        /// <param name="crTimeEntryId">ChangeRequestTimeEntry Id</param>
        /// <returns>returns a ChangeRequestTimeEntry Dao</returns>
        public IChangeRequestTimeEntry GetChangeRequestTimeEntryById(ITellaLinConnection connection, Guid crTimeEntryId)
        {
            // An empty id returns null without touching storage.
            if (crTimeEntryId == Guid.Empty)
                return null;

            return ChangeRequestTimeEntryStorage.LoadChangeRequestTimeEntryById(connection, crTimeEntryId);
        }


        /// <summary>
        /// Search a collection of ChangeRequestTimeEntries determined by the specified filter command.
        /// </summary>
        /// <param name="connection">the connection for the call</param>
        /// <param name="filter">the criteria set to determine all expected Dao Objects</param>
        /// <returns>returns a (List<ChangeRequestTimeEntryDao>) Data Transfer Object</returns>
        public List<IChangeRequestTimeEntry> SearchChangeRequestTimeEntries(ITellaLinConnection connection, IChangeRequestTimeEntryFilter filter)
        {
            if (filter == null)
                return null;

            return ChangeRequestTimeEntryStorage.SearchChangeRequestTimeEntries(connection, filter);
        }


        /// <summary>
        /// Deletes specified ChangeRequestTimeEntry Dao which is backed by the ChangeRequestTimeEntry with the id.
        /// </summary>
        /// <param name="connection">the connection for the call</param>
        /// <param name="entryIds">the list of ChangeRequestTimeEntry Ids to be deleted</param>
        /// <returns>a list of deleted ChangeRequestTimeEntry Dao</returns>
        public List<IChangeRequestTimeEntry> DeleteChangeRequestTimeEntries(ITellaLinConnection connection, List<Guid> entryIds)
        {
            // A null or empty list returns an empty list, not null, and nothing is deleted.
            if (entryIds.IsNull() || entryIds.Count == 0)
                return new List<IChangeRequestTimeEntry>();

            // Custom fields are removed before the requests themselves.
            CustomFieldService.DeleteCustomFields(connection, SourceData.ChangeRequestTimeEntry, entryIds);
            return ChangeRequestTimeEntryStorage.DeleteChangeRequestTimeEntries(connection, entryIds);
        }


        /// <summary>
        /// Saves the specified dao according to the database actions indicator.
        /// </summary>
        /// <param name="connection">the connection for the call</param>
        /// <param name="crTimeEntry">the ChangeRequestTimeEntry dao to save, if Id Guid.Empty, database will be the row in the database</param>
        /// <param name="hasChanged">indicates whether the TimeEntry Database Action has changed the Database or not.
        /// If the Database Action is unspecified, has changed is false</param>
        /// <returns>Returns the specified ChangeRequestTimeEntry Dao.</returns>
        public IChangeRequestTimeEntry SaveChangeRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry, out bool hasChanged)
        {
            if (crTimeEntry.IsNull())
            {
                hasChanged = false;
                return null;
            }

            // An existing row with the same id is updated in place instead of inserting a
            // duplicate.
            var existingCrTimeEntry = ChangeRequestTimeEntryStorage.LoadChangeRequestTimeEntryById(connection, crTimeEntry.Id);
            if (existingCrTimeEntry.IsNotNull())
            {
                // An id may not be reused for a different request type; such a save throws instead
                // of changing the type.
                if (crTimeEntry.ChangeRequestType != existingCrTimeEntry.ChangeRequestType)
                    throw new ChangeRequestIdAlreadyExistsException();

                TimeEntryMapping.Update(existingCrTimeEntry, crTimeEntry);
            }

            // Saves the merged existing row when there is one, otherwise the incoming object as
            // new.
            return ChangeRequestTimeEntryStorage.SaveChangeRequestTimeEntry(connection, existingCrTimeEntry ?? crTimeEntry, out hasChanged);
        }
        #endregion

        #region core methods

        // remarks
        // - following guids must be equal after approval:
        //   TimeEntry.Id <-> CrTimeEntry.TimeEntryId <-> CustomField.Id


        /// <summary>
        /// Applies a CrTimeEntry at a *Create* type.
        /// Copys content into a new TimeEntry and deletes the CrTimeEntry then.
        /// </summary>
        public ITimeEntry ApplyCreateRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry)
        {
            ITimeEntry applyTimeEntry = null;

            // The request itself is passed in as the new time entry; nothing below runs unless the
            // save succeeds and returns at least one entry.
            var timeEntries = TimeEntryService.SaveTimeEntry(connection, crTimeEntry, out TimeEntrySaveResult updateResult);
            if (updateResult == TimeEntrySaveResult.Success && timeEntries.Count > 0)
            {
                // copy CrTimeEntry CustomFields to TimeEntry CustomFields
                CustomFieldService.LoadCustomFields(connection, SourceData.ChangeRequestTimeEntry, crTimeEntry.TimeEntryId, out List<ICustomFieldContent> customFieldContents, out List<ICustomField> customFields);
                // Custom fields are copied before the request-side ones are deleted; swapping
                // these steps would lose them.
                CustomFieldService.SaveCustomFields(connection, SourceData.TimeEntry, crTimeEntry.TimeEntryId, customFieldContents);

                // delete CrTimeEntry CustomFields
                CustomFieldService.DeleteCustomFields(connection, SourceData.ChangeRequestTimeEntry, new List<Guid> { crTimeEntry.TimeEntryId });
                // Deletes fields keyed by the request's own id too, in case any were stored under
                // it rather than under TimeEntryId.
                CustomFieldService.DeleteCustomFields(connection, SourceData.ChangeRequestTimeEntry, new List<Guid> { crTimeEntry.Id });

                // delete CrTimeEntry
                ChangeRequestTimeEntryStorage.DeleteChangeRequestTimeEntries(connection, new List<Guid> { crTimeEntry.Id });

                // Only the first saved entry is returned; null when the save did not succeed.
                applyTimeEntry = timeEntries.FirstOrDefault();
            }

            return applyTimeEntry;
        }



        /// <summary>
        /// Applies the given crTimeEntry at a *ChangeTimeEntry* type.
        /// - copies common fields to TimeEntry
        /// - deletes crTimeEntry
        /// </summary>
        /// <returns>updated TimeEntry on success, otherwise null</returns>
        public ITimeEntry ApplyChangeRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry)
        {
            if (crTimeEntry.IsNull())
                return null;

            var timeEntry = TimeEntryService.LoadTimeEntry(connection, crTimeEntry.TimeEntryId);
            // Applying a change to an entry that no longer exists throws, carrying the request's
            // logon date.
            if (timeEntry.IsNull())
                throw new TimeEntryDoesntExistException(crTimeEntry.LogonDate);

            // restore comments with all crTimeEntry comments.
            timeEntry.TechnicalTags = crTimeEntry.TechnicalTags;

            timeEntry.WorkTime100 = crTimeEntry.WorkTime100;
            timeEntry.CutTime100 = crTimeEntry.CutTime100;
            timeEntry.IsOnSite = crTimeEntry.IsOnSite;
            timeEntry.IsImportant = crTimeEntry.IsImportant;
            timeEntry.IsNotInvoiced = crTimeEntry.IsNotInvoiced;

            // reset TimesApproval to default state
            timeEntry.AttendanceTimesApproval = TimesApproval.Default;
            // Changed time must be approved again, so both approval states go back to default.
            timeEntry.ProjectTimesApproval = TimesApproval.Default;

            var timeEntryUpdated = TimeEntryMapping.Update(timeEntry, crTimeEntry);

            // Validation runs before any custom field is moved, so a validation exception leaves
            // the fields in place.
            TimeEntryService.ValidateTimeEntry(connection, timeEntryUpdated, false, false);

            // convert interface from 'updating dao' to back to 'saveable dao'.
            var saveTimeEntry = (ITimeEntry)timeEntryUpdated;
            // Custom fields are moved and the request is applied only when the save succeeds.
            TimeEntryService.SaveTimeEntry(connection, saveTimeEntry, true, out TimeEntrySaveResult saveResult);
            if (saveResult != TimeEntrySaveResult.Saved)
                return null;

            // copy CrTimeEntry CustomFields to TimeEntry CustomFields
            CustomFieldService.LoadCustomFields(connection, SourceData.ChangeRequestTimeEntry, crTimeEntry.TimeEntryId, out List<ICustomFieldContent> customFieldContents, out List<ICustomField> customFields);
            CustomFieldService.SaveCustomFields(connection, SourceData.TimeEntry, crTimeEntry.TimeEntryId, customFieldContents);

            // delete CrTimeEntry CustomFields
            CustomFieldService.DeleteCustomFields(connection, SourceData.ChangeRequestTimeEntry, new List<Guid> { crTimeEntry.TimeEntryId });

            return ChangeRequestTimeEntryStorage.ApplyChangeRequestTimeEntry(connection, saveTimeEntry);
        }


        /// <summary>
        /// Applies a CrTimeEntry at a *Delete* type.
        /// Deletes the TimeEntry depending on the CrTimeEntry locator and removes the CrTimeEntry then.
        /// </summary>
        public ITimeEntry ApplyDeleteRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry)
        {
            if (crTimeEntry.IsNull())
                return null;

            var applyTimeEntry = TimeEntryService.LoadTimeEntry(connection, crTimeEntry.TimeEntryId);
            if (applyTimeEntry.IsNull())
                throw new TimeEntryDoesntExistException(crTimeEntry.LogonDate);

            // The time entry is deleted first, then the request's custom fields and the request
            // itself.
            TimeEntryService.DeleteTimeEntry(connection, crTimeEntry.TimeEntryId);

            // delete CrTimeEntry CustomFields
            CustomFieldService.DeleteCustomFields(connection, SourceData.ChangeRequestTimeEntry, new List<Guid> { crTimeEntry.TimeEntryId });

            ChangeRequestTimeEntryStorage.DeleteChangeRequestTimeEntries(connection, new List<Guid> { crTimeEntry.Id });
            // Returns the request cast to ITimeEntry, which is null when the request object does
            // not implement that interface.
            return crTimeEntry as ITimeEntry;
        }
        #endregion
    }
}
