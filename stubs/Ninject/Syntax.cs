// Stand-in for the Ninject package: the fluent binding syntax.
using System;
using Ninject.Activation;
using Ninject.Planning.Bindings;
using Ninject.Planning.Targets;

namespace Ninject.Syntax
{
	public interface IBindingToSyntax<T>
	{
		IBindingWhenInNamedWithOrOnSyntax<TImplementation> To<TImplementation>() where TImplementation : T;
		IBindingWhenInNamedWithOrOnSyntax<T> To(Type implementation);
		IBindingWhenInNamedWithOrOnSyntax<T> ToSelf();
		IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method);
		/// <summary>
		/// Only the provider is set here; Ninject's ToConstant also puts the binding in singleton
		/// scope.
		/// </summary>
		IBindingWhenInNamedWithOrOnSyntax<TImplementation> ToConstant<TImplementation>(TImplementation value) where TImplementation : T;
		IBindingWhenInNamedWithOrOnSyntax<T> ToProvider(IProvider provider);
		IBindingWhenInNamedWithOrOnSyntax<TImplementation> ToProvider<TImplementation>(IProvider<TImplementation> provider) where TImplementation : T;
		IBindingWhenInNamedWithOrOnSyntax<T> ToProvider(Type providerType);
	}

	/// <summary>Conditions, scopes and arguments of a binding, in any order.</summary>
	public interface IBindingWhenInNamedWithOrOnSyntax<T>
	{
		IBindingWhenInNamedWithOrOnSyntax<T> When(Func<IRequest, bool> condition);
		IBindingWhenInNamedWithOrOnSyntax<T> WhenInjectedInto<TParent>();
		IBindingWhenInNamedWithOrOnSyntax<T> InSingletonScope();
		IBindingWhenInNamedWithOrOnSyntax<T> InTransientScope();
		IBindingWhenInNamedWithOrOnSyntax<T> InScope(Func<IContext, object> scope);
		IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, object value);
		IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, Func<IContext, object> callback);
		IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, Func<IContext, ITarget, object> callback);
	}

	internal class BindingBuilder<T> : IBindingToSyntax<T>, IBindingWhenInNamedWithOrOnSyntax<T>
	{
		private readonly Binding binding;

		internal BindingBuilder(Binding binding) { this.binding = binding; }

		private IBindingWhenInNamedWithOrOnSyntax<TImplementation> Provide<TImplementation>(Func<IContext, object> provider)
		{
			binding.Provider = provider;
			return new BindingBuilder<TImplementation>(binding);
		}

		public IBindingWhenInNamedWithOrOnSyntax<TImplementation> To<TImplementation>() where TImplementation : T => Provide<TImplementation>(c => ((StandardKernel)c.Kernel).Construct(c, typeof(TImplementation)));
		public IBindingWhenInNamedWithOrOnSyntax<T> To(Type implementation) => Provide<T>(c => ((StandardKernel)c.Kernel).Construct(c, implementation));
		public IBindingWhenInNamedWithOrOnSyntax<T> ToSelf() => To(typeof(T));
		public IBindingWhenInNamedWithOrOnSyntax<T> ToMethod(Func<IContext, T> method) => Provide<T>(c => method(c));
		public IBindingWhenInNamedWithOrOnSyntax<TImplementation> ToConstant<TImplementation>(TImplementation value) where TImplementation : T => Provide<TImplementation>(c => value);
		public IBindingWhenInNamedWithOrOnSyntax<T> ToProvider(IProvider provider) => Provide<T>(provider.Create);
		public IBindingWhenInNamedWithOrOnSyntax<TImplementation> ToProvider<TImplementation>(IProvider<TImplementation> provider) where TImplementation : T => Provide<TImplementation>(provider.Create);
		public IBindingWhenInNamedWithOrOnSyntax<T> ToProvider(Type providerType) => Provide<T>(c => ((IProvider)c.Kernel.Get(providerType)).Create(c));

		private IBindingWhenInNamedWithOrOnSyntax<T> Set(Action<Binding> change)
		{
			change(binding);
			return this;
		}

		public IBindingWhenInNamedWithOrOnSyntax<T> When(Func<IRequest, bool> condition) => Set(b => b.Condition = condition);
		public IBindingWhenInNamedWithOrOnSyntax<T> WhenInjectedInto<TParent>() => When(r => r.Target != null && typeof(TParent).IsAssignableFrom(r.Target.Member.ReflectedType));
		public IBindingWhenInNamedWithOrOnSyntax<T> InSingletonScope() => Set(b => b.Scope = c => c.Kernel);
		public IBindingWhenInNamedWithOrOnSyntax<T> InTransientScope() => Set(b => b.Scope = null);
		public IBindingWhenInNamedWithOrOnSyntax<T> InScope(Func<IContext, object> scope) => Set(b => b.Scope = scope);
		public IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, object value) => Set(b => b.Parameters.Add(new Parameters.ConstructorArgument(name, value)));
		public IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, Func<IContext, object> callback) => Set(b => b.Parameters.Add(new Parameters.ConstructorArgument(name, callback)));
		public IBindingWhenInNamedWithOrOnSyntax<T> WithConstructorArgument(string name, Func<IContext, ITarget, object> callback) => Set(b => b.Parameters.Add(new Parameters.ConstructorArgument(name, callback)));
	}
}

namespace Ninject.Planning.Bindings
{
	public interface IBinding
	{
		Type Service { get; }
		bool IsConditional { get; }
	}

	internal class Binding : IBinding
	{
		internal Binding(Type service) { Service = service; }

		public Type Service { get; }
		public bool IsConditional => Condition != null;
		internal Func<IContext, object> Provider;
		internal Func<IRequest, bool> Condition;
		internal Func<IContext, object> Scope;
		internal readonly System.Collections.Generic.List<Ninject.Parameters.IParameter> Parameters = new System.Collections.Generic.List<Ninject.Parameters.IParameter>();
	}
}
