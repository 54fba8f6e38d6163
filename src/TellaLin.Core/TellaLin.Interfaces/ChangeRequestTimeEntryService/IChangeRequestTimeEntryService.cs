/*
 * Declares the contract for change requests on time entries: reading by id or by filter, saving,
 * deleting, and applying a request. Each Apply method takes an IChangeRequestTimeEntry and returns
 * an ITimeEntry, one method each for create, change and delete requests.
 * DeleteChangeRequestTimeEntries returns a list of requests rather than nothing.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.CustomFields;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.TimeEntries.Mappings;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.ChangeRequestTimeEntryService
{
    public interface IChangeRequestTimeEntryService : ITellaLinService
    {
        IChangeRequestTimeEntry GetChangeRequestTimeEntryById(ITellaLinConnection connection, Guid crTimeEntryId);
        List<IChangeRequestTimeEntry> SearchChangeRequestTimeEntries(ITellaLinConnection connection, IChangeRequestTimeEntryFilter filter);
        List<IChangeRequestTimeEntry> DeleteChangeRequestTimeEntries(ITellaLinConnection connection, List<Guid> entryIds);
        /// <summary>
        /// hasChanged is an out parameter, so every implementation must assign it before a normal
        /// return; callers read it after the call.
        /// </summary>
        IChangeRequestTimeEntry SaveChangeRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry, out bool hasChanged);
        ITimeEntry ApplyCreateRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry);
        ITimeEntry ApplyChangeRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry);
        ITimeEntry ApplyDeleteRequestTimeEntry(ITellaLinConnection connection, IChangeRequestTimeEntry crTimeEntry);
    }
}
