using System;
using System.Collections.Concurrent;
using System.Linq;

namespace PrilaVia.Utils.Mapping
{
	/// <summary>
	/// Process-wide maps from source to destination type. A pair without a map copies the properties of the
	/// same name and a compatible type.
	/// </summary>
	public static class Mapper
	{
		private static readonly ConcurrentDictionary<string, bool> Registered = new ConcurrentDictionary<string, bool>();
		private static readonly ConcurrentDictionary<Tuple<Type, Type>, IMemberInjection> Maps = new ConcurrentDictionary<Tuple<Type, Type>, IMemberInjection>();

		/// <summary>
		/// True only for the first call with that key, so one-time set-up runs once.
		/// </summary>
		public static bool TryRegister(string key) => Registered.TryAdd(key, true);

		/// <summary>
		/// Starts (or replaces) the map from TSource to TDestination; each member is set up with ForMember.
		/// </summary>
		public static MemberInjection<TSource, TDestination> CreateMap<TSource, TDestination>()
		{
			var map = new MemberInjection<TSource, TDestination>();
			Maps[Tuple.Create(typeof(TSource), typeof(TDestination))] = map;
			return map;
		}

		public static TDestination Map<TSource, TDestination>(TSource source) => Map(source, (TDestination)Activator.CreateInstance(typeof(TDestination)));

		/// <summary>
		/// Writes the mapped members of source into destination and returns destination.
		/// </summary>
		public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
		{
			if (!Maps.TryGetValue(Tuple.Create(typeof(TSource), typeof(TDestination)), out var map))
				map = Maps.Where(m => m.Key.Item1.IsAssignableFrom(typeof(TSource)) && m.Key.Item2.IsAssignableFrom(typeof(TDestination)))
					.Select(m => m.Value).FirstOrDefault() ?? new MemberInjection<TSource, TDestination>();
			return (TDestination)map.Map(source, destination);
		}
	}
}
