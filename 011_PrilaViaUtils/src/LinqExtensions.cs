using System;
using System.Collections.Generic;

namespace PrilaVia.Utils
{
	public static class LinqExtensions
	{
		/// <summary>
		/// Every day from the date of start to the date of end, both included.
		/// </summary>
		public static IEnumerable<DateTime> Range(DateTime start, DateTime end)
		{
			for (var day = start.Date; day <= end.Date; day = day.AddDays(1))
				yield return day;
		}
	}
}
