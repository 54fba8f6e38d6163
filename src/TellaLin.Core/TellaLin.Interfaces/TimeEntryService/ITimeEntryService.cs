/*
 * Contract for time entries: saving single entries, series and copies; loading, searching and
 * deleting them; validating them and checking overlaps; marking and approving them; reassigning
 * them to projects, tasks or customers; and importing rows. Save methods return a list of entries
 * and report a TimeEntrySaveResult through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using PrilaVia.Model.PublicHolidays;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Dao.CustomFields;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Security;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.TimeEntries.Mappings;
using TellaLin.Dao.Users;
using TellaLin.Enums.Core;
using TellaLin.Enums.CustomFields;
using TellaLin.Enums.Projects;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces;
using TellaLin.Interfaces.ConfigurationProvider;
using TellaLin.Interfaces.Core;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.CustomerService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Interfaces.TimeEntryService
{
    public interface ITimeEntryService : ITellaLinService
    {
        /// <summary>
        /// Returns a List&lt;ITimeEntry&gt; for one input entry; the overload below adds
        /// calculateSummary.
        /// </summary>
        List<ITimeEntry> SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, out TimeEntrySaveResult result);
        List<ITimeEntry> SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry, bool calculateSummary, out TimeEntrySaveResult result);
        /// <summary>
        /// ignoreBookingRestrictions defaults to false here and in SaveTimeEntryCopies.
        /// </summary>
        List<ITimeEntry> SaveTimeEntrySeries(ITellaLinConnection connection, ITimeEntrySeries timeEntry, out TimeEntrySaveResult result, bool ignoreBookingRestrictions = false);
        /// <summary>
        /// CreateNewTimeEntry and CreateNewTimeEntryWithGivenDate both take a user Guid and a
        /// DateTime.
        /// </summary>
        ITimeEntry CreateNewTimeEntry(ITellaLinConnection connection, Guid userId, DateTime baseDate);
        ITimeEntry LoadTimeEntry(ITellaLinConnection connection, Guid timeEntryId);
        void DeleteTimeEntry(ITellaLinConnection connection, Guid timeEntryId);
        List<ITimeEntry> SearchTimeEntries(ITellaLinConnection connection, ITimeEntryFilter filterCriteria);
        /// <summary>
        /// Three overloads: by filter, by user id list, and for one user with nullable first and
        /// last dates passed out.
        /// </summary>
        List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, ITimeEntryFilter filterCriteria);
        List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, List<Guid> userIds);
        void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry);
        /// <summary>
        /// Deletes by a list of ids; the overload below works from an IUserDelete profile.
        /// </summary>
        void DeleteTimeEntries(ITellaLinConnection connection, List<Guid> items);
        void DeleteTimeEntries(ITellaLinConnection connection, IUserDelete userProfile);
        /// <summary>
        /// timeEntrySeries must be given, while isDurationEntry defaults to false.
        /// </summary>
        void ValidateTimeEntry(ITellaLinConnection connection, ITimeEntryEssentials timeEntryToValidate, bool timeEntrySeries, bool isDurationEntry = false);
        /// <summary>
        /// Returns a bool and also passes out the ids of the underlying projects.
        /// </summary>
        bool CheckTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping, out List<Guid> underlyingProjectIds);
        /// <summary>
        /// UnmarkTimeEntries takes the same ids and a TimeEntryMarkAs value.
        /// </summary>
        void MarkTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds, TimeEntryMarkAs mark);
        void CopyEntries(ITellaLinConnection connection, Guid userId, List<ITimeEntry> entriesToCopy, DateTime baseDate);
        List<ITimeEntryRangeProjection> GetFirstLogonTimePerUser(ITellaLinConnection connection, List<Guid> timeEntryIds);
        /// <summary>
        /// Works from two ITimeEntryBase values only, with no connection.
        /// </summary>
        ITimeEntry CreateBreakTimeDummy(ITimeEntryBase nearestEntry, ITimeEntryBase timeEntry);
        List<ITimeEntry> LoadTimeEntries(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds);
        void DeleteInnerEntries(ITellaLinConnection connection, ITimeEntry timeEntry);
        bool EnforceBreakTime(ITellaLinConnection connection, Guid userId, DateTime from, DateTime to);
        /// <summary>
        /// Takes logon and logoff as TimeOfDay values and returns an ITimeEntry.
        /// </summary>
        ITimeEntry AdjustLogonLogoffWithDayTimeInformation(ITellaLinConnection connection, ITimeEntry entry, TimeOfDay logonTime, TimeOfDay logoffTime);
        List<ITimeEntry> AssignAdditionsToTimeEntries(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds, string description);
        List<ITimeEntry> AssignTimeEntriesProject(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds, Guid projectId, Guid taskId);
        List<ITimeEntry> AssignTimeEntriesToCustomer(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds, Guid customerId);
        /// <summary>
        /// Both approval methods take a TimesApproval state, and declineReason is optional.
        /// </summary>
        void AttendanceTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds, TimesApproval state, string declineReason = "");
        void ProjectTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds, TimesApproval state, string declineReason = "");
        /// <summary>
        /// Returns the entries and passes the projects and customers from the rows out separately;
        /// the two Enhance methods below take the same ImportRow list with an ImportMode.
        /// </summary>
        List<ITimeEntry> ConvertToTimeEntries(ITellaLinConnection connection, Guid userId, List<ImportRow> rows, out List<IProject> projects, out List<ICustomer> customers);
        void EnhanceImportWithCustomers(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows);
        void EnhanceImportWithProjectsAndTasks(ITellaLinConnection connection, Guid userId, ImportMode importMode, List<ImportRow> rows);
        ITimeEntry CreateNewTimeEntryWithGivenDate(ITellaLinConnection connection, Guid userId, DateTime date);
        /// <summary>
        /// startDate and endDate are nullable.
        /// </summary>
        List<Guid> FilterToUserWithData(ITellaLinConnection connection, List<Guid> userIds, DateTime? startDate, DateTime? endDate);
        double GetDefaultBreakForIdentity(ITellaLinConnection connection, Guid userId, DateTime date);
        /// <summary>
        /// isDurationEntry and isWholeDayEntry must be given; Weekdays selects the days for the
        /// copies.
        /// </summary>
        List<ITimeEntry> SaveTimeEntryCopies(ITellaLinConnection connection, ITimeEntry timeEntry, Weekdays weekdays, out TimeEntrySaveResult result, bool isDurationEntry, bool isWholeDayEntry, bool ignoreBookingRestrictions = false);
        void UnmarkTimeEntries(ITellaLinConnection connection, List<Guid> timeEntryIds, TimeEntryMarkAs unmark);
        /// <summary>
        /// Returns the date and passes the matching IWorkday out.
        /// </summary>
        DateTime GetNextFreeWorkday(ITellaLinConnection connection, Guid userId, DateTime baseDate, out IWorkday workday);
    }
}
