/*
 * Storage contract for change-request time entries: load, search, delete, save, and apply one to
 * an ITimeEntry.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface IChangeRequestTimeEntryStorage
    {
        IChangeRequestTimeEntry LoadChangeRequestTimeEntryById(ITellaLinConnection connection, Guid timeEntryId);
        List<IChangeRequestTimeEntry> SearchChangeRequestTimeEntries(ITellaLinConnection connection, IChangeRequestTimeEntryFilter filter);
        /// <summary>
        /// Returns the deleted entries as a list rather than void.
        /// </summary>
        List<IChangeRequestTimeEntry> DeleteChangeRequestTimeEntries(ITellaLinConnection connection, List<Guid> entryIds);
        /// <summary>
        /// Besides the saved entry, reports through hasChanged whether the save altered anything.
        /// </summary>
        IChangeRequestTimeEntry SaveChangeRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry timeEntry, out bool hasChanged);
        ITimeEntry ApplyChangeRequestTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry);
    }
}
