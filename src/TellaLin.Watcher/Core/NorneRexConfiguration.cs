/*
 * Registers singleton bindings for the watcher and client settings types, but only when
 * Mapper.TryRegister accepts this class's full name; a false result leaves the kernel unchanged.
 */
using PrilaVia.Utils.Mapping;
using PrilaVia.Utils.IoC;
using TellaLin.Watcher.Entities;

namespace TellaLin.Watcher.Core
{
  public class NorneRexConfiguration
  {
    private NorneRexConfiguration()
    {
    }
    public static void Init()
    {
      if (!Mapper.TryRegister(typeof (NorneRexConfiguration).FullName))
      {
        return;
      }

      IoC.Kernel.Bind<IRegWatcherSettings>().To<RegWatcherSettings>().InSingletonScope();
      IoC.Kernel.Bind<IRegClientSettings>().To<RegClientSettings>().InSingletonScope();
    }
  }
}
