/*
 * Copies a user's time entries to another user and date, and builds virtual entries (marked
 * IsVirtual) for the calendar: break gaps, weekend and weekday markers, missing workdays and
 * work-model previews. CopyEntries shifts the copies, runs every range, overlap, authorization and
 * maximum-working-time check, and only then saves them one by one with the current principal's
 * identity switched to the target user. The preview builders read the user from UserService, bank
 * holidays from HolidayService, day models from WorkModelService and break rules from
 * TimeEntryStorage, then keep only the days inside the requested range.
 * AdjustLogonLogoffWithDayTimeInformation turns coarse times of day into clock times using the
 * same day models.
 */
using PrilaVia.Data;
using PrilaVia.Data.Queries;
using PrilaVia.Data.Util;
using PrilaVia.Utils;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using TellaLin.Business.DataAccess;
using TellaLin.Business.DataAccess.Externals;
using TellaLin.Dao.Security;
using TellaLin.Dao.TimeEntries;
using TellaLin.Dao.Users;
using TellaLin.Enums.TimeEntries;
using TellaLin.Enums.Users;
using TellaLin.Interfaces.HolidayService;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Interfaces.WorkModelService;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Business
{
    public partial class TimeEntryService : BusinessServiceBase, ITimeEntryService
    {
        /// <summary>
        /// Moves every copy by one offset, the distance from the earliest source logon to baseDate,
        /// so the relative layout is kept: if the earliest entry is on a Monday and baseDate is the
        /// Monday a week later, every copy moves seven days.
        /// </summary>
        public void CopyEntries(ITellaLinConnection connection, Guid userId, List<ITimeEntry> entriesToCopy,DateTime baseDate)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(entriesToCopy, "Entries To Copy is null");
            // Returning here matters because Min on an empty sequence throws.
            if (entriesToCopy.Count == 0)
                return;

            // den abstand zwischen basisdatum und frühestem eintrag ermitteln
            var diff = baseDate - entriesToCopy.Min(t => t.LogonDate);

            LogService.LogMethodInvocation(GetType(), nameof(CopyEntries),  userId, entriesToCopy, baseDate);
            var timeEntrys = new List<ITimeEntry>();
            // The offset above is taken from all passed entries, but only non-virtual entries with
            // a project are copied; virtual break, weekend or preview entries are dropped here.
            foreach (var entryToCopy in entriesToCopy.Where(e => 
                !e.IsVirtual && e.IsTimeFrameEntry() && e.ProjectId != Guid.Empty))
            {
                // The copy constructor takes over the source values; only UserId is reassigned, so
                // the copy belongs to the target user.
                ITimeEntry entry = new TimeEntry(entryToCopy) {UserId = userId};
                // Both ends move by the same offset, so the span of a time-frame entry stays the
                // same.
                entry.SetLogonDate(entryToCopy.LogonDate + diff);
                entry.SetLogoffDate(entryToCopy.LogoffDate + diff);
                // The range check uses the shifted dates, since those are the ones that will be
                // saved.
                ProjectService.CheckProjectRange(connection, entry.ProjectId, entry.LogonDate, entry.LogoffDate);
                timeEntrys.Add(entry);
            }
            // Duration entries come after all time-frame entries in the list, so they are checked
            // and saved after them.
            foreach (var entryToCopy in entriesToCopy.Where(e => 
                !e.IsVirtual && e.IsDurationEntry() && e.ProjectId != Guid.Empty))
            {
                ITimeEntry entry = new TimeEntry(entryToCopy) {UserId = userId};
                entry.SetLogonDate(entryToCopy.LogonDate + diff);
                // Only the logon date is shifted; the logoff is set to DateTime.MinValue instead
                // of being moved.
                entry.SetLogoffDate(DateTime.MinValue);
                timeEntrys.Add(entry);
            }

            // If every entry was filtered out, no checks run and nothing is saved.
            if (!timeEntrys.Any())
                return;

            List<Guid> projectList = new List<Guid>();

            // Each list item is cast to the concrete TimeEntry here; that holds because both loops
            // above create only TimeEntry objects.
            foreach (TimeEntry timeEntry in timeEntrys)
            {
                List<Guid> timeProjects;
                // The project ids returned through timeProjects are collected so that their
                // authorization is checked together with the copies' own projects.
                CheckTimeEntryOverlapping(connection, timeEntry, out timeProjects);
                projectList.AddRange(timeProjects);
            }
           
            // Every check runs before the first save, so a check that fails leaves no copy saved
            // by this loop.
            ProjectService.CheckProjectAuthorization(connection, timeEntrys.Select(e => e.ProjectId).Concat(projectList).ToList());
            foreach (var projectGroup in timeEntrys.GroupBy(e => e.ProjectId))
            {
                // Working time is summed per project across all copies, so the maximum is checked
                // against the total for each project rather than entry by entry.
                ProjectService.CheckProjectMaxWorkingTime(connection, projectGroup.Key, userId, null, projectGroup.Sum(p => p.RecalcExactWorktimes()));
            }

            // Every copy carries the same userId, so the same user is loaded on each pass.
            foreach (var timeEntry in timeEntrys)
            {
                // den zielbenutzer zusätzlich setzen, damit die ermittlung der einstellung des zielbenutzers erfolgt
                var user = UserService.LoadUser(connection, timeEntry.UserId);

                // The identity of the current principal is switched to the target user, so that
                // SaveTimeEntry reads that user's settings. The identity is put back after each
                // save.
                var principal = Thread.CurrentPrincipal as TellaLinPrincipal;
                // The original identity is kept to be put back in the finally block.
                var originalIdentity = principal?.Identity;
                if (principal != null)
                    principal.Identity = new TellaLinIdentity(user);

                TimeEntrySaveResult result;
                try
                {
                    // The save result is not read; the finally block restores the identity even
                    // when SaveTimeEntry throws.
                    SaveTimeEntry(connection, timeEntry, out result);
                }
                finally
                {
                    if (principal != null)
                        principal.Identity = originalIdentity;
                }
            }    
        }

        /// <summary>
        /// Holt den erste logon Zeitpunkt der übergebenen TimeEntries pro benutzer
        /// der returnwert gibt auch den UserId zurück
        /// </summary>
        ///
        /// <param name="connection">des Datenbankzugriffes</param>
        /// <param name="timeEntryIds">Liste der abzurufenden Zeiten</param>
        /// 
        /// <returns>Eine Liste für die übergebenen TimeEntries mit der kleinesten logonTime</returns>
        public List<ITimeEntryRangeProjection> GetFirstLogonTimePerUser(ITellaLinConnection connection, List<Guid> timeEntryIds)
        {
            IsNotNull(connection, "ITellaLinConnection is null");
            IsNotNull(timeEntryIds, "TimeEntryIds is null");

            LogService.LogMethodInvocation(GetType(), nameof(GetFirstLogonTimePerUser), timeEntryIds);
            var result = new List<ITimeEntryRangeProjection>();

            // An empty id list returns an empty result without opening a mapper or querying.
            if (timeEntryIds.Count == 0)
                return result;

            using (ObjectMapper objectMapper = CreateMapper(connection))
            {
                // Selects the projection type filtered by an IN condition on TimeEntry.Id; the
                // rows are copied into a new list before the mapper is disposed at the end of the
                // using block.
                result = new List<ITimeEntryRangeProjection>(new ListAdapter<ITimeEntryRangeProjection>(objectMapper.FlatSelect(
                    typeof(TimeEntryRangeProjection), new InCondition(typeof(TimeEntry), nameof(TimeEntry.Id), timeEntryIds))));
                return result;
            }
        }

        /// <summary>
        /// Builds an unsaved break entry spanning the gap from the end of nearestEntry to the start
        /// of timeEntry, with no project and the booking date of nearestEntry.
        /// </summary>
        public ITimeEntry CreateBreakTimeDummy(ITimeEntryBase nearestEntry, ITimeEntryBase timeEntry)
        {
            var virtualEntry = new TimeEntry
            {
                TextColor = Color.DeepSkyBlue.ToArgb(),
                BackgroundColor = Color.White.ToArgb(),
                ProjectId = Guid.Empty,
                ProjectName = @"{{de:Pause}{en:Break}}".Translate(),
                IsVirtual = true,
                LogonTime = nearestEntry.LogoffTime, // incorrect time entries if DateTime is Localized
                LogoffTime = timeEntry.LogonTime, // incorrect time entries if DateTime is Localized
                UserId = timeEntry.UserId,
                Usage = TimeEntryType.Project,
                Description = string.Empty,
                BookingDate = nearestEntry.BookingDate
            };

            // The whole span of the dummy is a break, so its break time and its duration are the
            // same rounded hour count.
            virtualEntry.BreakTime100 = virtualEntry.DurationTimeSpan.TotalHoursRounded();
            virtualEntry.Duration100 = virtualEntry.BreakTime100;
            return virtualEntry;
        }

        /// <summary>
        /// Creates one virtual all-day entry per Saturday and Sunday; the loop starts at midnight
        /// of startRange and compares against endRange, so the date of endRange is always included.
        /// </summary>
        protected internal List<ITimeEntry> SearchWeekends(DateTime startRange, DateTime endRange, Guid userId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SearchWeekends), startRange, "-", endRange);

            var virtualEntries = new List<ITimeEntry>();
            for (var day = startRange.Date; day <= endRange; day = day.AddDays(1))
            {
                // Weekdays are skipped; the weekday name in Description is formatted with the
                // current culture.
                if (day.Date.DayOfWeek != DayOfWeek.Saturday
                    && day.Date.DayOfWeek != DayOfWeek.Sunday)
                    continue;

                var entry = new TimeEntry
                {
                    Id = Guid.NewGuid(),
                    LogoffTime = day.Date.Date,
                    LogonTime = day.Date.Date,
                    Usage = TimeEntryType.Weekend,
                    Description = day.Date.ToString("dddd"), // Projektbezeichnung
                    DurationAsDay = 1,
                    IsVirtual = true,
                    TextColor = Color.DimGray.ToArgb(),
                    BackgroundColor = Color.White.ToArgb(),
                    UserId = userId
                };
                virtualEntries.Add(entry);
            }

            return virtualEntries;
        }

        /// <summary>
        /// Creates a virtual MissingWork entry for each day the employed user has to work; an
        /// unknown or not-employed user gets an empty list.
        /// </summary>
        private List<ITimeEntry> SearchMissingWorkdays(ITellaLinConnection connection, Guid userId, DateTime startRange, DateTime endRange)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SearchMissingWorkdays), startRange, "-", endRange);

            // fehlende Tage, wo noch nicht gebucht wurde nur anzeigen
            // wenn der User für diese Zeiträume "aktiv" ist
            // also z.B. nicht vor und nach einem Projekteinsatz, oder während unaktiv ist
            // ==>steht im user in der Employee-Tabelle
            var user = UserService.LoadUser(connection, userId);
            if (user == null || !user.Employed)
                return new List<ITimeEntry>();

            var holidays = HolidayService.GetBankHolidays(connection, userId, startRange, endRange);
            // Day models are loaded for whole months around the range and then narrowed to
            // startRange through endRange; days with no work time or with a bank holiday whose
            // LogonDate equals the model date are dropped. A model starting at 8:00 with 8
            // estimated hours yields 8:00 to 16:00, and a FractionOfDay of 2 gives DurationAsDay
            // 0.5.
            return WorkModelService.GetWorkDayModels(connection, userId, startRange.FirstDateInMonth(), endRange.LastDateInMonth())
                .Where(model => model.Value.HasToWork &&
                                model.Value.WorkTime > 0 &&
                                model.Key >= startRange && model.Key <= endRange &&
                                holidays.All(h => h.LogonDate != model.Key))
                .Select(model => new TimeEntry
                {
                    Id = Guid.NewGuid(),
                    LogonTime = model.Key.MergeDateTime(model.Value.BeginOfWork),
                    LogoffTime = model.Key.MergeDateTime(model.Value.BeginOfWork.AddHours(model.Value.EstimatedWorkTime)),
                    BreakTime100 = 0, // Break is not included in time span
                    Usage = TimeEntryType.MissingWork,
                    UserId = userId,
                    Description = model.Key.ToString("dddd"),
                    DurationAsDay = 1.0 / model.Value.FractionOfDay,
                    IsVirtual = true,
                    TextColor = Color.White.ToArgb(),
                    BackgroundColor = 9544506
                })
                .Cast<ITimeEntry>()
                .ToList();
        }

        /// <summary>
        /// Creates a virtual preview entry for each working day in the range, carrying the model's
        /// estimated hours plus the first matching break rule.
        /// </summary>
        private List<ITimeEntry> CreateDataPreview(ITellaLinConnection connection, Guid userId, DateTime startRange, DateTime endRange)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SearchMissingWorkdays), startRange, "-", endRange);

            // fehlende Tage, wo noch nicht gebucht wurde nur anzeigen
            // wenn der User für diese Zeiträume "aktiv" ist
            // also z.B. nicht vor und nach einem Projekteinsatz, oder während unaktiv ist
            // ==>steht im user in der Employee-Tabelle
            var user = UserService.LoadUser(connection, userId);
            // A null user counts as not employed through the null fallback; Support accounts also
            // get no preview.
            if (!(user?.Employed ?? false) || user?.UserAccountType == UserAccountType.Support)
                return new List<ITimeEntry>();

            var holidays = HolidayService.GetBankHolidays(connection, userId, startRange, endRange);
            // Only holidays of exactly one day or half a day are used: full ones drop the day,
            // half ones halve it, and any other length is ignored.
            var fullHolidays = holidays.Where(h => h.DurationAsDay == 1);
            var halfHolidays = holidays.Where(h => h.DurationAsDay == 0.5);
            var definedBreaks = TimeEntryStorage.GetAllCutterBreaks(connection, userId);
            return WorkModelService.GetWorkDayModels(connection, userId, startRange.FirstDateInMonth(), endRange.LastDateInMonth())
                .Where(model => model.Value.HasToWork &&
                                model.Key >= startRange && model.Key <= endRange &&
                                fullHolidays.All(h => h.LogonDate != model.Key))
                .Select(model =>
                {
                    // The first break rule valid for the day's model wins; with no matching rule
                    // the break is 0.
                    var breakTime = 
                        definedBreaks.FirstOrDefault(m => m.IsValidFor(model.Value))?.MustHaveBreakTime ?? 0;
                       
                    // The preview is a duration entry with midnight logon, no logoff and
                    // Duration100 equal to work plus break: 8 estimated hours and a 0.5 break give
                    // 8.5.
                    var svd = new TimeEntry
                    {
                        Id = Guid.NewGuid(),
                        LogonTime = model.Key.Date,
                        LogoffTime = DateTime.MinValue,
                        Usage = TimeEntryType.Project,
                        ProjectId = Guid.Empty,
                        ProjectName = @"{{de:Vorschau}{en:Preview}}".Translate(),
                        UserId = userId,
                        DurationAsDay = 1.0 / model.Value.FractionOfDay,
                        WorkTime100 = model.Value.EstimatedWorkTime,
                        UnfactoredWorktime100 = model.Value.EstimatedWorkTime,
                        BudgetWorktime100 = model.Value.EstimatedWorkTime,
                        BreakTime100 = breakTime,
                        Duration100 = model.Value.EstimatedWorkTime + breakTime,
                        IsVirtual = true,
                        TextColor = Color.CornflowerBlue.ToArgb(),
                        BackgroundColor = Color.White.ToArgb(),
                        WorktimeFactor = 1,
                        BudgetFactor = 1
                    };
                    // On a half holiday DurationAsDay drops by 0.5, and the work values are
                    // halved.
                    if (halfHolidays.Any(h => h.LogonDate.Date == model.Key.Date))
                    {
                        svd.DurationAsDay -= 0.5;
                        // A model already worth half a day (FractionOfDay 2) reaches exactly 0
                        // here; the null is filtered out after the Select, so no preview appears
                        // for that day.
                        if (svd.DurationAsDay == 0) svd = null;
                        else
                        {
                            svd.WorkTime100 /= 2;
                            svd.UnfactoredWorktime100 /= 2;
                            svd.BudgetWorktime100 /= 2;
                            svd.Duration100 /= 2;
                            svd.BreakTime100 = 0; // Break is not included in time span
                            // The logoff is set from midnight plus the halved work time: 8
                            // estimated hours give 4, so the logoff is 04:00 before Round(1) is
                            // applied.
                            svd.LogoffTime = svd.LogonTime.AddHours(svd.WorkTime100).Round(1);
                        }
                    }
                    return svd;
                })
                .Where(te => te != null)
                .Cast<ITimeEntry>()
                .ToList();
        }

        /// <summary>
        /// Creates one virtual all-day entry of type Unknown for each Monday through Friday, with
        /// the same inclusive range handling as SearchWeekends.
        /// </summary>
        private List<ITimeEntry> SearchWeekdays(DateTime startRange, DateTime endRange, Guid userId)
        {
            LogService.LogMethodInvocation(GetType(), nameof(SearchWeekdays), startRange, "-", endRange);
            var result = new List<ITimeEntry>();
            for (var day = startRange.Date; day <= endRange; day = day.AddDays(1))
            {
                if (day.Date.DayOfWeek != DayOfWeek.Monday
                    && day.Date.DayOfWeek != DayOfWeek.Tuesday
                    && day.Date.DayOfWeek != DayOfWeek.Wednesday
                    && day.Date.DayOfWeek != DayOfWeek.Thursday
                    && day.Date.DayOfWeek != DayOfWeek.Friday)
                    continue;

                var entry = new TimeEntry
                {
                    Id = Guid.NewGuid(),
                    LogoffTime = day.Date.Date,
                    LogonTime = day.Date.Date,
                    Usage = TimeEntryType.Unknown,
                    Description = day.Date.ToString("dddd"), // Projektbezeichnung
                    DurationAsDay = 1,
                    IsVirtual = true,
                    TextColor = 9544506,
                    BackgroundColor = Color.White.ToArgb(),
                    UserId = userId
                };
                result.Add(entry);
            }

            return result;
        }

        /// <summary>
        /// Setzt Anfangs- und Endzeit eines Eintrags anhand der Tageszeit-Angaben
        /// und der Arbeitszeitmodelle der betroffenen Tage.
        /// Die Pausenzeit des Eintrags wird dabei zurückgesetzt.
        /// </summary>
        /// <param name="connection"> um auf die Datenbank zuzugreifen</param>
        /// <param name="entry">der anzupassende Eintrag</param>
        /// <param name="logonTime">Tageszeit des Beginns</param>
        /// <param name="logoffTime">Tageszeit des Endes</param>
        /// <returns>der angepasste Eintrag</returns>
        public ITimeEntry AdjustLogonLogoffWithDayTimeInformation(ITellaLinConnection connection, ITimeEntry entry, TimeOfDay logonTime, TimeOfDay logoffTime)
        {
            // Modell des LogOn Tages holen.
            var logonModel = Factory.WorkModelService.GetWorkDayModel(connection, entry.UserId, entry.LogonDate);
            // The logoff day may differ from the logon day, so its model is loaded separately.
            var logoffModel = Factory.WorkModelService.GetWorkDayModel(connection, entry.UserId, entry.LogoffDate);
            // The break is cleared first; times of day not handled by either switch leave the
            // corresponding time unchanged.
            entry.BreakTime100 = 0;
            switch (logonTime)
            {
                case TimeOfDay.Morning:
                    // The start of work comes from the model of the logon day, as do the
                    // estimated hours in the Midday case.
                    entry.LogonTime = entry.LogonDate.MergeDateTime(logonModel.BeginOfWork);
                    break;
                // Midday starts after half the estimated hours plus the default break: start 8:00,
                // 8 hours and a 0.5 break give 12:30.
                case TimeOfDay.Midday:
                    var awayShiftBreak = TimeEntryStorage.GetCutterDefaultBreak(connection, entry.UserId, entry.LogonDate, logonModel.WorkTime);
                    entry.LogonTime = entry.LogonDate.MergeDateTime(logonModel.BeginOfWork.AddHours(logonModel.EstimatedWorkTime/2 + awayShiftBreak));
                    break;
            }

            
            switch (logoffTime)
            {
                case TimeOfDay.Midday:
                    // Midday end adds half the estimated hours and no break: start 8:00 and 8
                    // hours give 12:00.
                    entry.LogoffTime = entry.LogoffDate.MergeDateTime(logoffModel.BeginOfWork.AddHours(logoffModel.EstimatedWorkTime / 2));
                    break;
                case TimeOfDay.Late:
                    var awayShiftBreak = TimeEntryStorage.GetCutterDefaultBreak(connection, entry.UserId, entry.LogoffDate, logoffModel.WorkTime);
                    // && binds tighter than ||, so a break is added for work-time entries, or for
                    // a Midday start that ends Late on the same day.
                    var hasBreak = entry.IsWorkTime || logonTime == TimeOfDay.Midday && entry.LogonDate == entry.LogoffDate;
                    // Late end is start plus the estimated hours, plus the default break when
                    // hasBreak: 8:00 and 8 hours give 16:00, or 16:30 with a 0.5 break.
                    entry.LogoffTime = entry.LogoffDate.MergeDateTime(logoffModel.BeginOfWork.AddHours(logoffModel.EstimatedWorkTime + (hasBreak ? awayShiftBreak : 0)));
                    break;
            }

            return entry;
        }

        /// <summary>
        /// Passes the arguments straight to TimeEntryStorage and returns its result unchanged.
        /// </summary>
        public List<Guid> FilterToUserWithData(ITellaLinConnection connection, List<Guid> userIds, DateTime? startDate, DateTime? endDate)
        {
            return TimeEntryStorage.FilterToUserWithData(connection, userIds, startDate, endDate);
        }
    } 
}
