using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaVia.Utils
{
	/// <summary>
	/// An in-memory cache of one owner type. An entry expires at its absolute time or when it was not
	/// read for its sliding time span (none when NoSlidingExpiration).
	/// </summary>
	public class Cache
	{
		public static readonly DateTime NoAbsoluteExpiration = DateTime.MaxValue;
		public static readonly TimeSpan NoSlidingExpiration = TimeSpan.Zero;

		private static readonly List<WeakReference<Cache>> Caches = new List<WeakReference<Cache>>();

		private readonly Dictionary<string, Entry> entries = new Dictionary<string, Entry>();

		public Cache(Type owner)
		{
			Owner = owner;
			lock (Caches)
				Caches.Add(new WeakReference<Cache>(this));
		}

		public Type Owner { get; }

		/// <summary>
		/// Empties every cache of the process.
		/// </summary>
		public static void ClearAllCaches()
		{
			lock (Caches)
			{
				Caches.RemoveAll(c => !c.TryGetTarget(out _));
				foreach (var reference in Caches)
					if (reference.TryGetTarget(out var cache))
						cache.RemoveAll();
			}
		}

		public void Insert(string key, object value, DateTime absoluteExpiration, TimeSpan slidingExpiration)
		{
			lock (entries)
				entries[key] = new Entry { Value = value, Absolute = absoluteExpiration, Sliding = slidingExpiration, LastAccess = DateTime.Now };
		}

		public bool Contains(string key)
		{
			lock (entries)
				return Live(key) != null;
		}

		/// <summary>
		/// The value, or null when missing or expired.
		/// </summary>
		public object Get(string key)
		{
			lock (entries)
			{
				var entry = Live(key);
				if (entry == null)
					return null;
				entry.LastAccess = DateTime.Now;
				return entry.Value;
			}
		}

		public void Remove(string key)
		{
			lock (entries)
				entries.Remove(key);
		}

		public void RemoveAll()
		{
			lock (entries)
				entries.Clear();
		}

		/// <summary>
		/// Removes the entries whose key and value (as T) pass the check.
		/// </summary>
		public void RemoveWithCheck<T>(Func<string, T, bool> check)
		{
			lock (entries)
				foreach (var key in entries.Where(e => check(e.Key, e.Value.Value is T value ? value : default(T))).Select(e => e.Key).ToList())
					entries.Remove(key);
		}

		public void RemoveWithCheck(Func<string, object, bool> check) => RemoveWithCheck<object>(check);

		/// <summary>
		/// The number of entries not expired whose key starts with keyPrefix.
		/// </summary>
		public int CountActiveObjectsWithKey(string keyPrefix)
		{
			lock (entries)
				return entries.Keys.Where(k => k.StartsWith(keyPrefix)).ToList().Count(k => Live(k) != null);
		}

		private Entry Live(string key)
		{
			if (!entries.TryGetValue(key, out var entry))
				return null;
			var now = DateTime.Now;
			if (now <= entry.Absolute && (entry.Sliding <= TimeSpan.Zero || now - entry.LastAccess <= entry.Sliding))
				return entry;
			entries.Remove(key);
			return null;
		}

		private class Entry
		{
			public object Value;
			public DateTime Absolute;
			public TimeSpan Sliding;
			public DateTime LastAccess;
		}
	}
}
