/*
 * Stores and queries saved time entry filters: save, load by id, search by criteria, update,
 * delete, and a batch update that receives private and public filters as separate lists.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.Projects;
using TellaLin.Interfaces.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.TimeEntryFilterService
{
    public interface ITimeEntryFilterService : ITellaLinService
    {
        /// <summary>
        /// SaveTimeEntryFilter and UpdateTimeEntryFilter both return an ITimeEntryFilter.
        /// </summary>
        ITimeEntryFilter SaveTimeEntryFilter(ITellaLinConnection connection, ITimeEntryFilter timeEntryFilter);
        ITimeEntryFilter LoadTimeEntryFilter(ITellaLinConnection connection, Guid timeEntrySearchId);
        List<ITimeEntryFilter> SearchTimeEntryFilters(ITellaLinConnection connection, ITimeEntryFilterSearch searchFilterCriteria);
        void DeleteTimeEntryFilter(ITellaLinConnection connection, Guid filterId);
        ITimeEntryFilter UpdateTimeEntryFilter(ITellaLinConnection connection, ITimeEntryFilter filter);
        /// <summary>
        /// Private and public filters are passed as two separate lists in one call.
        /// </summary>
        void BatchFilterUpdate(ITellaLinConnection connection, List<ITimeEntryFilter> privateFilters, List<ITimeEntryFilter> publicFilters);
    }
}
