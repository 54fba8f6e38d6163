using System;
using System.Collections.Generic;

namespace TellaLin.Utils
{
	public static class EnumerableExtensions
	{
		/// <summary>
		/// Position of the first item that matches, or -1.
		/// </summary>
		public static int FindIndex<T>(this IEnumerable<T> source, Func<T, bool> match)
		{
			var index = 0;
			foreach (var item in source)
			{
				if (match(item))
					return index;
				index++;
			}
			return -1;
		}
	}
}
