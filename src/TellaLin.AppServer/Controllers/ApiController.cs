/*
 * Serves the API pages: an index showing the installed core API module version and the intranet
 * service configuration, a form to read and change the service base URL, and a sanity page.
 * Services are resolved from the IoC kernel on each request. A successful URL save redirects to
 * Sanity, so the new address is checked right after it is stored.
 */
using System.Linq;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using Ninject;
using TellaLin.AppServer.Models;
using TellaLin.AppServer.Modules;
using TellaLin.Core.Services.Config;
using TellaLin.Core.Wcf.Client.Sanity;
using TpIntranetServiceConfiguration = TellaLin.Module.Infrastructure.Config.TpIntranetServiceConfiguration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Web.Infrastructure;

namespace TellaLin.AppServer.Controllers
{
    public class ApiController : BaseController
    {
        [Authorize]
        public ActionResult Index()
        {
            ViewBag.ApiVersion = ApiVersion;
            ViewBag.Configuration = Configuration;

            return View();
        }

        /// <summary>
        /// Looks for the installed module whose key is exactly "TpCoreApi" (ordinal,
        /// case-sensitive). Returns its version, or an empty string when the module provider lists
        /// no such module, for instance before any module catalogue has been composed.
        /// </summary>
        protected string ApiVersion
        {
            get
            {
                var coreApiModule =
                    IoC.Kernel.Get<IWebModuleProvider>().GetInstalledModules().FirstOrDefault(mod => mod.ModuleKey == "TpCoreApi");
                if (coreApiModule == null)
                {
                    return string.Empty;
                }

                return coreApiModule.ModuleVersion.Version;
            }
        }

        protected ITpServiceConfiguration Configuration
        {
            get { return IoC.Kernel.Get<TpIntranetServiceConfiguration>(); }
        }

        [Authorize]
        public ActionResult Config()
        {
            var model = new ApiModel
            {
                ApiUrl = IoC.Kernel.Get<TpIntranetServiceConfiguration>().ServiceBaseUrl
            };

            return View(model);
        }

        [Authorize]
        [HttpPost]
        public ActionResult Config(ApiModel model)
        {
            // An exception from the configuration setter becomes a model error under the key
            // "Exception", and the form is shown again with the submitted value. Only a clean
            // assignment leads on to the Sanity page.
            if (ModelState.IsValid)
            {
                bool succeeded = false;
                try
                {
                    IoC.Kernel.Get<TpIntranetServiceConfiguration>().ServiceBaseUrl = model.ApiUrl;
                    succeeded = true;
                }
                catch (System.Exception ex)
                {
                    ModelState.AddModelError("Exception", ex.Message);
                }

                if (succeeded)
                {
                    return RedirectToAction("Sanity");
                }
            }

            return View(model);
        }

        public ActionResult Sanity()
        {
            var model = new ApiSanityModel();
            var service = IoC.Kernel.Get<IApiSanityService>();

            // The intranet HTTP setting is always checked; its base URL and sanity result are
            // stored under the same ClientSetting key.
            model.BaseUrls.Add(ClientSetting.IntranetTellaLinServiceHttp, service.GetBaseUrl(ClientSetting.IntranetTellaLinServiceHttp));
            model.SanityChecksDictionary[ClientSetting.IntranetTellaLinServiceHttp] = service.EvaluateSanity(ClientSetting.IntranetTellaLinServiceHttp);

            System.Text.RegularExpressions.Regex httpsPattern = new System.Text.RegularExpressions.Regex("^https", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            ClientSetting wcfSettings = httpsPattern.IsMatch(service.GetBaseUrl(ClientSetting.WcfTellaLinServiceHttp)) ? ClientSetting.IntranetTellaLinServiceHttps : ClientSetting.WcfTellaLinServiceHttp;
            model.BaseUrls.Add(wcfSettings, service.GetBaseUrl(wcfSettings));
            model.SanityChecksDictionary[wcfSettings] = service.EvaluateSanity(wcfSettings);

            return View(model);
        }
    }
}
