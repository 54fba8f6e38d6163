/*
 * Extension methods on IKernel that ignore the kernel they are called on and forward each call to
 * Ninjects.Kernel, so every registration, lookup and release goes to the one shared kernel
 * whatever instance the caller holds.
 */
using System;
using System.Linq;
using Ninject;
using Ninject.Parameters;
using Ninject.Syntax;

namespace PrilaVia.Utils.IoC
{
	/// <summary>
	/// Binding and resolving on IoC.Kernel, passed on to the shared Ninject kernel.
	/// </summary>
	public static class NinjectExtensions
	{
		public static IBindingToSyntax<T> Bind<T>(this IKernel kernel) => Ninjects.Kernel.Bind<T>();

		public static IBindingToSyntax<T> Rebind<T>(this IKernel kernel) => Ninjects.Kernel.Rebind<T>();

		/// <summary>
		/// Removes all bindings of T from the shared kernel.
		/// </summary>
		public static void Unbind<T>(this IKernel kernel) => Ninjects.Kernel.Unbind(typeof(T));

		/// <summary>
		/// True as soon as any binding for T exists, whatever conditions that binding carries.
		/// </summary>
		public static bool IsRegistered<T>(this IKernel kernel) => Ninjects.Kernel.GetBindings(typeof(T)).Any();

		public static T Get<T>(this IKernel kernel, params IParameter[] parameters) => Ninjects.Kernel.Get<T>(parameters);

		public static bool Release(this IKernel kernel, object instance) => Ninjects.Kernel.Release(instance);
	}
}
