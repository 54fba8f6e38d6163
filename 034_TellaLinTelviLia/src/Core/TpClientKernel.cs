namespace TellaLin.TelviLia.Core
{
    using PrilaVia.Utils.IoC;
    using TellaLin.Metro.Wpf.Controller;
    using TellaLin.Metro.Wpf.EventAggregation;
    using TellaLin.Wpf.Common.UI.Core;
    using TellaLin.Wpf.Common.UI.Dialogs;

    /// <summary>
    ///   The TpClientKernel class<br />
    ///   provides access to: logger, controller, thread manager, EventAggregator, <br />
    ///   UiSynchronizationContext, <br />
    ///   TellaLin Time management related ControllingFramework.
    /// </summary>
    public class TpClientKernel : Kernel
    {
        #region Static Methods

        public static void Init()
        {
            // Both bindings must exist before the kernel is created, because the Controller and
            // EventAggregator getters resolve them on each access.
            IoC.Kernel.Bind<IEventAggregator>().To<TpLoggingEventAggregator>().InSingletonScope();
            // Singleton scope makes every Controller access return the same TpClientController, so
            // the Init call below applies to the instance used afterwards.
            IoC.Kernel.Bind<BaseController>().To<TpClientController>().InSingletonScope();

            Instance = new TpClientKernel();
            Instance.Controller.Init();
        }

        #endregion Static Methods

        #region Properties

        public override IEventAggregator EventAggregator
        {
            get
            {
                return IoC.Kernel.Get<IEventAggregator>();
            }
        }

        /// <summary>
        ///   Gets the navigation controller.
        /// </summary>
        /// <value>The navigation controller.</value>
        public override INavigationController Controller
        {
            get
            {
                return IoC.Kernel.Get<BaseController>();
            }
        }

        #endregion Properties
    }
}
