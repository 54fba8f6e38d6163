using System;
using System.Web;
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Wcf.Api;

namespace TellaLin.Web.Infrastructure.Controller
{
    /// <summary>
    /// Controller of a web module: its session store, its settings and the answers of its ajax calls.
    /// </summary>
    public abstract class ModuleController<TSessionStore, TAppSettings> : BaseController
        where TSessionStore : SessionStoreBase
        where TAppSettings : class
    {
        private readonly Func<HttpContextWrapper> httpContextWrapper;

        protected ModuleController(TSessionStore sessionStore = null, TAppSettings appSettings = null, ITechLogService techLogService = null, Func<HttpContextWrapper> httpContextWrapper = null)
        {
            SessionStore = sessionStore ?? IoC.Kernel.Get<TSessionStore>();
            AppSettings = appSettings ?? IoC.Kernel.Get<TAppSettings>();
            TechLogService = techLogService ?? IoC.TechLogService;
            this.httpContextWrapper = httpContextWrapper ?? (() => new HttpContextWrapper(System.Web.HttpContext.Current));
        }

        protected TSessionStore SessionStore { get; }

        protected TAppSettings AppSettings { get; }

        protected override ITechLogService TechLogService { get; }

        protected HttpContextBase CurrentHttpContext => HttpContext ?? httpContextWrapper();

        /// <summary>The error of an ajax call, logged and returned as JSON with status 500.</summary>
        protected ActionResult GetErrorResultForAjaxCall(Exception ex)
        {
            TechLogService.LogException(GetType(), ex);
            CurrentHttpContext.Response.StatusCode = 500;
            CurrentHttpContext.Response.TrySkipIisCustomErrors = true;
            return Json(new { error = ex.Message }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>The error of an editor (data table) call: logged and returned in the editor's "error" field.</summary>
        protected ActionResult GetEditorResultForAjaxCall(Exception ex)
        {
            TechLogService.LogException(GetType(), ex);
            return Json(new { error = ex.Message }, JsonRequestBehavior.AllowGet);
        }

        /// <summary>The API of the tenant the request URL belongs to; null (and config null) without one.</summary>
        protected TellaLinInstance CreateTellaLinInstance(out IMandantenConfiguration config)
        {
            config = IoC.Kernel.Get<IMandantenConfigHandler>().GetMandantenConfigByUrl(CurrentHttpContext.Request.Url);
            return config == null ? null : new TellaLinInstance(new Uri(config.ApplicationBaseUrl));
        }
    }
}
