/*
 * Code-behind for the API index view. It exposes the intranet service configuration and the
 * installed version of the module keyed "TpCoreApi", both resolved from the IoC kernel each time
 * the property is read.
 */
using System.Linq;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Modules;
using TellaLin.Core.Services.Config;
using TpIntranetServiceConfiguration = TellaLin.Module.Infrastructure.Config.TpIntranetServiceConfiguration;

namespace TellaLin.AppServer.Views.Api
{
    public class Index : ViewPage<object>
    {
        #region Properties

        protected ITpServiceConfiguration Configuration { get { return IoC.Kernel.Get<TpIntranetServiceConfiguration>(); } }
        protected string ApiVersion
        {
            get
            {
                var mods = IoC.Kernel.Get<IWebModuleProvider>().GetInstalledModules();
                // If no installed module has the key "TpCoreApi", ApiVersion is an empty string
                // instead of null.
                var core = mods.FirstOrDefault(mod => mod.ModuleKey == "TpCoreApi");
                return core == null ? string.Empty : core.ModuleVersion.Version;
            }
        }

        #endregion
    }
}
