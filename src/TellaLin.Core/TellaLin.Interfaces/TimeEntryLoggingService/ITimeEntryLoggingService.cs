/*
 * Drives live time recording for a user: starting work or break logging, committing, ending,
 * cancelling, and locking or unlocking a session. The running recording is an IActiveTimeEntry
 * that can be loaded, saved, deleted and searched. Every logging call addresses the user by Guid,
 * and GetUserLoggingState reports that user's current TimeEntryLoggingState.
 * ITimeEntryLoggingServiceCache adds one operation that drops a user's active entry from cache.
 */
using System;
using System.Collections.Generic;

using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.TimeEntries;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.TimeEntryLoggingService
{
    public interface ITimeEntryLoggingService : ITellaLinService
    {
        TimeEntryLoggingState GetUserLoggingState(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// Work logging takes project, task, customer and description at the start;
        /// StartBreakTimeLogging needs only the user.
        /// </summary>
        void StartWorkTimeLogging(ITellaLinConnection connection, Guid userId, Guid projectId, Guid taskId, Guid customerId, string description);
        void StartBreakTimeLogging(ITellaLinConnection connection, Guid userId);
        void CommitLogging(ITellaLinConnection connection, Guid userId);
        /// <summary>
        /// committedWorkTime comes back through an out parameter and is nullable.
        /// </summary>
        void EndLogging(ITellaLinConnection connection, Guid userId, out TimeSpan? committedWorkTime);
        void CancelLogging(ITellaLinConnection connection, Guid userId);
        IActiveTimeEntry LoadActiveTimeEntry(ITellaLinConnection connection, Guid userId);
        List<IActiveTimeEntry> LoadActiveTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds);
        IActiveTimeEntry SaveActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry);
        void DeleteActiveTimeEntry(ITellaLinConnection connection, IActiveTimeEntry timeEntry);
        /// <summary>
        /// lockTime is nullable; UnlockSession makes its time optional with a null default and
        /// returns an IActiveTimeEntry.
        /// </summary>
        void LockSesssion(ITellaLinConnection connection, Guid userId, DateTime? lockTime);
        IActiveTimeEntry UnlockSession(ITellaLinConnection connection, Guid userId, DateTime? unlockTime = null);
        List<IActiveTimeEntry> SearchActiveTimeEntries(ITellaLinConnection connection, IActiveTimeEntryFilter filterCriteria);
    }

    public interface ITimeEntryLoggingServiceCache
    {
        void DeleteActiveEntryFromCache(ITellaLinConnection connection, Guid userId);
    }
}
