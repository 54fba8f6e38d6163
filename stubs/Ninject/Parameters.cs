// Stand-in for the Ninject package: parameters passed with a request or a binding.
using System;
using Ninject.Activation;
using Ninject.Planning.Targets;

namespace Ninject.Parameters
{
	public interface IParameter
	{
		string Name { get; }
		bool ShouldInherit { get; }
		object GetValue(IContext context, ITarget target);
	}

	/// <summary>Two parameters are equal when they have the same type and name.</summary>
	public class Parameter : IParameter
	{
		private readonly Func<IContext, ITarget, object> valueCallback;

		/// <summary>throwWhenUnresolvable is accepted for callers that pass it; an unconsumed parameter never fails here.</summary>
		public Parameter(string name, object value, bool shouldInherit = false, bool throwWhenUnresolvable = true) : this(name, (c, t) => value, shouldInherit) { }

		public Parameter(string name, Func<IContext, object> valueCallback, bool shouldInherit) : this(name, (c, t) => valueCallback(c), shouldInherit) { }

		public Parameter(string name, Func<IContext, ITarget, object> valueCallback, bool shouldInherit)
		{
			Name = name;
			this.valueCallback = valueCallback;
			ShouldInherit = shouldInherit;
		}

		public string Name { get; }
		public bool ShouldInherit { get; }

		public object GetValue(IContext context, ITarget target) => valueCallback(context, target);

		public override bool Equals(object obj) => obj is IParameter p && p.GetType() == GetType() && p.Name == Name;

		public override int GetHashCode() => GetType().GetHashCode() ^ Name.GetHashCode();
	}

	/// <summary>Supplies the constructor parameter of the same name.</summary>
	public class ConstructorArgument : Parameter
	{
		public ConstructorArgument(string name, object value) : base(name, value, false) { }

		public ConstructorArgument(string name, Func<IContext, object> valueCallback) : base(name, valueCallback, false) { }

		public ConstructorArgument(string name, Func<IContext, ITarget, object> valueCallback) : base(name, valueCallback, false) { }
	}
}

namespace Ninject.Planning.Targets
{
	/// <summary>The constructor parameter or property a value is injected into.</summary>
	public interface ITarget
	{
		string Name { get; }
		Type Type { get; }
		System.Reflection.MemberInfo Member { get; }
	}
}
