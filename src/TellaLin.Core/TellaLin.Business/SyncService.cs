/*
 * Imports data sent by a sync client and reports what has changed since a given sync time. The
 * search methods read audit-trail records for time entries, customers, projects and tasks made
 * after syncTime, drop objects that were both created and deleted in that window, and load the
 * rest; deleted time entries come back as stubs rebuilt from the audit old values.
 * ApplyTimeEntries drives an import: it validates the payload, then applies customers, then common
 * tasks and projects, inside one transaction. It then rewrites the ids in the time entries through
 * the lookup dictionaries those steps fill, saves or deletes the entries, and recalculates monthly
 * summaries. The Merge methods match imported objects to stored ones by id or by case-insensitive
 * name or description, copy imported members onto the stored objects, and record imported-id to
 * stored-id mappings. Progress goes out through a caller-supplied (done, max) callback.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TellaLin.Business.DataAccess;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.AuditTrail;
using TellaLin.Dao.Customers;
using TellaLin.Dao.MobileSync;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.MobileSync;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.SyncService.Exceptions;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using static MoreLinq.Extensions.DistinctByExtension;

namespace TellaLin.Business
{
    /// <summary>
    /// Collaborators live in get-only properties that the constructor sets once. The class declares
    /// no other fields, so each public method works only from its arguments, the injected services
    /// and storages, and the current thread principal.
    /// </summary>
    public class SyncService : BusinessServiceBase, ISyncService
    {
        /// <summary>
        /// Passes null for every collaborator, so the other constructor resolves each one from
        /// IoC.Kernel. techLogService keeps its null default and goes to the base class as is.
        /// </summary>
        public SyncService()
            : this(null, null, null, null, null, null, null, null)
        {
            
        }

        /// <summary>
        /// Each null argument is replaced by a resolution from IoC.Kernel, so a caller can inject
        /// any subset and let the container supply the rest.
        /// </summary>
        public SyncService(
            ITimeEntryService timeEntryService,
            IProjectService projectService,
            ISummaryService summaryService,
            ICustomerService customerService,
            ISyncStorage syncStorage,
            IUserStorage userStorage,
            IUserServiceCache userStorageCache,
            IAuditTrailStorage auditTrailStorage,
            ITechLogService techLogService = null) : base(techLogService)
        {
            TimeEntryService = timeEntryService ?? IoC.Kernel.Get<ITimeEntryService>();
            ProjectService = projectService ?? IoC.Kernel.Get<IProjectService>();
            SummaryService = summaryService ?? IoC.Kernel.Get<ISummaryService>();
            CustomerService = customerService ?? IoC.Kernel.Get<ICustomerService>();

            // The storage-level collaborators are used directly for devices, users and audit
            // records, bypassing the service layer.
            SyncStorage = syncStorage ?? IoC.Kernel.Get<ISyncStorage>();
            UserStorage = userStorage ?? IoC.Kernel.Get<IUserStorage>();
            AuditTrailStorage = auditTrailStorage ?? IoC.Kernel.Get<IAuditTrailStorage>();
            UserStorageCache = userStorageCache ?? IoC.Kernel.Get<IUserServiceCache>();
        }

        /// <summary>
        /// Get-only and assigned only in the constructor, so none of these references can be
        /// swapped after construction.
        /// </summary>
        protected ITimeEntryService TimeEntryService
        {
            get;
        }

        protected IProjectService ProjectService
        {
            get;
        }

        protected ISummaryService SummaryService
        {
            get;
        }

        protected ICustomerService CustomerService
        {
            get;
        }

        protected ISyncStorage SyncStorage
        {
            get;
        }

        protected IUserStorage UserStorage
        {
            get;
        }

        protected IUserServiceCache UserStorageCache
        {
            get;
        }

        protected IAuditTrailStorage AuditTrailStorage
        {
            get;
        }

        /// <summary>
        /// Logs the call, then passes it straight to SyncStorage; the ids select which stored
        /// device records are returned.
        /// </summary>
        public List<IConnectedDevice> GetConnectedDevices(ITellaLinConnection connection , List<Guid> connectionIds)
        {
            LogService.LogMethodInvocation(GetType(), nameof(GetConnectedDevices));
            return SyncStorage.GetConnectedDevices(connection, connectionIds);
        }

        /// <summary>
        /// Same pass-through as above, but devices are selected by the users they belong to.
        /// </summary>
        public List<IConnectedDevice> GetConnectedDeviceByUserIds(ITellaLinConnection connection, List<Guid> userIds)
        {
            LogService.LogMethodInvocation(GetType(), nameof(GetConnectedDeviceByUserIds));
            return SyncStorage.GetConnectedDeviceByUserIds(connection, userIds);
        }

        /// <summary>
        /// Derives IsNew on each incoming device from what is already stored under the same ids,
        /// instead of using the value the caller sent, then saves the whole list.
        /// </summary>
        public List<IConnectedDevice> SaveConnectedDevices(ITellaLinConnection connection, List<IConnectedDevice> connectedDevices)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SaveConnectedDevices));
            var oldConnectedOnes = SyncStorage.GetConnectedDevices(connection, connectedDevices.Select(cd => cd.Id).ToList());

            foreach (var device in connectedDevices)
            {
                // IsNew is true only when no stored device has this Id. For example, incoming ids
                // {A, B} with only A stored give A.IsNew = false and B.IsNew = true.
                device.IsNew = oldConnectedOnes.All(d => d.Id != device.Id);
            }

            return SyncStorage.SaveConnectedDevices(connection, connectedDevices);
        }

        /// <summary>
        /// Stamps the user's LastSyncTime with TimeHelper.Now, persists it with a flat save, and
        /// then evicts the user from UserStorageCache so later cached reads do not return the old
        /// timestamp.
        /// </summary>
        public void UpdateLastSyncTime(ITellaLinConnection connection, Guid userId)
        {
            var user = UserStorage.FlatLoadUser(connection, userId);
            user.LastSyncTime = TimeHelper.Now();
            UserStorage.FlatSaveUser(connection, user);
            // Runs after the save, so the cache entry is dropped only once the new value has been
            // written.
            UserStorageCache.DeleteFromCache(connection, userId);
        }

        /// <summary>
        /// Filter handed to every ObjectHelper compare and copy call in this class. It returns true
        /// for a property that carries IgnoreAttribute declared on the property itself (the inherit
        /// flag is false) and never looks at the value argument.
        /// </summary>
        private bool ExcludeIgnoredProperties(PropertyInfo propertyInfo, object value)
        {
            return propertyInfo.GetCustomAttribute(typeof (IgnoreAttribute), false) != null;
        }

        /// <summary>
        /// Returns time entries touched since syncTime by the given identity. Entries with any
        /// non-delete audit record are reloaded from storage; deleted entries come back as
        /// TimeEntryStub objects with IsDeleted set and their times taken from the audit old
        /// values.
        /// </summary>
        public List<ITimeEntry> SearchModifiedTimeEntries(ITellaLinConnection connection, Guid identityId, DateTime syncTime)
        {
            var modStub = new AuditDataSearchStub
            {
                Time = syncTime,
                IdentityId = identityId,
                ObjectType = typeof(TimeEntry).FullName,     
            };

            var modifiedDataRanges = AuditTrailStorage.SearchAuditObjectModification(connection, modStub);

            // Returns early, so neither grouping nor a storage load happens when the audit search
            // finds nothing.
            if (modifiedDataRanges.Count == 0)
            {
                return new List<ITimeEntry>();
            }

            // One group per object id, so each group is the modification history of a single time
            // entry within the window.
            var groupedDataRanges = modifiedDataRanges
                .GroupBy(ao => ao.ObjectId)
                .ToList();

            // A group whose smallest Modification value is Create and whose largest is Delete
            // counts as created and deleted inside the window. For example, {Create, Update,
            // Delete} is dropped entirely, while {Update, Delete} is kept. The query stays lazy
            // and is evaluated when Except runs.
            var createdThenDeleted = groupedDataRanges.Where(ag => ag.Min(x => x.Modification) == Modification.Create && ag.Max(x => x.Modification) == Modification.Delete);

            var remainingDataRanges = groupedDataRanges
                .Except(createdThenDeleted) // skip records that were created and deleted in the range
                .ToList();

            // Max over a bool selector is true when any record in the group is not a Delete. So
            // {Update, Delete} qualifies here, and a lone {Delete} does not.
            var updatedEntryIds = remainingDataRanges // get all ids (ObjectModification) with at least one non-delete modification
                .Where(ag => ag.Max(x => x.Modification != Modification.Delete))
                .Select(ag => ag.Key)
                .Distinct()
                .ToList();

            // Skips the storage call when the id list is empty.
            var updatedEntries = updatedEntryIds.Count > 0
                ? TimeEntryService.LoadTimeEntries(connection, updatedEntryIds)
                : new List<ITimeEntry>();

            // Max over this bool is true when the group holds at least one Delete. Each Delete
            // record that carries a LogonTime field change then becomes its own stub, so one group
            // can contribute both a reloaded entry above and a deletion stub here. Old values are
            // parsed with the invariant culture, and a missing or empty LogoffTime becomes
            // DateTime.MinValue.
            var timeEntriesToDelete = remainingDataRanges.Where(ag => ag.Max(x => x.Modification == Modification.Delete))// get all with a Delete modification
                            .SelectMany(ag => ag.Where(x => x.Modification == Modification.Delete))
                            .Where(d => d.FieldModifications.Any(fm => fm.PropertyName == "LogonTime")) // implicit check if it is a TimeEntry (or inherited)
                            .Select(d => new TimeEntryStub
                            {
                                Id = d.ObjectId,
                                IsDeleted = true,
                                LogonTime = DateTime.Parse(d.FieldModifications.First(fm => fm.PropertyName == "LogonTime").OldValue, CultureInfo.InvariantCulture),
                                LogoffTime = !string.IsNullOrEmpty(d.FieldModifications.FirstOrDefault(fm => fm.PropertyName == "LogoffTime")?.OldValue)
                                    ? DateTime.Parse(d.FieldModifications.First(fm => fm.PropertyName == "LogoffTime").OldValue, CultureInfo.InvariantCulture)
                                    : DateTime.MinValue                                
                            })
                            .ToList();

            // Reloaded entries come first and deletion stubs follow; within each part the order is
            // whatever storage and the audit search returned.
            return updatedEntries.Concat(timeEntriesToDelete).ToList();
        }

        /// <summary>
        /// Unlike the time-entry search, this audit stub has no identity filter, so it picks up
        /// customer changes by anyone since syncTime. It also adds every non-empty CustomerId
        /// referenced by basedTimeEntries.
        /// </summary>
        public List<ICustomer> SearchModifiedCustomers(ITellaLinConnection connection, Guid identityId, DateTime syncTime, List<ITimeEntry> basedTimeEntries)
        {
            // A null basedTimeEntries is treated as an empty list, so the Concat below never
            // receives null.
            if (basedTimeEntries == null)
            {
                basedTimeEntries = new List<ITimeEntry>();
            }

            var modStub = new AuditDataSearchStub
            {
                Time = syncTime,
                ObjectType = typeof(Customer).FullName,
            };

            // Grouped per customer id, so each group is one customer's history in the window.
            var modifiedRanges =
                AuditTrailStorage.SearchAuditObjectModification(connection, modStub).GroupBy(ao => ao.ObjectId).ToList();

            // Same created-then-deleted rule as for time entries: smallest value Create and
            // largest value Delete.
            var createdThenDeleted = modifiedRanges.Where(ag => ag.Min(x => x.Modification) == Modification.Create && ag.Max(x => x.Modification) == Modification.Delete);

            // Ids from the audit trail and from the based entries are merged and made distinct. A
            // customer whose group holds only Delete records is not loaded unless a based entry
            // still references it.
            var updatedEntryIds = modifiedRanges // get all ids (ObjectModification) with at least one non-delete modification
                .Except(createdThenDeleted) // skip records that were created and deleted in the range
                .ToList()
                .Where(ag => ag.Max(x => x.Modification != Modification.Delete))
                .Select(ag => ag.Key)
                .Concat(basedTimeEntries
                .Select(bt => bt.CustomerId)
                .Where(id => id != Guid.Empty))
                .Distinct()
                .ToList();

            // LoadCustomers is called even when the id list is empty; there is no early return
            // here.
            var updatedEntries = CustomerService.LoadCustomers(connection, updatedEntryIds);
                        
            return updatedEntries;
        }

        /// <summary>
        /// Collects project ids from three sources: project audit records since syncTime, the
        /// projects that own tasks returned by SearchModifiedTasks, and the projects referenced by
        /// basedTimeEntries. It then loads those projects together with their tasks and parent
        /// projects.
        /// </summary>
        public List<IProject> SearchModifiedProjects(ITellaLinConnection connection, Guid identityId, DateTime syncTime, List<ITimeEntry> basedTimeEntries)
        {
            if (basedTimeEntries == null)
            {
                basedTimeEntries = new List<ITimeEntry>();
            }

            var modStub = new AuditDataSearchStub
            {
                Time = syncTime,
                ObjectType = typeof(Project).FullName,
            };

            // Grouped per project id in the same way as the customer search.
            var modifiedRanges =
                (AuditTrailStorage.SearchAuditObjectModification(connection, modStub)).GroupBy(ao => ao.ObjectId).ToList();

            var createdThenDeleted = modifiedRanges.Where(ag => ag.Min(x => x.Modification) == Modification.Create && ag.Max(x => x.Modification) == Modification.Delete);

            var updatedEntryIds = modifiedRanges // get all ids (ObjectModification) with at least one non-delete modification
                .Except(createdThenDeleted)// skip records that were created and deleted in the range
                .ToList()
                .Where(ag => ag.Max(x => x.Modification != Modification.Delete))
                .Select(ag => ag.Key)
                .Distinct()
                .ToList();

            // basedTimeEntries is passed on, so a task referenced by one of those entries also
            // pulls in the project that owns it. Tasks without a ProjectId are common tasks and
            // add nothing here.
            var updatedTasks = SearchModifiedTasks(connection, identityId, syncTime, basedTimeEntries)
                .Where(t => t.ProjectId != Guid.Empty)
                .Select(t => t.ProjectId);

            // Example: audit ids {P1}, a modified task under P2 and a based entry on P1 give {P1,
            // P2} after Distinct.
            var updatedEntries = updatedEntryIds
                .Concat(updatedTasks)
                .Concat(basedTimeEntries
                .Select(bt => bt.ProjectId)
                .Where(id => id != Guid.Empty))
                .Distinct()
                .ToList();

            // Returns before a search stub is built, so SearchProjects never receives an empty id
            // list.
            if (!updatedEntries.Any()) return new List<IProject>();

            // ProjectLifeCycle.NotSet keeps the search from filtering by life cycle, so inactive
            // projects are still returned.
            var searchStub = new ProjectSearchStub
            {
                EnrichWithTasks = true,
                IncludeParentProjects = true,
                ProjectIds = updatedEntries, // Store service will only load non delete item entries
                ProjectLifeCycle = ProjectLifeCycle.NotSet
            };
            
            return ProjectService.SearchProjects(
                connection,
                searchStub);
        }

        /// <summary>
        /// Task ids come from task audit records since syncTime plus the non-empty TaskId values of
        /// basedTimeEntries. The result also feeds SearchModifiedProjects.
        /// </summary>
        public List<ITask> SearchModifiedTasks(ITellaLinConnection connection, Guid identityId, DateTime syncTime, List<ITimeEntry> basedTimeEntries)
        {
            if (basedTimeEntries == null)
            {
                basedTimeEntries = new List<ITimeEntry>();
            }

            var modStub = new AuditDataSearchStub
            {
                Time = syncTime,
                ObjectType = typeof(Task).FullName,
            };

            // Grouped per task id; the same created-then-deleted exclusion follows.
            var modifiedRanges =
                AuditTrailStorage.SearchAuditObjectModification(connection, modStub).GroupBy(ao => ao.ObjectId).ToList();

            var createdThenDeleted = modifiedRanges.Where(ag => ag.Min(x => x.Modification) == Modification.Create && ag.Max(x => x.Modification) == Modification.Delete);

            var updatedEntryIds = modifiedRanges // get all ids (ObjectModification) with at least one non-delete modification
                .Except(createdThenDeleted) // skip records that were created and deleted in the range
                .ToList()
                .Where(ag => ag.Max(x => x.Modification != Modification.Delete))
                .Select(ag => ag.Key)
                .Concat(basedTimeEntries
                .Select(bt => bt.TaskId)
                .Where(id => id != Guid.Empty))
                .Distinct()
                .ToList();

            // Called even when no ids were found, matching the customer search.
            return ProjectService.LoadTasks(connection, updatedEntryIds);
        }        

        /// <summary>
        /// Removes only devices whose SyncState is NotConnected and ignores the others in the list.
        /// Storage is not called when none qualify.
        /// </summary>
        public void DeleteConnectedDevices(ITellaLinConnection connection, List<IConnectedDevice> connectedDevices)
        {
            LogService.LogMethodInvocation(GetType(), nameof(DeleteConnectedDevices));
            var deviceIds = connectedDevices.Where(cd => cd.SyncState == SyncState.NotConnected).Select(cd => cd.Id).ToList();
            if (deviceIds.Any())
            {
                SyncStorage.DeleteConnectedDevices(connection, deviceIds);
            }
        }

        /// <summary>
        /// Merges imported common tasks and projects into the stored ones inside one transaction.
        /// It returns the stored project list, with each saved project replaced by its saved
        /// version. Both out dictionaries map imported ids to the stored ids they were matched to,
        /// and are created fresh here.
        /// </summary>
        public List<IProject> ApplyProjects(ITellaLinConnection connection, IEnumerable<IProject> projects, IEnumerable<ITask> newCommonTasks, out Dictionary<Guid, Guid> projectIdLookup, out Dictionary<Guid, Guid> taskIdLookup, Action<int, int> showProgressAction)
        {
            LogService.LogMethodInvocation(GetType(), nameof(ApplyProjects), projects, newCommonTasks);
            // Created before the transaction opens; the merges below then add entries to them by
            // ref.
            projectIdLookup = new Dictionary<Guid, Guid>();
            taskIdLookup = new Dictionary<Guid, Guid>();

            using (var mapper = CreateMapper(connection))
            using (var trans = new Transaction(mapper))
            {
                // Loaded before any merge, so matching runs against the state stored before this
                // import.
                var existingTasks = ProjectService.GetAllCommonTasks(connection);
                var existingProjects = ProjectService.SearchProjects(connection,
                    new ProjectSearch 
                    { 
                      ProjectLifeCycle = ProjectLifeCycle.NotSet, // dont search for specific project life cycle
                      EnrichWithUserRelations = true // so customer of new time entry will be looked up correctly
                    }); // Store service will only load non delete item entries

                var done = 0;
                List<ITask> updatedCommonTasks;
                // MergeTasks changes existingTasks in place. It returns every stored common task
                // plus the new ones, so updatedCommonTasks is non-empty whenever any common task
                // already exists.
                var tasksModified = MergeTasks(connection, existingTasks, newCommonTasks.ToList(), out updatedCommonTasks, ref taskIdLookup);
                if (updatedCommonTasks.Any())
                {
                    // need to check credentials if tasks were modified
                    if (tasksModified && !Thread.CurrentPrincipal.IsInRole("commonTasks@manage"))
                    {
                        throw new NotAllowedToModifyCommonTasksException();
                    }

                    ProjectService.SaveCommonTasks(connection, updatedCommonTasks);
                    done = updatedCommonTasks.Count;
                    // This max counts all stored projects; the project loop below recomputes it
                    // from the projects actually saved.
                    var max = updatedCommonTasks.Count + existingProjects.Count;
                    showProgressAction(done, max); // Just to display that there is something going on
                }
                
                List<IProject> toUpdatedProjects;
                // MergeProjects can return a non-empty list together with false when the matched
                // projects did not change. Those projects are still saved below, and the role
                // check is not reached.
                var projectsModified = MergeProjects(connection, existingProjects, projects.ToList(), out toUpdatedProjects, ref projectIdLookup, ref taskIdLookup);
                if (toUpdatedProjects.Any())
                {
                    if (projectsModified && !Thread.CurrentPrincipal.IsInRole("projects@manage"))
                    {
                        throw new NotAllowedToModifyProjectsException();
                    }

                    // Example: 4 common tasks and 3 projects to save give max 7, and the first
                    // project reports (5, 7).
                    var max = updatedCommonTasks.Count + toUpdatedProjects.Count;
                    
                    foreach(var proj in toUpdatedProjects)
                    {
                        // The merged TaskList is saved with the project. The returned instance
                        // replaces the older copy in existingProjects, so ApplyTimeEntries later
                        // resolves task usage from the saved tasks.
                        var updatedProject = ProjectService.SaveProject(connection, proj, proj.TaskList);
                        existingProjects.RemoveAll(p => p.ProjectId == updatedProject.ProjectId);
                        existingProjects.Add(updatedProject);
                        done++;
                        showProgressAction(done, max); // Just to display that there is something going on
                    }                        
                }
                
                if (trans.IsNestedTransaction)
                {
                    trans.Flush();
                }

                trans.Commit();
                // Also contains the stored projects this import did not touch.
                return existingProjects;
            }
        }

        /// <summary>
        /// Merges imported customers into the stored ones and saves only the new or changed
        /// customers, which is also the list it returns. customerIdLookup maps every imported id to
        /// the stored id it resolved to, or to itself when the customer is new.
        /// </summary>
        public List<ICustomer> ApplyCustomers(ITellaLinConnection connection, IEnumerable<ICustomer> importedCustomers, out Dictionary<Guid, Guid> customerIdLookup, Action<int, int> showProgressAction)
        {
            LogService.LogMethodInvocation(GetType(), nameof(ApplyCustomers), importedCustomers);
            customerIdLookup = new Dictionary<Guid, Guid>();
            using (var mapper = CreateMapper(connection))
            using (var trans = new Transaction(mapper))
            {
                // The empty search stub loads the full stored customer list to match against.
                var existingCustomers = CustomerService.SearchCustomers(
                    connection,
                    new CustomerSearchStub()); // Store service will only load non delete item entries

                var done = 0;

                List<ICustomer> updatedCommonTasks;
                MergeCustomers(existingCustomers, importedCustomers.ToList(), out updatedCommonTasks, ref customerIdLookup);
                if (updatedCommonTasks.Any())
                {                    
                    // Saved in one batch; progress jumps straight to (n, n) afterwards.
                    CustomerService.SaveCustomers(connection, updatedCommonTasks);
                    done = updatedCommonTasks.Count();
                    var max = updatedCommonTasks.Count();
                    showProgressAction(done, max); // Just to display that there is something going on
                }                
                // Commit runs even when nothing was saved.
                trans.Commit();
                return updatedCommonTasks;
            }
        }

        /// <summary>
        /// Matches each imported customer in a fixed order and takes the first hit. The order is:
        /// same Id; then same name and same reference number, both compared case-insensitively in
        /// the current culture; then UniqueOrDefault on the reference number alone, when the import
        /// has one; then UniqueOrDefault on the name alone, when the import has one. Returns true
        /// when any matched customer differed.
        /// </summary>
        private bool MergeCustomers(List<ICustomer> allCustomers, List<ICustomer> toUpdate, out List<ICustomer> updatedCustomers, ref Dictionary<Guid, Guid> customerIdLookup)
        {
            // collect the customers to save: the new ones and the changed existing ones
            var customersToSave = new List<ICustomer>();
            var customerUpdated = false;
            foreach (var update in toUpdate)
            {
                var pa = allCustomers.FirstOrDefault(c => c.Id == update.Id)
                         ?? allCustomers.FirstOrDefault(c
                                => c.CustomerName.Equals(update.CustomerName, StringComparison.CurrentCultureIgnoreCase)
                                && c.CustomerRefNr.Equals(update.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase)
                         ) // check ref number and name for diferent
                         ?? allCustomers.UniqueOrDefault(c
                                => !string.IsNullOrEmpty(update.CustomerRefNr)
                                && c.CustomerRefNr.Equals(update.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase)
                         ) // check ref number for diferent
                         ?? allCustomers.UniqueOrDefault(c
                                => !string.IsNullOrEmpty(update.CustomerName)
                                && c.CustomerName.Equals(update.CustomerName, StringComparison.CurrentCultureIgnoreCase)
                         ); // check name for diferent
                         
                // An unmatched customer is saved as new under its own id. The lookup records an
                // identity mapping so callers can remap every imported id the same way.
                if (pa == null)
                {
                    // Dictionary.Add throws ArgumentException if the import contains the same
                    // customer id twice; the same holds for the Add below.
                    customerIdLookup.Add(update.Id, update.Id);
                    customersToSave.Add(update);
                }
                else
                {
                    customerIdLookup.Add(update.Id, pa.Id);
                    
                    // The comparison and the copy below use the same ExcludeIgnoredProperties
                    // filter.
                    var hasChanged = !ObjectHelper.MemberCompare(pa, update, false, ExcludeIgnoredProperties);

                    // Accumulates across the loop, so one changed customer makes the method return
                    // true.
                    customerUpdated |= hasChanged;
                    if (hasChanged)
                    {
                        // The stored instance, not the imported one, receives the imported values
                        // and is queued for saving.
                        ObjectHelper.CopyMembers(update, pa, false, false, ExcludeIgnoredProperties);
                        customersToSave.Add(pa);
                    }                    
                }
            }
            updatedCustomers = customersToSave;
            return customerUpdated;
        }

        /// <summary>
        /// Merges imported tasks into a stored task list in three passes: by case-insensitive
        /// description, then by id for stored tasks not yet matched, then collecting the imported
        /// tasks that matched nothing as new. Matched stored tasks are updated in place, and
        /// imported ids that resolve to another task are added to taskIdLookup. updatedTasks holds
        /// every stored task followed by the new ones. The return value is true when a matched task
        /// changed or a new task remains.
        /// </summary>
        public bool MergeTasks(ITellaLinConnection connection, List<ITask> existingTasks, List<ITask> importedTasks, out List<ITask> updatedTasks, ref Dictionary<Guid, Guid> taskIdLookup)
        {
            var updated = false;
            // Stored tasks already consumed by a pass; the id pass excludes them with Except.
            var matchedTasks = new List<ITask>();

            // set unspecified descriptions to 'N/A'
            foreach (var unspecTask in importedTasks.Where(task => string.IsNullOrEmpty(task.Description)))
                unspecTask.Description = "N/A";
            
            
            // Match from here on (ci)
            foreach(var updateWith in existingTasks.Join(importedTasks, et => et.Description.ToLowerInvariant(), nt => nt.Description.ToLowerInvariant(), 
                (et, nt) => new { Existing = et, UpdateWith = nt}))
            {
                // Empty imported descriptions were set to N/A above, so the lowercased join keys
                // exist on the imported side. The join pairs each stored task with each imported
                // task of the same lowercased description.
                var existing = updateWith.Existing;
                var updateWithTask = updateWith.UpdateWith;

                // update
                updated |= !ObjectHelper.MemberCompare(existing, updateWithTask, false, ExcludeIgnoredProperties);
                // The copy runs even when nothing differs; the comparison only decides the return
                // value.
                ObjectHelper.CopyMembers(updateWithTask, existing, false, false, ExcludeIgnoredProperties);
                matchedTasks.Add(existing);

                {
                    // A separate existing task that already carries the imported id is also added
                    // to matchedTasks, keeping it out of the id-based pass so it is not overwritten
                    // a second time.
                    var deleted = existingTasks.FirstOrDefault(et => et.Id == updateWithTask.Id);
                    if (deleted != null)
                    {
                        matchedTasks.Add(deleted);
                    }
                }

                // create mapping
                if (updateWithTask.Id != existing.Id)
                {
                    // Only differing ids are mapped. Dictionary.Add throws if one imported id gets
                    // mapped twice, for example when two stored tasks share its lowercased
                    // description.
                    taskIdLookup.Add(updateWithTask.Id, existing.Id);
                }
            }

            // Match from here on (id)
            foreach (var updateWith in existingTasks.Except(matchedTasks).Join(importedTasks, et => et.Id, nt => nt.Id,
                (et, nt) => new { Existing = et, UpdateWith = nt }))
            {
                // Pairs stored tasks that the description pass left untouched with imported tasks
                // of the same Id, which covers an imported task whose description changed.
                var existing = updateWith.Existing;
                var updateWithTask = updateWith.UpdateWith;

                // update
                updated |= !ObjectHelper.MemberCompare(existing, updateWithTask, false, ExcludeIgnoredProperties);
                ObjectHelper.CopyMembers(updateWithTask, existing, false, false, ExcludeIgnoredProperties);
                matchedTasks.Add(existing);
            }

            // now find ones that are totally like new
            var newTasksSet = importedTasks
                .Where(ct => !existingTasks.Any(et => et.Description.ToLowerInvariant() == ct.Description.ToLowerInvariant() || et.Id == ct.Id))
                .ToList();

           // check for duplicated descriptions
            foreach (var descDupes in newTasksSet.ToLookup(t => t.Description.ToLowerInvariant()).Where(t => t.Count() > 1))
            {
                // New tasks with the same lowercased description collapse onto the first one. For
                // example, new tasks X "Test" and Y "TEST" keep X and map Y's id to X's.
                var fisrt = descDupes.First();
                // ToLookup has already materialized the groups, and this inner list is a copy, so
                // removing from newTasksSet does not disturb either loop.
                foreach (var duplicate in descDupes.Skip(1).ToList())
                {
                    newTasksSet.Remove(duplicate);
                    taskIdLookup.Add(duplicate.Id, fisrt.Id);
                }
            }

            //again, look for not Id consitent new entries
            var duplivatedDescr = new Dictionary<string, Guid>();
            foreach(var t in newTasksSet)
            {
                // Keyed on the exact description text. The first task with a given text is marked
                // new and recorded; a later one with the same text is marked not new and mapped to
                // the first one's id, unless its id is already mapped.
                if (duplivatedDescr.ContainsKey(t.Description))
                {
                    t.IsNew = false;
                    if (!taskIdLookup.ContainsKey(t.Id))
                    {
                        taskIdLookup.Add(t.Id, duplivatedDescr[t.Description]);
                    }
                }
                else
                {
                    t.IsNew = true;
                    duplivatedDescr.Add(t.Description, t.Id);
                }
            }

            // double check for new tasks which are already assigned
            using (var mapper = CreateMapper(connection))
            {
                // Groups the new task ids by ProjectId and asks the database, once per project,
                // which of those ids are already stored under that project.
                foreach (var synTaItem in newTasksSet.ToLookup(t => t.ProjectId, t => t.Id))
                {
                    var existingTasksInNestedProject = mapper.FlatSelect(
                        typeof(Task),
                        new ConditionList(
                                new AndCondition(typeof (Task), nameof(Task.ProjectId), QueryOperator.IsEqual, synTaItem.Key),
                                new InCondition(typeof (Task), nameof(Task.Id), synTaItem.ToArray())
                                ))
                        .Cast<Task>()
                        .ToList();

                    // A new task whose id already exists in the database gets a fresh Guid, and
                    // the old id is mapped to it, so time entries remapped through taskIdLookup
                    // follow the renamed task.
                    foreach (var newTask in newTasksSet.Join(existingTasksInNestedProject, 
                        nt => nt.Id,
                        st => st.Id,
                        (newTask, sameTaskInDb) => newTask))
                    {
                        var oldId = newTask.Id;
                        newTask.Id = Guid.NewGuid();

                        taskIdLookup.Add(oldId, newTask.Id);
                    }
                }
            }

            // Tasks flagged as not new were mapped to another task and are dropped before the
            // result is built.
            newTasksSet.RemoveAll(task => !task.IsNew);
            updated |= newTasksSet.Any();

            // Stored tasks come first and include every stored task, changed or not, so callers
            // that save this list write all of them.
            updatedTasks = existingTasks.Concat(newTasksSet).ToList();
            return updated;
        }

        /// <summary>
        /// Project counterpart of MergeTasks. It pairs stored and imported projects by
        /// case-insensitive name, then by id, updating each stored project and its tasks through
        /// UpdateProject. Imported projects that match neither are added as new after duplicate
        /// names are collapsed. updatedProjects collects every matched stored project and every new
        /// one.
        /// </summary>
        public bool MergeProjects(ITellaLinConnection connection, List<IProject> existingProjects, List<IProject> importedProjects, out List<IProject> updatedProjects, ref Dictionary<Guid, Guid> projectIdLookup, ref Dictionary<Guid, Guid> taskIdLookup)
        {
            updatedProjects = new List<IProject>();
            var updated = false;

            // Match from here on (name)
            foreach (var updateWith in existingProjects.Join(importedProjects, et => et.ProjectName.ToLowerInvariant(), nt => nt.ProjectName.ToLowerInvariant(), 
                (et, nt) => new { Existing = et, UpdateWith = nt}))
            {
                var existing = updateWith.Existing;
                var updateWithProj = updateWith.UpdateWith;

                // Sync tasks and so on
                updated |= UpdateProject(connection, existing, updateWithProj, ref taskIdLookup);

                {
                    // A stored project that already carries the imported id goes into
                    // updatedProjects. That keeps it out of the id pass below, and it is saved as
                    // well.
                    var deleted = existingProjects.FirstOrDefault(ep => ep.Id == updateWithProj.Id);
                    if (deleted != null)
                    {
                        updatedProjects.Add(deleted);
                    }
                }

                // create mapping
                if (updateWithProj.Id != existing.Id)
                {
                    // Dictionary.Add throws if one imported id is mapped twice, for example when
                    // two stored projects share its lowercased name.
                    projectIdLookup.Add(updateWithProj.Id, existing.Id);
                }

                // Prevents a second entry when the stored project is the same one found by id just
                // above.
                if (!updatedProjects.Contains(existing))
                {
                    updatedProjects.Add(existing);
                }
            }

            // Match from here on (id)
            foreach (var updateWith in existingProjects.Except(updatedProjects).Join(importedProjects, et => et.Id, nt => nt.Id,
                (et, nt) => new { Existing = et, UpdateWith = nt }))
            {
                // Pairs stored projects not yet in updatedProjects by Id, which covers an imported
                // project whose name no longer matches.
                var existing = updateWith.Existing;
                var updateWithProj = updateWith.UpdateWith;

                // Sync tasks and so on
                updated |= UpdateProject(connection, existing, updateWithProj, ref taskIdLookup);
                updatedProjects.Add(existing);
            }

            // now find ones that are totally like new
            var newProjectsSet = importedProjects
                .Where(ct => !existingProjects.Any(et => et.ProjectName.ToLowerInvariant() == ct.ProjectName.ToLowerInvariant() || et.Id == ct.Id))
                .ToList();

            // check for duplicated descriptions
            foreach (var projDupes in newProjectsSet.ToLookup(p => p.ProjectName.ToLowerInvariant()).Where(p => p.Count() > 1))
            {
                // Example: new projects "Alpha" (id N1) and "ALPHA" (id N2) keep N1 and map N2 to
                // N1.
                var first = projDupes.First();
                foreach (var duplicate in projDupes.Skip(1).ToList())
                {
                    newProjectsSet.Remove(duplicate);
                    projectIdLookup.Add(duplicate.Id, first.Id);
                }
            }

            foreach (var project in newProjectsSet)
            {
                project.IsNew = true;
                List<ITask> newTaskList; // skip all tasks for introducion of that project
                // The project's own tasks, made distinct by exact Description, act as the stored
                // list. Every imported task then matches one of them by description, so the result
                // is that distinct list, and the dropped duplicates are recorded in taskIdLookup.
                MergeTasks(connection, project.TaskList.DistinctBy(t => t.Description).ToList(), project.TaskList, out newTaskList, ref taskIdLookup);
                project.TaskList = newTaskList;
                updatedProjects.Add(project);
                updated = true;
            }

            // Non-short-circuit & of the two flags. It is true only when at least one project was
            // collected and a change or a new project was seen; a list of unchanged matched
            // projects returns false while still being non-empty.
            return (updatedProjects.Count > 0) & updated;
        }

        /// <summary>
        /// With projects@manage, the whole project is compared and copied, after the stored user
        /// relations are placed on the imported one. Without that role, only life cycle and name
        /// are compared and written. Tasks are merged in both cases, so task changes are applied
        /// without the role.
        /// </summary>
        private bool UpdateProject(ITellaLinConnection connection, IProject existing, IProject updateWith, ref Dictionary<Guid, Guid> taskIdLookup)
        {
            bool updated;
            if (Thread.CurrentPrincipal.IsInRole("projects@manage"))
            {
                // Update values
                updateWith.UserRelations = existing.UserRelations; // sync doesnt transfer user relations
                updated = !ObjectHelper.MemberCompare(existing, updateWith, false, ExcludeIgnoredProperties);
                ObjectHelper.CopyMembers(updateWith, existing, false, false, ExcludeIgnoredProperties);
            }
            else
            {
                // only update some values
                updated = existing.ProjectLifeCycle != updateWith.ProjectLifeCycle ||
                          !string.Equals(existing.ProjectName, updateWith.ProjectName, StringComparison.InvariantCulture);
                // Both values are written even when unchanged. The check above compares names with
                // invariant culture and is case-sensitive, so a change of letter case alone counts
                // as an update.
                existing.ProjectLifeCycle = updateWith.ProjectLifeCycle;
                existing.ProjectName = updateWith.ProjectName;
            }
            

            // Sync tasks
            var existingTaks = ProjectService.GetAllProjectTasks(connection, existing.Id);
            // Imported tasks get the stored project's ProjectId before merging, so the merge and
            // its per-project database check see this project's id.
            updateWith.TaskList.ForEach(t => t.ProjectId = existing.ProjectId);
            List<ITask> newTasks;
            updated |= MergeTasks(connection, existingTaks, updateWith.TaskList, out newTasks, ref taskIdLookup);

            // Set again on the merged result, so stored and new tasks alike point to this project.
            newTasks.ForEach(t => t.ProjectId = existing.ProjectId);
            existing.TaskList = newTasks;

            return updated;
        }

        /// <summary>
        /// Imports a client's time entries for targetUserId in a fixed order. Customers come first,
        /// because projects and entries refer to them. Then common tasks and projects, then
        /// remapping each entry's ids, then saving or deleting the entries and recalculating
        /// summaries. Everything runs inside one transaction committed at the end, and a validation
        /// failure throws before that transaction opens.
        /// </summary>
        public void ApplyTimeEntries(ITellaLinConnection connection, Guid targetUserId, IEnumerable<ITimeEntry> timeEntries, IEnumerable<IProject> referencedProjects, IEnumerable<ITask> referencedCommonTasks, IEnumerable<ICustomer> referencedCustomers, Action<int, int> showProgressAction)
        {
            LogService.LogMethodInvocation(GetType(), nameof(ApplyTimeEntries), targetUserId, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers);
            // One tenth of the entry count, at least 1, reserved as extra progress units for the
            // customer and project phases. For 250 entries each step is 25; for 5 entries it is 1.
            var customer10Step = Math.Max(1, timeEntries.Count()*1 / 10);
            var project10Step = Math.Max(1, timeEntries.Count()*1 / 10);
            

            // Runs before the mapper and transaction are created, so a rejected import writes
            // nothing.
            ValidateSyncPrecondition(connection, timeEntries, referencedProjects, referencedCommonTasks, referencedCustomers);

            using (var mapper = CreateMapper(connection))
            using (var trans = new Transaction(mapper))
            {
                var done = 0;
                // Initial max. For example, 250 entries give 250 + 25 + 25 = 300; it is replaced
                // once the real number of entries to write is known.
                var max = timeEntries.Count() + customer10Step + project10Step;

                // The project-user-customer-relation and the customer id of a time entry 
                // is not transfered in the sync process.
                // To find the right customer assignment, use existing entries.
                // New entries are assigned to the referred projects customer.

                var project100Step = 0;
                var customer100Step = 0;
                // Separate variable captured by the callbacks below, because max itself is
                // reassigned later.
                var closureMax = max;

               

                if (referencedCustomers != null && referencedCustomers.Any()) // take care if the customer import is optional
                {                    
                    Dictionary<Guid, Guid> customerIdLookup;
                    {// insert customers                    
                        // The callback places the customer phase on the overall scale and stores
                        // its size in customer100Step, which later offsets project and entry
                        // progress.
                        ApplyCustomers(connection, referencedCustomers, out customerIdLookup, (customerStep, customerMax) =>
                        {
                            showProgressAction(customerStep, customerMax + closureMax);
                            customer100Step = customerMax;
                        });
                    }

                    trans.Flush();// necessary to setup customer assignment
                    { // apply new customer assignment to projects
                        Guid akinId;
                        // Projects and entries still carry the client's customer ids. Each id the
                        // merge resolved is replaced; an id without a lookup entry stays as it is.
                        foreach (var project in referencedProjects.Where(p => p.CustomerId != Guid.Empty))
                        {
                            if (customerIdLookup.TryGetValue(project.CustomerId, out akinId))
                            {
                                project.CustomerId = akinId;
                            }
                        }
                    }
                    { // apply new customer assignment to time entries
                        Guid akinId;
                        foreach (var timeEntry in timeEntries.Where(te => te.CustomerId != Guid.Empty))
                        {
                            if (customerIdLookup.TryGetValue(timeEntry.CustomerId, out akinId))
                            {
                                timeEntry.CustomerId = akinId;
                            }
                        }
                    }
                }

                { // apply projects
                    // apply projects and update projectids in timesenties                                        
                    Dictionary<Guid, Guid> projectIdLookup, taskIdLookup;
                    // ApplyProjects creates its own mapper and transaction on the same connection.
                    // Its returned list, the stored projects after saving, is used below to find
                    // tasks and customers.
                    var existingProjcets = ApplyProjects(connection, referencedProjects, referencedCommonTasks,
                        out projectIdLookup, out taskIdLookup, (projectStep, projectMax) =>
                        {
                            // Project progress is offset by the customer phase. For example,
                            // customer phase 10 and project step 3 of 5 with closureMax 300 report
                            // (13, 315).
                            showProgressAction(projectStep + customer100Step, projectMax + closureMax + customer100Step);
                            project100Step = projectMax;
                        });

                    trans.Flush();
                    foreach (var timeEntry in timeEntries)
                    {
                        Guid akinId;
                        // Referenced common tasks still carry client ids, so the task search below
                        // tries both the remapped id and this original one.
                        var originalTaskId = timeEntry.TaskId;
                        if (projectIdLookup.TryGetValue(timeEntry.ProjectId, out akinId))
                        {
                            timeEntry.ProjectId = akinId;
                        }
                        if (taskIdLookup.TryGetValue(timeEntry.TaskId, out akinId))
                        {
                            timeEntry.TaskId = akinId;
                        }

                        // Do not sync task usgae anymore
                        var project = existingProjcets.FirstOrDefault(p => p.ProjectId == timeEntry.ProjectId);
                        // Looks for the task in the saved project's list first, then among the
                        // referenced common tasks. With no task id or no match, Usage falls back
                        // to ProjectTime.
                        var task = timeEntry.TaskId == Guid.Empty
                            ? null
                            : project?.TaskList.FirstOrDefault(t => t.Id == timeEntry.TaskId)
                              ?? referencedCommonTasks.FirstOrDefault(t => t.Id == timeEntry.TaskId || t.Id == originalTaskId);
                        timeEntry.Usage = task?.Usage ?? TimeEntryType.ProjectTime;

                        // if there is no customer assigned in the TimeEntrySet assign the project owner one
                        if (timeEntry.CustomerId == Guid.Empty)
                        {
                            // A relation for targetUserId supplies the customer. Without a
                            // relation, or with one whose CustomerId is null, the project's
                            // customer is used. Entries whose project is not in the saved list
                            // keep an empty CustomerId.
                            var userRelation = project != null && project.UserRelations != null
                                ? project.UserRelations.FirstOrDefault(ur => ur.UserId == targetUserId)
                                : null;
                            if (project != null)
                            {
                                timeEntry.CustomerId = (userRelation == null
                                    ? project.CustomerId
                                    : userRelation.CustomerId) ?? project.CustomerId;                        
                            }
                        }
                    }
                }
                
                {
                    // Update of matching records

                    // 1) determine weather the modified record was already updated (recived) for this client OR 
                    // it has been newly created at the server since the last sync and needs to be send to syncRecLog
                    // Add new TimeEnries                   
                    List<Guid> previousUserIds;
                    // previousUserIds receives the other users who own some of these entry ids in
                    // storage; their summaries are recalculated as well.
                    var expandedTimeEntries = EvaluateTimeEntriesToUpdate(targetUserId, timeEntries, connection,
                        out previousUserIds);

                    // 2) Calculate new max step and import progress
                    done = project100Step + customer100Step;
                    // Example: customer phase 10, project phase 5, 40 entries to write and steps
                    // of 25 start done at 15 with max 105.
                    max = project100Step + customer100Step + expandedTimeEntries.Count + customer10Step + project10Step;

                    var flushCounter = 0;
                    foreach (var timeEntry in expandedTimeEntries)
                    {
                        // Loaded through this transaction's mapper, so the incoming entry carries
                        // the stored LastUpdate into the save. Entries not yet stored keep their
                        // own value.
                        var existingEntry = mapper.FlatLoad(typeof(TimeEntry), timeEntry.Id) as TimeEntry;
                        if (existingEntry != null)
                        {
                            timeEntry.LastUpdate = existingEntry.LastUpdate;
                        }

                        // delete all entries that are meant to be deleted
                        // import now also covers the delete case
                        var deleteEntryStub = timeEntry as TimeEntryStub;
                        // Only entries built as TimeEntryStub with IsDeleted set, as
                        // SearchModifiedTimeEntries produces them, take the delete path; all
                        // others are saved.
                        if (deleteEntryStub != null && deleteEntryStub.IsDeleted)
                        {
                            timeEntry.Id = Guid.NewGuid();  // assign new id for flawless deletion (prevent concurrency)
                            TimeEntryService.DeleteInnerEntries(connection, timeEntry); // assure that state of inner entries
                        }
                        else
                        {
                            TimeEntrySaveResult saveResult;
                            TimeEntryService.SaveTimeEntry(connection, timeEntry, false, out saveResult);                            
                        }
                        
                        // Commit flush so that performance doesn't suffer
                        if (++flushCounter % 100 == 0)
                        {
                            // Flushes after every 100th entry. For 250 entries that is after 100
                            // and 200, and the flush after the loop writes the last 50.
                            trans.Flush();
                        }

                        done++;
                        showProgressAction(done, max);
                    }
                    trans.Flush();

                    if (expandedTimeEntries.Count > 0)
                    {
                        // Summaries are recalculated from the month of the earliest LogonDate
                        // among the written entries, first for the target user and then for each
                        // previous owner.
                        var fromDate = expandedTimeEntries.Min(te => te.LogonDate);

                        SummaryService.CalculateSummary(connection, targetUserId, fromDate.Month, fromDate.Year);
                        trans.Flush();
                        foreach (var previousUserId in previousUserIds)
                        {
                            SummaryService.CalculateSummary(connection, previousUserId, fromDate.Month, fromDate.Year);
                        }
                        trans.Flush();
                    }

                    // Progress stops one step short of max before Commit and reports completion
                    // only after Commit returns.
                    showProgressAction(max-customer10Step, max);
                    trans.Commit();
                    showProgressAction(max, max);
                }
            }
        }

        /// <summary>
        /// Splits the incoming entries into updates and inserts against what is stored. An entry
        /// whose id is stored is updated only when its ITimeEntryBase or ITimeEntryEssentials
        /// members differ, and then the incoming values are copied onto the stored object;
        /// unchanged ones are dropped. Entries whose id is not stored become new. Every result is
        /// assigned to targetUserId, and the list is sorted by LogonTime.
        /// </summary>
        private List<ITimeEntry> EvaluateTimeEntriesToUpdate(Guid targetUserId, IEnumerable<ITimeEntry> timeEntries, ITellaLinConnection connection, out List<Guid> previousUserIds)
        {
            // Stored entries with the same ids, loaded in slices of 100. The previous owners taken
            // from them exclude targetUserId.
            var existingEntries = LoadExistingTimeEntries(connection, timeEntries.Select(te => te.Id));

            // determine all users the log entries come along with
            previousUserIds = existingEntries.Select(te => te.UserId).Distinct().Except(new[] {targetUserId}).ToList();

            // Timeentries to update/"will be" new entries
            var updatedControlfullEntriesWithDetectedId = timeEntries.Join(existingEntries, entry => entry.Id, existing => existing.Id,
                (entry, existing) => new { entry, existing })
                .Where(match => !ObjectHelper.MemberCompare((ITimeEntryBase)match.entry, (ITimeEntryBase)match.existing, false, ExcludeIgnoredProperties)
                                || !ObjectHelper.MemberCompare((ITimeEntryEssentials)match.entry, (ITimeEntryEssentials)match.existing, false, ExcludeIgnoredProperties)) // update only once
                .Select(match =>
                {
                    // Read before the copies below overwrite the stored object. Restoring it means
                    // a stored non-empty description is never replaced by the import.
                    var oldDescription = match.existing.Description;
                    // The returned object becomes the entry to save; the Essentials members are
                    // copied onto it next.
                    var timeEntry = (ITimeEntry)ObjectHelper.CopyMembers((ITimeEntryBase)match.entry, (ITimeEntryBase)match.existing, false, false, ExcludeIgnoredProperties);
                    ObjectHelper.CopyMembers((ITimeEntryEssentials)match.entry, (ITimeEntryEssentials)timeEntry, false, false, ExcludeIgnoredProperties);
                    // reassign the entry to the target user
                    timeEntry.UserId = targetUserId;

                    // Bugfix XB-2284
                    // Probably the mobile client removes the description on resending a timesheet.
                    // This message overrides the Description with empty or null string then
                    if (!String.IsNullOrEmpty(oldDescription))
                    {
                        timeEntry.Description = oldDescription;
                    }

                    return timeEntry;
                }).ToList();

            // All incoming entries whose id is stored, changed or not; they are excluded from the
            // new set.
            var updatedControlfullEntriesWithDetectedIdNew = timeEntries.Join(existingEntries, entry => entry.Id, existing => existing.Id, (entry, existing) => entry).ToList();

            // create new ones
            var newEntries = timeEntries
                .Except(updatedControlfullEntriesWithDetectedIdNew)
                .Select(te =>
                {
                    // The caller's objects are changed in place, so they keep IsNew and the target
                    // user afterwards.
                    te.IsNew = true;
                    te.UserId = targetUserId; // assign to company owner
                    return te;
                }).ToList();


            // Sorting by LogonTime makes ApplyTimeEntries write the entries in chronological
            // order.
            return updatedControlfullEntriesWithDetectedId.Concat(newEntries).OrderBy(te => te.LogonTime).ToList();
        }

        /// <summary>
        /// Throws at the first failed check, in this order: unknown project or task ids; unknown
        /// customer ids, checked only when customers were sent; any entry with a LogonName; any
        /// entry on a project that is neither active nor new; an oldest entry dated on or before
        /// the summary lock date.
        /// </summary>
        private void ValidateSyncPrecondition(ITellaLinConnection connection, IEnumerable<ITimeEntry> timeEntries, IEnumerable<IProject> referencedProjects, IEnumerable<ITask> referencedCommonTasks, IEnumerable<ICustomer> referencedCustomers)
        {
            var timeEntryList = timeEntries as List<ITimeEntry>;
            // A sequence that is not a List, or null, is copied once, so the checks below do not
            // re-run a deferred query each time.
            if (!(timeEntries is List<ITimeEntry>))
            {
                // work around to save the temporary select
                timeEntryList = new List<ITimeEntry>(timeEntries ?? new ITimeEntry[0]);
            }

            if (!CheckProjectTaskDefintions(timeEntryList, referencedProjects, referencedCommonTasks))
            {
                throw new MissingProjectOrTaskDefinitionException();
            }

            if (referencedCustomers != null && !CheckCustomerkDefintions(timeEntryList, referencedProjects, referencedCustomers))
            {
                throw new MissingCustomerDefinitionException();
            }

            // A single entry carrying a LogonName rejects the whole import.
            if (timeEntryList.Any(te => !string.IsNullOrEmpty(te.LogonName)))
            {
                throw new OnlyNonUserAssignedTimeEntriesAreValidException();
            }

            // Joins entries to the referenced projects by id; one entry on an inactive project
            // that is not new rejects the import.
            if (timeEntries.Join(referencedProjects, 
                    t => t.ProjectId, 
                    p => p.Id, 
                    (t, p) => new { time = t, project = p})
                .Count(import => import.project.ProjectLifeCycle != ProjectLifeCycle.Active && !import.project.IsNew) > 0)
            {
                throw new NotAllowedToImportTimesForNonActiveProjectsException();
            }

            // The oldest entry by LogonDate among those with a UserId is checked against that
            // entry's own user's lock, not targetUserId's. A lock date equal to the entry's
            // LogonDate throws, because the comparison is inclusive. Without such an entry the
            // check is skipped.
            var oldestTimeEntry = timeEntryList.OrderBy(t => t.LogonDate).FirstOrDefault(t => t.UserId != Guid.Empty);
            if (oldestTimeEntry != null)
            {
                DateTime? lockDate;
                SummaryService.GetSummaryLocking(connection, oldestTimeEntry.UserId, out lockDate);
                if (lockDate != null && oldestTimeEntry.LogonDate <= lockDate)
                {
                    throw new SummaryIsLockedException(oldestTimeEntry.LogonTime.Date);
                }
            }
        }

        /// <summary>
        /// Counts the entries that carry a customer id and how many of those ids appear among the
        /// referenced customers. The id list is distinct, so the join yields one hit per known
        /// reference, and any unknown id makes the two counts differ. Example: entries with C1, C1,
        /// C9 against customers {C1} give 2 hits for 3 references, so the result is false. Projects
        /// are checked the same way.
        /// </summary>
        private bool CheckCustomerkDefintions(IEnumerable<ITimeEntry> timeEntries, IEnumerable<IProject> referencedProjects, IEnumerable<ICustomer> referencedCustomers)
        {
            var customerIdsValid = referencedCustomers.Select(p => p.Id).Distinct().ToList();

            var countKnownDefinedCustomerIds = timeEntries.Where(te => te.CustomerId != Guid.Empty)
                .Select(te => te.CustomerId)
                .Join(customerIdsValid, t => t, p => p, (t, p) => t).Count();


            if (timeEntries.Count(te => te.CustomerId != Guid.Empty) != countKnownDefinedCustomerIds)
            {
                return false;
            }

            var countKnownDefinedCustomerIdsProjects = referencedProjects.Where(te => te.CustomerId != Guid.Empty)
                .Select(te => te.CustomerId)
                .Join(customerIdsValid, t => t, p => p, (t, p) => t)
                .Count();


            if (referencedProjects.Count(te => te.CustomerId != Guid.Empty) != countKnownDefinedCustomerIdsProjects)
            {
                return false;
            }


            return true;
        }

        private IEnumerable<ITimeEntry> LoadExistingTimeEntries(ITellaLinConnection connection, IEnumerable<Guid> existingIds)
        {
            // Slice size; 250 ids are loaded in three queries of 100, 100 and 50, which keeps each
            // Contains list bounded.
            var loadSliceMax = 100;
            var loadSlice = 0;
            var totalCount = existingIds.Count();

            var existingEntries = new List<ITimeEntry>();

            using (var provider = new LinqProvider(connection))
            {
                while (loadSlice < totalCount)
                {
                    var take = Math.Min(totalCount - loadSlice, loadSliceMax);
                    // existingIds is enumerated again for each slice, so a deferred source such as
                    // the Select passed in runs again each time.
                    var ids = existingIds.Skip(loadSlice).Take(take).ToList();
                    loadSlice += take;
                    var existings = provider.TimeEntries.Where(te => ids.Contains(te.Id)).ToList();
                    existingEntries.AddRange(existings);
                }
            }
            return existingEntries;
        }

        /// <summary>
        /// Every non-empty ProjectId on an entry must be a referenced project id. Every non-empty
        /// TaskId on those project entries must be a referenced common task or a task of a
        /// referenced project. Returns false at the first failure, and entries without a project
        /// are not checked for tasks.
        /// </summary>
        private static bool CheckProjectTaskDefintions(IEnumerable<ITimeEntry> timeEntries, IEnumerable<IProject> referencedProjects, IEnumerable<ITask> referencedCommonTasks)
        {
            #region Project check

            var projectIdsValid = referencedProjects.Select(p => p.Id).Distinct().ToList();

            var projectTimeEntries = timeEntries.Where(te => te.ProjectId != Guid.Empty).ToList();

            var countKnownDefinedProjectIds = projectTimeEntries.Select(te => te.ProjectId)
                .Join(projectIdsValid, t => t, p => p, (t, p) => t).Count();
            
            // Same counting rule as the customer check: the distinct valid ids give one join hit
            // per known reference.
            if (projectTimeEntries.Count() != countKnownDefinedProjectIds)
            {
                return false;
            }
                        
            #endregion

            // Valid task ids combine the common tasks with the task lists of the referenced
            // projects, skipping projects whose TaskList is null.
            var taskIdsValid = referencedCommonTasks.Select(t => t.Id).Concat(referencedProjects.Where(referencedProject => referencedProject.TaskList != null).SelectMany(referencedProject => referencedProject.TaskList, (referencedProject, task) => task.Id)).Distinct().ToList();

            countKnownDefinedProjectIds = projectTimeEntries.Where(te => te.TaskId != Guid.Empty)
                .Select(te => te.TaskId)
                .Join(taskIdsValid, t => t, p => p, (t, p) => t).Count();

            // Counts only entries with a task id, so entries on a project without a task pass.
            if (projectTimeEntries.Count(te => te.TaskId != Guid.Empty) != countKnownDefinedProjectIds)
            {                
                return false;
            }
                        
            return true;
        }
    }
}
