/*
 * Update schedule settings backed by the AppUpdateSection registry. InitBindings binds that
 * section only for injection into this class and registers the class as a singleton, so it must
 * run before the kernel resolves it.
 */
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;

namespace TellaLin.AppServer
{
    /// <summary>The update schedule (section "UpdateCheck"), shared with the update service.</summary>
    public class UpdateSettings : Update.UpdateSettings
    {
        public UpdateSettings(IRegistry registry) : base(registry)
        {
        }

        public static new void InitBindings()
        {
            IoC.Kernel.Bind<IRegistry>().To<AppUpdateSection>().WhenInjectedInto<UpdateSettings>().InSingletonScope();
            IoC.Kernel.Bind<UpdateSettings>().ToSelf().InSingletonScope();
        }
    }
}
