/*
 * Checks the container: a transient binding yields a new Agenda per request. Each Agenda is built
 * through the constructor taking IClock, and the singleton binding hands every Agenda the same
 * Clock.
 */
using PrilaVia.Utils.IoC;
using Xunit;

namespace TellaLin.Tests.Foundation
{
	public class IoCTests
	{
		public interface IClock { }
		public class Clock : IClock { }
		public interface IAgenda { IClock Clock { get; } }
		public class Agenda : IAgenda
		{
			public Agenda() { }
			/// <summary>
			/// A non-null Clock shows that the container picks this constructor over the empty one.
			/// </summary>
			public Agenda(IClock clock) { Clock = clock; }
			public IClock Clock { get; }
		}

		[Fact]
		public void ConstructorInjectionHonoursSingletonAndTransientScope()
		{
			IoC.Kernel.Bind<IClock>().To<Clock>().InSingletonScope();
			IoC.Kernel.Bind<IAgenda>().To<Agenda>().InTransientScope();

			var first = IoC.Kernel.Get<IAgenda>();
			var second = IoC.Kernel.Get<IAgenda>();

			Assert.NotSame(first, second);
			Assert.NotNull(first.Clock);
			Assert.Same(first.Clock, second.Clock);
		}
	}
}
