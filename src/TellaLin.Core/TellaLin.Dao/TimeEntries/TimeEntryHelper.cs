/*
 * Converts and evaluates time entries: it derives durations and net work hours from logon/logoff
 * times or stored durations, formats and parses hour values in clock or decimal form, maps entry
 * types to one-letter usage codes, and keeps a comma-separated tag list. The surcharge part takes
 * the entries of one logon date and splits their work hours into night, weekend, public-holiday,
 * overtime and shift-window portions under the flags of the calculation settings.
 * CalculateSurchargedTimes drives that part by calling UpdateNightSurchargedTimes,
 * CalculateDailySurchargedOvertime and UpdateSaturdaySurchargedTimes. DecreaseTimeBySplit spreads
 * break and cut time over those portions. Results are returned, written to out parameters or set
 * on the passed entry; the class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using Newtonsoft.Json;
using TellaLin.Dao.Settings;
using TellaLin.Enums.Settings;
using TellaLin.Enums.TimeEntries;

namespace TellaLin.Dao.TimeEntries
{
    public static class TimeEntryHelper
    {
        /// <summary>
        /// Only Work entries are recalculated. Duration100 gets the unrounded hours from
        /// DurationTimeSpan, and WorkTime100 is the duration minus break and cut, floored at 0 (8.5
        /// h with 0.5 break and 1 cut gives 7). For any other usage the stored WorkTime100 is
        /// returned untouched.
        /// </summary>
        public static double RecalcExactWorktimes(this ITimeEntry entry)
        {
            if (entry.Usage == TimeEntryType.Work)
            {
                entry.Duration100 = DurationTimeSpan(entry).TotalHours;
                entry.WorkTime100 = Math.Max(0, entry.Duration100 - entry.BreakTime100 - entry.CutTime100);
            }

            return entry.WorkTime100;
        }

        /// <summary>
        /// Duration entries keep the hours they store. Time-frame entries get Duration100 set to
        /// the logoff-minus-logon span passed through TotalHoursRounded, unlike
        /// RecalcExactWorktimes, which stores the unrounded hours.
        /// </summary>
        public static double RecalcDuration(this ITimeEntry entry)
        {
            if (IsDurationEntry(entry))
                return entry.Duration100;

            entry.Duration100 = DurationTimeSpan(entry).TotalHoursRounded();
            return entry.Duration100;
        }

        /// <summary>
        /// A duration entry yields its stored hours as a TimeSpan; a time frame yields logoff minus
        /// logon.
        /// </summary>
        public static TimeSpan DurationTimeSpan(ITimeEntryEssentials entry)
        {
            if (IsDurationEntry(entry))
                return TimeSpan.FromHours(entry.Duration100);

            var result = entry.LogoffTime - entry.LogonTime;
            // A logoff before the logon would give a negative span, so it is reported as zero and
            // callers get no negative duration.
            if (result.Ticks < 0)
                result = TimeSpan.Zero;
            
            return result;
        }

        /// <summary>
        /// Counts the calendar days the entry touches, with both ends included; an entry without a
        /// logoff counts as one day.
        /// </summary>
        public static int CalculateDays(ITimeEntryEssentials entry, bool isSeries = false)
        {
            if (entry.LogoffTime == DateTime.MinValue)
                return 1;
            var days = (entry.LogoffTime.Date - entry.LogonTime.Date).Days + 1;
            // A logoff exactly at midnight does not count the day it lands on, unless isSeries is
            // set. Logon on the 10th at 22:00 and logoff on the 11th at 00:00 gives (11 - 10) + 1
            // = 2, reduced to 1.
            if (entry.LogoffTime.Hour == 0 && entry.LogoffTime.Minute == 0 && entry.LogoffTime.Second == 0 && !isSeries)
                days--;
            return days;
        }

        /// <summary>
        /// Zero yields a single space unless showEmptyTimes is set, so empty cells stay blank, and
        /// NaN yields "NaN". An unlisted viewingSystem keeps the single space, and the appendix is
        /// still added to it.
        /// </summary>
        public static string ToString(double time, ViewingSystem viewingSystem, string appendix = null, bool showEmptyTimes = false)
        {
            var result = " ";
            if (time == 0 && !showEmptyTimes) return result;
            if (double.IsNaN(time)) return "NaN";

            switch (viewingSystem)
            {
                case ViewingSystem.Time:
                    var timespan = TimeHelper.ToTimeSpan(time);
                    // The sign is written once up front and hours and minutes are taken as
                    // absolute values, so a negative time reads as "-h:mm" with no minus on the
                    // minutes.
                    result = time < 0 ? "-" : String.Empty;
                    result += ((int)Math.Abs(timespan.TotalHoursRounded())).ToString("0") + ":" + Math.Abs(timespan.Minutes).ToString("00");
                    break;
                case ViewingSystem.Decimal:
                    // Decimal form always shows two places, so 7.5 becomes "7.50", using the
                    // separator of the current culture.
                    result =  time.ToString("0.00");
                    break;
            }

            if (!String.IsNullOrEmpty(appendix))
                result = result + " " + appendix;

            return result;
        }

        public static double ToValue(string time, ViewingSystem viewingSystem)
        {
            // Parses text produced by ToString back into hours; null or empty text gives 0.
            if (time.IsNullOrEmpty()) return 0;

            // Everything after the first space is dropped, so a value carrying an appendix such as
            // "7:30 h" is read as "7:30".
            if (time.Contains(" "))
                time = time.Split(new[] { ' ' }, 2)[0];

            double result = 0;

            // Any parse failure, such as non-numeric text, is caught and the method returns 0.
            try
            {
                switch (viewingSystem)
                {
                    case ViewingSystem.Time:
                        // "-1:30" is trimmed to "1:30" and split into hours 1 and minutes 30,
                        // giving 1.5. It is then negated to -1.5 because the untrimmed text starts
                        // with a minus. A single part is read as whole hours, three or more parts
                        // give 0, and minutes above 59 roll into hours ("1:90" gives 2.5).
                        var part = time.TrimStart('-').Split(new[] { ':' });
                        result = (part.Length == 2 ? new TimeSpan(int.Parse(part[0]), int.Parse(part[1]), 0) : part.Length == 1 ? new TimeSpan(int.Parse(part[0]), 0, 0) : TimeSpan.Zero).TotalHours;
                        if (time.StartsWith("-"))
                            result = -result;
                        break;
                    case ViewingSystem.Decimal:
                        // Decimal input is parsed with the current culture.
                        result = double.Parse(time, System.Threading.Thread.CurrentThread.CurrentCulture);
                        break;
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        /// No active entry means EntryNotExist. A break start later than the break end means a
        /// break is open, hence Paused. Equal ticks, as when both are unset, count as InAction.
        /// </summary>
        public static TimeEntryLoggingState GetTimeEntryLoggingState(this IActiveTimeEntry activeEntry)
        {
            if (activeEntry == null)
                return TimeEntryLoggingState.EntryNotExist;

            return activeEntry.BreakStartTime.Ticks <= activeEntry.BreakEndTime.Ticks ? TimeEntryLoggingState.InAction : TimeEntryLoggingState.Paused;
        }

        /// <summary>
        /// Duration entries are those whose logoff date is DateTime.MinValue; their hours live in
        /// Duration100. IsTimeFrameEntry is the exact complement.
        /// </summary>
        public static bool IsDurationEntry(this ITimeEntryEssentials timeEntry)
        {
            return timeEntry.LogoffTime.Date == DateTime.MinValue;
        }

        /// <summary>
        /// True when the next time frame starts after the previous one ends, less than periodForSeparatingDays hours
        /// later (a longer gap separates two working days); false when either is missing or only a duration.
        /// </summary>
        public static bool BreakBetweenIsNeeded(this ITimeEntryEssentials previous, ITimeEntryEssentials next, double periodForSeparatingDays)
        {
            if (previous == null || next == null || !previous.IsTimeFrameEntry() || !next.IsTimeFrameEntry())
                return false;

            // An end at 12:00 and a start at 12:30 with a limit of 8 give 0.5 and return true. A
            // start at 22:00 gives 10 and returns false. Touching or overlapping frames give a gap
            // of 0 or less, so they need no break.
            var gap = (next.LogonTime - previous.LogoffTime).TotalHours;
            return gap > 0 && gap < periodForSeparatingDays;
        }

        /// <summary>
        /// A time frame that ends at or before its start (e.g. cut off completely) is removed instead of stored.
        /// </summary>
        public static bool DontStore(ITimeEntryEssentials timeEntry)
        {
            // Duration entries are never dropped here, whatever values they hold.
            return timeEntry.IsTimeFrameEntry() && timeEntry.LogoffTime <= timeEntry.LogonTime;
        }

        public static bool IsTimeFrameEntry(this ITimeEntryEssentials timeEntry)
        {
            return timeEntry.LogoffTime.Date != DateTime.MinValue;
        }

        /// <summary>
        /// Work maps to the empty string. An unlisted type also gives the empty string, which
        /// ToTimeEntryType reads back as Work.
        /// </summary>
        public static string ToTimeEntryUsage(this TimeEntryType type)
        {
            var result = "";
            switch (type)
            {
                case TimeEntryType.Work:
                    result = "";
                    break;
                case TimeEntryType.Vacation:
                    result = "F";
                    break;
                case TimeEntryType.CompensatoryLeave:
                    result = "U";
                    break;
                case TimeEntryType.Sickness:
                    result = "K";
                    break;
                case TimeEntryType.Holiday:
                    result = "S";
                    break;
                case TimeEntryType.Warranty:
                    result = "B";
                    break;
                case TimeEntryType.Expulsion:
                    result = "X";
                    break;
                case TimeEntryType.CompensatoryDay:
                    result = "C";
                    break;
                case TimeEntryType.Released:
                    result = "O";
                    break;
                case TimeEntryType.AdditionalPayment:
                    result = "R";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Inverse of ToTimeEntryUsage. Matching is case-sensitive, and unknown codes fall back to
        /// Work.
        /// </summary>
        public static TimeEntryType ToTimeEntryType(string usage)
        {
            switch (usage)
            {
                case "":
                    return TimeEntryType.Work;
                case "F":
                    return TimeEntryType.Vacation;
                case "U":
                    return TimeEntryType.CompensatoryLeave;
                case "K":
                    return TimeEntryType.Sickness;
                case "S":
                    return TimeEntryType.Holiday;
                case "B":
                    return TimeEntryType.Warranty;
                case "X":
                    return TimeEntryType.Expulsion;
                case "C":
                    return TimeEntryType.CompensatoryDay;
                // Both this accented code and plain "O" are read as Released, while
                // ToTimeEntryUsage only ever writes "O".
                case "Ó":
                    return TimeEntryType.Released;
                case "O":
                    return TimeEntryType.Released;
                case "R":
                    return TimeEntryType.AdditionalPayment;
                default:
                    return TimeEntryType.Work;
            }
        }

        /// <summary>
        /// Appends to the comma-separated TechnicalTags list; a tag already present is not added
        /// twice.
        /// </summary>
        public static void AddTechnicalTag(this ITimeEntryBase timeEntry, string tag)
        {
            if (string.IsNullOrEmpty(timeEntry.TechnicalTags))
                timeEntry.TechnicalTags = tag;
            else if (!timeEntry.ContainsTechnicalTag(tag))
                timeEntry.TechnicalTags += "," + tag;
        }

        public static bool ContainsTechnicalTag(this ITimeEntryBase timeEntry, string tag)
        {
            if (string.IsNullOrEmpty(timeEntry.TechnicalTags))
                return false;
            // Items are compared whole after splitting, so "ab" is not found in "abc,x".
            return timeEntry.TechnicalTags.Split(',').Any(t => t == tag);
        }

        /// <summary>
        /// Splits one logon date's entries into surcharged portions, and every out value is 0 when
        /// there are no entries. In incremental mode the night and overtime results cover only the
        /// last entry, computed as the totals with it minus the totals without it. Holiday,
        /// Saturday and Sunday values come from the passed intradayWorkTime and extradayWorkTime
        /// rather than from the entries' own times.
        /// </summary>
        public static void CalculateSurchargedTimes(DateTime logonDate, bool isPublicHoliday, bool isNextDayPublicHoliday, bool isIncrementalCalculation, IEnumerable<ITimeEntryBase> entriesOnDate, ICalculationInternals calculationInternals, double worktimeOffset, double estimatedWorktime, double extradayWorkTime, double intradayWorkTime, out double nightSurchargeCoretime, out double nightSurchargeTime, out double saturdayWorktime, out double saturdayWorktimeAm, out double saturdayWorktimePm, out double sundayWorktime, out double publicHolidayWorktime, out double surchargedOvertime)
        {
            // Materialized once because the sequence is counted, summed and enumerated several
            // times below.
            entriesOnDate = entriesOnDate.ToList();
            if (!entriesOnDate.Any())
            {
                nightSurchargeCoretime = 0;
                nightSurchargeTime = 0;
                saturdayWorktime = 0;
                saturdayWorktimeAm = 0;
                saturdayWorktimePm = 0;
                sundayWorktime = 0;
                publicHolidayWorktime = 0;
                surchargedOvertime = 0;
                return;
            }
            bool nightSurchargePaymentException;
            // With fewer than two entries the full calculation runs even when
            // isIncrementalCalculation is set.
            if (isIncrementalCalculation && entriesOnDate.Count() >= 2)
            {
                var existing = entriesOnDate.Take(entriesOnDate.Count() - 1).ToList();
                double existingNightSurchargeCoretime, existingNightSurchargeTime;
                UpdateNightSurchargedTimes(existing, calculationInternals, out existingNightSurchargeCoretime, out existingNightSurchargeTime);
                double totalNightSurchargeCoretime, totalNightSurchargeTime;
                nightSurchargePaymentException = UpdateNightSurchargedTimes(entriesOnDate, calculationInternals, out totalNightSurchargeCoretime, out totalNightSurchargeTime);
                // If night hours are 3 with all entries and 2 without the last, the last entry is
                // credited with 1.
                nightSurchargeCoretime = totalNightSurchargeCoretime - existingNightSurchargeCoretime;
                nightSurchargeTime = totalNightSurchargeTime - existingNightSurchargeTime;
                double existingSurchargedOvertime;
                // Overtime is computed on the summed work time plus worktimeOffset, once without
                // and once with the last entry. With 8 scheduled hours, sums of 7 and 9 give 0 and
                // 1, so the last entry adds 1 surcharged hour.
                CalculateDailySurchargedOvertime(existing.Sum(t => t.WorkTime100) + worktimeOffset, estimatedWorktime, out existingSurchargedOvertime, calculationInternals);
                double currentSurchargedOvertime;
                CalculateDailySurchargedOvertime(entriesOnDate.Sum(t => t.WorkTime100) + worktimeOffset, estimatedWorktime, out currentSurchargedOvertime, calculationInternals);
                surchargedOvertime = currentSurchargedOvertime - existingSurchargedOvertime;
                // Only the last entry is left for the weekend split below, in line with the
                // difference values above.
                entriesOnDate = entriesOnDate.Reverse().Take(1).ToList();
            }
            else
            {
                nightSurchargePaymentException = UpdateNightSurchargedTimes(entriesOnDate, calculationInternals, out nightSurchargeCoretime, out nightSurchargeTime);
                CalculateDailySurchargedOvertime(entriesOnDate.Sum(t => t.WorkTime100) + worktimeOffset, estimatedWorktime, out surchargedOvertime, calculationInternals);
            }

            // When any night hours were found and NoSeventyFiveOnPublicHoliday is set, the
            // holiday, Saturday and Sunday portions are all zero. Such a day then carries night
            // hours only.
            if (nightSurchargePaymentException && calculationInternals.SurchargePayment.HasFlag(SurchargePayment.NoSeventyFiveOnPublicHoliday))
            {
                publicHolidayWorktime = saturdayWorktime = saturdayWorktimeAm = saturdayWorktimePm = sundayWorktime = 0;
                return;
            }

            // The holiday portion is the intraday hours when the logon date is a holiday, plus the
            // extraday hours when the next day is one.
            publicHolidayWorktime = 0;
            if (isPublicHoliday)
                publicHolidayWorktime = intradayWorkTime;
            if (isNextDayPublicHoliday)
            {
                publicHolidayWorktime += extradayWorkTime;
                // With NoExtraDay, extraday hours already counted as holiday time are cleared so
                // the weekend split below does not count them again.
                if (calculationInternals.SurchargePayment.HasFlag(SurchargePayment.NoExtraDay))
                    extradayWorkTime = 0;
            }
            // With NoExtraDay, a holiday on the logon date also suppresses every Saturday and
            // Sunday portion.
            if (isPublicHoliday && calculationInternals.SurchargePayment.HasFlag(SurchargePayment.NoExtraDay))
            {
                saturdayWorktime = saturdayWorktimeAm = saturdayWorktimePm = sundayWorktime = 0;
                return;
            }
            UpdateSaturdaySurchargedTimes(logonDate, entriesOnDate, calculationInternals, extradayWorkTime, intradayWorkTime, out saturdayWorktime, out saturdayWorktimeAm, out saturdayWorktimePm, out sundayWorktime);
        }

        /// <summary>
        /// As the overload above, plus the work hours inside the morning and evening shift windows of the logon date
        /// (only those of the last entry when calculating incrementally).
        /// </summary>
        public static void CalculateSurchargedTimes(DateTime logonDate, bool isPublicHoliday, bool isNextDayPublicHoliday, bool hasToWork, bool isIncrementalCalculation, IEnumerable<ITimeEntryBase> entriesOnDate, IMergedSalaryExport calculationInternals, double worktimeOffset, double estimatedWorktime, double extradayWorkTime, double intradayWorkTime, out double nightSurchargeCoretime, out double nightSurchargeTime, out double saturdayWorktime, out double saturdayWorktimeAm, out double saturdayWorktimePm, out double sundayWorktime, out double publicHolidayWorktime, out double surchargedOvertime, out double eveningSurchargeTime, out double morningSurchargeTime)
        {
            // Materialized so the base overload and the shift windows see the same sequence.
            var entries = entriesOnDate.ToList();
            CalculateSurchargedTimes(logonDate, isPublicHoliday, isNextDayPublicHoliday, isIncrementalCalculation, entries, calculationInternals, worktimeOffset, estimatedWorktime, extradayWorkTime, intradayWorkTime, out nightSurchargeCoretime, out nightSurchargeTime, out saturdayWorktime, out saturdayWorktimeAm, out saturdayWorktimePm, out sundayWorktime, out publicHolidayWorktime, out surchargedOvertime);
            // Only Work entries count, and in incremental mode only the last entry, in line with
            // the base overload's incremental values.
            var counted = (isIncrementalCalculation ? entries.Skip(entries.Count - 1) : entries).Where(e => e.Usage == TimeEntryType.Work).ToList();
            eveningSurchargeTime = ShiftWorkTime(logonDate, calculationInternals.EveningShiftStartTime, calculationInternals.EveningShiftEndTime, counted);
            morningSurchargeTime = ShiftWorkTime(logonDate, calculationInternals.MorningShiftStartTime, calculationInternals.MorningShiftEndTime, counted);
        }

        /// <summary>
        /// Hours of the entries inside the window from start to end on the date (an end before the start lies on the next day); none when start equals end.
        /// </summary>
        private static double ShiftWorkTime(DateTime date, TimeSpan start, TimeSpan end, IEnumerable<ITimeEntryBase> entries)
        {
            if (start == end)
                return 0;
            // Start 22:00 and end 06:00 on the 10th give the window from the 10th 22:00 to the
            // 11th 06:00.
            var shift = new Tuple<DateTime, DateTime>(date.Date.Add(start), date.Date.Add(end < start ? end.Add(TimeSpan.FromDays(1)) : end));
            return entries.Sum(e => TimeHelper.TotalHours(TimeHelper.Union(shift, new Tuple<DateTime, DateTime>(e.LogonTime, e.LogoffTime))));
        }

        /// <summary>
        /// Ignores non-Work entries and returns false with both outputs 0 when none remain;
        /// otherwise returns true when any night hours were found.
        /// </summary>
        public static bool UpdateNightSurchargedTimes(IEnumerable<ITimeEntryBase> allEntriesOnDate, ICalculationInternals calculationInternals, out double nightSurchargeCoretime, out double nightSurchargeTime)
        {
            var worktimeEntriesOnDate = allEntriesOnDate.Where(e => e.Usage == TimeEntryType.Work).ToList();
            if (!worktimeEntriesOnDate.Any())
            {
                nightSurchargeTime = 0;
                nightSurchargeCoretime = 0;
                return false;
            }
            // All windows hang on the first Work entry's logon date, so every entry of the list is
            // measured against that one night.
            var firstWorktimeEntry = worktimeEntriesOnDate.First();

            // Three windows are used: NightShiftStartTime to midnight, then midnight to
            // NightShiftEndTime1 on the next day, then NightShiftEndTime1 to NightShiftEndTime2.
            // With 20:00, 04:00 and 06:00 and a logon date of the 10th, these are 10th 20:00 to
            // 11th 00:00, 11th 00:00 to 04:00, and 11th 04:00 to 06:00.
            var nightSurchargeTilMidnight = new Tuple<DateTime, DateTime>(firstWorktimeEntry.LogonDate.Add(calculationInternals.NightShiftStartTime), (firstWorktimeEntry.LogonDate.AddDays(1)));
            var nightSurchargeCoreTime = new Tuple<DateTime, DateTime>(firstWorktimeEntry.LogonDate.AddDays(1), (firstWorktimeEntry.LogonDate.AddDays(1)).Add(calculationInternals.NightShiftEndTime1));
            var nightSurchargeAfterCoreTime = new Tuple<DateTime, DateTime>(firstWorktimeEntry.LogonDate.AddDays(1).Add(calculationInternals.NightShiftEndTime1), firstWorktimeEntry.LogonDate.AddDays(1).Add(calculationInternals.NightShiftEndTime2));

            // The same windows shifted back one day catch the small hours of the logon date
            // itself, such as an entry from 02:00 to 05:00 on the 10th.
            var nightSurchargeTilMidnight2 = TimeHelper.Add(nightSurchargeTilMidnight, TimeSpan.FromDays(-1));
            var nightSurchargeCoreTime2 = TimeHelper.Add(nightSurchargeCoreTime, TimeSpan.FromDays(-1));
            var nightSurchargeAfterCoreTime2 = TimeHelper.Add(nightSurchargeAfterCoreTime, TimeSpan.FromDays(-1));
            
            double nightSurchargeTilMidnightTime1, nightSurchargeCoreTimeHours1;
            UpdateNightSurchargedPartTimes(worktimeEntriesOnDate, calculationInternals, nightSurchargeTilMidnight, nightSurchargeCoreTime, nightSurchargeAfterCoreTime, out nightSurchargeTilMidnightTime1, out nightSurchargeCoreTimeHours1);
            double nightSurchargeTilMidnightTime2, nightSurchargeCoreTime2Hours;
            UpdateNightSurchargedPartTimes(worktimeEntriesOnDate, calculationInternals, nightSurchargeTilMidnight2, nightSurchargeCoreTime2, nightSurchargeAfterCoreTime2, out nightSurchargeTilMidnightTime2, out nightSurchargeCoreTime2Hours);

            // Core hours come out separately. nightSurchargeTime holds the remaining night hours
            // of both passes, since each pass already removes its core part.
            nightSurchargeCoretime = nightSurchargeCoreTimeHours1 + nightSurchargeCoreTime2Hours;
            nightSurchargeTime = nightSurchargeTilMidnightTime1 + nightSurchargeTilMidnightTime2;
            return (nightSurchargeCoretime + nightSurchargeTime) > 0;
        }

        /// <summary>
        /// Measures each Work entry against the three windows and spreads the entry's deductions
        /// over them before summing.
        /// </summary>
        public static void UpdateNightSurchargedPartTimes(List<ITimeEntryBase> worktimeEntriesOnDate, ICalculationInternals calculationInternals, Tuple<DateTime, DateTime> nightSurchargeTilMidnight, Tuple<DateTime, DateTime> nightSurchargeCoreTime, Tuple<DateTime, DateTime> nightSurchargeAfterCoreTime, out double nightSurchargeTime, out double nightSurchargeCoreTimeHours)
        {
            var nightSurchargeTilMidnightTime = 0.0;
            var nightSurchargeAfterCoreTimeTime = 0.0;
            nightSurchargeCoreTimeHours = 0.0;
            foreach (var entry in worktimeEntriesOnDate)
            {
                var logoffPeriod = new Tuple<DateTime, DateTime>(entry.LogonTime, entry.LogoffTime);
                // Each window's hours come from TimeHelper.Union of the window with the entry's
                // logon-to-logoff span. The remainder outside all windows is kept as a fourth
                // share, so deductions also fall on hours outside the night windows.
                var nightSurchargeTilMidnightUni = TimeHelper.TotalHours(TimeHelper.Union(nightSurchargeTilMidnight, logoffPeriod));
                var nightSurchargeCoreTimeUni = TimeHelper.TotalHours(TimeHelper.Union(nightSurchargeCoreTime, logoffPeriod));
                var nightSurchargeAfterCoreTimeUni = TimeHelper.TotalHours(TimeHelper.Union(nightSurchargeAfterCoreTime, logoffPeriod));
                var restUni = TimeHelper.TotalHours(logoffPeriod) - nightSurchargeTilMidnightUni - nightSurchargeCoreTimeUni - nightSurchargeAfterCoreTimeUni;

                // Cut time is always deducted; break time is deducted too unless
                // NoWorkTimeDuringBreak is set. For an 8-hour entry with 2 core hours and a 1-hour
                // deduction, the core share becomes 2 - 1 / 8 * 2 = 1.75.
                var decrease = calculationInternals.SurchargePayment.HasFlag(SurchargePayment.NoWorkTimeDuringBreak) ? entry.CutTime100 : entry.CutTime100 + entry.BreakTime100;
                var nt = DecreaseTimeBySplit(new Tuple<double, double, double, double>(nightSurchargeTilMidnightUni, nightSurchargeCoreTimeUni, nightSurchargeAfterCoreTimeUni, restUni), decrease);
                nightSurchargeTilMidnightUni = nt.Item1;
                nightSurchargeCoreTimeUni = nt.Item2;
                nightSurchargeAfterCoreTimeUni = nt.Item3;
                restUni = nt.Item4;

                nightSurchargeTilMidnightTime += nightSurchargeTilMidnightUni;
                nightSurchargeCoreTimeHours += nightSurchargeCoreTimeUni;
                nightSurchargeAfterCoreTimeTime += nightSurchargeAfterCoreTimeUni;
            }

            nightSurchargeTime = nightSurchargeTilMidnightTime + nightSurchargeCoreTimeHours + nightSurchargeAfterCoreTimeTime;
            // With NoSeventyFiveMinimum, fewer than 2 night hours across all three windows earn
            // nothing, and both outputs become 0.
            if (nightSurchargeTime < 2 && calculationInternals.SurchargePayment.HasFlag(SurchargePayment.NoSeventyFiveMinimum))
            {
                nightSurchargeTime = 0;
                nightSurchargeCoreTimeHours = 0;
                return;
            }
            // Otherwise the first output keeps only the non-core hours, those before midnight and
            // after NightShiftEndTime1, so the two outputs do not overlap. Window hours of 1, 2
            // and 0.5 give 3.5 in total, returned as 1.5 and 2.
            nightSurchargeTime -=  nightSurchargeCoreTimeHours;
        }

        /// <summary>
        /// Assigns weekend hours from the passed day totals according to the weekday of the logon
        /// date; only Saturday time is split further into AM and PM.
        /// </summary>
        public static void UpdateSaturdaySurchargedTimes(DateTime logonDate, IEnumerable<ITimeEntryBase> entriesOnDate, ICalculationInternals calculationInternals, double extradayWorkTime, double intradayWorkTime, out double saturdayWorktime, out double saturdayWorktimeAm, out double saturdayWorktimePm, out double sundayWorktime)
        {
            saturdayWorktimeAm = 0;
            saturdayWorktimePm = 0;
            saturdayWorktime = 0;
            sundayWorktime = 0;

            if (!entriesOnDate.Any())
                return;

            // On Friday the extraday hours become Saturday time. On Saturday the intraday hours
            // are Saturday time and the extraday hours Sunday time. On Sunday the intraday hours
            // are Sunday time. Any other weekday yields zeros.
            if (logonDate.DayOfWeek == DayOfWeek.Friday)
            {
                saturdayWorktime = extradayWorkTime;
                extradayWorkTime = 0;
            }
            else if (logonDate.DayOfWeek == DayOfWeek.Saturday)
            {
                saturdayWorktime = intradayWorkTime;
                sundayWorktime = extradayWorkTime;
                intradayWorkTime = 0;
                extradayWorkTime = 0;
            }
            else if (logonDate.DayOfWeek == DayOfWeek.Sunday)
            {
                sundayWorktime = intradayWorkTime;
                intradayWorkTime = 0;
            }

            // Without Saturday time there is nothing to split; Sunday time, if any, is already
            // set.
            if (saturdayWorktime == 0)
                return;

            double totalBreakOrCutTime = 0;

            // On Friday the Saturday hours go wholly to AM. No deduction applies because
            // totalBreakOrCutTime stays 0.
            if (logonDate.DayOfWeek == DayOfWeek.Friday)
                saturdayWorktimeAm = saturdayWorktime;
            else if (logonDate.DayOfWeek == DayOfWeek.Saturday)
            {
                // AM runs from logonDate to logonDate plus SaturdaySplitTime, and PM from there to
                // one day after logonDate.
                var saturdayAm = new Tuple<DateTime, DateTime>(logonDate, logonDate.Add(calculationInternals.SaturdaySplitTime));
                var saturdayPm = new Tuple<DateTime, DateTime>(logonDate.Add(calculationInternals.SaturdaySplitTime), logonDate.AddDays(1));

                // Only non-virtual work-time entries count, and both cut and break time are
                // deducted here regardless of NoWorkTimeDuringBreak.
                foreach (var e in entriesOnDate.Where(e => e.IsWorkTime && !e.IsVirtual))
                {
                    var logoffPeriod = new Tuple<DateTime, DateTime>(e.LogonTime, e.LogoffTime);
                    totalBreakOrCutTime += e.CutTime100 + e.BreakTime100;
                    saturdayWorktimeAm += TimeHelper.TotalHours(TimeHelper.Union(saturdayAm, logoffPeriod));
                    saturdayWorktimePm += TimeHelper.TotalHours(TimeHelper.Union(saturdayPm, logoffPeriod));
                }
            }

            // 3 AM and 1 PM hours with 1 hour of breaks become 2.25 and 0.75. AM and PM are
            // measured from the entries, so their sum need not equal saturdayWorktime.
            var decreasedTimes = DecreaseTimeBySplit(new Tuple<double, double>(saturdayWorktimeAm, saturdayWorktimePm), totalBreakOrCutTime);
            saturdayWorktimeAm = decreasedTimes.Item1;
            saturdayWorktimePm = decreasedTimes.Item2;
        }

        /// <summary>
        /// Negative work time counts as 0. The mode decides between no surcharge, a surcharge past
        /// the scheduled time, and a surcharge past DailyOvertimeSurchargeStart (0 when unset). For
        /// example, 9 hours against a start of 8 give 1. An unlisted mode throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static void CalculateDailySurchargedOvertime(double worktime, double estimatedWorktime, out double surchargedOvertime, ICalculationInternals calculationInternals)
        {
            if (worktime < 0)
                worktime = 0;
            switch (calculationInternals.DailyOvertimeSurcharge)
            {
                case OvertimeSurcharge.No:
                    surchargedOvertime = 0;
                    break;
                case OvertimeSurcharge.AfterScheduledWorktime:
                    surchargedOvertime = Math.Max(0, worktime - estimatedWorktime);
                    break;
                case OvertimeSurcharge.AfterSpecifiedPoint:
                    surchargedOvertime = Math.Max(0, worktime - (calculationInternals.DailyOvertimeSurchargeStart ?? 0));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Deducts toDecrease from the parts in proportion to their sizes, so their ratio stays
        /// fixed: (3, 1) less 1 gives (2.25, 0.75). A zero total or a zero deduction returns the
        /// same tuple instance. Nothing clamps at zero, so a deduction above the total makes the
        /// parts negative.
        /// </summary>
        public static Tuple<double, double> DecreaseTimeBySplit(this Tuple<double, double> times, double toDecrease)
        {
            var totalSpentTime = times.Item1 + times.Item2;
            if (totalSpentTime == 0 || toDecrease == 0)
                return times;
            return new Tuple<double, double>(times.Item1 - (toDecrease / totalSpentTime * times.Item1), times.Item2 - (toDecrease / totalSpentTime * times.Item2));
        }

        /// <summary>
        /// Same proportional deduction over three parts: (2, 1, 1) less 2 gives (1, 0.5, 0.5).
        /// </summary>
        public static Tuple<double, double, double> DecreaseTimeBySplit(this Tuple<double, double, double> times, double toDecrease)
        {
            var totalSpentTime = times.Item1 + times.Item2 + times.Item3;
            if (totalSpentTime == 0 || toDecrease == 0)
                return times;
            
            return new Tuple<double, double, double>(times.Item1 - (toDecrease / totalSpentTime * times.Item1), times.Item2 - (toDecrease / totalSpentTime * times.Item2), times.Item3 - (toDecrease / totalSpentTime * times.Item3));
        }

        /// <summary>
        /// Four-part form used by the night calculation: (1, 2, 0.5, 4.5) less 1 gives (0.875,
        /// 1.75, 0.4375, 3.9375).
        /// </summary>
        public static Tuple<double, double, double, double> DecreaseTimeBySplit(this Tuple<double, double, double, double> times, double toDecrease)
        {
            var totalSpentTime = times.Item1 + times.Item2 + times.Item3 + times.Item4;
            if (totalSpentTime == 0 || toDecrease == 0)
                return times;
            
            return new Tuple<double, double, double, double>(times.Item1 - (toDecrease / totalSpentTime * times.Item1), times.Item2 - (toDecrease / totalSpentTime * times.Item2), times.Item3 - (toDecrease / totalSpentTime * times.Item3), times.Item4 - (toDecrease / totalSpentTime * times.Item4));
        }
    }
}
