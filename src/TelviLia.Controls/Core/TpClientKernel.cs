using PrilaVia.Utils.IoC;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Core;

namespace TellaLin.TelviLia.Controls.Core
{
    /// <summary> Klasse die sich um Dependency Injection/Dependency Inversion kümmert.</summary>
    public class TpClientKernel : Kernel
    {
        /// <summary>Initialisieren der Klasse.</summary>
        public static void Init()
        {
            // Both bindings are singletons and must be registered before the instance is created,
            // because the overridden properties resolve them from the container on each access.
            IoC.Kernel.Bind<IEventAggregator>().To<TpLoggingEventAggregator>().InSingletonScope();
            IoC.Kernel.Bind<IBaseController>().To<TpClientController>().InSingletonScope();
            Instance = new TpClientKernel();
            // Calling Init twice would rebind both services and replace Instance.
            Instance.Controller.Init();
        }

        /// <summary>Gibt den Aggregator für Events zurück.</summary>
        public override IEventAggregator EventAggregator => IoC.Kernel.Get<IEventAggregator>();

        /// <summary>Gibt die Controller für Modul-ViewModel Verbindungen zurück.</summary>
        public override IBaseController Controller => IoC.Kernel.Get<IBaseController>();
    }
}
