/*
 * Reads, filters, deletes and saves time entries, and loads dynamic break rules, over an
 * ITellaLinConnection, using either LINQ queries through LinqProvider or mapper calls with
 * condition trees and raw SQL. Search methods first copy the caller's filter, then may store long
 * ID lists as temporary join groups that the filter's conditions point at. They remove those
 * groups in a finally block so none is left behind if the query throws. Overlap checks share one
 * condition builder, which the check and delete methods extend with exclusions of their own. The
 * break lookups share a static flag that disables them for the whole process after the first
 * failed query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Internal;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.Registry;
using TellaLin.Business.DataAccess.Externals;
using TellaLin.Business.DatabaseHelper;
using TellaLin.Business.Resources;
using TellaLin.Common.DataAccess;
using TellaLin.Dao.Core;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.Settings;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.TimeEntries.Mappings;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business.DataAccess
{
	/// <summary>
	/// Registered as a singleton through InitBinding, so one instance serves every caller. The only
	/// instance state is the static isCutterInstalled flag.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class TimeEntryStorage : TellaLinDataAccessBase, ITimeEntryStorage
	{
		private const string GLOBAL_PROJECT_APPROVAL = "GLOBAL_PROJECT_APPROVAL";
		private const string GLOBAL_ATTENDANCE_APPROVAL = "GLOBAL_ATTENDANCE_APPROVAL";
		private const string NATIVE_DELETE_TIME_ENTRIES_ALL = @"DELETE FROM TP_ENTRIES WHERE [USER]=@p01";
		/// <summary>
		/// Custom field rows are found only by joining to their parent entry. They must therefore
		/// be deleted while the parent TP_ENTRIES rows still exist.
		/// </summary>
		private const string NATIVE_DELETE_CUSTOM_FIELDS_ALL = @"DELETE cf FROM TP_ENTRIES_CF cf 
         INNER JOIN TP_ENTRIES e on e.ID = CF.PARENT_ID
		 WHERE e.[USER]=@p01";
		private const string NATIVE_DELETE_DOC_ENTRIES_ALL = @"DELETE doc FROM TP_ENTRIES_DOC doc 
         INNER JOIN TP_ENTRIES e on e.id = doc.PARENT_ID
		 WHERE e.[USER]=@p01";
		private const string NATIVE_DELETE_TIME_ENTRIES_UNTIL = @"DELETE FROM TP_ENTRIES WHERE [USER]=@p01 AND [LOGON]<@p02";
		private const string NATIVE_DELETE_CUSTOM_FIELDS_UNTIL = @"DELETE cf FROM TP_ENTRIES_CF cf 
         INNER JOIN TP_ENTRIES e on e.ID = CF.PARENT_ID
		 WHERE e.[USER]=@p01 and e.LOGON<@p02";
		private const string NATIVE_DELETE_DOC_ENTRIES_UNTIL = @"DELETE doc FROM TP_ENTRIES_DOC doc 
         INNER JOIN TP_ENTRIES e on e.id = doc.PARENT_ID
		 WHERE e.[USER]=@p01 and e.LOGON<@p02";

		private const string GET_CUTTER_BREAK = @" SELECT TOP 1 DB.BREAKTIME, DB.ID FROM TP_ANWENDER A
 INNER JOIN CU_USERMODELRELATION UMR ON A.ID = UMR.[USER_ID]
 INNER JOIN CU_DYNAMICBREAKS DB ON UMR.MODEL_ID = DB.MODEL_ID

 WHERE DB.WORKINGTIME < @p01						-- PLANED WORKING TIME
 AND A.ID = @p02	                                -- USER ID
 AND DB.WEEKDAYS & @p03 = @p04						-- WEEKDAY ENUM

 ORDER BY WORKINGTIME DESC";

		/// <summary>
		/// Returns every break rule of the user's models, with its weekday mask and threshold,
		/// ordered from the largest threshold down.
		/// </summary>
		private const string GET_ALL_CUTTER_BREAK = @" SELECT DB.BREAKTIME, DB.WEEKDAYS, DB.WORKINGTIME, DB.ID FROM TP_ANWENDER A
 INNER JOIN CU_USERMODELRELATION UMR ON A.ID = UMR.[USER_ID]
 INNER JOIN CU_DYNAMICBREAKS DB ON UMR.MODEL_ID = DB.MODEL_ID

 WHERE A.ID = @p01	                                -- USER ID

 ORDER BY WORKINGTIME DESC";

		private const string GET_TE_USERS_RANGE = @"SELECT E.[USER] FROM TP_ENTRIES E 
INNER JOIN TP_JOINED J ON J.ID = E.[USER] AND J.[GROUP] = @p01
WHERE E.[LOGON] >= @p02 AND E.[LOGON] <= @p03
GROUP BY E.[USER]";

		public static Guid SystemControlProjectId = new Guid("7C8EF608-7739-48AF-ABE7-BFE061F36D63");
		#region D8
		/// <summary>
		/// Mapper.TryRegister acts as a run-once guard, so a repeat call leaves the existing
		/// binding alone. The Get right after binding creates the singleton at once rather than on
		/// first use.
		/// </summary>
		public static void InitBinding()
		{
			if (!Mapper.TryRegister(typeof(TimeEntryStorage).FullName))
				return;

			IoC.Kernel.Bind<ITimeEntryStorage>().To<TimeEntryStorage>().InSingletonScope();
			IoC.Kernel.Get<ITimeEntryStorage>();
		}

		public TimeEntryStorage(ITechLogService logService) : base(logService) { }
		#endregion

		/// <summary>
		/// Three states: null means no break query has run yet, true means the last one succeeded,
		/// and false means one failed. False makes both break methods return empty results for the
		/// rest of the process, because nothing resets it.
		/// </summary>
		private static bool? isCutterInstalled = null;

		public List<ITimeEntry> LoadTimeEntriesById(ITellaLinConnection connection, IEnumerable<Guid> timeEntryIds)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			// An empty or null ID list returns an empty list without opening a query.
			if (timeEntryIds == null || !timeEntryIds.Any())
				return new List<ITimeEntry>();

			// Turns the IDs into a List only when needed, so the Contains inside the query
			// expression works on one materialized list.
			var timeEntryIdsList = timeEntryIds as List<Guid> ?? timeEntryIds.ToList();

			using (var tellaLin = new LinqProvider(connection))
			{
				// The first ToList runs the query. The cast to ITimeEntry then happens in memory.
				return tellaLin.TimeEntries.Where(te => timeEntryIdsList.Contains(te.Id)).ToList().Cast<ITimeEntry>().ToList();
			}
		}

		public void GetTimeEntryRange(ITellaLinConnection connection, Guid userId, out DateTime? firstEntry, out DateTime? lastEntry)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			using (var tellaLin = new LinqProvider(connection))
			{
				// Both out values stay null when the view has no row for this user.
				var entity = tellaLin.UserLogonViews.FirstOrDefault(l => l.Id == userId);
				firstEntry = entity?.FirstEntry;
				lastEntry = entity?.LastEntry;
			}
		}

		public void DeleteTimeEntries(ITellaLinConnection connection, Guid userId, DateTime? deleteUntil)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			// All three deletes share one transaction, so either all of them are committed or none
			// is.
			using (var mapper = CreateMapper(connection))
			using (var transaction = new Transaction(mapper))
			{
				var persister = (ITpDatabase)mapper.Persister;

				// A null deleteUntil removes the user's whole history. Otherwise only entries
				// logged on before that moment are removed.
				if (deleteUntil != null)
				{
					var param = new object[] { userId, deleteUntil.Value };

					// Order matters: custom fields, then documents, then entries. Both child
					// deletes join on TP_ENTRIES to find their rows, and that join finds nothing
					// once the entries are gone.
					var stmt = persister.PrepareSql(NATIVE_DELETE_CUSTOM_FIELDS_UNTIL);
					persister.ExecuteWithParameter(stmt, param);

					stmt = persister.PrepareSql(NATIVE_DELETE_DOC_ENTRIES_UNTIL);
					persister.ExecuteWithParameter(stmt, param);

					stmt = persister.PrepareSql(NATIVE_DELETE_TIME_ENTRIES_UNTIL);
					persister.ExecuteWithParameter(stmt, param);
				}
				else
				{
					var param = new object[] { userId };

					var stmt = persister.PrepareSql(NATIVE_DELETE_CUSTOM_FIELDS_ALL);
					persister.ExecuteWithParameter(stmt, param);

					stmt = persister.PrepareSql(NATIVE_DELETE_DOC_ENTRIES_ALL);
					persister.ExecuteWithParameter(stmt, param);

					stmt = persister.PrepareSql(NATIVE_DELETE_TIME_ENTRIES_ALL);
					persister.ExecuteWithParameter(stmt, param);
				}

				transaction.Commit();
			}
		}

		public List<ITimeEntry> GetTimeEntriesAtDate(ITellaLinConnection connection, Guid userId, DateTime date, Guid projectId, Guid taskId)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			using (var tellaLin = new LinqProvider(connection))
			{
				// Only the calendar date counts. An entry at 23:59 on the given day matches, and
				// one at 00:00 the next day does not.
				var query = tellaLin.TimeEntries.Where(e => e.LogonTime.Date == date.Date);
				// Guid.Empty for user, project or task means no restriction on that field, so
				// passing all three empty returns every entry on that date.
				if (userId != Guid.Empty)
					query = query.Where(e => e.UserId == userId);
				if (projectId != Guid.Empty)
					query = query.Where(e => e.ProjectId == projectId);
				if (taskId != Guid.Empty)
					query = query.Where(e => e.TaskId == taskId);

				return query.ToList().Cast<ITimeEntry>().ToList();
			}
		}

		public List<ITimeEntry> SearchTimeEntries(ITellaLinConnection connection, ITimeEntryFilter filter)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			// Works on a copy, because the join conditions and approval flags set below would
			// otherwise change the caller's filter object.
			var timeEntryFilter = ObjectHelper.Clone<TimeEntryFilter, ITimeEntryFilter>(filter);

			using (var mapper = CreateMapper(connection))
			{
				// Filters that depend on approval state need both global approval switches. These
				// are read from the MONTH_END_CLOSING settings group before the filter's condition
				// is built.
				if (timeEntryFilter.TimesApprovalFilter == TimesApprovalFilter.Approved ||
				    timeEntryFilter.TimesApprovalFilter == TimesApprovalFilter.NotApproved
				    || timeEntryFilter.TimesApprovalFilter == TimesApprovalFilter.Declined
				    || timeEntryFilter.TimesApprovalFilter == TimesApprovalFilter.ProjectApproved
				    || timeEntryFilter.TimesApprovalFilter == TimesApprovalFilter.ProjectNotApproved
				    || timeEntryFilter.TimesApprovalFilter == TimesApprovalFilter.ProjectDeclined)
				{
					var a = mapper.FlatSelect(typeof (TpSetting), new AndCondition(typeof (TpSetting), nameof(TpSetting.GroupKey), "MONTH_END_CLOSING"));
					var settings = new List<TpSetting>(new ListAdapter<TpSetting>(a)).ToList();
					// First and .Value expect both settings to exist with a boolean value. A
					// missing setting makes First throw, and a null value makes .Value throw.
					timeEntryFilter.HasGlobalProjectApproval = settings.First(s => s.Parameter == GLOBAL_PROJECT_APPROVAL).BooleanValue.Value;
					timeEntryFilter.HasGlobalAttendanceApproval = settings.First(s => s.Parameter == GLOBAL_ATTENDANCE_APPROVAL).BooleanValue.Value;
				}

				// Each group ID stays Guid.Empty unless its join group is created, so the finally
				// block can always call DeleteJoinGroup for all four.
				var projectGroupId = Guid.Empty;
				var taskGroupId = Guid.Empty;
				var userGroupId = Guid.Empty;
				var customerGroupId = Guid.Empty;
				try
				{
					#region Create Article Join Groups
					// When UseJoinTable accepts the list, the IDs are stored as a join group. The
					// filter then gets a join condition on that group in place of an inline list.
					if (timeEntryFilter.FilterProjects && UseJoinTable(connection, timeEntryFilter.FilteredProjects))
					{
						timeEntryFilter.FilterProjectsCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.ProjectId), timeEntryFilter.FilteredProjects.Select(fp => fp.Id).ToList(), out projectGroupId);
					}

					if (timeEntryFilter.FilterTasks && UseJoinTable(connection, timeEntryFilter.FilteredTasks))
					{
						timeEntryFilter.FilterTasksCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.TaskId), timeEntryFilter.FilteredTasks.Select(fp => fp.Id).ToList(), out taskGroupId);
					}
					if (timeEntryFilter.FilterUsers && UseJoinTable(connection, timeEntryFilter.FilteredUsers))
					{
						timeEntryFilter.FilterUsersCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.UserId), timeEntryFilter.FilteredUsers.Select(fp => fp.Id).ToList(), out userGroupId);
					}
					if (timeEntryFilter.FilterCustomers && UseJoinTable(connection, timeEntryFilter.FilteredCustomers))
					{
						timeEntryFilter.FilterCustomersCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.CustomerId), timeEntryFilter.FilteredCustomers.Select(fp => fp.Id).ToList(), out customerGroupId);
					}
					#endregion

					var condition = timeEntryFilter.Condition;
					// FirstRow and LastRow select one page of the result in the filter's OrderBy
					// order.
					var result = mapper.FlatPaging(typeof(TimeEntry), condition, timeEntryFilter.OrderBy, timeEntryFilter.FirstRow, timeEntryFilter.LastRow);
					return new List<ITimeEntry>(new ListAdapter<ITimeEntry>(result));
				}
				finally
				{
					// Runs even when the query throws, so temporary join groups do not build up in
					// the database.
					DeleteJoinGroup(connection, projectGroupId);
					DeleteJoinGroup(connection, taskGroupId);
					DeleteJoinGroup(connection, userGroupId);
					DeleteJoinGroup(connection, customerGroupId);
				}
			}
		}

		/// <summary>
		/// Builds the join groups in the same way as SearchTimeEntries, but returns range
		/// projections without paging or approval settings. The groups are created before the
		/// mapper is opened.
		/// </summary>
		public List<ITimeEntryRangeProjection> GetTimeEntryRange(ITellaLinConnection connection, ITimeEntryFilter filter)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			var timeEntryFilter = ObjectHelper.Clone<TimeEntryFilter, ITimeEntryFilter>(filter);

			var projectGroupId = Guid.Empty;
			var taskGroupId = Guid.Empty;
			var userGroupId = Guid.Empty;
			var customerGroupId = Guid.Empty;
			try
			{
				#region Create Article Join Groups
				if (timeEntryFilter.FilterProjects && UseJoinTable(connection, timeEntryFilter.FilteredProjects))
				{
					timeEntryFilter.FilterProjectsCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.ProjectId), timeEntryFilter.FilteredProjects.Select(fp => fp.Id).ToList(), out projectGroupId);
				}

				if (timeEntryFilter.FilterTasks && UseJoinTable(connection, timeEntryFilter.FilteredTasks))
				{
					timeEntryFilter.FilterTasksCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.TaskId), timeEntryFilter.FilteredTasks.Select(fp => fp.Id).ToList(), out taskGroupId);
				}
				if (timeEntryFilter.FilterUsers && UseJoinTable(connection, timeEntryFilter.FilteredUsers))
				{
					timeEntryFilter.FilterUsersCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.UserId), timeEntryFilter.FilteredUsers.Select(fp => fp.Id).ToList(), out userGroupId);
				}
				if (timeEntryFilter.FilterCustomers && UseJoinTable(connection, timeEntryFilter.FilteredCustomers))
				{
					timeEntryFilter.FilterCustomersCondition = CreateJoinCondition(connection, typeof(TimeEntry), nameof(TimeEntry.CustomerId), timeEntryFilter.FilteredCustomers.Select(fp => fp.Id).ToList(), out customerGroupId);
				}
				#endregion

				using (var mapper = CreateMapper(connection))
				{
					var condition = timeEntryFilter.Condition;

					var result = mapper.FlatSelect(typeof(TimeEntryRangeProjection), condition);
					return new List<ITimeEntryRangeProjection>(new ListAdapter<ITimeEntryRangeProjection>(result));
				}
			}
			finally
			{
				DeleteJoinGroup(connection, projectGroupId);
				DeleteJoinGroup(connection, taskGroupId);
				DeleteJoinGroup(connection, userGroupId);
				DeleteJoinGroup(connection, customerGroupId);
			}
		}

		public double GetCutterDefaultBreak(ITellaLinConnection connection, Guid userId, DateTime date, double worktime)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			// Only an earlier failure causes an early return. Null, meaning not yet tried, goes on
			// to query.
			if (isCutterInstalled == false)
				return 0;

			int weekDay;
			// Turns the day into a single bit: Sunday 1, Monday 2, doubling up to Saturday 64.
			// Example: a Wednesday gives 8, and a rule with WEEKDAYS 62 (Monday to Friday) matches
			// because 62 & 8 = 8.
			switch (date.DayOfWeek)
			{
				case DayOfWeek.Sunday: weekDay = 1;
					break;
				case DayOfWeek.Monday: weekDay = 2;
					break;
				case DayOfWeek.Tuesday: weekDay = 4;
					break;
				case DayOfWeek.Wednesday: weekDay = 8;
					break;
				case DayOfWeek.Thursday: weekDay = 16;
					break;
				case DayOfWeek.Friday: weekDay = 32;
					break;
				case DayOfWeek.Saturday: weekDay = 64;
					break;
				default: throw new ArgumentOutOfRangeException();
			}

			using (var mapper = CreateMapper(connection))
			{
				// Same value for @P03 and @P04, so the SQL test WEEKDAYS & bit = bit requires that
				// day's bit to be set.
				var values = new SortedList
				{
					{"@P01", worktime},
					{"@P02", userId},
					{"@P03", weekDay},
					{"@P04", weekDay}
				};
				try
				{
					var dynamicBreaks = mapper.SelectNative(typeof (DynamicBreakDbo), GET_CUTTER_BREAK, values);
					isCutterInstalled = true;
					// Returns the break only when exactly one row comes back, which TOP 1 limits
					// to zero or one. No matching rule gives 0.
					return dynamicBreaks.Count == 1 ? ((DynamicBreakDbo) dynamicBreaks[0]).MustHaveBreakTime : 0;
				}
				catch
				{
					isCutterInstalled = false;
					return 0;
				}
			}
		}

		public List<DynamicBreakDbo> GetAllCutterBreaks(ITellaLinConnection connection, Guid userId)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			// Shares the flag with GetCutterDefaultBreak, so a failure in either method disables
			// both.
			if (isCutterInstalled == false)
				return new List<DynamicBreakDbo>();

			using (var mapper = CreateMapper(connection))
			{
				var values = new SortedList
				{
					{"@P01", userId},
				};
				try
				{
					var dynamicBreaks = mapper.SelectNative(typeof(DynamicBreakDbo), GET_ALL_CUTTER_BREAK, values);
					isCutterInstalled = true;
					// An empty list means the user has no break rules. An earlier or current
					// failure also returns an empty list.
					return dynamicBreaks.Cast<DynamicBreakDbo>().ToList();
				}
				catch
				{
					isCutterInstalled = false;
					return new List<DynamicBreakDbo>();
				}
			}
		}

		/// <summary>
		/// Returns a ConditionList because callers add more AndConditions to it, such as ID and
		/// project exclusions.
		/// </summary>
		private static ConditionList GetOverlappingCondition(ITimeEntry entryToCheckOverlapping, Guid userId, DateTime logonTime,
		                                                     DateTime logoffTime)
		{
			// Erst einfache Überprüfung gegen Dauererfassungen
			ConditionList condition;
			// A duration entry is checked only against other duration entries (LogoffTime equal to
			// DateTime.MinValue) of the same user whose LogonTime falls within the inclusive
			// window from logonTime to logoffTime.
			if (TimeEntryHelper.IsDurationEntry(entryToCheckOverlapping))
			{
				condition = new ConditionList(ConditionOperator.AND,
				                              new AndCondition(typeof (TimeEntry), nameof(TimeEntry.UserId), userId),
				                              new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.GreaterOrEqual, logonTime),
				                              new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.LessOrEqual, logoffTime),
				                              new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogoffTime), DateTime.MinValue));
			}
			else
			{
				// For entries with a real end time, four groups compare stored LogonTime and
				// LogoffTime with the window. They cover entries inside it, entries around it, and
				// entries crossing its start or its end, each group built with
				// ConditionOperator.OR and all nested in Parenthesize.
				condition = new Parenthesize(
				                             new Parenthesize(
				                                              new Parenthesize(ConditionOperator.OR,
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.UserId), userId),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.GreaterOrEqual,
				                                                                                logonTime),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.LessOrEqual,
				                                                                                logoffTime)),
				                                              new Parenthesize(ConditionOperator.OR,
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.UserId), userId),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.Less,
				                                                                                logonTime),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.Greater,
				                                                                                logoffTime)),
				                                              new Parenthesize(ConditionOperator.OR,
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.UserId), userId),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.Less,
				                                                                                logonTime),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.Greater,
				                                                                                logonTime),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.LessOrEqual,
				                                                                                logoffTime)),
				                                              new Parenthesize(ConditionOperator.OR,
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.UserId), userId),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogoffTime), QueryOperator.Greater,
				                                                                                logoffTime),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.Less,
				                                                                                logoffTime),
				                                                               new AndCondition(typeof (TimeEntry), nameof(TimeEntry.LogonTime), QueryOperator.GreaterOrEqual,
				                                                                                logonTime))));
			}

			return condition;
		}

		public void DeleteTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping,
		                                       Action<List<Guid>> garbeCollectorForTimeEntries)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			var userId = entryToCheckOverlapping.UserId;
			var entryId = entryToCheckOverlapping.Id;
			var siblingId = entryToCheckOverlapping.SiblingId;
			var logonTime = entryToCheckOverlapping.LogonTime;
			// A duration entry has no stored end, so one is taken as LogonTime plus Duration100
			// hours. Example: 08:00 with 2.5 gives 10:30.
			var logoffTime = TimeEntryHelper.IsDurationEntry(entryToCheckOverlapping)
				                 ? entryToCheckOverlapping.LogonTime.AddHours(entryToCheckOverlapping.Duration100)
				                 : entryToCheckOverlapping.LogoffTime;

			var condition = GetOverlappingCondition(entryToCheckOverlapping, userId, logonTime, logoffTime);

			// Excludes the entry itself and its sibling, if set, so they are never counted as
			// overlapping and deleted.
			if (!entryId.Equals(Guid.Empty))
				condition.Add(new AndCondition(typeof (TimeEntry), nameof(TimeEntry.Id), QueryOperator.Unequal, entryId));
			if (!siblingId.Equals(Guid.Empty))
				condition.Add(new AndCondition(typeof (TimeEntry), nameof(TimeEntry.Id), QueryOperator.Unequal, siblingId));

			using (var mapper = CreateMapper(connection))
			using (var transaction = new Transaction(mapper))
			{
				// IDs are read before the delete, in the same transaction, so the callback
				// receives exactly the rows about to be removed.
				var underlyingTimeEntryIds = transaction.Mapper.SelectIDs(typeof (TimeEntry), condition).Cast<Guid>().ToList();
				// If the callback throws, the delete and the commit are not reached.
				garbeCollectorForTimeEntries(underlyingTimeEntryIds);
				transaction.Mapper.Delete(typeof (TimeEntry), condition);
				transaction.Commit();
			}
		}

		public ITimeEntry SaveTimeEntry(ITellaLinConnection connection, ITimeEntry timeEntry)
		{
			if (connection == null)
				throw new ArgumentNullException(nameof(connection));

			using (var tellaLin = new LinqProvider(connection))
			using (var transaction = new Transaction(tellaLin.Mapper))
			{
				// Neuer Datensatz?
				var unitEntry = timeEntry as TimeEntry;
				// A concrete TimeEntry is saved as it is. Any other ITimeEntry has its fields
				// copied onto the stored row with the same Id, or onto a new TimeEntry when no
				// such row exists.
				if (unitEntry == null)
				{
					unitEntry = tellaLin.TimeEntries.FirstOrDefault(te => te.Id == timeEntry.Id) ?? new TimeEntry();

					// Felder aktualisieren
					TimeEntryMapping.Update(unitEntry, timeEntry);
				}

				transaction.Mapper.FlatSave(unitEntry);
				transaction.Commit();
				// Returns the concrete entity that was saved, not the object passed in.
				return unitEntry;
			}
		}

		public bool CheckTimeEntryOverlapping(ITellaLinConnection connection, ITimeEntry entryToCheckOverlapping, out List<Guid> underlyingProjectIds)
		{
			var userId = entryToCheckOverlapping.UserId;
			var entryId = entryToCheckOverlapping.Id;
			var siblingId = entryToCheckOverlapping.SiblingId;
			var logonTime = entryToCheckOverlapping.LogonTime;
			var logoffTime = TimeEntryHelper.IsDurationEntry(entryToCheckOverlapping)
				                 ? entryToCheckOverlapping.LogonTime.AddHours(entryToCheckOverlapping.Duration100)
				                 : entryToCheckOverlapping.LogoffTime;
			var condition = GetOverlappingCondition(entryToCheckOverlapping, userId, logonTime, logoffTime);

			// Systemzeiten sind auch Überschneidungen wert
			if (!entryToCheckOverlapping.ProjectId.Equals(SystemControlProjectId))
				condition.Add(new AndCondition(typeof (TimeEntry), nameof(TimeEntry.ProjectId), QueryOperator.Unequal, SystemControlProjectId));

			if (!entryId.Equals(Guid.Empty))
				condition.Add(new AndCondition(typeof (TimeEntry), nameof(TimeEntry.Id), QueryOperator.Unequal, entryId));
			if (!siblingId.Equals(Guid.Empty))
				condition.Add(new AndCondition(typeof (TimeEntry), nameof(TimeEntry.Id), QueryOperator.Unequal, siblingId));

			using (var mapper = CreateMapper(connection))
			{
				// Selects the projects of the overlapping entries through a sub-select, so each
				// project ID appears once however many entries overlap.
				underlyingProjectIds =
					mapper.SelectIDs(typeof (Project),
					                 new InCondition(typeof (Project), nameof(Project.Id),
					                                 new SubSelect(typeof (TimeEntry), nameof(TimeEntry.ProjectId), condition))).Cast<Guid>().ToList();
				return underlyingProjectIds.Any();
			}
		}

		/// <summary>
		/// check which users of the given list of user IDs has at least one TE in the given period. 
		/// for the overlapping users full TE checking should be done. fo the others the overlapping check can be skipped. 
		/// </summary>
		public List<Guid> FilterToUserWithData(ITellaLinConnection connection, List<Guid> userIds, DateTime? startDate, DateTime? endDate)
		{
			if (userIds == null || userIds.Count == 0)
				return new List<Guid>();

			// A single user, or a missing or MinValue date, skips the query and returns the input
			// list itself, not a copy.
			if (userIds.Count == 1)
				return userIds;

			if (startDate == null || endDate == null || startDate == DateTime.MinValue || endDate == DateTime.MinValue)
				return userIds;

			// The user IDs go into a join group so the SQL can join on them. The finally block
			// deletes the group even when the query fails.
			var groupId = CreateJoinGroup(connection, userIds);
			try
			{
				using (var mapper = CreateMapper(connection))
				{
					var persister = (ITpDatabase)mapper.Persister;
					var returnValue = new List<Guid>();

					var command = persister.CreateCommand();
					command.CommandText = GET_TE_USERS_RANGE;

					// Parameters are bound in the order @p01 to @p03 used by GET_TE_USERS_RANGE.
					// The meta info ties each one to the column it is compared with.
					var groupIdParam = persister.CreateParameter("@p01", typeof(Guid), groupId, new PropertyMetaInfo("GROUP", typeof(Guid)));
					command.Parameters.Add(groupIdParam);

					var startDateParam = persister.CreateParameter("@p02", typeof(DateTime), startDate, new PropertyMetaInfo("LOGON", typeof(DateTime)));
					command.Parameters.Add(startDateParam);

					var endDateParam = persister.CreateParameter("@p03", typeof(DateTime), endDate, new PropertyMetaInfo("LOGON", typeof(DateTime)));
					command.Parameters.Add(endDateParam);

					var result = persister.FillTable(command);
					// No rows gives an empty list, which means no user in the group has entries in
					// the range.
					if (result != null && result.Rows != null && result.Rows.Count > 0)
						foreach (var row in result.Rows.Cast<DataRow>())
						{
							var userId = (Guid) row["USER"];
							returnValue.Add(userId);
						}

					return returnValue;
				}
			}
			finally
			{
				DeleteJoinGroup(connection, groupId);
			}

		}

		/// <summary>
		/// The entries are loaded before the transaction starts. Each one is then updated and saved
		/// inside it, so the commit covers all of them.
		/// </summary>
		public void SaveAttendanceTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds, TimesApproval state, string declineReason = "")
		{
			using (var mapper = CreateMapper(connection))
			{
				var timeEntries = new List<TimeEntry>(new ListAdapter<TimeEntry>(mapper.FlatSelect(typeof(TimeEntry), new InCondition(typeof(TimeEntry), "Id", timeEntryIds))));
				using (var transaction = new Transaction(mapper))
				{
					foreach (var timeEntry in timeEntries)
					{
						// A non-empty decline reason goes in as a new first line above the old
						// description. Example: "Meeting" with reason "wrong day" becomes the
						// localized DeclineReason text, " wrong day", a line break, then
						// "Meeting".
						if (state == TimesApproval.Declined && !String.IsNullOrEmpty(declineReason))
						{
							timeEntry.Description = String.Join(Environment.NewLine, ChangeRequestBCRes.DeclineReason + " " + declineReason, timeEntry.Description);
						}

						timeEntry.AttendanceTimesApproval = state;
						mapper.FlatSave(timeEntry);
					}
					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Same as SaveAttendanceTimeApproval, but it sets ProjectTimesApproval. The description is
		/// changed in the same way on decline.
		/// </summary>
		public void SaveProjectTimeApproval(ITellaLinConnection connection, List<Guid> timeEntryIds, TimesApproval state, string declineReason = "")
		{
			using (var mapper = CreateMapper(connection))
			{
				var timeEntries = new List<TimeEntry>(new ListAdapter<TimeEntry>(mapper.FlatSelect(typeof(TimeEntry), new InCondition(typeof(TimeEntry), "Id", timeEntryIds))));
				using (var transaction = new Transaction(mapper))
				{
					foreach (var timeEntry in timeEntries)
					{
						if (state == TimesApproval.Declined && !String.IsNullOrEmpty(declineReason))
						{
							timeEntry.Description = String.Join(Environment.NewLine, ChangeRequestBCRes.DeclineReason + " " + declineReason, timeEntry.Description);
						}

						timeEntry.ProjectTimesApproval = state;
						mapper.FlatSave(timeEntry);
					}
					transaction.Commit();
				}
			}
		}
	}
}
