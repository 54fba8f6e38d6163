/*
 * Sets up the application's IoC kernel and starts it. Init registers the event aggregator and
 * controller as singletons and runs the three DTO mapping setups. Only then does it create
 * Instance and call Controller.Init, because both overriding properties resolve from those
 * bindings on every access.
 */
using PrilaVia.Utils.IoC;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Synchronize.Mappings;

namespace TellaLin.Synchronize.Core
{
    public class MelneTixKernel : Kernel
    {
        public static void Init()
        {
            IoC.Kernel.Bind<IEventAggregator>().To<EventAggregator>().InSingletonScope();
            IoC.Kernel.Bind<IBaseController>().To<MelneTixController>().InSingletonScope();

            TimeEntryDtoMapping.Init();
            TaskDtoMapping.Init();
            ProjectDtoMapping.Init();

            Instance = new MelneTixKernel();
            Instance.Controller.Init();
        }

        public override IEventAggregator EventAggregator
        {
            get { return IoC.Kernel.Get<IEventAggregator>(); }
        }

        public override IBaseController Controller
        {
            get { return IoC.Kernel.Get<IBaseController>(); }
        }
    }
}
