// Stand-in for the Ical.Net package: an iCalendar (RFC 5545) reader for VEVENT components with DTSTART, DTEND,
// SUMMARY and a simple RRULE (FREQ, INTERVAL, COUNT, UNTIL).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;

namespace Ical.Net
{
    public class Calendar : IDisposable
    {
        public IList<CalendarEvent> Events { get; } = new List<CalendarEvent>();

        public static Calendar Load(Stream stream)
        {
            var lines = new List<string>();
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if ((line.StartsWith(" ") || line.StartsWith("\t")) && lines.Count > 0)
                        lines[lines.Count - 1] += line.Substring(1);
                    else if (line.Length > 0)
                        lines.Add(line);
                }
            }
            var calendar = new Calendar();
            CalendarEvent current = null;
            foreach (var line in lines)
            {
                var colon = line.IndexOf(':');
                if (colon < 0)
                    continue;
                // Property parameters after the name, such as TZID, are ignored here, so times are
                // taken as written. Ical.Net applies them.
                var head = line.Substring(0, colon).Split(';');
                var name = head[0].ToUpperInvariant();
                var value = line.Substring(colon + 1);
                if (name == "BEGIN" && value.Equals("VEVENT", StringComparison.OrdinalIgnoreCase))
                    current = new CalendarEvent();
                else if (name == "END" && value.Equals("VEVENT", StringComparison.OrdinalIgnoreCase) && current != null)
                {
                    calendar.Events.Add(current);
                    current = null;
                }
                else if (current == null)
                    continue;
                else if (name == "DTSTART")
                    current.DtStart = CalDateTime.Parse(value);
                else if (name == "DTEND")
                    current.DtEnd = CalDateTime.Parse(value);
                else if (name == "SUMMARY")
                    current.Summary = value.Replace("\\,", ",").Replace("\\;", ";").Replace("\\n", "\n").Replace("\\\\", "\\");
                else if (name == "RRULE")
                    current.RecurrenceRule = value;
            }
            return calendar;
        }

        /// <summary>
        /// The occurrences of all events that overlap the window from startTime to endTime.
        /// </summary>
        public IEnumerable<Occurrence> GetOccurrences(DateTime startTime, DateTime endTime)
        {
            return Events.SelectMany(e => e.GetOccurrences(startTime, endTime)).OrderBy(o => o.Period.StartTime.Value).ToList();
        }

        public void Dispose()
        {
        }
    }

    namespace CalendarComponents
    {
        public class CalendarEvent : IRecurrable
        {
            private IDateTime dtEnd;

            public IDateTime DtStart { get; set; }

            /// <summary>
            /// Without DTEND an all-day event lasts one day, any other none.
            /// </summary>
            public IDateTime DtEnd
            {
                get { return dtEnd ?? (DtStart == null ? null : new CalDateTime(IsAllDay ? DtStart.Value.AddDays(1) : DtStart.Value, DtStart.HasTime)); }
                set { dtEnd = value; }
            }

            public string Summary { get; set; }

            public bool IsAllDay => DtStart != null && !DtStart.HasTime;

            internal string RecurrenceRule { get; set; }

            internal IEnumerable<Occurrence> GetOccurrences(DateTime startTime, DateTime endTime)
            {
                var start = DtStart.Value;
                var length = DtEnd.Value - start;
                var rule = (RecurrenceRule ?? string.Empty).Split(';').Select(p => p.Split('=')).Where(p => p.Length == 2)
                    .ToDictionary(p => p[0].ToUpperInvariant(), p => p[1].ToUpperInvariant());
                rule.TryGetValue("FREQ", out var freq);
                var interval = rule.TryGetValue("INTERVAL", out var i) ? int.Parse(i, CultureInfo.InvariantCulture) : 1;
                var count = rule.TryGetValue("COUNT", out var c) ? int.Parse(c, CultureInfo.InvariantCulture) : int.MaxValue;
                var until = rule.TryGetValue("UNTIL", out var u) ? CalDateTime.Parse(u).Value : DateTime.MaxValue;
                for (var n = 0; n < count; n++)
                {
                    // Only YEARLY, MONTHLY, WEEKLY and DAILY are stepped, and BYDAY and similar
                    // parts are ignored. Any other FREQ gives no occurrences at all, not even the
                    // first, whereas Ical.Net expands these rules.
                    var occurrence = Step(start, freq, interval * n);
                    if (occurrence == null || occurrence.Value > endTime || occurrence.Value > until)
                        yield break;
                    if (occurrence.Value + length > startTime || occurrence.Value >= startTime)
                        yield return new Occurrence(this, new Period(occurrence.Value, occurrence.Value + length));
                    if (freq == null)
                        yield break;
                }
            }

            private static DateTime? Step(DateTime start, string freq, int n)
            {
                switch (freq)
                {
                    case null: return start;
                    case "YEARLY": return start.AddYears(n);
                    case "MONTHLY": return start.AddMonths(n);
                    case "WEEKLY": return start.AddDays(7 * n);
                    case "DAILY": return start.AddDays(n);
                    default: return null;
                }
            }
        }
    }

    namespace DataTypes
    {
        public interface IRecurrable
        {
        }

        public interface IDateTime
        {
            DateTime Value { get; }

            DateTime Date { get; }

            bool HasTime { get; }
        }

        public class CalDateTime : IDateTime
        {
            public CalDateTime(DateTime value, bool hasTime = true)
            {
                Value = value;
                HasTime = hasTime;
            }

            public DateTime Value { get; }

            public DateTime Date => Value.Date;

            public bool HasTime { get; }

            /// <summary>
            /// Reads yyyyMMdd (a date) or yyyyMMddTHHmmss with an optional Z.
            /// </summary>
            public static CalDateTime Parse(string value)
            {
                // The trailing Z is dropped and the result is of unspecified kind, so UTC times
                // are read as if local. Ical.Net keeps them as UTC.
                value = value.Trim().TrimEnd('Z', 'z');
                return value.Length == 8
                    ? new CalDateTime(DateTime.ParseExact(value, "yyyyMMdd", CultureInfo.InvariantCulture), false)
                    : new CalDateTime(DateTime.ParseExact(value, "yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture));
            }
        }

        public class Period
        {
            public Period(DateTime start, DateTime end)
            {
                StartTime = new CalDateTime(start);
                EndTime = new CalDateTime(end);
            }

            public IDateTime StartTime { get; }

            public IDateTime EndTime { get; }
        }

        public class Occurrence
        {
            public Occurrence(IRecurrable source, Period period)
            {
                Source = source;
                Period = period;
            }

            public IRecurrable Source { get; }

            public Period Period { get; }
        }
    }
}
