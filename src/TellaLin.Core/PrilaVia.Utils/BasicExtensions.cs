using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Null and emptiness checks and small conversions, as extension methods.
	/// </summary>
	public static class BasicExtensions
	{
		public static bool IsNull(this object value) => value == null;

		public static bool ImplementsInterface(this Type type, Type interfaceType) => type.GetInterfaces().Contains(interfaceType);

		public static bool IsNotNull(this object value) => value != null;

		/// <summary>Runs the action on the value unless it is null.</summary>
		public static void IfNotNull<T>(this T value, Action<T> action) where T : class
		{
			if (value != null)
				action(value);
		}

		public static bool IsEmpty(this Guid value) => value == Guid.Empty;

		public static bool IsEmpty(this string value) => string.IsNullOrEmpty(value);

		public static bool IsNullOrEmpty(this string value) => string.IsNullOrEmpty(value);

		public static bool IsNotNullOrEmpty(this string value) => !string.IsNullOrEmpty(value);

		public static bool IsNullOrEmpty(this IEnumerable values) => values == null || !values.GetEnumerator().MoveNext();

		public static bool AreNotNullAndNotEmpty(this IEnumerable values) => !values.IsNullOrEmpty();

		/// <summary>
		/// The text, or an empty string for null.
		/// </summary>
		public static string Nvl(this string value) => value ?? string.Empty;

		public static bool In<T>(this T value, params T[] values) => values.Contains(value);

		public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> values) => new ObservableCollection<T>(values);


		/// <summary>
		/// The only element matching the predicate; default when none or more than one match.
		/// </summary>
		public static T UniqueOrDefault<T>(this IEnumerable<T> values, Func<T, bool> predicate)
		{
			var matches = values.Where(predicate).Take(2).ToList();
			return matches.Count == 1 ? matches[0] : default(T);
		}
	}
}
