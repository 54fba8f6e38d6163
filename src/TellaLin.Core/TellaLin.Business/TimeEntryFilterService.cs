/*
 * Saves, loads, searches and deletes stored time-entry filters. Each call creates its own mapper
 * from the connection, and every write runs inside a transaction. SaveTimeEntryFilter matches an
 * existing filter by title and confidentiality and copies the incoming values onto it.
 * BatchFilterUpdate takes the complete wanted sets of private and public filters, saves each one,
 * and deletes stored filters whose ids are in neither set. Every filter this service returns has
 * ProjectLifeCycle set to Opened. Changes to public filters are gated by roles checked on the
 * thread's current principal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Util;
using PrilaVia.Data.Queries;
using PrilaVia.Utils;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.TimeEntryFilterService;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Projects;
using TellaLin.Enums.Projects;

namespace TellaLin.Business
{
    public class TimeEntryFilterService : BusinessServiceBase, ITimeEntryFilterService, ITellaLinService
    {
        public TimeEntryFilterService()
            : base(null, null)
        {
        }

        /// <summary>
        /// Returns the persisted entity rather than the argument. Identity comes from the lookup
        /// below, not from the incoming filter's Id.
        /// </summary>
        public ITimeEntryFilter SaveTimeEntryFilter(ITellaLinConnection connection, ITimeEntryFilter timeEntryFilter)
        {
            LogService.LogMethodInvocation(GetType(), "SaveTimeEntryFilter");
            IsNotNull(connection, "TellaLin Connection");
            IsNotNull(timeEntryFilter, "TimeEntryFilter");

            using (var mapper = CreateMapper(connection))
            {
                using (var transaction = new Transaction(mapper))
                {
                    // The match uses Like on ReportTitle and Eq on Confidentiality. When nothing
                    // matches, the as-cast yields null and a new TimeEntryFilter is filled
                    // instead.
                    var filter = mapper.Load(typeof(TimeEntryFilter), new ConditionList(
                            new AndCondition(typeof(TimeEntryFilter), "ReportTitle", QueryOperator.Like, timeEntryFilter.ReportTitle),
                            new AndCondition(typeof(TimeEntryFilter), "Confidentiality", QueryOperator.Eq, timeEntryFilter.Confidentiality)),
                        LoadLevel.ObjectAndReferencesWithFixedReferencedCollections) as TimeEntryFilter ?? new TimeEntryFilter();

                    //second user could save a new filter, but with the same name as a personal filter of another user
                    if (filter.CreatedBy != Guid.Empty && filter.CreatedBy != connection.CurrentUserId)
                    {
                        // A match that has a non-empty CreatedBy other than the current user
                        // blocks the save. One user therefore cannot take over a same-titled
                        // filter of the same confidentiality that belongs to someone else.
                        throw new FilterWithSameNameAlreadyExistsException(timeEntryFilter.ReportTitle);
                    }

                    // Copy never touches Id. When a stored filter matched, the save updates that
                    // row rather than inserting a second one.
                    Copy(filter, timeEntryFilter);
                    mapper.Save(filter, SaveLevel.ObjectAndReferences);

                    transaction.Commit();

                    // This is set after the commit, so this save does not write it. The returned
                    // object always reports Opened.
                    filter.ProjectLifeCycle = ProjectLifeCycle.Opened;

                    return filter;
                }
            }
        }

        /// <summary>
        /// Copies the settings and the Filter/Filtered pairs from the source. For projects, tasks
        /// and users, the stored list is replaced with a single stub built from ProjectId, TaskId
        /// or UserId when its flag is off or its list is empty. Each flag is then recomputed from
        /// its list. Example: FilterTasks false, FilteredTasks empty and TaskId set gives one
        /// TaskStub and FilterTasks true.
        /// </summary>
        private static void Copy(ITimeEntryFilter target, ITimeEntryFilter from)
        {
            target.Confidentiality = from.Confidentiality;
            target.ReportTitle = from.ReportTitle;
            target.LogoffTime = from.LogoffTime;
            target.LogonTime = from.LogonTime;
            target.Payment = from.Payment;
            target.TimeFrame = from.TimeFrame;

            target.FilterProjects = from.FilterProjects;
            target.FilteredProjects = from.FilteredProjects;
            target.FilterTasks = from.FilterTasks;
            target.FilteredTasks = from.FilteredTasks;
            target.FilterCustomers = from.FilterCustomers;
            target.FilteredCustomers = from.FilteredCustomers;
            target.FilterUsers = from.FilterUsers;
            target.FilteredUsers = from.FilteredUsers;

            target.ShowWorkingTime = from.ShowWorkingTime;
            target.ShowBreaks = from.ShowBreaks;
            target.ShowMissingdays = from.ShowMissingdays;
            target.ShowPublicHolidays = from.ShowPublicHolidays;
            target.ShowWeekdays = from.ShowWeekdays;
            target.ShowWeekends = from.ShowWeekends;
            target.IsImportant = from.IsImportant;
            target.IsOnSite = from.IsOnSite;
            target.IsNotInvoiced = from.IsNotInvoiced;
            target.EnhanceWithAuditTrail = from.EnhanceWithAuditTrail;
            target.GenericSearch = from.GenericSearch;
            target.DescriptionFilter = from.DescriptionFilter;
            target.TimesApprovalFilter = from.TimesApprovalFilter;

            // The fallback applies only when the source id is non-empty. Otherwise the copied list
            // stays as it is.
            if (!target.FilterProjects || !target.FilteredProjects.Any())
            {
                // ReSharper disable once PossibleNullReferenceException
                if (from.ProjectId != Guid.Empty)
                    target.FilteredProjects = new List<IProject>
                    {
                        new ProjectStub
                        {
                            Id =  from.ProjectId,
                            ProjectLifeCycle = from.ProjectLifeCycle
                        }
                    };
            }

            if (!target.FilterTasks || !target.FilteredTasks.Any())
            {
                // ReSharper disable once PossibleNullReferenceException
                if (from.TaskId != Guid.Empty)
                    target.FilteredTasks = new List<ITask> { new TaskStub { Id = from.TaskId } };
            }

            if (!target.FilterUsers || !target.FilteredUsers.Any())
            {
                // ReSharper disable once PossibleNullReferenceException
                if (from.UserId != Guid.Empty)
                    target.FilteredUsers = new List<TellaLin.Module.Infrastructure.DatabaseProvider.ICoreUser> { new CoreUserStub { Id = from.UserId } };
            }

            // The flags are derived from list contents, so a flag is true exactly when its list
            // has items. Any is called on all three lists, so none may be null by this point.
            target.FilterTasks = target.FilteredTasks.Any();
            target.FilterProjects = target.FilteredProjects.Any();
            target.FilterUsers = target.FilteredUsers.Any();
        }


        /// <summary>
        /// Loads the filter with its references and fixed referenced collections. The result is
        /// dereferenced without a check, so the id is expected to exist.
        /// </summary>
        public ITimeEntryFilter LoadTimeEntryFilter(ITellaLinConnection connection, Guid timeEntrySearchId)
        {
            LogService.LogMethodInvocation(GetType(), "LoadTimeEntryFilter");
            IsNotNull(connection, "TellaLin Connection");
            IsNotNull(timeEntrySearchId, "TimeEntryFilter Id");

            using (var mapper = CreateMapper(connection))
            {
                var filter = mapper.Load(typeof(TimeEntryFilter), timeEntrySearchId, LoadLevel.ObjectAndReferencesWithFixedReferencedCollections) as TimeEntryFilter;

                filter.ProjectLifeCycle = ProjectLifeCycle.Opened;

                return filter;
            }
        }

        /// <summary>
        /// Clones the search interface into TimeEntryFilterSearch to obtain its Condition and
        /// OrderBy. DeepLoad picks between loading references and collections or loading the object
        /// only. The adapted selection is then materialised into a List before each item gets
        /// ProjectLifeCycle Opened.
        /// </summary>
        public List<ITimeEntryFilter> SearchTimeEntryFilters(ITellaLinConnection connection, ITimeEntryFilterSearch searchFilterCriteria)
        {
            LogService.LogMethodInvocation(GetType(), "SearchTimeEntryFilters");
            IsNotNull(connection, "TellaLin Connection");
            IsNotNull(searchFilterCriteria, "searchFilterCriteria");

            using (var mapper = CreateMapper(connection))
            {
                var criteria = searchFilterCriteria.Clone<TimeEntryFilterSearch, ITimeEntryFilterSearch>();
                var list = new List<ITimeEntryFilter>(
                    new ListAdapter<ITimeEntryFilter>(
                        mapper.Select(typeof(TimeEntryFilter), criteria.Condition, criteria.OrderBy,
                            criteria.DeepLoad ? LoadLevel.ObjectAndReferencesWithFixedReferencedCollections : LoadLevel.ObjectOnly)));

                foreach (var filter in list)
                {
                    filter.ProjectLifeCycle = ProjectLifeCycle.Opened;
                }

                return list;
            }
        }

        /// <summary>
        /// Loads the filter first to read its Confidentiality. A public filter can be deleted only
        /// by a principal in the timeEntryFilter@managePublic role. The load goes through
        /// Factory.TimeEntryFilterService, and the delete runs in its own OBM transaction.
        /// </summary>
        public void DeleteTimeEntryFilter(ITellaLinConnection connection, Guid filterId)
        {
            LogService.LogMethodInvocation(GetType(), "SaveTimeEntryFilter");
            IsNotNull(connection, "TellaLin Connection");
            IsNotEmptyGuid(filterId, "FilterId");

            if (Factory.TimeEntryFilterService.LoadTimeEntryFilter(connection, filterId).Confidentiality == Enums.Core.Confidentiality.Public
                && !System.Threading.Thread.CurrentPrincipal.IsInRole("timeEntryFilter@managePublic"))
            {
                throw new NeedAdminRightsToChangePublicTimeEntrySearchException();
            }

            using (var mapper = CreateMapper(connection))
            {
                var transction = OBM.BeginTransaction(mapper);
                mapper.Delete(typeof(TimeEntryFilter), filterId);
                OBM.Commit(mapper, transction);
            }
        }

        /// <summary>
        /// Public filters require the timeEntryFilter@manage role here, a different role name from
        /// the one DeleteTimeEntryFilter checks. The input is cloned into the TimeEntryFilter
        /// entity type before saving, and the clone is what is returned.
        /// </summary>
        public ITimeEntryFilter UpdateTimeEntryFilter(ITellaLinConnection connection, ITimeEntryFilter filter)
        {
            LogService.LogMethodInvocation(GetType(), "UpdateTimeEntryFilter");
            IsNotNull(connection, "TellaLin Connection");
            IsNotNull(filter, "TimeEntryFilter");

            if (filter.Confidentiality == Enums.Core.Confidentiality.Public && !System.Threading.Thread.CurrentPrincipal.IsInRole("timeEntryFilter@manage"))
            {
                throw new NeedAdminRightsToChangePublicTimeEntrySearchException();
            }

            using (var mapper = CreateMapper(connection))
            {
                var transction = OBM.BeginTransaction(mapper);

                var entityFilter = filter.Clone<TimeEntryFilter, ITimeEntryFilter>();
                mapper.Save(entityFilter, SaveLevel.ObjectAndReferences);

                OBM.Commit(mapper, transction);
                return entityFilter;
            }
        }

        /// <summary>
        /// Treats the two lists as the complete wanted state. Every listed filter is saved, then
        /// every stored private filter of the current user and every stored public filter whose id
        /// is in neither list is deleted. Each save and delete goes through
        /// Factory.TimeEntryFilterService, which opens its own mapper and transaction inside the
        /// one begun here.
        /// </summary>
        public void BatchFilterUpdate(ITellaLinConnection connection, List<ITimeEntryFilter> privateFilters, List<ITimeEntryFilter> publicFilters)
        {
            LogService.LogMethodInvocation(GetType(), "BatchFilterUpdate");
            IsNotNull(connection, "TellaLin Connection");
            IsNotNull(privateFilters, "Private Filters");
            IsNotNull(publicFilters, "Public Filters");

            // Both target sets are computed before any write. The searches behind the deletions
            // therefore see the stored state, not the pending updates.
            var filtersToUpdate = GetFiltersToUpdate(connection, privateFilters, publicFilters);
            var filtersToDelete = GetFiltersToDelete(connection, privateFilters, publicFilters);

            using (var mapper = CreateMapper(connection))
            {
                var transction = OBM.BeginTransaction(mapper);

                foreach (var filter in filtersToUpdate)
                {
                    Factory.TimeEntryFilterService.UpdateTimeEntryFilter(connection, filter);
                }

                foreach (var filterId in filtersToDelete)
                {
                    Factory.TimeEntryFilterService.DeleteTimeEntryFilter(connection, filterId);
                }

                OBM.Commit(mapper, transction);
            }
        }

        /// <summary>
        /// Sets Confidentiality and CreatedBy on the caller's own objects. Private filters are
        /// stamped with the current user as creator. Public filters keep whatever CreatedBy they
        /// carry. An empty or null list contributes nothing.
        /// </summary>
        private List<ITimeEntryFilter> GetFiltersToUpdate(ITellaLinConnection connection, List<ITimeEntryFilter> privateFilters, List<ITimeEntryFilter> publicFilters)
        {
            var filtersToUpdate = new List<ITimeEntryFilter>();

            if (privateFilters.AreNotNullAndNotEmpty())
            {
                privateFilters.ForEach(f =>
                {
                    f.Confidentiality = Enums.Core.Confidentiality.Private;
                    f.CreatedBy = connection.CurrentUserId;
                });
                filtersToUpdate.AddRange(privateFilters);
            }

            if (publicFilters.AreNotNullAndNotEmpty())
            {
                publicFilters.ForEach(f => f.Confidentiality = Enums.Core.Confidentiality.Public);
                filtersToUpdate.AddRange(publicFilters);
            }

            return filtersToUpdate;
        }

        /// <summary>
        /// Concatenates the private and public deletion ids. The two sources come from searches on
        /// different confidentiality, so an id can appear in at most one of them.
        /// </summary>
        private List<Guid> GetFiltersToDelete(ITellaLinConnection connection, List<ITimeEntryFilter> privateFilters, List<ITimeEntryFilter> publicFilters)
        {
            var filtersToDelete = new List<Guid>();

            var privateFiltersToDelete = GetPrivateFiltersToDelete(connection, privateFilters, publicFilters);
            if (privateFiltersToDelete.AreNotNullAndNotEmpty())
            {
                filtersToDelete.AddRange(privateFiltersToDelete);
            }

            var publicFiltersToDelete = GetPublicFiltersToDelete(connection, privateFilters, publicFilters);
            if (publicFiltersToDelete.AreNotNullAndNotEmpty())
            {
                filtersToDelete.AddRange(publicFiltersToDelete);
            }

            return filtersToDelete;
        }

        /// <summary>
        /// Searches the current user's stored private filters. A stored id is deleted unless it
        /// appears in either incoming list. Checking the public list too keeps a filter that moves
        /// from private to public under the same id. Example: stored {A,B,C}, private {A}, public
        /// {B} gives deletion {C}.
        /// </summary>
        private List<Guid> GetPrivateFiltersToDelete(ITellaLinConnection connection, List<ITimeEntryFilter> privateFilters, List<ITimeEntryFilter> publicFilters)
        {
            var privateFiltersToDelete = new List<Guid>();

            var existingFilterSearchCriteria = new TimeEntryFilterSearchStub
            {
                Confidentiality = Enums.Core.Confidentiality.Private,
                UserId = connection.CurrentUserId
            };

            var existingPrivateFilters = SearchTimeEntryFilters(connection, existingFilterSearchCriteria);
            if (existingPrivateFilters.AreNotNullAndNotEmpty())
            {
                // The two branches differ only in whether public ids are excluded. When the public
                // list is empty, excluding them would remove nothing anyway.
                var filtersToDelete = publicFilters.AreNotNullAndNotEmpty()
                    ? existingPrivateFilters.Select(f => f.Id).Except(privateFilters.Select(f => f.Id)).Except(publicFilters.Select(f => f.Id)).ToList()
                    : existingPrivateFilters.Select(f => f.Id).Except(privateFilters.Select(f => f.Id)).ToList();

                if (filtersToDelete.AreNotNullAndNotEmpty())
                {
                    privateFiltersToDelete.AddRange(filtersToDelete);
                }
            }

            return privateFiltersToDelete;
        }

        /// <summary>
        /// Searches all stored public filters, regardless of creator. Ids found in neither incoming
        /// list are deleted. Example: stored {P,Q}, public {P}, private {Q} deletes nothing, and Q
        /// is saved as private by the update step. Two empty lists mark every stored public filter
        /// for deletion, and each deletion then needs the managePublic role.
        /// </summary>
        private List<Guid> GetPublicFiltersToDelete(ITellaLinConnection connection, List<ITimeEntryFilter> privateFilters, List<ITimeEntryFilter> publicFilters)
        {
            var publicFiltersToDelete = new List<Guid>();

            var existingFilterSearchCriteria = new TimeEntryFilterSearchStub
            {
                Confidentiality = Enums.Core.Confidentiality.Public
            };

            var existingPublicFilters = SearchTimeEntryFilters(connection, existingFilterSearchCriteria);
            if (existingPublicFilters.AreNotNullAndNotEmpty())
            {
                // Excluding private ids keeps a filter that is being switched from public to
                // private under the same id.
                var filtersToDelete = privateFilters.AreNotNullAndNotEmpty()
                    ? existingPublicFilters.Select(f => f.Id).Except(publicFilters.Select(f => f.Id)).Except(privateFilters.Select(f => f.Id)).ToList()
                    : existingPublicFilters.Select(f => f.Id).Except(publicFilters.Select(f => f.Id)).ToList();

                if (filtersToDelete.AreNotNullAndNotEmpty())
                {
                    publicFiltersToDelete.AddRange(filtersToDelete);
                }
            }

            return publicFiltersToDelete;
        }
    }
}
