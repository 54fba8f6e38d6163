// Stand-in for the Ninject package: contexts, requests and providers.
using System;
using System.Collections.Generic;
using Ninject.Parameters;
using Ninject.Planning.Targets;

namespace Ninject.Activation
{
	public interface IRequest
	{
		Type Service { get; }
		IRequest ParentRequest { get; }
		ITarget Target { get; }
		ICollection<IParameter> Parameters { get; }
	}

	public interface IContext
	{
		IKernel Kernel { get; }
		IRequest Request { get; }
		ICollection<IParameter> Parameters { get; }
	}

	public interface IProvider
	{
		Type Type { get; }
		object Create(IContext context);
	}

	public interface IProvider<T> : IProvider { }

	/// <summary>Base for providers that build instances of T.</summary>
	public abstract class Provider<T> : IProvider<T>
	{
		public virtual Type Type => typeof(T);

		public object Create(IContext context) => CreateInstance(context);

		protected abstract T CreateInstance(IContext context);
	}
}
