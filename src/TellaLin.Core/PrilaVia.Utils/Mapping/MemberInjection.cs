using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace PrilaVia.Utils.Mapping
{
	/// <summary>
	/// The map of one source type onto one destination type. Members set up with ForMember follow their
	/// option; every other writable destination member takes the source property of the same name.
	/// </summary>
	public class MemberInjection<TSource, TDestination> : IMemberInjection
	{
		private readonly Dictionary<string, Tuple<PropertyInfo, Func<object, object>>> members = new Dictionary<string, Tuple<PropertyInfo, Func<object, object>>>();

		internal static IEnumerable<PropertyInfo> Properties(Type type) =>
			type.GetProperties().Concat(type.GetInterfaces().SelectMany(i => i.GetProperties())).GroupBy(p => p.Name).Select(g => g.First());

		private bool ignoreUnmapped;

		public MemberInjection<TSource, TDestination> ForMember<TMember>(Expression<Func<TDestination, TMember>> destinationMember, Action<MappingFactory<TMember>> options)
		{
			var property = (PropertyInfo)((MemberExpression)destinationMember.Body).Member;
			var option = new MappingFactory<TMember>();
			options(option);
			members[property.Name] = Tuple.Create(property, option.Value);
			return this;
		}

		/// <summary>
		/// The same, for options written as a block that returns the configured option.
		/// </summary>
		public MemberInjection<TSource, TDestination> ForMember<TMember>(Expression<Func<TDestination, TMember>> destinationMember, Func<MappingFactory<TMember>, object> options)
		{
			return ForMember(destinationMember, (Action<MappingFactory<TMember>>)(option => options(option)));
		}

		/// <summary>
		/// Members without a ForMember line are left as they are instead of taking the source member
		/// of the same name, and the configuration check passes them.
		/// </summary>
		public MemberInjection<TSource, TDestination> IgnoreUnmappedProperties()
		{
			ignoreUnmapped = true;
			return this;
		}

		/// <summary>
		/// Writes the destination members onto target; a member that the destination type only reads (an
		/// interface's get-only property) is written through target's own setter of that name.
		/// </summary>
		public object Map(object source, object target)
		{
			foreach (var property in Properties(typeof(TDestination)).Select(p => p.CanWrite ? p : Properties(target.GetType()).FirstOrDefault(t => t.Name == p.Name && t.CanWrite)).Where(p => p != null))
			{
				if (members.TryGetValue(property.Name, out var member))
				{
					if (member.Item2 != null)
						property.SetValue(target, member.Item2(source));
					continue;
				}
				if (ignoreUnmapped)
					continue;
				var from = Properties(typeof(TSource)).FirstOrDefault(p => p.Name == property.Name && p.CanRead && property.PropertyType.IsAssignableFrom(p.PropertyType));
				if (from != null)
					property.SetValue(target, from.GetValue(source));
			}
			return target;
		}

		/// <summary>
		/// Throws when a writable destination member has neither a ForMember line nor a source member of
		/// its name; with samples given, maps source onto destination once. Set-only members (no getter) cannot
		/// be named in a ForMember expression and are not checked.
		/// </summary>
		public MemberInjection<TSource, TDestination> AssertConfigurationIsValid(TSource source, TDestination destination)
		{
			AssertConfigurationIsValid();
			Map(source, destination);
			return this;
		}

		public MemberInjection<TSource, TDestination> AssertConfigurationIsValid(TDestination destination) => AssertConfigurationIsValid();

		public MemberInjection<TSource, TDestination> AssertConfigurationIsValid()
		{
			var missing = Properties(typeof(TDestination)).Where(p => p.CanWrite && p.CanRead && !ignoreUnmapped && !members.ContainsKey(p.Name)
				&& !Properties(typeof(TSource)).Any(f => f.Name == p.Name && f.CanRead && p.PropertyType.IsAssignableFrom(f.PropertyType))).Select(p => p.Name).ToList();
			if (missing.Count > 0)
				throw new InvalidOperationException($"Map {typeof(TSource).Name} -> {typeof(TDestination).Name}: unmapped members {string.Join(", ", missing)}");
			return this;
		}

		void IMemberInjection.AssertConfigurationIsValid() => AssertConfigurationIsValid();

		/// <summary>
		/// How one destination member is filled: MapFrom, UseValue or Ignore.
		/// </summary>
		public class MappingFactory<TMember>
		{
			internal Func<object, object> Value { get; private set; }

			public MappingFactory<TMember> MapFrom(Func<TSource, TMember> resolver)
			{
				Value = source => resolver((TSource)source);
				return this;
			}

			public MappingFactory<TMember> UseValue(TMember value)
			{
				Value = source => value;
				return this;
			}

			public MappingFactory<TMember> Ignore()
			{
				Value = null;
				return this;
			}
		}
	}
}
