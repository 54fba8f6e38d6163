/*
 * Declares time entry work: computing work time, validating, checking overlaps, saving single
 * entries or series, searching, copying, marking paid and deleting. Entries are addressed either
 * by Guid or as objects, and each call uses the connection passed in.
 */
using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Dao.SearchCriterias;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Interfaces.Core;

namespace TellaLin.Interfaces
{
    public interface ITimeEntryService : ITellaLinService
    {
        TimeEntry CalcWorktime(TellaLinConnection connection, TimeEntry timeEntry);

        void SaveTimeEntry(TellaLinConnection connection, TimeEntry timeEntry);
        /// <summary>
        /// The two-argument overload has no flag, so only this overload lets a caller choose
        /// whether the summary is recalculated.
        /// </summary>
        void SaveTimeEntry(TellaLinConnection connection, TimeEntry timeEntry, bool calculateSummary);
        void SaveTimeEntrySeries(TellaLinConnection connection, TimeEntry entry);

        TimeEntry CreateNewTimeEntry(TellaLinConnection connection, Guid userId, DateTime baseDate);

        TimeEntry LoadTimeEntry(TellaLinConnection connection, Guid timeEntryId);
        void DeleteTimeEntry(TellaLinConnection connection, Guid timeEntryId);
        List<TimeEntry> SearchTimeEntries(TellaLinConnection connection, Guid userId, TimeEntryFilter filterCriteria);

        void DeleteTimeEntries(TellaLinConnection connection, List<TimeEntry> items);

        /// <summary>
        /// Returns nothing, so an invalid entry can only be reported by throwing. The entrySeries
        /// flag says whether the entry is checked as part of a series.
        /// </summary>
        void ValidateTimeEntry(TellaLinConnection connection, TimeEntry timeEntryToValidate, bool entrySeries);

        bool CheckTimeEntryOverlapping(TellaLinConnection connection, TimeEntry entryToCheckOverlapping);

        /// <summary>
        /// Both bounds are nullable out values, so a user without entries can get null for each.
        /// </summary>
        void GetTimeEntryRange(TellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry);

        void MarkTimeEntries(TellaLinConnection connection, List<Guid> timeEntryIds, bool paid);

        void CopyEntries(TellaLinConnection connection, Guid userId, List<TimeEntry> entriesToCopy, DateTime baseDate);
    }
}
