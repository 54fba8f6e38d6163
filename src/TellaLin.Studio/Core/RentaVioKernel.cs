/*
 * Sets up the IoC container for the application and exposes it through the Kernel base type. Init
 * binds the logging event aggregator and RentaVioController as singletons, creates the instance
 * and initialises the controller. EventAggregator and Controller are looked up in the container on
 * each access.
 */
using PrilaVia.Utils.IoC;
using System.Configuration;
using System;
using TellaLin.MVVM.Controller;
using TellaLin.MVVM.EventAggregation;
using TellaLin.Wpf.Common.UI.Core;
using TellaLin.Studio.NavigationEvents;

namespace TellaLin.Studio.Core
{
    public class RentaVioKernel : Kernel
    {
        /// <summary>
        /// NavigateToStartView is the default, and it can be replaced through the StartEvent
        /// property.
        /// </summary>
        private static object startEvent = new NavigateToStartView();

        public static void Init()
        {
            IoC.Kernel
                .Bind<IEventAggregator>()
                .To<TpLoggingEventAggregator>()
                .InSingletonScope();

            IoC.Kernel
                .Bind<IBaseController>()
                .To<RentaVioController>()
                .InSingletonScope();

            Instance = new RentaVioKernel();
            Instance.Controller.Init();
        }

        /// <summary>
        /// Falls back to defaultValue when the key is missing, is not an integer, or is zero; "5"
        /// gives 5, while "0" or "abc" gives defaultValue.
        /// </summary>
        private static int GetAppSettingsValue(string key, int defaultValue)
        {
            int timespan;
            if (!int.TryParse(ConfigurationManager.AppSettings[key], out timespan) || timespan == 0)
                timespan = defaultValue;
            return timespan;
        }

        public override IEventAggregator EventAggregator => IoC.Kernel.Get<IEventAggregator>();

        /// <summary>
        /// Gets the controller. Set with kernel inside Kernel.Init()
        /// </summary>
        public override IBaseController Controller => IoC.Kernel.Get<IBaseController>();

        /// <summary>
        /// Seconds from UPDATE_WORKTIME_TIMER in milliseconds, so 3 gives 3000; with no usable
        /// setting the result is 1000.
        /// </summary>
        public static double WorkTimerConfig => TimeSpan.FromSeconds(GetAppSettingsValue("UPDATE_WORKTIME_TIMER", 1)).TotalMilliseconds;


        public static object StartEvent { get => startEvent; set => startEvent = value; }
    }
}
