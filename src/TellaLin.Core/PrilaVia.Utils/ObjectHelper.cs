using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;

namespace PrilaVia.Utils
{
	/// <summary>
	/// Copies and compares objects member by member along an interface.
	/// </summary>
	public static class ObjectHelper
	{
		/// <summary>
		/// A new T carrying the values of all members of I (inherited interfaces included); null for null.
		/// </summary>
		public static T Clone<T, I>(this I source) where T : class, I, new()
		{
			if (source == null)
				return null;

			var result = new T();
			CopyMembers(source, result, true, true, null);
			return result;
		}

		/// <summary>
		/// Like Clone, and also copies every public property of T that the source object has, beyond I.
		/// </summary>
		public static T ForceClone<T, I>(this I source) where T : class, I, new()
		{
			var result = Clone<T, I>(source);
			if (result == null)
				return result;

			foreach (var target in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite && p.GetIndexParameters().Length == 0))
			{
				var property = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
					.FirstOrDefault(p => p.Name == target.Name && p.CanRead && p.GetIndexParameters().Length == 0 && target.PropertyType.IsAssignableFrom(p.PropertyType));
				if (property != null)
					target.SetValue(result, property.GetValue(source, null), null);
			}
			return result;
		}

		/// <summary>
		/// Clone for callers that may pass null.
		/// </summary>
		public static T LazyClone<T, I>(this I source) where T : class, I, new() => Clone<T, I>(source);

		public static List<T> CloneCollection<T, I>(this IEnumerable<I> source) where T : class, I, new() =>
			source.Select(Clone<T, I>).ToList();

		/// <summary>
		/// A deep copy made by binary serialization; the object graph must be [Serializable].
		/// </summary>
		public static T BinaryClone<T>(this T source)
		{
			using (var stream = new MemoryStream())
			{
				var formatter = new BinaryFormatter();
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}

		/// <summary>
		/// True when all members of T have equal values in both objects.
		/// </summary>
		/// <param name="inherited">also the members of the interfaces T derives from; else only those T declares</param>
		/// <param name="exclude">members for which this returns true (given the member and the first object's value) are skipped</param>
		public static bool MemberCompare<T>(this T first, T second, bool inherited = false, Func<PropertyInfo, object, bool> exclude = null)
		{
			foreach (var property in Members(typeof(T), inherited))
			{
				var value = property.GetValue(first, null);
				if (exclude != null && exclude(Concrete(first, property), value))
					continue;
				if (!Equals(value, property.GetValue(second, null)))
					return false;
			}
			return true;
		}

		/// <summary>
		/// Copies the members of T from source to target and returns target.
		/// </summary>
		/// <param name="inherited">also the members of the interfaces T derives from; else only those T declares</param>
		/// <param name="copyNulls">whether null values overwrite the target's values</param>
		/// <param name="exclude">members for which this returns true (given the member and the source value) are not copied</param>
		public static T CopyMembers<T>(this T source, T target, bool inherited, bool copyNulls, Func<PropertyInfo, object, bool> exclude = null)
		{
			foreach (var property in Members(typeof(T), inherited))
			{
				var value = property.GetValue(source, null);
				if ((value == null && !copyNulls) || (exclude != null && exclude(Concrete(source, property), value)))
					continue;

				var setter = property.CanWrite ? property : Concrete(target, property);
				if (setter.CanWrite)
					setter.SetValue(target, value, null);
			}
			return target;
		}

		private static IEnumerable<PropertyInfo> Members(Type type, bool inherited)
		{
			var types = new List<Type> { type };
			if (inherited)
				types.AddRange(type.IsInterface ? type.GetInterfaces() : type.GetInterfaces().Concat(BaseTypes(type)));

			return types.SelectMany(t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance | (t.IsInterface ? 0 : BindingFlags.DeclaredOnly)))
				.Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
				.GroupBy(p => p.Name).Select(g => g.First());
		}

		private static IEnumerable<Type> BaseTypes(Type type)
		{
			for (var t = type.BaseType; t != null && t != typeof(object); t = t.BaseType)
				yield return t;
		}

		/// <summary>
		/// The public property of the object's own class with the member's name (where attributes such as Ignore sit), else the member itself.
		/// </summary>
		private static PropertyInfo Concrete(object instance, PropertyInfo property) =>
			instance?.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(p => p.Name == property.Name && p.GetIndexParameters().Length == 0) ?? property;
	}
}
