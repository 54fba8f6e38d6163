using TellaLin.Metro.Wpf.EventAggregation;

namespace TellaLin.Metro.Wpf.Controller
{
    /// <summary>
    /// The Metro name of <see cref="MVVM.Controller.Kernel"/>. Until a Metro kernel is set,
    /// <see cref="Instance"/> serves the aggregator and controller of the MVVM kernel.
    /// </summary>
    public abstract class Kernel
    {
        private static Kernel instance;

        public static Kernel Instance
        {
            get => instance ?? new MvvmKernel();
            set => instance = value;
        }

        public abstract IEventAggregator EventAggregator { get; }

        public abstract INavigationController Controller { get; }

        private sealed class MvvmKernel : Kernel
        {
            public override IEventAggregator EventAggregator => (IEventAggregator)MVVM.Controller.Kernel.Instance.EventAggregator;

            public override INavigationController Controller => (INavigationController)MVVM.Controller.Kernel.Instance.Controller;
        }
    }
}
