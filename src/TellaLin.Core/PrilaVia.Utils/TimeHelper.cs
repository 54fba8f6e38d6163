using System;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Date and time helpers; also usable as extension methods.
	/// </summary>
	public static class TimeHelper
	{
		public static Func<DateTime> Now = () => DateTime.Now;

		public static DateTime Today => DateTime.Today;

		public static DateTime UtcNow => DateTime.UtcNow;

		public static readonly TimeSpan Midday = TimeSpan.FromHours(12);

		/// <summary>
		/// Hours counted from today's midnight, e.g. 7.5 gives today 07:30.
		/// </summary>
		public static DateTime ToDateTime(double hours) => DateTime.Today.AddHours(hours);

		/// <summary>
		/// The overlap of two periods (start, end); an empty period at the later start when they do not overlap.
		/// </summary>
		public static Tuple<DateTime, DateTime> Union(this Tuple<DateTime, DateTime> first, Tuple<DateTime, DateTime> second)
		{
			var start = first.Item1 > second.Item1 ? first.Item1 : second.Item1;
			var end = first.Item2 < second.Item2 ? first.Item2 : second.Item2;
			return new Tuple<DateTime, DateTime>(start, end > start ? end : start);
		}

		public static double TotalHours(Tuple<DateTime, DateTime> period) => (period.Item2 - period.Item1).TotalHours;

		public static Tuple<DateTime, DateTime> Add(Tuple<DateTime, DateTime> period, TimeSpan offset) =>
			new Tuple<DateTime, DateTime>(period.Item1 + offset, period.Item2 + offset);

		/// <summary>
		/// The date of date with the time of day of time.
		/// </summary>
		public static DateTime MergeDateTime(this DateTime date, DateTime time) => date.Date + time.TimeOfDay;

		public static DateTime FirstDateInMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

		public static DateTime LastDateInMonth(this DateTime date) => date.FirstDateInMonth().AddMonths(1).AddDays(-1);

		/// <summary>
		/// Hours as a time span of whole minutes, e.g. 1.5 gives 1:30.
		/// </summary>
		public static TimeSpan ToTimeSpan(this double hours) => TimeSpan.FromMinutes(Math.Round(hours * 60));

		/// <summary>
		/// Total hours rounded to two places, e.g. 23:59 gives 23.98.
		/// </summary>
		public static double TotalHoursRounded(this TimeSpan time) => Math.Round(time.TotalHours, 2);

		/// <summary>
		/// Rounds to the nearest multiple of the given minutes.
		/// </summary>
		public static DateTime Round(this DateTime time, int minutes = 1) => new DateTime(Round(new TimeSpan(time.Ticks), minutes).Ticks, time.Kind);

		public static TimeSpan Round(this TimeSpan time, int minutes = 1) => TimeSpan.FromMinutes(Math.Round(time.TotalMinutes / minutes) * minutes);

		/// <summary>
		/// Rounds to whole multiples of the given minutes: to the nearest, up or down; NotRounded returns the time as it is.
		/// </summary>
		public static TimeSpan Round(this TimeSpan time, int minutes, TellaLin.Enums.TimeEntries.Rounding rounding)
		{
			switch (rounding)
			{
				case TellaLin.Enums.TimeEntries.Rounding.RoundUp:
					return TimeSpan.FromMinutes(Math.Ceiling(time.TotalMinutes / minutes) * minutes);
				case TellaLin.Enums.TimeEntries.Rounding.RoundDown:
					return TimeSpan.FromMinutes(Math.Floor(time.TotalMinutes / minutes) * minutes);
				case TellaLin.Enums.TimeEntries.Rounding.Rounded:
					return Round(time, minutes);
				default:
					return time;
			}
		}

		/// <summary>
		/// Always a later date, one to seven days ahead.
		/// </summary>
		public static DateTime NextWeekday(DayOfWeek day, DateTime date) => date.AddDays(((int)day - (int)date.DayOfWeek + 6) % 7 + 1);

		/// <summary>
		/// The date itself when it falls on that weekday, else the last such day before.
		/// </summary>
		public static DateTime PreviousWeekday(DayOfWeek day, DateTime date) => date.AddDays(-(((int)date.DayOfWeek - (int)day + 7) % 7));

		/// <summary>
		/// True when lastUpdate lies within the given seconds of created (a record not changed since).
		/// </summary>
		public static bool EqualsCreated(DateTime lastUpdate, DateTime created, int seconds = 5) => Math.Abs((lastUpdate - created).TotalSeconds) <= seconds;

		public static bool IsEmpty(this DateTime date) => date == DateTime.MinValue;

		public static DateTime ConvertToTargetTimeZone(this DateTime time, TimeZoneInfo target) => TimeZoneInfo.ConvertTime(time, target);

		/// <summary>
		/// A time given in the source zone, as local time.
		/// </summary>
		public static DateTime ConvertToLocalTimeZone(this DateTime time, TimeZoneInfo source) =>
			TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(time, DateTimeKind.Unspecified), source, TimeZoneInfo.Local);
	}
}
