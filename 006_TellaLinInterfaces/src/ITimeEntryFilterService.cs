/*
 * Declares storage of saved time-entry filters: save, update, load, search by criteria and delete.
 * Update and delete take the whole filter object, while load takes only its Guid.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface ITimeEntryFilterService : ITellaLinService
    {
        void SaveTimeEntryFilter(TellaLinConnection connection, TimeEntryFilter timeEntryFilter);
        TimeEntryFilter LoadTimeEntryFilter(TellaLinConnection connection, Guid timeEntrySearchId);
        List<TimeEntryFilter> SearchTimeEntryFilters(TellaLinConnection connection, TimeEntryFilterSearch searchFilterCriteria);

        void DeleteTimeEntryFilter(TellaLinConnection connection, TimeEntryFilter filter);
        void UpdateTimeEntryFilter(TellaLinConnection connection, TimeEntryFilter filter);
    }
}
