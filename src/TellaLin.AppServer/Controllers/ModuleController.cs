/*
 * Serves the start page, which lists the modules reported by the IWebModuleProvider in the IoC
 * kernel. HomeController sends the site root to that page.
 */
using System.Threading;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using TellaLin.AppServer.Modules;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Controllers
{
    /// <summary>The start page: the installed modules with their names and versions.</summary>
    public class ModuleController : BaseController
    {
        /// <summary>
        /// Only authenticated users see the list. HomeController.Index has no Authorize attribute
        /// and only redirects here.
        /// </summary>
        [Authorize]
        public ActionResult Index()
        {
            // The view receives the current UI culture through ViewBag, next to the module list as
            // its model.
            ViewBag.Culture = Thread.CurrentThread.CurrentUICulture;
            return View(IoC.Kernel.Get<IWebModuleProvider>().GetInstalledModules());
        }
    }

    public class HomeController : BaseController
    {
        public ActionResult Index() => RedirectToAction("Index", "Module");
    }
}
