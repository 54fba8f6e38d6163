/*
 * MVC error filter that turns matching exceptions into the configured error view and logs them
 * with their controller and action. It sets status 500 when no other status was set, then tries to
 * sign the user out of the OWIN application cookie.
 */
using System.Web.Mvc;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System;
using System.Web;

namespace TellaLin.Web.Infrastructure
{
    public class TpExpectionHandler : HandleErrorAttribute
    {
        public ITechLogService TechLogService { get; set; }

        public TpExpectionHandler()
        {
            TechLogService = IoC.Kernel.Get<ITechLogService>();
        }

        public override void OnException(ExceptionContext filterContext)
        {
            // ExceptionType limits which exceptions are handled, and others pass through
            // untouched. Unlike the base filter, no custom-errors or child-action check is made.
            if (!ExceptionType.IsInstanceOfType(filterContext.Exception))
            {
                return;
            }

            string controllerName = (string)filterContext.RouteData.Values["controller"];
            string actionName = (string)filterContext.RouteData.Values["action"];
            HandleErrorInfo model = new HandleErrorInfo(filterContext.Exception, controllerName, actionName);
            filterContext.Result = new ViewResult
            {
                ViewName = View,
                MasterName = Master,
                ViewData = new ViewDataDictionary<HandleErrorInfo>(model),
                TempData = filterContext.Controller.TempData
            };
            TechLogService.LogException(GetType(), filterContext.Exception);
            TechLogService.LogError(GetType(), "controller: " + controllerName + ", action: " + actionName);

            filterContext.ExceptionHandled = true;
            // A status the action already set, such as 404, is kept; only a 200 is cleared and
            // turned into 500.
            if (filterContext.HttpContext.Response.StatusCode == 200)
            {
                filterContext.HttpContext.Response.Clear();
                filterContext.HttpContext.Response.StatusCode = 500;
                filterContext.HttpContext.Response.TrySkipIisCustomErrors = true;
            }

            try
            {
                // Clears the ApplicationCookie sign-in after every handled error.
                var context = IoC.Kernel.Get<HttpContextBase>();
                context.GetOwinContext().Authentication.SignOut("ApplicationCookie");
            }
            catch (InvalidOperationException)
            {
                // Happens, when no authentication scheme is used
            }
        }
    }
}
