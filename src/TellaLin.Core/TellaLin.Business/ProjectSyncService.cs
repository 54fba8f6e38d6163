/*
 * Imports projects, their tasks, common tasks and customers by merging them into what is already
 * stored, inside one transaction per apply call. ApplyProjects merges the common tasks first and
 * then the projects through MergeProjects, which calls UpdateProject for each matched project and
 * MergeTasks for its tasks; ApplyCustomers does the same for customers through MergeCustomers.
 * Imported items are matched to existing ones by case-insensitive name or description, then by id,
 * and matched existing objects receive the imported values in place. The id lookup dictionaries
 * map each merged imported id to the id it was merged into, and one task lookup is threaded
 * through every MergeTasks call of an apply. Role checks on the current thread principal decide
 * which project members are copied and whether a changed set may be saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using MoreLinq.Extensions;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;
using TellaLin.Interfaces.SyncService;
using TellaLin.Interfaces.SyncService.Exceptions;

namespace TellaLin.Business
{
    public class ProjectSyncService : BusinessServiceBase, IProjectSyncService
    {
        /// <summary>
        /// Returns the in-memory project list after saving, with each saved project replacing its
        /// loaded entry, so the result holds every loaded project plus the newly created ones. The
        /// lookups are new, empty dictionaries on each call and are filled while merging.
        /// </summary>
        public List<IProject> ApplyProjects(ITellaLinConnection connection, IEnumerable<IProject> projects, IEnumerable<ITask> newCommonTasks,
            out Dictionary<Guid, Guid> projectIdLookup, out Dictionary<Guid, Guid> taskIdLookup, Action<int, int> showProgressAction)
        {
            LogService.LogMethodInvocation(GetType(), nameof(ApplyProjects), projects, newCommonTasks);
            projectIdLookup = new Dictionary<Guid, Guid>();
            taskIdLookup = new Dictionary<Guid, Guid>();

            using (var mapper = CreateMapper(connection))
                using (var tx = new Common.DataAccess.Transaction(mapper))
                {
                    // Common-task id mappings stay in taskIdLookup while project tasks are merged
                    // into it afterwards; because the dictionary is filled with Add, an imported
                    // id mapped in both merges throws ArgumentException.
                    var allCommonTasks = Factory.ProjectService.GetAllCommonTasks(connection);
                    // ProjectLifeCycle.Any loads projects of every life cycle, so an imported
                    // project can match an existing one by name or id whatever its state.
                    var allProjects = Factory.ProjectService.SearchProjects(connection, new ProjectSearch { ProjectLifeCycle = ProjectLifeCycle.Any, EnrichWithUserRelations = true });
                    var countDoneItems = 0;
                    int totalObjectCount;

                    List<ITask> updatedCommonTasks;
                    // updatedCommonTasks holds every existing common task plus the new ones, so it
                    // is non-empty whenever any common task exists; commonTasksMerged is what
                    // tells whether anything actually changed.
                    var commonTasksMerged = MergeTasks(connection, allCommonTasks, newCommonTasks.ToList(), out updatedCommonTasks, ref taskIdLookup);
                    if (updatedCommonTasks.Any())
                    {
                        // The role check applies only when a change was found; an unchanged set is
                        // saved without it.
                        if (commonTasksMerged)
                            if (!Thread.CurrentPrincipal.IsInRole("commonTasks@manage"))
                                throw new NotAllowedToModifyCommonTasksException();

                        Factory.ProjectService.SaveCommonTasks(connection, updatedCommonTasks);
                        countDoneItems = updatedCommonTasks.Count;
                        // This total counts all loaded projects; it is recomputed below from the
                        // projects actually being saved.
                        totalObjectCount = updatedCommonTasks.Count + allProjects.Count;
                        showProgressAction(countDoneItems, totalObjectCount);
                    }

                    List<IProject> updatedProjects;
                    // Project tasks are merged with the same taskIdLookup, so mappings made for
                    // common tasks remain in it.
                    var projectsMerged = MergeProjects(connection, allProjects, projects.ToList(), out updatedProjects, ref projectIdLookup, ref taskIdLookup);
                    if (updatedProjects.Any())
                    {
                        if (projectsMerged)
                            if (!Thread.CurrentPrincipal.IsInRole("projects@manage"))
                                throw new NotAllowedToModifyProjectsException();
                        // If the common-task block did not run, updatedCommonTasks is empty and
                        // the total is only the project count; e.g. 3 saved common tasks and 5
                        // updated projects give progress steps 4/8 through 8/8.
                        totalObjectCount = updatedCommonTasks.Count + updatedProjects.Count;

                        foreach (var updatedProject in updatedProjects)
                        {
                            //allProjects must reflect all changes in each iteration 
                            //because MergeTasks checks if new tasks are really new or
                            //if they exist in another project -> this way tasks are reused!

                            var savedProject = Factory.ProjectService.SaveProject(connection, updatedProject);

                            //IMPORTANT! Remove old tasks from the in memory allProjects list AND update the allTasks list
                            // because the tasks were already saved via Factory.ProjectService.SaveProject in the update statement!
                            // Otherwise each taks would appear twice in the allProjects and allTasks object model and therefor
                            // twice in MergeTasks() method which leads to duplicate tasks in TTA.

                            allProjects.RemoveAll(p => p.ProjectId == savedProject.ProjectId);
                            // The saved instance is added back, so the returned list holds the
                            // stored state of each project rather than the merged input object.
                            allProjects.Add(savedProject);
                            ++countDoneItems;
                            showProgressAction(countDoneItems, totalObjectCount);
                        }
                    }

                    if (tx.IsNestedTransaction)
                        tx.Flush();

                    // Commit is reached only when no role check or save threw; saves from all
                    // earlier iterations belong to this same transaction.
                    tx.Commit();

                    return allProjects;
                }
        }

        /// <summary>
        /// Unlike ApplyProjects, this returns only the customers that were created or changed, not
        /// all loaded customers, and performs no role check.
        /// </summary>
        public List<ICustomer> ApplyCustomers(ITellaLinConnection connection, IEnumerable<ICustomer> importedCustomers, out Dictionary<Guid, Guid> customerIdLookup
            , Action<int, int> showProgressAction)
        {
            LogService.LogMethodInvocation(GetType(), nameof(ApplyCustomers), importedCustomers);
            customerIdLookup = new Dictionary<Guid, Guid>();

            using (var mapper = CreateMapper(connection))
                using (var tx = new Common.DataAccess.Transaction(mapper))
                {
                    var allCustomers = Factory.CustomerService.SearchCustomers(connection, new CustomerSearchStub());
                    var countDoneItems = 0;
                    List<ICustomer> updatedCustomers;
                    // The bool result of MergeCustomers is not used; whether anything is saved
                    // depends only on the list being non-empty.
                    MergeCustomers(allCustomers, importedCustomers.ToList(), out updatedCustomers, ref customerIdLookup);

                    if (updatedCustomers.Any())
                    {
                        // All created and changed customers are saved in one call, so progress is
                        // reported once, as n of n.
                        Factory.CustomerService.SaveCustomers(connection, updatedCustomers);
                        countDoneItems = updatedCustomers.Count();
                        var totalObjectCount = updatedCustomers.Count();
                        showProgressAction(countDoneItems, totalObjectCount);
                    }

                    tx.Commit();

                    return updatedCustomers;
                }
        }

        /// <summary>
        /// Matches each imported customer to at most one existing customer and collects what to
        /// save: the imported object itself when nothing matches, or the existing object after the
        /// imported values were copied onto it. Every imported id is recorded in customerIdLookup,
        /// mapping to itself for a new customer; a repeated imported id makes Dictionary.Add throw
        /// ArgumentException. The result becomes true only when a matched customer changed; new
        /// customers are added to the list without setting it.
        /// </summary>
        private bool MergeCustomers(List<ICustomer> allCustomers, List<ICustomer> toUpdate, out List<ICustomer> updatedCustomers, ref Dictionary<Guid, Guid> customerIdLookup)
        {
            var updateOrCreate = new List<ICustomer>();
            var updateRequired = false;

            foreach (var update in toUpdate)
            {
                // Matching falls back in order: same id, then same name and reference number
                // ignoring case in the current culture, then the UniqueOrDefault lookups on
                // reference number alone and on name alone, each skipped when the imported value
                // is null or empty. E.g. an import with a new id whose name and reference number
                // equal an existing customer's apart from letter case is matched in the second
                // step.
                var existingCustomer = allCustomers.FirstOrDefault(c => c.Id == update.Id)
                    ?? allCustomers.FirstOrDefault(c => c.CustomerName.Equals(update.CustomerName, StringComparison.CurrentCultureIgnoreCase)
                        && c.CustomerRefNr.Equals(update.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase))
                    ?? allCustomers.UniqueOrDefault(c => !string.IsNullOrEmpty(update.CustomerRefNr) && c.CustomerRefNr.Equals(update.CustomerRefNr, StringComparison.CurrentCultureIgnoreCase))
                    ?? allCustomers.UniqueOrDefault(c => !string.IsNullOrEmpty(update.CustomerName) && c.CustomerName.Equals(update.CustomerName, StringComparison.CurrentCultureIgnoreCase));

                if (existingCustomer == null)
                {
                    customerIdLookup.Add(update.Id, update.Id);
                    updateOrCreate.Add(update);
                    continue;
                }

                customerIdLookup.Add(update.Id, existingCustomer.Id);
                // Properties marked with IgnoreAttribute are filtered through
                // ExcludeIgnoredProperties in both the comparison and the copy; unchanged matched
                // customers are only recorded in the lookup and are not saved.
                var currentPropertyChanged = !existingCustomer.MemberCompare(update, false, ExcludeIgnoredProperties);
                updateRequired |= currentPropertyChanged;
                if (currentPropertyChanged)
                {
                    update.CopyMembers(existingCustomer, false, false, ExcludeIgnoredProperties);
                    updateOrCreate.Add(existingCustomer);
                }
            }
            updatedCustomers = updateOrCreate;
            return updateRequired;
        }

        /// <summary>
        /// returns true if there is a differenc beetween imported Tasks and existing tasks
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="existingTasks"></param>
        /// <param name="importedTasks"></param>
        /// <returns></returns>
        public bool MergeTasks(ITellaLinConnection connection, List<ITask> existingTasks, List<ITask> importedTasks, out List<ITask> updatedTasks,
            ref Dictionary<Guid, Guid> taskIdLookup)
        {
            // Matching runs in two passes, first by description ignoring case with the invariant
            // culture, then by id for existing tasks the first pass left untouched; matched
            // existing tasks are updated in place, and every existing task is returned, changed or
            // not, followed by the imported tasks found to be new. Imported tasks are mutated as
            // well: empty descriptions are replaced and colliding ids are renewed. Every id
            // mapping is written with Dictionary.Add, so an imported id that is already a key
            // throws ArgumentException.
            var updateRequired = false;
            var updatedExistingTasks = new List<ITask>();

            // Set description to N/A for tasks without description
            foreach (var task in importedTasks.Where(task => string.IsNullOrEmpty(task.Description)))
                task.Description = "N/A";

            // merge existing tasks
            var existingAndUpdatedTasks = from et in existingTasks
                                          join nt in importedTasks
                                              on et.Description.ToLowerInvariant() equals nt.Description.ToLowerInvariant()
                                          select new { Existing = et, UpdateWith = nt };

            foreach (var item in existingAndUpdatedTasks)
            {
                var existing = item.Existing;
                var updateWith = item.UpdateWith;

                // The comparison runs before the copy, so it sees the stored values against the
                // imported ones; the copy itself runs for every pair, changed or not.
                updateRequired |= !existing.MemberCompare(updateWith, false, ExcludeIgnoredProperties);

                updateWith.CopyMembers(existing, false, false, ExcludeIgnoredProperties);
                updatedExistingTasks.Add(existing);

                // Remove old entry, when description changes
                var taskInOtherProject = existingTasks.FirstOrDefault(et => et.Id == updateWith.Id);

                if (taskInOtherProject != null)
                    updatedExistingTasks.Add(taskInOtherProject);

                // E.g. imported {Id B, "design"} matched to existing {Id A, "Design"} records B→A
                // when the ids still differ after the copy, so references to B can be redirected
                // to A.
                if (updateWith.Id != existing.Id)
                    taskIdLookup.Add(updateWith.Id, existing.Id);
            }

            // merge remaining existing tasks by id
            var existingAndUpdatedNoDescTasks = from et in existingTasks.Except(updatedExistingTasks)
                                                join nt in importedTasks
                                                    on et.Id equals nt.Id
                                                select new { Existing = et, UpdateWith = nt };

            foreach (var item in existingAndUpdatedNoDescTasks)
            {
                var existing = item.Existing;
                var updateWith = item.UpdateWith;

                updateRequired |= !existing.MemberCompare(updateWith, false, ExcludeIgnoredProperties);

                updateWith.CopyMembers(existing, false, false, ExcludeIgnoredProperties);
                updatedExistingTasks.Add(existing);
            }

            // create new tasks
            var newTasks = importedTasks.Where(ct => existingTasks.Any(et => et.Description.ToLowerInvariant() == ct.Description.ToLowerInvariant() || et.Id == ct.Id) == false).ToList();

            // Delete duplicates
            var duplicates = newTasks.ToLookup(t => t.Description.ToLowerInvariant()).Where(t => t.Count() > 1);

            foreach (var duplicate in duplicates)
            {
                var theOneAndOnly = duplicate.First();

                foreach (var leftOver in duplicate.Skip(1).ToList())
                {
                    newTasks.Remove(leftOver);
                    taskIdLookup.Add(leftOver.Id, theOneAndOnly.Id);
                }
            }

            var taskDescriptions = new Dictionary<string, Guid>();

            foreach (var newTask in newTasks)
            {
                if (taskDescriptions.ContainsKey(newTask.Description))
                {
                    newTask.IsNew = false;
                    if (!taskIdLookup.ContainsKey(newTask.Id))
                        taskIdLookup.Add(newTask.Id, taskDescriptions[newTask.Description]);
                }
                else
                {
                    // Tasks flagged IsNew here are the ones the RemoveAll below keeps.
                    newTask.IsNew = true;
                    taskDescriptions.Add(newTask.Description, newTask.Id);
                }
            }

            // Avoid Duplicate Task Ids on Insert 
            using (var mapper = CreateMapper(connection))
                foreach (var group in newTasks.ToLookup(t => t.ProjectId, t => t.Id))
                {
                    var tasksInDatabase = mapper.FlatSelect(typeof(Dao.Projects.Task),
                        new ConditionList(
                            new AndCondition(typeof(Dao.Projects.Task), nameof(IProject.ProjectId), QueryOperator.Equal, group.Key),
                            new InCondition(typeof(Dao.Projects.Task), nameof(ITask.Id), group.ToArray()))
                    ).Cast<Dao.Projects.Task>().ToList();

                    // The join runs over all new tasks, not only the current group; each one whose
                    // id matches a returned row gets a fresh Guid, and its old id is mapped to the
                    // new one.
                    foreach (var tuple in newTasks.Join(tasksInDatabase, nt => nt.Id, st => st.Id, (newTask, sameTaskInDb) => newTask))
                    {
                        var oldId = tuple.Id;
                        tuple.Id = Guid.NewGuid();
                        taskIdLookup.Add(oldId, tuple.Id);
                    }
                }

            // keep only the tasks that are really new
            newTasks.RemoveAll(task => task.IsNew == false);

            // Newly found tasks alone make the result true even when no existing task changed.
            updateRequired |= newTasks.Any();

            updatedTasks = existingTasks.Concat(newTasks).ToList();
            return updateRequired;
        }

        /// <summary>
        /// Works like MergeTasks for projects: matched by lower-invariant name, then by id, with
        /// new ones deduplicated by name. updatedProjects receives every matched existing project,
        /// changed or not, plus the new ones, and the result is true only if that list is non-empty
        /// and something changed or was created.
        /// </summary>
        public bool MergeProjects(ITellaLinConnection connection, List<IProject> existingProjects, List<IProject> importedProjects,
            out List<IProject> updatedProjects, ref Dictionary<Guid, Guid> projectIdLookup, ref Dictionary<Guid, Guid> taskIdLookup)
        {
            updatedProjects = new List<IProject>();
            var updateRequired = false;

            // merge existing projects
            var existingAndUpdatedProjects = from et in existingProjects
                                             join nt in importedProjects
                                                 on et.ProjectName.ToLowerInvariant() equals nt.ProjectName.ToLowerInvariant()
                                             select new { Existing = et, UpdateWith = nt };

            foreach (var item in existingAndUpdatedProjects)
            {
                var existing = item.Existing;
                var updateWith = item.UpdateWith;

                // UpdateProject runs once per join pair, so an existing project matched by several
                // imported projects is updated by each in turn.
                updateRequired |= UpdateProject(connection, existing, updateWith, ref taskIdLookup);

                //copy all changes to the parent project object if id changed
                var parent = existingProjects.FirstOrDefault(ep => ep.Id == updateWith.Id);

                if (parent != null)
                    updatedProjects.Add(parent);

                // E.g. imported "Alpha" with id P2 matching existing "alpha" with id P1 records
                // P2→P1 when the ids still differ after UpdateProject.
                if (updateWith.Id != existing.Id)
                    projectIdLookup.Add(updateWith.Id, existing.Id);

                // When name and id match the same project it was already added as the parent, and
                // this check keeps it from being added twice.
                if (!updatedProjects.Contains(existing))
                    updatedProjects.Add(existing);
            }

            // merge remaining existing projects by id
            var existingAndUpdatedNameProjects = from et in existingProjects.Except(updatedProjects)
                                                 join nt in importedProjects
                                                     on et.Id equals nt.Id
                                                 select new { Existing = et, UpdateWith = nt };

            foreach (var item in existingAndUpdatedNameProjects)
            {
                var existing = item.Existing;
                var updateWith = item.UpdateWith;

                updateRequired |= UpdateProject(connection, existing, updateWith, ref taskIdLookup);

                updatedProjects.Add(existing);
            }

            // create new projects
            var newProjects = importedProjects.Where(ct => existingProjects.Any(et => et.ProjectName.ToLowerInvariant() == ct.ProjectName.ToLowerInvariant() || et.Id == ct.Id) == false)
                .ToList();

            // Delete duplicates
            var duplicates = newProjects.ToLookup(p => p.ProjectName.ToLowerInvariant()).Where(p => p.Count() > 1);

            foreach (var duplicate in duplicates)
            {
                var theOneAndOnly = duplicate.First();

                foreach (var leftOver in duplicate.Skip(1).ToList())
                {
                    newProjects.Remove(leftOver);
                    projectIdLookup.Add(leftOver.Id, theOneAndOnly.Id);
                }
            }

            foreach (var newProject in newProjects)
            {
                newProject.IsNew = true;
                List<ITask> updatedTasks;
                // The project's own tasks, reduced by DistinctBy to the first of each exact
                // description, serve as the existing side, so merging the full list against them
                // collapses repeated descriptions. E.g. [T1 "Build", T2 "Build"] yields [T1] and
                // records T2→T1.
                MergeTasks(connection, newProject.TaskList.DistinctBy(t => t.Description).ToList(), newProject.TaskList, out updatedTasks, ref taskIdLookup);
                newProject.TaskList = updatedTasks;
                updatedProjects.Add(newProject);
                updateRequired = true;
            }

            return updatedProjects.Count > 0 && updateRequired;
        }

        private bool UpdateProject(ITellaLinConnection connection, IProject existing, IProject updateWith, ref Dictionary<Guid, Guid> taskIdLookup)
        {
            // With the projects@manage role every member not marked with IgnoreAttribute is
            // compared and copied while the existing user relations are kept; without the role
            // only the life cycle and name are taken over. In both cases the tasks are merged
            // afterwards and their changes count toward the result.
            bool updateRequired;
            if (Thread.CurrentPrincipal.IsInRole("projects@manage"))
            {
                // terminal client may still send stale user relations
                // when the project is deleted there and ttp has the changed relation
                updateWith.UserRelations = existing.UserRelations;
                updateRequired = !existing.MemberCompare(updateWith, false, ExcludeIgnoredProperties);

                updateWith.CopyMembers(existing, false, false, ExcludeIgnoredProperties);
            }
            else
            {
                // StringComparison.InvariantCulture is case-sensitive, so a project matched by
                // name that differs only in letter case counts as changed.
                updateRequired = existing.ProjectLifeCycle != updateWith.ProjectLifeCycle || !string.Equals(existing.ProjectName, updateWith.ProjectName, StringComparison.InvariantCulture);
                existing.ProjectLifeCycle = updateWith.ProjectLifeCycle;
                existing.ProjectName = updateWith.ProjectName;
            }

            // Tasks are read fresh for the existing project's Id instead of taken from its
            // in-memory TaskList, and the imported tasks get the existing project's ProjectId
            // before merging, so the database id check in MergeTasks queries under that project.
            var existingTasks = Factory.ProjectService.GetAllProjectTasks(connection, existing.Id);
            updateWith.TaskList.ForEach(t => { t.ProjectId = existing.ProjectId; });

            List<ITask> updatedTasks;
            updateRequired |= MergeTasks(connection, existingTasks, updateWith.TaskList, out updatedTasks, ref taskIdLookup);
            foreach (var updatedTask in updatedTasks)
            {
                // Every returned task, existing or new, gets the project's ProjectId, and this
                // list replaces the TaskList that ApplyProjects later passes to SaveProject.
                updatedTask.ProjectId = existing.ProjectId;
            }
            existing.TaskList = updatedTasks;
            return updateRequired;
        }

        /// <summary>
        /// Returns true for a property carrying IgnoreAttribute, looked up with inherit set to
        /// false; it is the property filter passed to every MemberCompare and CopyMembers call in
        /// this class.
        /// </summary>
        private bool ExcludeIgnoredProperties(PropertyInfo propertyInfo, object value) => propertyInfo.GetCustomAttribute<IgnoreAttribute>(false) != null;
    }
}
