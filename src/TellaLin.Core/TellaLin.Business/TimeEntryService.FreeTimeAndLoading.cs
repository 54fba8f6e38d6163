/*
 * Works out where a user's next time entry can start, and loads, enriches and deletes time
 * entries. The free-time lookups read a day's entries through SearchTimeEntries and the workday
 * model from WorkModelService. They continue after the last entry's logoff time, or fall back to
 * the model's begin of work or the current user time. Loading goes through a mapper or
 * TimeEntryStorage and then EnrichEntity, which fills project, task and customer display fields.
 * Deletion removes documents, custom fields and the entry in one transaction, then recomputes the
 * user's summaries.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;

using TellaLin.Common.DataAccess;
using TellaLin.Dao.Customers;
using TellaLin.Dao.Projects;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.CustomFields;
using TellaLin.Interfaces.CustomFieldService;
using TellaLin.Interfaces.DocumentService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
	public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
	{
		/// <summary>
		/// Returns four values for the next entry on entryDate: start, end, duration in hours and
		/// remaining cutter break hours. The end stays DateTime.MinValue when the last entry is not
		/// a time-frame entry.
		/// </summary>
		private Tuple<DateTime, DateTime, double, double> GetNextFreeTimeFrame(ITellaLinConnection connection, IUser user, DateTime entryDate)
		{
			var timeFrameEntriesFilter = new TimeEntryFilter
			{
				LogonTime = entryDate.Date,
				LogoffTime = entryDate.Date,
				UserId = user.UserId,
				ShowBreaks = true,
				PreventDataPreview = true
			};

			// Only entries with positive WorkTime100 are counted. ShowBreaks keeps break entries
			// in the search result.
			var timeEntries = SearchTimeEntries(connection, timeFrameEntriesFilter).Where(e => e.WorkTime100 > 0).ToList();

			int roundPrecision = user.WatcherSettings.RoundPrecisionInMinutes;
			double durationOfAllEntries = timeEntries.Sum(de => de.WorkTime100);

			IWorkday workdayModel = WorkModelService.GetWorkDayModel(connection, user.Id, entryDate);
			double defaultCutterBreak = TimeEntryStorage.GetCutterDefaultBreak(connection, user.Id, entryDate, workdayModel.EstimatedWorkTime);
			// The target includes the default cutter break, so the free frame covers both work and
			// break time.
			double hoursToWork = workdayModel.EstimatedWorkTime + defaultCutterBreak;

			DateTime from;
			DateTime until = DateTime.MinValue;
			bool isTimeFrameEntry = true;
			double durationHours = 0.0;
			double cutterBreakHours = 0.0;

			if (workdayModel != null && workdayModel.HasToWork)
			{
				if (timeEntries.Any())
				{
					// The start is the last list entry's logoff time, placed on entryDate and
					// rounded to the user's precision in minutes.
					from = TimeHelper.Round(TimeHelper.MergeDateTime(entryDate, timeEntries[timeEntries.Count - 1].LogoffTime), roundPrecision);
					isTimeFrameEntry = timeEntries[timeEntries.Count - 1].IsTimeFrameEntry();
					cutterBreakHours = timeEntries.Sum(de => de.BreakTime100);
				}
				else
					from = TimeHelper.Round(TimeHelper.MergeDateTime(entryDate, workdayModel.BeginOfWork), roundPrecision);

				if (isTimeFrameEntry)
				{
					// Example: hoursToWork 8.5 and 6 hours already booked give until = from + 2.5h
					// and durationHours 2.5. If the booked hours reach or exceed the target, until
					// falls back to from + 1h.
					until = from.AddHours((hoursToWork - durationOfAllEntries));
					if (until <= from)
						until = from.AddHours(1.0);
					durationHours = (until - from).TotalHours;
				}
				else
					durationHours = Math.Max(TimeSpan.FromMinutes(1).TotalHours, hoursToWork - timeEntries.Sum(de => de.WorkTime100));
			}
			else
			{
				if (timeEntries.Any())
				{
					from = TimeHelper.Round(TimeHelper.MergeDateTime(entryDate, (timeEntries[timeEntries.Count - 1]).LogoffTime), roundPrecision);
					isTimeFrameEntry = timeEntries[timeEntries.Count - 1].IsTimeFrameEntry();
				}
				else
					from = TimeHelper.Round(TimeHelper.MergeDateTime(entryDate, Factory.UserService.GetCurrentUserTime(connection, connection.CurrentUserId)),
						roundPrecision);

				// On a day without work duty, the frame is a fixed one hour. cutterBreakHours
				// stays 0 here, so the full default break counts, capped at that hour.
				durationHours = 1.0;

				if (isTimeFrameEntry)
					until = from.AddHours(1.0);
			}

			// Example: default break 0.5, breaks already booked 0.25 and duration 2.5 give 0.25.
			// The result is never negative and never longer than the duration.
			double cutterBreakHoursLeft = Math.Min(durationHours, Math.Max(0.0, defaultCutterBreak - cutterBreakHours));

			return new Tuple<DateTime, DateTime, double, double>(from, until, durationHours, cutterBreakHoursLeft);
		}

		/// <summary>
		/// Starts from the date of the latest entry in baseDate's month, reading one row sorted by
		/// descending LogonTime, or from baseDate itself. An unset baseDate means today.
		/// </summary>
		public DateTime GetNextFreeWorkday(ITellaLinConnection connection, Guid userId, DateTime baseDate,
			out IWorkday workday)
		{
			if (baseDate == DateTime.MinValue)
				baseDate = DateTime.Today;

			DateTime from;
			var mfilter = new TimeEntryFilter(new OrderBy(typeof(TimeEntry), "LogonTime", Ordering.Descending))
			{
				UserId = userId,
				LogonTime = new DateTime(baseDate.Year, baseDate.Month, 1),
				LogoffTime = new DateTime(baseDate.Year, baseDate.Month, 1).AddMonths(1).AddDays(-1)
			};
			List<TimeEntry> timeEntries;
			using (var mapper = CreateMapper(connection))
				timeEntries = new ListAdapter<TimeEntry>(mapper.FlatPaging(typeof(TimeEntry), mfilter.Condition,
					mfilter.OrderBy, 1, 1)).ToList();
			TimeEntry fe = timeEntries.Count > 0 ? timeEntries[0] : null;
			DateTime defaultDate = ((fe != null) ? fe.LogonTime.Date : baseDate.Date);
			var hoursPerWeek = WorkModelService.GetWorkModelsAtDate(connection, new List<Guid> {userId}, defaultDate)
				.FirstOrDefault().CurrentWorkModel.HoursPerWeek;
			// With zero weekly hours, it steps forward one day at a time and returns the date of
			// the first day whose model has to work. It does not return a start time in this case.
			if (hoursPerWeek == 0)
			{
				do
				{
					workday = WorkModelService.GetWorkDayModel(connection, userId, defaultDate);
					if (workday.HasToWork)
						return defaultDate;
					defaultDate = defaultDate.AddDays(1);
				} while (true);
			}
			int i = 0;
			bool bFound;
			// Steps forward until a working day has a Duration100 sum below EstimatedWorkTime. It
			// returns that day's last logoff time, or the model's BeginOfWork when the day has no
			// entries.
			do
			{
				workday = WorkModelService.GetWorkDayModel(connection, userId, defaultDate);
				mfilter.LogonTime = defaultDate.Date;
				mfilter.LogoffTime = defaultDate.Date;
				mfilter.UserId = userId;
				var tEntries = SearchTimeEntries(connection, mfilter);
				from = ((tEntries.Count > 0)
					? tEntries[tEntries.Count - 1].LogoffTime
					: workday.BeginOfWork);
				var hoursEntry = tEntries.Sum(entry => entry.Duration100);
				bFound = workday.HasToWork && hoursEntry < workday.EstimatedWorkTime;
				if (!bFound)
					defaultDate = defaultDate.AddDays(1);
				// After 31 days without a match, the loop ends and returns the start computed for
				// the last day checked.
				if (!bFound && ++i == 31)
				{
					//1 month could not be found
					{
						defaultDate = TimeHelper.Today;
						bFound = true;
					}
				}
			} while (!bFound);

			return from;
		}

		/// <summary>
		/// Simpler variant: it returns only the start and hands back the workday model. Rounding
		/// applies only to the current-time fallback, and entries are not filtered by work time.
		/// </summary>
		private DateTime GetNextFreeTimeFrame(ITellaLinConnection connection, IUser user, DateTime entryDate, out IWorkday workday)
		{
			workday = WorkModelService.GetWorkDayModel(connection, user.Id, entryDate);

			var timeFrameEntriesFilter = new TimeEntryFilter
			{
				LogonTime = entryDate.Date,
				LogoffTime = entryDate.Date,
				UserId = user.UserId
			};

			var timeEntries = SearchTimeEntries(connection, timeFrameEntriesFilter);

			DateTime from;

			if (timeEntries.Count > 0)
				from = timeEntries[timeEntries.Count - 1].LogoffTime;
			else if (workday.HasToWork)
				from = workday.BeginOfWork;
			else
			{
				int roundPrecision = user.WatcherSettings.RoundPrecisionInMinutes;
				from = TimeHelper.Round(TimeHelper.MergeDateTime(entryDate, Factory.UserService.GetCurrentUserTime(connection, connection.CurrentUserId)),
					roundPrecision);
			}

			return from;
		}

		/// <summary>
		/// Returns null when no entry has this id. Otherwise the entry is enriched with display
		/// names first.
		/// </summary>
		public ITimeEntry LoadTimeEntry(ITellaLinConnection connection, Guid timeEntryId)
		{
			LogService.LogMethodInvocation(GetType(), nameof(LoadTimeEntry), timeEntryId);

			using (var mapper = CreateMapper(connection))
			{
				var te = mapper.FlatLoad(typeof(TimeEntry), timeEntryId) as TimeEntry;
				if (te != null)
					EnrichEntity(connection, te);
				return te;
			}
		}

		public List<ITimeEntry> LoadTimeEntries(ITellaLinConnection connection,
			IEnumerable<Guid> timeEntryIds)
		{
			LogService.LogMethodInvocation(GetType(), "LoadTimeEntries", timeEntryIds);

			List<ITimeEntry> timeEntries = TimeEntryStorage.LoadTimeEntriesById(connection, timeEntryIds);

            foreach (ITimeEntry timeentry in timeEntries)
			{
				EnrichEntity(connection, timeentry as Entity);
			}

			return timeEntries;
		}

		/// <summary>
		/// Each non-empty reference id triggers its own storage lookup. A referenced record that
		/// cannot be found leaves the matching fields as empty strings.
		/// </summary>
		protected override void EnrichEntity(ITellaLinConnection connection, IEntity entity)
		{
			base.EnrichEntity(connection, entity);

			var timeEntry = entity as ITimeEntry;

			if(timeEntry == null)
				return;

			if (timeEntry.ProjectId != Guid.Empty)
			{
				IProject project = ProjectStorage
					.LoadProjectsById(connection, new[] { timeEntry.ProjectId })
					.FirstOrDefault();
				timeEntry.ProjectName = project != null ? project.ProjectName : string.Empty;
			}

			if (timeEntry.TaskId != Guid.Empty)
			{
				ITask task = ProjectStorage
					.LoadTasksById(connection, new[] { timeEntry.TaskId })
					.FirstOrDefault();
				timeEntry.TaskDescription = task != null ? task.Description : string.Empty;
				timeEntry.TaskNameId = task != null ? task.TaskNameId : string.Empty;
			}

			if (timeEntry.CustomerId != Guid.Empty)
			{
				ICustomer customer = CustomerStorage
					.LoadCustomerById(connection, new[] { timeEntry.CustomerId })
					.FirstOrDefault();
				timeEntry.CustomerName = customer != null ? customer.CustomerName : string.Empty;
				timeEntry.CustomerRefNr = customer != null ? customer.CustomerRefNr : string.Empty;
			}
		}

		public void DeleteTimeEntry(ITellaLinConnection connection, Guid timeEntryId)
		{
			LogService.LogMethodInvocation(GetType(), nameof(DeleteTimeEntry), timeEntryId);

			TimeEntry timeEntry;

			using (var mapper = CreateMapper(connection))
			{
				timeEntry = (TimeEntry)mapper.FlatLoad(typeof(TimeEntry), timeEntryId);
				// An unknown id is ignored silently. A locked summary for the entry's month, or a
				// paid entry, throws before anything is deleted.
				if (timeEntry == null)
					return;

				if (SummaryService.IsSummaryLocked(connection, timeEntry.UserId, timeEntry.LogonDate.Month,
					timeEntry.LogonDate.Year))
					throw new SummaryIsLockedException(timeEntry.LogonDate);

				if (timeEntry.OriginalIsPaid)
					throw new CantChangePaidEntryException();

				// Documents, custom fields and the entry itself are deleted inside one
				// transaction, which is committed only after all three calls return.
				using (var trans = new Transaction(mapper))
				{
					DocumentService.DeleteDocuments(connection, SourceData.TimeEntry, new[] { timeEntry.Id });
					CustomFieldService.DeleteCustomFields(connection, SourceData.TimeEntry, new[] { timeEntry.Id });
					mapper.Delete(timeEntry);

					trans.Commit();
				}
			}

			// Runs after the mapper is disposed: forecast summaries are dropped and the summary of
			// the deleted entry's month is recalculated.
			SummaryService.DeleteForecastSummaries(connection, timeEntry.UserId);

			ISummary activeSummary = SummaryService.CalculateSummary(connection, timeEntry.UserId, timeEntry.LogonDate.Month, timeEntry.LogonDate.Year);
			// When that month gives no summary, the month of the user's earliest remaining entry
			// is recalculated instead. If the user has no entries left, the summary cache is
			// cleared.
			if (activeSummary == null)
			{
				DateTime? from;
				DateTime? to;
				TimeEntryStorage.GetTimeEntryRange(connection, timeEntry.UserId, out from, out to);
				if (from != null)
					SummaryService.CalculateSummary(connection, timeEntry.UserId, from.Value.Month, from.Value.Year);
				else
					SummaryServiceCache.ClearSummaryCache(connection, timeEntry.UserId);
			}
		}
	}
}
