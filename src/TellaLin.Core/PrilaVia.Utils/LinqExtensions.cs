using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PrilaVia.Utils
{
	public static class LinqExtensions
	{
		/// <summary>
		/// Every day from the date of start to the date of end, both included.
		/// </summary>
		public static IEnumerable<DateTime> Range(this DateTime start, DateTime end)
		{
			for (var day = start.Date; day <= end.Date; day = day.AddDays(1))
				yield return day;
		}

		/// <summary>
		/// The items in consecutive chunks of at most size items.
		/// </summary>
		public static IEnumerable<List<T>> Split<T>(this IEnumerable<T> source, int size)
		{
			var chunk = new List<T>(size);
			foreach (var item in source)
			{
				chunk.Add(item);
				if (chunk.Count == size)
				{
					yield return chunk;
					chunk = new List<T>(size);
				}
			}
			if (chunk.Count > 0)
				yield return chunk;
		}

		/// <summary>
		/// Rounds a part of a day to the nearest half day.
		/// </summary>
		public static double RoundDayPart(this double days) => Math.Round(days * 2, MidpointRounding.AwayFromZero) / 2;
	}

	/// <summary>
	/// A sequence of at least one item.
	/// </summary>
	public class AtLeast<T> : IEnumerable<T>
	{
		private readonly List<T> items;

		public AtLeast(T first, params T[] more)
		{
			items = new List<T> { first };
			items.AddRange(more);
		}

		public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
