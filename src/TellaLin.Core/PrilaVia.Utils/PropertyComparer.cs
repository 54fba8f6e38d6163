/*
 * Equality comparer that compares two objects by the value of a single property, looked up by name
 * once on T or, failing that, on the first of T's interfaces that declares it.
 */
using System.Collections.Generic;
using System.Linq;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Objects are equal when the named property has equal values.
	/// </summary>
	public class PropertyComparer<T> : IEqualityComparer<T>
	{
		private readonly System.Reflection.PropertyInfo property;

		public PropertyComparer(string propertyName)
		{
			// When neither T nor any of its interfaces has the property, First throws
			// InvalidOperationException here.
			property = typeof(T).GetProperty(propertyName) ?? typeof(T).GetInterfaces().Select(i => i.GetProperty(propertyName)).First(p => p != null);
		}

		/// <summary>
		/// A null object counts as a null value, so two nulls, or a null object and a null property
		/// value, compare equal.
		/// </summary>
		public bool Equals(T x, T y) => Equals(Value(x), Value(y));

		/// <summary>
		/// A null value hashes to 0, in line with Equals treating all nulls as equal.
		/// </summary>
		public int GetHashCode(T obj) => Value(obj)?.GetHashCode() ?? 0;

		private object Value(T obj) => obj == null ? null : property.GetValue(obj, null);
	}
}
