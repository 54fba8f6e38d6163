/*
 * Declares a single search for active time entries, driven by an IActiveTimeEntryFilter.
 */
using System.Collections.Generic;
using TellaLin.Dao.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface ITimeEntryLoggingStorage
    {

        List<IActiveTimeEntry> SearchActiveTimeEntries(ITellaLinConnection connection, IActiveTimeEntryFilter filter);

    }
}
