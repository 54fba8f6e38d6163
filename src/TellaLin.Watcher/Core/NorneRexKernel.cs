/*
 * Sets up the application kernel and supplies timer intervals. Init binds the event aggregator and
 * controller as singletons, then creates the instance and initializes its controller. The timer
 * properties read whole seconds from appSettings and return milliseconds.
 */
using System;
using System.Configuration;

namespace TellaLin.Watcher.Core
{
  using PrilaVia.Utils.IoC;

  using TellaLin.MVVM.Controller;
  using TellaLin.MVVM.EventAggregation;
  using TellaLin.Wpf.Common.UI.Core;

  public class NorneRexKernel : Kernel
  {
    public static void Init()
    {
      // These bindings must come before the instance is created, because the EventAggregator and
      // Controller getters resolve them from the IoC kernel on every read.
      IoC.Kernel.Bind<IEventAggregator>().To<TpLoggingEventAggregator>().InSingletonScope();
      IoC.Kernel.Bind<IBaseController>().To<NorneRexController>().InSingletonScope();
      Instance = new NorneRexKernel();
      Instance.Controller.Init();
    }

    public static double WorkTimerConfig
    {
      get
      {
        // With the default of 1 second this returns 1000; a setting of "30" gives 30000.
        return TimeSpan.FromSeconds(GetAppSettingsValue("UPDATE_WORKTIME_TIMER", 1)).TotalMilliseconds;
      }
    }

    public static double ActivityTimerConfig
    {
      get
      {
        return TimeSpan.FromSeconds(GetAppSettingsValue("UPDATE_ACTIVITY_TIMER", 60)).TotalMilliseconds;
      }
    }

    public static double ContextTimerConfig
    {
      get
      {
        return TimeSpan.FromSeconds(GetAppSettingsValue("UPDATE_CONTEXT_TIMER", 300)).TotalMilliseconds;
      }
    }

    public static double ContextErrorTimerConfig
    {
      get
      {
        return TimeSpan.FromSeconds(GetAppSettingsValue("UPDATE_CONTEXT_ERROR_TIMER", 60)).TotalMilliseconds;
      }
    }

    public static double HeartbeatTimerConfig
    {
      get
      {
        return TimeSpan.FromSeconds(GetAppSettingsValue("UPDATE_HEARTBEAT_TIMER", 60)).TotalMilliseconds;
      }
    }

    private static int GetAppSettingsValue(string key, int defaultValue)
    {
      int intValue;
      // A missing, non-numeric or zero setting falls back to the default, so "0" or "abc" both
      // yield defaultValue. Negative values are kept as read.
      if (!int.TryParse(ConfigurationManager.AppSettings[key], out intValue) || (intValue == 0))
      {
        intValue = defaultValue;
      }

      return intValue;
    }

    public override IEventAggregator EventAggregator
    {
      get
      {
        return IoC.Kernel.Get<IEventAggregator>();
      }
    }

    public override IBaseController Controller
    {
      get
      {
        return IoC.Kernel.Get<IBaseController>();
      }
    }
  }
}
