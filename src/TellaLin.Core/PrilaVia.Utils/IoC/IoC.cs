using PrilaVia.Utils.Logging;

namespace PrilaVia.Utils.IoC
{
	/// <summary>
	/// The process-wide container: resolves from the shared Ninject kernel (Ninjects.Kernel); bindings
	/// are made through NinjectExtensions.
	/// </summary>
	public static class IoC
	{
		static IoC()
		{
			Ninjects.Kernel.Bind<ITechLogService>().To<TechLogService>().InSingletonScope();
		}

		public static IKernel Kernel { get; } = new NinjectKernel();

		public static ITechLogService TechLogService => Kernel.Get<ITechLogService>();

		private sealed class NinjectKernel : IKernel
		{
			public T Get<T>() => Ninject.ResolutionExtensions.Get<T>(Ninjects.Kernel);
		}
	}
}
