/*
 * Shows the API setup page and a sanity check of the API for the tenant config resolved from the
 * request URL. Both actions treat MandantNotFoundException as "no config" and render their view
 * with ViewBag.Config set to null. Index also exposes the installed TpCoreApi module version and
 * the service configuration, both resolved from the kernel on every read.
 */
using PrilaVia.Utils.IoC;
using Ninject;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Mvc;
using TellaLin.AppServer.Models;
using TellaLin.AppServer.Services;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.Sanity;
using TellaLin.Module.Infrastructure.Config;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Web.Infrastructure;
using TellaLin.Web.Infrastructure.Controller;

namespace TellaLin.AppServer.Controllers
{
    public class ApiSetupController : BaseController
    {
        [Authorize]
        public ActionResult Index()
        {
            ViewBag.ApiVersion = ApiVersion;
            ViewBag.Configuration = Configuration;

            try
            {
                ViewBag.Config = IoC.Kernel.Get<IMandantenConfigHandler>()
                  .GetMandantenConfigByUrl(HttpContext.Request.Url);
            }
            catch (MandantNotFoundException)
            {
                ViewBag.Config = null;
            }
                    
            return View();
        }
        
        protected string ApiVersion
        {
            get
            {
                // Returns an empty string when no module with key "TpCoreApi" is installed.
                var coreApi = IoC.Kernel.Get<IModuleUpdateProvider>().GetInstalledModules().FirstOrDefault(mod => mod.ModuleKey == "TpCoreApi");
                if (coreApi == null)
                {
                    return string.Empty;
                }
                return coreApi.ModuleVersion.Version;
            }
        }
        
        protected ITpServiceConfiguration Configuration
        {
            get
            {
                return IoC.Kernel.Get<TpIntranetServiceConfiguration>();
            }
        }

        public ActionResult Sanity()
        {
            var model = new ApiSanityModel();
            var service = IoC.Kernel.Get<IApiSanityService>();
            var configHandler = IoC.Kernel.Get<IMandantenConfigHandler>();
            try
            {
                var config = configHandler.GetMandantenConfigByUrl(Request.Url);
                ViewBag.Config = config;
                
                var protocolRegex = new Regex("^https", RegexOptions.IgnoreCase);
                var setting = protocolRegex.IsMatch(service.GetBaseUrl(ClientSetting.WebNoSec, config))
                    ? ClientSetting.Web
                    : ClientSetting.WebNoSec;
            
                var baseUrl = service.GetBaseUrl(setting, config);
                // Only one setting is evaluated, so the fresh model ends up holding one base URL
                // and one set of check results.
                model.BaseUrls.Add(setting, baseUrl);
                model.SanityChecksDictionary[setting] = service.EvaluateSanity(setting, config);
            }
            catch (MandantNotFoundException)
            {
                // When no tenant config matches the URL, the model stays empty.
                ViewBag.Config = null;
            }

            return View(model);
        }
        
    }
}
