/*
 * Declares live time recording: work or break logging is started, then committed, ended or
 * cancelled, and the logging state and active entry can be read or saved. All members except
 * SaveActiveTimeEntry take a user Guid.
 */
using System;
using TellaLin.Dao;
using TellaLin.Dao.Enums;
using TellaLin.Dao.Repository;
using TellaLin.Dao.TimeEntries;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface ITimeEntryLoggingService : ITellaLinService
    {
        TimeEntryLoggingState GetLoggingState(TellaLinConnection connection, Guid userId);

        /// <summary>
        /// Only work logging takes a project and a task description; break logging takes just the
        /// user.
        /// </summary>
        void StartWorkTimeLogging(TellaLinConnection connection, Guid userId, Guid projectId, string taskDescription);
        void StartBreakTimeLogging(TellaLinConnection connection, Guid userId);

        void CommitLogging(TellaLinConnection connection, Guid userId);
        void EndLogging(TellaLinConnection connection, Guid userId);
        void CancelLogging(TellaLinConnection connection, Guid userId);

        ActiveTimeEntry LoadActiveTimeEntry(TellaLinConnection connection, Guid userId);
        void SaveActiveTimeEntry(TellaLinConnection connection, ActiveTimeEntry timeEntry);
    }
}
