// Stand-in for the Ninject package: the kernel that holds bindings and builds instances.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Ninject.Activation;
using Ninject.Parameters;
using Ninject.Planning.Bindings;
using Ninject.Planning.Targets;
using Ninject.Syntax;

namespace Ninject
{
	public interface IKernel
	{
		IBindingToSyntax<T> Bind<T>();
		IBindingToSyntax<T> Rebind<T>();
		void Unbind(Type service);
		IEnumerable<IBinding> GetBindings(Type service);
		object Get(Type service, params IParameter[] parameters);
		bool Release(object instance);
	}

	public static class ResolutionExtensions
	{
		public static T Get<T>(this IKernel kernel, params IParameter[] parameters) => (T)kernel.Get(typeof(T), parameters);
	}

	/// <summary>Marks the constructor or property the kernel injects into.</summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Property)]
	public class InjectAttribute : Attribute { }

	public class ActivationException : Exception
	{
		public ActivationException(string message) : base(message) { }
	}

	/// <summary>
	/// Picks the one binding whose condition holds (conditional bindings win over plain ones); a concrete
	/// class without binding binds to itself. Constructors: [Inject] first, else the one with most
	/// parameters that can all be supplied.
	/// </summary>
	public class StandardKernel : IKernel
	{
		private readonly List<Binding> bindings = new List<Binding>();
		private readonly Dictionary<Tuple<Binding, object>, object> scoped = new Dictionary<Tuple<Binding, object>, object>();

		public IBindingToSyntax<T> Bind<T>()
		{
			var binding = new Binding(typeof(T));
			lock (bindings) bindings.Add(binding);
			return new BindingBuilder<T>(binding);
		}

		public IBindingToSyntax<T> Rebind<T>()
		{
			Unbind(typeof(T));
			return Bind<T>();
		}

		public void Unbind(Type service)
		{
			lock (bindings) bindings.RemoveAll(b => b.Service == service);
		}

		public IEnumerable<IBinding> GetBindings(Type service)
		{
			lock (bindings) return bindings.Where(b => b.Service == service).ToList();
		}

		public object Get(Type service, params IParameter[] parameters)
		{
			var request = new Request(service, null, null, parameters);
			if (!TryResolve(request, out var instance))
				throw new ActivationException("No matching bindings are available for " + service.FullName);
			return instance;
		}

		public bool Release(object instance)
		{
			// This only drops the instance from the scope cache. Ninject also deactivates it,
			// disposing an IDisposable instance, which never happens here.
			lock (scoped)
			{
				var keys = scoped.Where(e => ReferenceEquals(e.Value, instance)).Select(e => e.Key).ToList();
				keys.ForEach(k => scoped.Remove(k));
				return keys.Count > 0;
			}
		}

		private Binding Select(Request request)
		{
			List<Binding> matching;
			lock (bindings) matching = bindings.Where(b => b.Service == request.Service && (b.Condition == null || b.Condition(request))).ToList();
			if (matching.Count > 1 && matching.Any(b => b.IsConditional))
				matching = matching.Where(b => b.IsConditional).ToList();
			if (matching.Count > 1)
				throw new ActivationException("More than one matching bindings are available for " + request.Service.FullName);
			if (matching.Count == 1)
				return matching[0];
			var type = request.Service;
			if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type != typeof(string) && !typeof(Delegate).IsAssignableFrom(type))
				return new Binding(type) { Provider = c => Construct(c, type) };
			return null;
		}

		private bool TryResolve(Request request, out object instance)
		{
			instance = null;
			var binding = Select(request);
			if (binding == null)
				return false;
			var context = new Context(this, request, binding);
			var scope = binding.Scope?.Invoke(context);
			if (scope == null)
			{
				instance = binding.Provider(context);
				return true;
			}
			// Scoped instances stay cached until Release removes them. Nothing here prunes an
			// entry when its scope object is collected or disposed, as Ninject's cache does.
			var key = Tuple.Create(binding, scope);
			lock (scoped)
			{
				if (!scoped.TryGetValue(key, out instance))
					scoped[key] = instance = binding.Provider(context);
			}
			return true;
		}

		internal object Construct(IContext context, Type type)
		{
			var constructors = type.GetConstructors();
			if (constructors.Any(c => c.IsDefined(typeof(InjectAttribute), true)))
				constructors = constructors.Where(c => c.IsDefined(typeof(InjectAttribute), true)).ToArray();
			var constructor = constructors
				.OrderByDescending(c => c.GetParameters().All(p => CanSupply(context, new Target(p.Name, p.ParameterType, c), p)))
				.ThenByDescending(c => c.GetParameters().Length)
				.FirstOrDefault() ?? throw new ActivationException("No public constructor on " + type.FullName);
			var instance = constructor.Invoke(constructor.GetParameters().Select(p => Supply(context, new Target(p.Name, p.ParameterType, constructor), p)).ToArray());
			foreach (var property in type.GetProperties().Where(p => p.CanWrite && p.IsDefined(typeof(InjectAttribute), true)))
				property.SetValue(instance, Supply(context, new Target(property.Name, property.PropertyType, property), null));
			return instance;
		}

		private Request Child(IContext context, Target target) => new Request(target.Type, context.Request, target, context.Parameters.Where(p => p.ShouldInherit));

		private bool CanSupply(IContext context, Target target, ParameterInfo parameter)
		{
			if (parameter.HasDefaultValue || context.Parameters.OfType<ConstructorArgument>().Any(a => a.Name == target.Name))
				return true;
			try { return Select(Child(context, target)) != null; }
			catch (ActivationException) { return true; }
		}

		private object Supply(IContext context, Target target, ParameterInfo parameter)
		{
			var argument = parameter == null ? null : context.Parameters.OfType<ConstructorArgument>().FirstOrDefault(a => a.Name == target.Name);
			if (argument != null)
				return argument.GetValue(context, target);
			if (TryResolve(Child(context, target), out var value))
				return value;
			if (parameter != null && parameter.HasDefaultValue)
				return parameter.DefaultValue;
			throw new ActivationException("Cannot resolve " + target.Type.FullName + " " + target.Name + " of " + target.Member.ReflectedType.FullName);
		}

		private class Request : IRequest
		{
			public Request(Type service, IRequest parent, ITarget target, IEnumerable<IParameter> parameters)
			{
				Service = service;
				ParentRequest = parent;
				Target = target;
				Parameters = parameters.ToList();
			}

			public Type Service { get; }
			public IRequest ParentRequest { get; }
			public ITarget Target { get; }
			public ICollection<IParameter> Parameters { get; }
		}

		private class Context : IContext
		{
			public Context(IKernel kernel, IRequest request, Binding binding)
			{
				Kernel = kernel;
				Request = request;
				Parameters = request.Parameters.Union(binding.Parameters).ToList();
			}

			public IKernel Kernel { get; }
			public IRequest Request { get; }
			public ICollection<IParameter> Parameters { get; }
		}

		private class Target : ITarget
		{
			public Target(string name, Type type, MemberInfo member)
			{
				Name = name;
				Type = type;
				Member = member;
			}

			public string Name { get; }
			public Type Type { get; }
			public MemberInfo Member { get; }
		}
	}
}
