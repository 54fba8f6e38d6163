using System;
using TellaLin.Dao.Settings;

namespace TellaLin.Dao.Helper
{
	/// <summary>
	/// Helper functions.
	/// </summary>
	public class TimeHelper
	{

		#region double/time

		/// <summary>
		/// Converts a double value to a time value.
		/// </summary>
		/// <param name="time">The time.</param>
		/// <returns>The time value.</returns>
		public static DateTime ToDateTime(double time)
		{

			// Hours are counted from midnight today, so 7.5 gives today at 07:30 and values of 24
			// or more roll into following days.
			return DateTime.Today.AddHours(time);
		}

		/// <summary>
		/// Converts a double value to a time value.
		/// </summary>
		/// <param name="time">The time.</param>
		/// <returns>The time value.</returns>
		public static TimeSpan ToTimeSpan(double time)
		{
			DateTime now = DateTime.Today;
            // Adding hours to today's midnight and subtracting that midnight again leaves a plain
            // span, for example 1.25 gives 01:15:00.
            return now.AddHours(time).Subtract(DateTime.Today);
		}



		/// <summary>
        /// Converts the double to a string that reflects a viewing system.
		/// </summary>
		/// <param name="time">The time.</param>
		/// <param name="viewingSystem">The viewing system.</param>
        /// <returns>The converted viewing system time.</returns>
		public static string ToString(double time, ViewingSystem viewingSystem)
		{
			string result = " ";

			// Zero is shown as a single space instead of "00:00 h" or "0.00 h", so empty cells in
			// lists stay blank.
			if (time == 0) return result;

			switch (viewingSystem)
			{
				case ViewingSystem.System60:
					TimeSpan timeSpan = ToTimeSpan(time);
					// TotalHours is used instead of Hours so spans longer than a day keep
					// counting, for example 26.5 gives "26:30 h" rather than "02:30 h".
					int hours = (int)timeSpan.TotalHours;
					result = hours.ToString("00") + ":" + timeSpan.Minutes.ToString("00") + " h";
					break;
				case ViewingSystem.System100:
					// Decimal hours, for example 7.5 gives "7.50 h"; the decimal separator follows
					// the current culture.
					result = time.ToString("0.00") + " h";
					break;
			}

			return result;
		}

		#endregion


		/// <summary>
		/// Merges a datepart and a timepart together. If no timepart is preseant, the special value
		/// DateTime.MinValue is returned, which shows that there is no value present.
		/// </summary>
		/// <param name="datePart">The date part.</param>
		/// <param name="timePart">The time part.</param>
		/// <returns></returns>
		public static DateTime MergeDateTime(DateTime datePart, DateTime timePart)
		{
			// DateTime.MinValue marks an absent time, so it is passed through rather than merged
			// onto the date.
			if (timePart == DateTime.MinValue) return DateTime.MinValue;
			return datePart.Date.Add(timePart.TimeOfDay);
		}


		public static DateTime FirstDateInMonth(DateTime date)
		{
			return new DateTime(date.Year, date.Month, 1);
		}

		public static DateTime LastDateInMonth(DateTime date)
		{
			DateTime first = FirstDateInMonth(date);
			// For 15 February 2024 the first day is 1 February, one month later is 1 March, and
			// one day back gives 29 February.
			return first.AddMonths(1).AddDays(-1);
		}

		/// <summary>
		/// Returns the date itself when it already falls on the requested weekday.
		/// </summary>
		public static DateTime PreviousWeekday(DayOfWeek dayOfWeek, DateTime date)
		{
			DateTime result = date;
			while (result.DayOfWeek != dayOfWeek)
			{
				result = result.AddDays(-1);
			}

			return result;
		}

		/// <summary>
		/// Always returns a later date, one to seven days ahead, even when the date already falls
		/// on the requested weekday.
		/// </summary>
		public static DateTime NextWeekday(DayOfWeek dayOfWeek, DateTime date)
		{
			DateTime result = date.AddDays(1);
			while (result.DayOfWeek != dayOfWeek)
			{
				result = result.AddDays(1);
			}

			return result;
		}
	}
}
