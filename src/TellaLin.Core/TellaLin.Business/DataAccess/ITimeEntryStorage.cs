/*
 * Declares time entry storage. It loads, saves, deletes and searches entries, reads a user's entry
 * range, and reads cutter break data. It also checks or removes overlapping entries and records
 * attendance and project approval states. GetTimeEntryRange is overloaded: one form returns
 * nullable bounds through out parameters, the other returns projections for a filter.
 */
using System;
using System.Collections.Generic;
using TellaLin.Business.DataAccess.Externals;
using TellaLin.Dao.TimeEntries;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
    public interface ITimeEntryStorage
    {

        #region Time Entries

        List<ITimeEntry> LoadTimeEntriesById(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds);

        ITimeEntry SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry);

        void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry);

        /// <summary>
        /// deleteUntil is nullable, so the caller may pass no cut-off date.
        /// </summary>
        void DeleteTimeEntries(ITellaLinConnection connection, Guid userId, DateTime? deleteUntil);

        /// <summary>
        /// Narrows to one user, one date, one project and one task in a single call.
        /// </summary>
        List<ITimeEntry> GetTimeEntriesAtDate(ITellaLinConnection connection, Guid userId, DateTime date, Guid projectId, Guid taskId);

        #endregion

        #region Search Time Entries

        List<ITimeEntry> SearchTimeEntries(ITellaLinConnection connection, ITimeEntryFilter filter);

        List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, ITimeEntryFilter filter);

        #endregion

        #region Cutter Information

        /// <summary>
        /// Takes the worked time as a double and returns a double for the given user and date.
        /// </summary>
        double GetCutterDefaultBreak(ITellaLinConnection connection, Guid userId, DateTime date, double worktime);

        List<DynamicBreakDbo> GetAllCutterBreaks(ITellaLinConnection connection, Guid userId);

        #endregion

        #region Time Entry Overlapping

        /// <summary>
        /// Returns nothing. Instead, ids are handed to the supplied Action&lt;List&lt;Guid&gt;&gt;
        /// callback for the caller to process.
        /// </summary>
        void DeleteTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping,
            Action<List<Guid>> garbeCollectorForTimeEntries);

        /// <summary>
        /// The bool is the check result. underlyingProjectIds is an out list the caller receives
        /// alongside it.
        /// </summary>
        bool CheckTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping,
            out List<Guid> underlyingProjectIds);

        #endregion

        #region Approvals

        List<Guid> FilterToUserWithData(ITellaLinConnection connection, List<Guid> userIds, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// declineReason defaults to an empty string. The project variant below has the same
        /// defaults.
        /// </summary>
        void SaveAttendanceTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds, TimesApproval state, string declineReason = "");

        void SaveProjectTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds, TimesApproval state, string declineReason = "");

        #endregion

    }
}
