/*
 * WCF contract for time entries, covering saves of single entries, series and copies, bulk
 * assignment, approval and decline, loading and searching, stored search filters, overtime and
 * leave bookings, and deletion. Every operation except DeleteTimeEntryFilter and BatchFilterUpdate
 * hands back a TpFault through an out parameter in first position; those two return it instead.
 * Sanity is the only operation that takes no TpAuthentication.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomFieldService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Core.Services.TimeEntryService
{
    [ServiceContract]
    public interface ITimeEntryService
    {
        /// <summary>
        /// Takes one series and an array of user ids. Like the copies operations, it answers with
        /// TimeEntrySaveResultDto, which adds a TimeEntryDto list to the result code.
        /// </summary>
        [OperationContract]
        TimeEntrySaveResultDto ValidateAndSaveTimeEntrySeriesMultipleUsers(out TpFault fault, TpAuthentication authentication, TimeEntrySeriesDto timeEntrySeries, Guid[] userIds);

        /// <summary>
        /// The copies operations take a TimeEntryCopiesDto, whose time-of-day window and weekdays
        /// come on top of the save members; the MultipleUsers form adds user ids.
        /// </summary>
        [OperationContract]
        TimeEntrySaveResultDto ValidateAndSaveTimeEntryCopies(out TpFault fault, TpAuthentication authentication, TimeEntryCopiesDto timeEntry);

        [OperationContract]
        TimeEntrySaveResultDto ValidateAndSaveTimeEntryCopiesMultipleUsers(out TpFault fault, TpAuthentication authentication, TimeEntryCopiesDto timeEntry, Guid[] userIds);

        [OperationContract]
        void AssignTimeEntriesToCustomer(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, Guid customerId);

        [OperationContract]
        void AssignTimeEntriesToProjects(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, Guid projectId, Guid taskId);

        [OperationContract]
        void AssignAdditionsToTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, List<CustomFieldContentDto> customFieldContents, string description);

        /// <summary>
        /// Attendance times and project times each have their own approve and decline operations
        /// over entry ids, and a decline also carries a reason text.
        /// </summary>
        [OperationContract]
        void ApproveAttendanceTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds);

        [OperationContract]
        void DeclineAttendanceTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, string declineReason);

        [OperationContract]
        void ApproveProjectTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds);

        [OperationContract]
        void DeclineProjectTimes(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds, string declineReason);

        [OperationContract]
        List<TimeEntryDto> LoadTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds);

        [OperationContract]
        bool CheckTimeEntryOverlapping(out TpFault fault, TpAuthentication authentication, TimeEntryDto entryToCheckOverlapping);

        /// <summary>
        /// Answers with a bare TimeEntrySaveResult, without the entry list that the series and
        /// copies operations return.
        /// </summary>
        [OperationContract]
        TimeEntrySaveResult ValidateAndSaveTimeEntry(out TpFault fault, TpAuthentication authentication, TimeEntrySaveDto timeEntry);

        /// <summary>
        /// The entries travel as TimeEntrySaveDto, so TimeEntryDto items can be sent too, through
        /// the KnownType on that class.
        /// </summary>
        [OperationContract]
        void CopyTimeEntries(out TpFault fault, TpAuthentication authentication, List<TimeEntrySaveDto> entriesToCopy, DateTime insertAt);

        [OperationContract]
        void MarkTimeEntries(out TpFault fault, TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs);

        [OperationContract]
        void UnmarkTimeEntries(out TpFault fault, TpAuthentication authentication, List<Guid> selectedIds, TimeEntryMarkAs markAs);

        [OperationContract]
        void ImportTimeEntries(out TpFault fault, TpAuthentication authentication, List<TimeEntryDto> rows);

        /// <summary>
        /// Takes the id of the entry to split, the parts as save DTOs and the closeActiveTimeEntry
        /// flag.
        /// </summary>
        [OperationContract]
        void SplitTimeEntry(out TpFault fault, TpAuthentication authentication, Guid timeEntryId, List<TimeEntrySaveDto> timeEntriesDto, bool closeActiveTimeEntry);

        /// <summary>
        /// Same signature as TpAuthenticationService.Sanity, which answers with the current UTC
        /// time and no fault.
        /// </summary>
        [OperationContract]
        DateTime Sanity(out TpFault fault);

        /// <summary>
        /// Stored filters are TimeEntrySearchDto values: save and update return a
        /// TimeEntrySearchDto, load takes a filter id, and search takes a TimeEntryFilterSearchDto.
        /// </summary>
        [OperationContract]
        TimeEntrySearchDto SaveTimeEntryFilter(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto timeEntryFilter);

        [OperationContract]
        TimeEntrySearchDto LoadTimeEntryFilter(out TpFault fault, TpAuthentication authentication, Guid timeEntrySearchId);

        [OperationContract]
        List<TimeEntrySearchDto> SearchTimeEntryFilters(out TpFault fault, TpAuthentication authentication, TimeEntryFilterSearchDto searchFilterCriteria);

        /// <summary>
        /// Returns the fault directly instead of through an out parameter, as BatchFilterUpdate
        /// does, which takes private and public filters as two separate lists.
        /// </summary>
        [OperationContract]
        TpFault DeleteTimeEntryFilter(TpAuthentication authentication, Guid filterId);

        [OperationContract]
        TimeEntrySearchDto UpdateTimeEntryFilter(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto filter);

        [OperationContract]
        TpFault BatchFilterUpdate(TpAuthentication authentication, List<TimeEntrySearchDto> privateFilters, List<TimeEntrySearchDto> publicFilters);

        /// <summary>
        /// Overtime limits and overtime/leave conversions apply to a list of users, and each
        /// matching delete operation picks entries by users and date only.
        /// </summary>
        [OperationContract]
        void SetOvertimeLimit(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, SetOvertimeLimitDto overtimeLimitDto);

        [OperationContract]
        void DeleteOvertimeLimitEntry(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, DateTime date);

        [OperationContract]
        void ConvertOvertimeAndLeave(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, ConvertOvertimeAndLeaveDto overtimeAndLeaveDto);

        [OperationContract]
        void DeleteConvertOvertimeAndLeaveEntry(out TpFault fault, TpAuthentication authentication, List<Guid> userIds, DateTime date);

        [OperationContract]
        TimeEntryDto CreateNewTimeEntry(out TpFault fault, TpAuthentication authentication, DateTime date);

        [OperationContract]
        TimeEntryDto CreateBreakTimeDummy(out TpFault fault, TpAuthentication authentication, DateTime startBreak, DateTime endBreak);

        [OperationContract]
        double GetDefaultBreakForIdentity(out TpFault fault, TpAuthentication authentication, DateTime date);

        /// <summary>
        /// Takes the same TimeEntrySearchDto that the filter operations store.
        /// </summary>
        [OperationContract]
        List<TimeEntryDto> SearchTimeEntries(out TpFault fault, TpAuthentication authentication, TimeEntrySearchDto searchDto);

        /// <summary>
        /// Deletes by entry ids here; the next two operations delete by a date range for given
        /// users, or at given dates without any user list.
        /// </summary>
        [OperationContract]
        void DeleteTimeEntries(out TpFault fault, TpAuthentication authentication, Guid[] timeEntryIds);

        [OperationContract]
        void DeleteTimeEntriesInRange(out TpFault fault, TpAuthentication authentication, DateTime startDate, DateTime endDate, Guid[] userIds);

        [OperationContract]
        void DeleteTimeEntriesAtDates(out TpFault fault, TpAuthentication authentication, DateTime[] dates);
    }
}
